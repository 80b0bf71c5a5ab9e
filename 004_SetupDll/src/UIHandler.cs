/*
 * Base view that reacts to the publisher's step, exception and installer-prompt events. Each step
 * start resets the event registered with the publisher and calls the Show method for that step.
 * Every base Show method sets the event at once, so this view displays nothing. Subclasses can
 * override the Show methods to present screens.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace SetupDll
{
    /// <summary>
    /// Generic UI Handler
    /// </summary>
    public class UIHandler : IView
    {
        #region Protected Properties

        public ManualResetEvent manualEvent;
        public ManualResetEvent syncEvent;
        protected IEventPublisher _iEventPublisher;
        ResourceManager LocRm = new ResourceManager("SetupDll.Resources.SetupStrings", Assembly.GetExecutingAssembly());
        private System.Collections.ArrayList _cbList;
        private System.Globalization.CultureInfo ci;
        protected string _stepName;

        #endregion
        #region Constructors

        public UIHandler(IEventPublisher iEventPublisher)
        {
            this._iEventPublisher = iEventPublisher;
            // The publisher's language must be a culture name, because it selects the resource
            // strings for messages.
            this.ci = new CultureInfo(_iEventPublisher.GetLanguage());

            this.manualEvent = new ManualResetEvent(false);
            // Registered before the events are subscribed, so the publisher holds the handle
            // before any step event fires.
            this._iEventPublisher.RegisterViewWaitHandle(this.manualEvent);

            this._iEventPublisher.StepStart += new StepDelegate(this.OnStepStart);
            this._iEventPublisher.StepEnd += new StepDelegate(this.OnStepEnd);
            this._iEventPublisher.InformViewOfException += new ExceptionDelegate(this.IEventPublisherExceptionHandler);
            this._iEventPublisher.InformViewOfWindowsInstallerPrompt += new WindowsInstallerMsgDelegate(this.WindowsInstallerPromptHandler);
        }

        #endregion
        #region Static Methods

        /// <summary>
        /// Returns an empty string instead of null when the resource is missing in the given
        /// culture and its fallbacks. A string that is found is looked up twice.
        /// </summary>
        public static String SafeLoadString(String stringToGet, ResourceManager LocRM, CultureInfo ci)
        {
            if (LocRM.GetString(stringToGet, ci) == null)
            {
                return "";
            }
            return LocRM.GetString(stringToGet, ci);
        }

        #endregion
        #region Event Handlers

        protected virtual void OnStepStart(string stepName)
        {
            // Reset before dispatch, so the event stays unset while the step's Show method runs.
            // Steps with no Show method, such as ChainStep, leave it reset here.
            this.manualEvent.Reset();
            this._stepName = stepName;

            switch (stepName)
            {
                case "InitializationStep":
                    ShowInitializationUI();
                    break;
                case "UIStep":
                    ShowUI();
                    break;
                case "PreChainStep":
                case "ChainStep":
                case "PostChainStep":
                    // Nothing goes here
                    break;
                case "FinalUIStep":
                    ShowFinalUI();
                    break;
            }
        }

        protected virtual void OnStepEnd(string stepName)
        {

        }

        protected virtual void ShowInitializationUI()
        {
            manualEvent.Set();
        }

        protected virtual void ShowUI()
        {
            manualEvent.Set();
        }
        protected virtual void ShowFinalUI()
        {
            manualEvent.Set();
        }

        protected virtual void ShowErrorUI(string message)
        {
            manualEvent.Set();
        }

        protected virtual void ShowWindowsInstallerPrompt(string message)
        {
            // Without a dialog to ask, the prompt is declined, so the sequence does not wait on it
            // forever.
            _iEventPublisher.ProcessWindowsInstallerPromptResult("No");
            manualEvent.Set();
        }

        protected virtual void IEventPublisherExceptionHandler(Exception e)
        {
            string strMessage = "";
            string type = e.GetType().ToString();

            // Matches the exact type name, so a subclass of SetupException gets the generic
            // message instead of its own text.
            if (String.Compare(type, "SetupDll.SetupException") == 0)
            {
                SetupException se = (SetupException)e;

                strMessage = se.Msg;
            }
            else
            {
                strMessage = String.Format(LocRm.GetString("IDS_UNEXPECTED_ERROR", ci), _iEventPublisher.ProductDisplayName);
            }

            // Do not display message if it is a reboot
            if (String.Compare(strMessage, "ImmediateRebootRequired") == 0)
            {
                // The reboot marker is blanked, but ShowErrorUI is still called with the empty
                // string.
                strMessage = "";
            }

            // Error UI details
            ShowErrorUI(strMessage);
        }

        protected virtual void WindowsInstallerPromptHandler(string msg)
        {
            ShowWindowsInstallerPrompt(msg);
        }

        #endregion
        #region IView Related Functions

        public virtual void Run()
        {
        }

        #endregion
    }
}
