/*
 * Process-wide holder of the active sync service. Assigning a different service to ActiveService
 * first tells subscribers the old and new services, then stores and activates the new one.
 */
using Torrora.Media.Sync;

namespace Torrora.UI.MediaSync
{
    public class ServiceController
    {
        /// <summary>
        /// Handles the InitiatingActiveServiceChange event which is fired off when a new service is initiated as the ActiveService.
        /// </summary>
        public event InitiatingActiveServiceChangeEventHandler InitiatingActiveServiceChange;

        /// <summary>
        /// Track the active service..
        /// <seealso cref="ISyncService"/>
        /// </summary>
        private ISyncService _activeService;

        /// <summary>
        /// Singlelton instance of controller
        /// </summary>
        private static readonly ServiceController __instance = new ServiceController();

        /// <summary>
        /// Raises the InitiatingActiveServiceChange event.
        /// </summary>
        /// <param name="oldService">Service being switched off</param>
        /// <param name="newService">Service being switched on</param>
        private void RaiseInitiatingActiveServiceChange(ISyncService oldService, ISyncService newService)
        {
            InitiatingActiveServiceChangeEventHandler handler = InitiatingActiveServiceChange;
            if (handler != null)
            {
                handler(oldService, newService);
            }
        }

        /// <summary>
        /// Singleton access to ServiceController
        /// </summary>
        public static ServiceController Instance
        {
            // Every caller shares the one instance created when the type is initialized.
            get { return __instance; }
        }

        /// <summary>
        /// Active service accessor/mutator.
        /// </summary>
        public ISyncService ActiveService
        {
            get { return _activeService; }
            set
            {
                // Assigning the service already active does nothing: no event and no second
                // Activate.
                if (value != _activeService)
                {
                    // The event fires while the field still holds the old service, so a handler
                    // reading ActiveService sees the old value.
                    RaiseInitiatingActiveServiceChange(_activeService, value);
                    _activeService = value;
                    // The new value must not be null, since Activate is called on it
                    // unconditionally; nothing is called on the old service besides passing it to
                    // the handlers.
                    _activeService.Activate();
                }
            }
        }
    }
}
