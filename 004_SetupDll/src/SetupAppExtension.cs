/*
 * Default project hooks. The view is a silent UIHandler at or below the no-UI level and a
 * BasicUIHandler above it. The controller is the standard Sequence, with this object as its hooks.
 * Step start and end callbacks are left empty for subclasses to override.
 */
namespace SetupDll
{
    // Extend to support custom UI and handle various project hook events
    public class SetupAppExtension : IProjectHooks, ISetupAppExtension
    {
        #region Protected Properties

        protected IProperties _iProperties;
        
        #endregion
        #region Constructors

        /// <summary>
        /// Leaves _iProperties null; only the other constructor sets it.
        /// </summary>
        public SetupAppExtension(){}

        public SetupAppExtension (IProperties iProperties)
        {
            this._iProperties = iProperties;
        }

        #endregion
        #region IProjectHooks Related Functions

        public virtual UIHandler CreateView(InstallerWrapper.INSTALLUILEVEL uiLevel, IEventPublisher iEventPublisher)
        {
            if (uiLevel <= InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_NONE)
            {
                return new UIHandler(iEventPublisher);
            }
            else
            {
                return new BasicUIHandler(iEventPublisher);
            }
        }

        public virtual Sequence CreateController(IProperties properties, IProductMsiManager msiManager)
        {
            return new Sequence(properties, this, msiManager);
        }

        public virtual void StepStart(string step){}

        public virtual void StepEnd(string step){}

        #endregion
    }	
}
