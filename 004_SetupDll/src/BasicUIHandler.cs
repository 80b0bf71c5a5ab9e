/*
 * Class to handle Basic GUI installation.
 */
using System;
using System.Threading;
using InstallerWrapper;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace SetupDll
{
    /// <summary>
    /// Turns install callbacks into modal message boxes. The override hooks store a pending action
    /// and signal _workToDoEvent. Run waits for that signal, shows the matching prompt and sets the
    /// base class's manualEvent once the user has answered.
    /// </summary>
    public class BasicUIHandler : UIHandler
    {
        private MainFormBasic _mainFormBasic;
        /// <summary>
        /// Starts unsignaled. Each hook sets it after storing currentAction, and Run resets it
        /// under _actionLock as soon as it wakes.
        /// </summary>
        private ManualResetEvent _workToDoEvent;
        /// <summary>
        /// Holds one of "", "repair", "remove", "upgrade", "finish" or "exception"; the hooks write
        /// it and Run reads it to choose the prompt.
        /// </summary>
        private string currentAction;
        /// <summary>
        /// Guards currentAction, _errorMessage and the reset of _workToDoEvent, so no hook can
        /// change the action between Run reading it and clearing the signal.
        /// </summary>
        private readonly object _actionLock = new object();
        private ResourceManager LocRM = new ResourceManager("SetupDll.Resources.SetupStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Culture passed to every SafeLoadString lookup in this class.
        /// </summary>
        CultureInfo ci;
        /// <summary>
        /// Shown word for word as the message text of the "exception" prompt.
        /// </summary>
        private string _errorMessage;

        /*
         * Constructor 
         */
        public BasicUIHandler(IEventPublisher iEventPublisher)
            : base(iEventPublisher)
        {
            
            _iEventPublisher = iEventPublisher;
            // The publisher's language string must be a culture name; an unrecognised name makes
            // the CultureInfo constructor throw here.
            ci = new CultureInfo(_iEventPublisher.GetLanguage());
            _workToDoEvent = new ManualResetEvent(false);
            currentAction = "";
            
        }

        /*
         * Prompts the user for what to do now that the scan is complete.
         * Install, Remove, Upgrade, or Cancel/Exit.
         */
        protected override void ShowUI()
        {
            InstallMode installMode = _iEventPublisher.GetInstallMode();
            lock (_actionLock)
            {
                // For the three maintenance modes manualEvent is reset, so whoever waits on it
                // stays blocked until Run has the user's Yes or No. Any other mode needs no
                // question, so manualEvent is set at once and Run is not woken.
                switch (installMode)
                {
                    case InstallMode.Repair:
                        manualEvent.Reset();
                        currentAction = "repair";
                        _workToDoEvent.Set();
                        break;
                    case InstallMode.Remove:
                        manualEvent.Reset();
                        currentAction = "remove";
                        _workToDoEvent.Set();
                        break;
                    case InstallMode.Upgrade:
                        manualEvent.Reset();
                        currentAction = "upgrade";
                        _workToDoEvent.Set();
                        break;
                    default:
                        currentAction = "";
                        manualEvent.Set();
                        break;
                }
            }

        }

        /*
         * Prompts the user for if they want to reboot now or not after a successful install.
         */
        protected override void ShowFinalUI()
        {
            lock (_actionLock)
            {
                // An error not yet shown keeps its place; it ends the dialog loop itself.
                if (currentAction != "exception")
                    currentAction = "finish";
                // Wakes Run to show the completion message, or the pending error if one is still
                // queued.
                _workToDoEvent.Set();
            }
        }

        /*
         * Display error UI to the customer and reset state.
         */
        protected override void ShowErrorUI(string msg)
        {
            lock (_actionLock)
            {
                _errorMessage = msg;
                // An error overrides any pending action, including "finish", and ends Run's loop
                // once it has been shown.
                currentAction = "exception";
                _workToDoEvent.Set();
            }
        }

        public override void Run()
        {

            // Remembers which maintenance question was answered, so the later "finish" message can
            // match it; it stays "" for a plain install.
            String mode = "";
            Boolean busyRunning = true;
            String prodDispName = _iEventPublisher.ProductDisplayName;
            while (busyRunning)
            {
                String UISTR = "";
                String messageBoxString = "";
                MessageBoxButtons dialogButtons = MessageBoxButtons.OK;

                _workToDoEvent.WaitOne(); // Wait for signal to display UI.
                lock (_actionLock)
                {
                    // Cleared before the answer releases the sequence, so a ShowFinalUI that
                    // follows at once keeps its signal.
                    _workToDoEvent.Reset();
                    // Builds the caption, text and buttons for the pending action. "finish" and
                    // "exception" also end the loop after this pass.
                    switch (currentAction)
                    {
                        case "remove":
                            UISTR = string.Format(SafeLoadString("IDS_BANNER_TITLE", LocRM, ci), prodDispName);
                            messageBoxString = string.Format(SafeLoadString("IDS_UNINSTALL_YESNO", LocRM, ci), prodDispName);

                            dialogButtons = MessageBoxButtons.YesNo;

                            mode = currentAction;
                            break;
                        case "repair":
                            UISTR = string.Format(SafeLoadString("IDS_BANNER_TITLE", LocRM, ci), prodDispName);
                            messageBoxString = string.Format(SafeLoadString("IDS_REFRESH_INSTALLATION", LocRM, ci), prodDispName);

                            dialogButtons = MessageBoxButtons.YesNo;

                            mode = currentAction;
                            break;
                        case "upgrade":
                            UISTR = SafeLoadString("IDS_CAPTION_UPDATE", LocRM, ci);
                            messageBoxString = string.Format(SafeLoadString("IDS_YESNO_UPGRADENOW", LocRM, ci), prodDispName);

                            dialogButtons = MessageBoxButtons.YesNo;

                            mode = currentAction;
                            break;
                        case "finish":
                            UISTR = string.Format(SafeLoadString("IDS_BANNER_TITLE", LocRM, ci), prodDispName);
                            // For example, mode "remove" with a successful chain gives the
                            // uninstall-complete text with OK, while a chain needing a reboot
                            // gives the reboot text with Yes and No.
                            messageBoxString = getFinalMessageBoxString(prodDispName, mode, 
                                                                    ref dialogButtons);

                            busyRunning = false;
                            break;
                        case "exception":
                            UISTR = string.Format(SafeLoadString("IDS_BANNER_TITLE", LocRM, ci), prodDispName);
                            messageBoxString = _errorMessage;

                            busyRunning = false;
                            break;
                    }
                }

                // Empty text means there is nothing to ask. For example, a plain install that
                // succeeds gets "" back from getFinalMessageBoxString, so no box appears and
                // manualEvent is simply set.
                if (!String.IsNullOrEmpty(messageBoxString))
                {
                    // The owner form is sized 1x1 and placed from the virtual screen bounds plus
                    // 10 pixels. It is then shown, made topmost and activated, so the message box
                    // has a foreground owner.
                    Form fObj = new Form();
                    fObj.Size = new System.Drawing.Size(1, 1);
                    fObj.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    System.Drawing.Rectangle bounds = SystemInformation.VirtualScreen;
                    fObj.Location = new System.Drawing.Point(bounds.Bottom + 10, bounds.Right + 10);
					fObj.Text = string.Format(SafeLoadString("IDS_BANNER_TITLE", LocRM, ci), prodDispName);
                    fObj.Show();
                    fObj.TopMost = true;
                    fObj.Activate();

                    // If the user declines, record the cancellation and stop.
                    if (MessageBox.Show(fObj, messageBoxString, UISTR, dialogButtons) == System.Windows.Forms.DialogResult.No)
                    {
                        // No can only come from a YesNo prompt, which is either a maintenance
                        // question or the reboot question. A declined reboot is recorded apart
                        // from a cancelled setup, and both cases set CancellingWithoutUI and end
                        // the loop.
                        if (string.Compare(currentAction, "finish") == 0)
                            _iEventPublisher.SetupSuccessRebootDeclined = "1";
                        else
                            _iEventPublisher.SetupCancelled = "1";

                        _iEventPublisher.CancellingWithoutUI = "1";
                        manualEvent.Set();
                        busyRunning = false; 
                    }
                    else // Yes was pressed.
                    {
                        // Accepting a repair or upgrade asks for running processes to be closed
                        // before the sequence continues.
                        if ((string.Compare(currentAction, "repair") == 0) ||
                            (string.Compare(currentAction, "upgrade") == 0))
                        {
                            _iEventPublisher.CloseRunningProcesses = "1";
                        }

                        // If were at the finishing screen, check if the install chain requires a reboot.
                        if ( (string.Compare(currentAction, "finish") == 0) &&
                             ( _iEventPublisher.GetChainResult() == InstallChainResult.RebootRequired ) )
                             _iEventPublisher.ImmediateRebootConfirmed = "1";
               
                        // Releases whoever waits on manualEvent now that the answer's properties
                        // are recorded.
                        manualEvent.Set();
                    }

                    // Each prompt gets a fresh owner form, and that form is disposed once the box
                    // is closed.
                    fObj.Dispose();
                }
                else
                    manualEvent.Set(); //Reset the manual reset event.
            }
        }

        /*
         * Produces the correct string to use depending on the result of the install chain.
         */
        private string getFinalMessageBoxString(string productName, string installMode, 
                                              ref MessageBoxButtons dialogButtons)
        {
            // Stays empty for a successful chain whose mode is none of the three maintenance
            // modes. Run treats that as nothing to show.
            string rv = "";
            // OK is the default. Only the reboot case asks Yes or No, so in Run a No at the finish
            // screen can only mean a declined reboot.
            dialogButtons = MessageBoxButtons.OK;
            switch (_iEventPublisher.GetChainResult())
            {
                case InstallChainResult.Success:
                    if (installMode == "remove")
                        rv = string.Format(SafeLoadString("IDS_SETUP_UNINSTALL_COMPLETE", LocRM, ci), productName);
                    else if (installMode == "repair")
                        rv = string.Format(SafeLoadString("IDS_SETUP_COMPLETE", LocRM, ci), productName);
                    else if (installMode == "upgrade")
                        rv = string.Format(SafeLoadString("IDS_SETUP_COMPLETE", LocRM, ci), productName);
                    break;
                case InstallChainResult.RebootRequired:
                    rv = SafeLoadString("IDS_REBOOT", LocRM, ci);
                    dialogButtons = MessageBoxButtons.YesNo;
                    break;
                default:
                    // Any chain result other than success or reboot-required shows the failure
                    // text with the product name.
                    rv = string.Format(SafeLoadString("IDS_INSTALL_FAILED", LocRM, ci), productName);
                    break;
            }

         return rv;
        }
    }
}
