/*
 * The plug-in's entry class that Setup.xml names, and the wizard view. Setup loads this class by
 * reflection, builds it with the property bag and calls its entry method for the factory. Reduced
 * and full UI levels get the wizard (mainForm) run on Setup's main thread; silent and basic levels
 * keep the engine's views. The sequence thread moves the wizard through its panels and waits on
 * it where the user has to act.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SetupDll;
using InstallerWrapper;

namespace SetupExtension
{
    public class SetupAppExtension_Project : SetupAppExtension
    {
        public SetupAppExtension_Project(IProperties iProperties)
            : base(iProperties)
        {
        }

        /// <summary>
        /// Entry method named in Setup.xml: the factory for the controller and the view.
        /// </summary>
        public SetupAppExtension CreateExtension()
        {
            return this;
        }

        public override UIHandler CreateView(INSTALLUILEVEL uiLevel, IEventPublisher iEventPublisher)
        {
            if (uiLevel <= INSTALLUILEVEL.INSTALLUILEVEL_BASIC)
            {
                return base.CreateView(uiLevel, iEventPublisher);
            }
            return new UIHandler_Project(iEventPublisher);
        }

        public override Sequence CreateController(IProperties properties, IProductMsiManager msiManager)
        {
            return new Sequence_Project(properties, this, msiManager);
        }
    }

    public class UIHandler_Project : UIHandler
    {
        private mainForm _mainForm;
        private ManualResetEvent _uiWait = new ManualResetEvent(false);
        private ManualResetEvent _formShown = new ManualResetEvent(false);
        private bool _errorShown;
        private volatile bool _formClosed;

        public UIHandler_Project(IEventPublisher iEventPublisher)
            : base(iEventPublisher)
        {
        }

        public override void Run()
        {
            _mainForm = new mainForm((IEventPublisher_Project)_iEventPublisher, _uiWait, _iEventPublisher.ProductDisplayName);
            _iEventPublisher.MSIEvents.UpdateProgress += new UpdateProgressHandler(_mainForm.OnUpdateProgress);
            _mainForm.Shown += delegate { _formShown.Set(); };
            // Mono ends a modal form as soon as a button hands it a DialogResult, before the
            // button's Click handler can keep it open; the Cancel handler decides instead.
            ((Button)_mainForm.CancelButton).DialogResult = DialogResult.None;
            _mainForm.ShowDialog();
            // The wizard is gone: the sequence no longer waits on it.
            _formClosed = true;
            _uiWait.Set();
            manualEvent.Set();
        }

        protected override void ShowUI()
        {
            // Welcome, licence and options; the wizard signals when the install may start.
            _formShown.WaitOne();
            _iEventPublisher.SetupMaintenanceMode();
            if (!_formClosed)
            {
                _mainForm.TriggerShowNextPanel();
            }
            _uiWait.WaitOne();
            _uiWait.Reset();
            manualEvent.Set();
        }

        protected override void ShowFinalUI()
        {
            _formShown.WaitOne();
            if (!_errorShown && !_formClosed)
            {
                if (string.Compare(_iEventPublisher.SetupCancelled, "1") == 0)
                {
                    _mainForm.TriggerShowErrorPanel();
                }
                else
                {
                    _mainForm.TriggerShowNextPanel();
                }
            }
            // Released by Finish, or by the wizard closing.
            if (!_formClosed)
            {
                _uiWait.WaitOne();
            }
            manualEvent.Set();
        }

        protected override void ShowErrorUI(string message)
        {
            _formShown.WaitOne();
            _errorShown = true;
            if (!_formClosed)
            {
                _mainForm.TriggerShowErrorMessage(message);
                _mainForm.TriggerShowErrorPanel();
            }
            manualEvent.Set();
        }

        protected override void ShowWindowsInstallerPrompt(string message)
        {
            _formShown.WaitOne();
            if (_formClosed)
            {
                _iEventPublisher.ProcessWindowsInstallerPromptResult("No");
                return;
            }
            _mainForm.TriggerShowWindowsInstallerPrompt(message);
        }
    }
}
