/*
 * Runs a list of setup steps in order, handing each one the same property store, hook collection
 * and MSI manager. The run stops as soon as a step throws or the SetupCancelled property reads 1,
 * and in both cases the last step in the list still runs. Views subscribe to events for step start
 * and end, exceptions, completion and installer prompts. They also register wait handles that the
 * last step blocks on, so setup does not finish while they are still open. Installer prompts are
 * relayed synchronously: the caller blocks until a view answers through
 * ProcessWindowsInstallerPromptResult. Install mode is worked out once and cached, and SetLanguage
 * maps a locale number to a culture, display name and transform, and replaces the culture used for
 * localized error text.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using InstallerWrapper;

namespace SetupDll
{
    /// <summary>
    /// Serves both as the publisher that views bind to and as the ISequence that steps call back
    /// into; the default constructor passes this instance to every step it builds.
    /// </summary>
    public class Sequence : IEventPublisher, ISequence
    {
        /// <summary>
        /// Looks up localized error text; lookups pass _ci, so messages follow the language most
        /// recently chosen by SetLanguage.
        /// </summary>
        ResourceManager locRm = new ResourceManager("SetupDll.Resources.SetupStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Shared property store; every public string property below reads and writes through it,
        /// so a value set by a view is seen by every step.
        /// </summary>
        protected IProperties _iProperties;
        IProjectHooks _iProjectHooks;
        protected IProductMsiManager _prodMsiMgr;
        /// <summary>
        /// Holds WaitHandle objects added by views; ArrayList is untyped, so ListOfWaitHandles
        /// copies it into a typed array on each read.
        /// </summary>
        ArrayList _listOfWaitHandles;
        /// <summary>
        /// Steps run in array order; Run treats the last entry as the finish step and calls it
        /// directly on cancel or failure, so the finish step must stay last.
        /// </summary>
        IStep[] _iStepInterfaceList;

        /// <summary>
        /// Culture for localized messages; set from langXXXX at construction and replaced whenever
        /// SetLanguage runs.
        /// </summary>
        CultureInfo _ci;

        /// <summary>
        /// Cache for GetInstallMode; None means not yet computed, so the detection work, which
        /// opens the package, happens once per Sequence.
        /// </summary>
        InstallMode _cachedInstallMode = InstallMode.None;

        /// <summary>
        /// Answer the user chose for the current installer prompt;
        /// ProcessWindowsInstallerPromptResult writes it before waking the waiting caller.
        /// </summary>
        string _windowsInstallerPromptResult;
        /// <summary>
        /// Created anew for each prompt by TriggerInformViewOfWindowsInstallerPrompt, so
        /// ProcessWindowsInstallerPromptResult needs a prompt to have been raised first.
        /// </summary>
        ManualResetEvent _waitForWindowsInstallerResult;

        #region Events

        /// <summary>
        /// Backing delegate for StepStart; TriggerStepStart checks it for null, so steps can report
        /// progress with no view attached.
        /// </summary>
        event StepDelegate InformViewOfStepStart;
        /// <summary>
        /// This is the event that views use to subscribe to, so that they will be able to respond to
        /// calls to TriggerStepStart
        /// </summary>
        public event StepDelegate StepStart
        {
            add
            {
                InformViewOfStepStart += value;
            }

            remove
            {
                InformViewOfStepStart -= value;
            }
        }

        /// <summary>
        /// Backing delegate for StepEnd; TriggerStepEnd null-checks it the same way as the start
        /// event.
        /// </summary>
        event StepDelegate InformViewOfStepEnd;
        /// <summary>
        /// This is the event that views use to subscribe to, so that they will be able to respond to
        /// calls to TriggerStepEnd
        /// </summary>
        public event StepDelegate StepEnd
        {
            add
            {
                InformViewOfStepEnd += value;
            }

            remove
            {
                InformViewOfStepEnd -= value;
            }
        }

        /// <summary>
        /// Raised by Run without a null check, so at least one view handler must be attached before
        /// Run starts.
        /// </summary>
        event ExceptionDelegate _informViewOfException;
        /// <summary>
        /// This is the event that views use to subscribe to, so that they will be able to respond to
        /// errors that may occur during the execution of the Setup Sequence
        /// </summary>
        public event ExceptionDelegate InformViewOfException
        {
            add
            {
                _informViewOfException += value;
            }

            remove
            {
                _informViewOfException -= value;
            }
        }

        /// <summary>
        /// Raised only from Run's outer catch, right after the view event, and only when a setup
        /// application has subscribed.
        /// </summary>
        event SetupAppDelegate _informAppOfException;
        /// <summary>
        /// This is the event that the Setup Application (like Setup.exe), if one exists, subscribes 
        /// to so that it can display exceptions that may occur during the execution of the Setup
        /// Sequence. It is very similar to _informViewOfException, but exists in case there are 
        /// times where the UI is closed/gone/not guarranteed to function; and we always want to
        /// display the exception
        /// </summary>
        public event SetupAppDelegate informAppOfException
        {
            add
            {
                _informAppOfException += value;
            }

            remove
            {
                _informAppOfException -= value;
            }
        }

        /// <summary>
        /// Invoked directly at the end of Run, so a subscriber must be attached before Run starts;
        /// it fires after a caught step failure as well as after success.
        /// </summary>
        event SequenceCompleteDelegate _sequenceComplete;
        /// <summary>
        /// This is the event that views use to subscribe to, so that they will be able to respond to
        /// the sequence completing
        /// </summary>
        public event SequenceCompleteDelegate SequenceComplete
        {
            add
            {
                _sequenceComplete += value;
            }

            remove
            {
                _sequenceComplete -= value;
            }
        }

        /// <summary>
        /// Raised directly by TriggerInformViewOfWindowsInstallerPrompt, which then blocks with no
        /// timeout until a view answers through ProcessWindowsInstallerPromptResult.
        /// </summary>
        event WindowsInstallerMsgDelegate _informViewOfWindowsInstallerPrompt;
        /// <summary>
        /// This is the event that views use to subscribe to, so that they will be able to respond to
        /// windows installer prompts that get detected
        /// </summary>
        public event WindowsInstallerMsgDelegate InformViewOfWindowsInstallerPrompt
        {
            add
            {
                _informViewOfWindowsInstallerPrompt += value;
            }

            remove
            {
                _informViewOfWindowsInstallerPrompt -= value;
            }
        }

        #endregion

        #region Public Methods for Views
        /// <summary>
        /// List of waithandles that were registered for views. The Sequence will wait for all to signal 
        /// completion before completing
        /// </summary>
        public WaitHandle[] ListOfWaitHandles
        {
            get
            {
                // An empty array is returned when no list exists, so callers such as FinalUIStep
                // can test Length without a null check.
                WaitHandle[] waitArray = new WaitHandle[0];
                if (_listOfWaitHandles != null)
                {
                    // A new array is filled on every read, so callers get a snapshot; handles
                    // registered after the read are not in it.
                    waitArray = new WaitHandle[_listOfWaitHandles.Count];
                    _listOfWaitHandles.CopyTo(waitArray);
                }
                return (waitArray);
            }
        }

        /// <summary>
        /// Access to the msi events that are fired throughout the sequence
        /// </summary>
        public IMSIEventPublisher MSIEvents
        {
            get
            {
                // Views reach MSI progress messages through this handler; the getter reads
                // _prodMsiMgr each time, so the manager must have been supplied.
                return _prodMsiMgr.MsiMsgHandler;
            }
        }

        /// <summary>
        /// Set to the string the user selects in response to a windows installer message
        /// </summary>
        public string WindowsInstallerPromptResult
        {
            get
            {
                return _windowsInstallerPromptResult;
            }
            set
            {
                // Setting it here only stores the text; it is ProcessWindowsInstallerPromptResult
                // that also releases a waiting prompt.
                _windowsInstallerPromptResult = value;
            }
        }
        #endregion

        #region Public Methods for View Data
        /// <summary>
        /// Contains the path of the directory the user would like to install the product into
        /// </summary>
        public string TARGETDIR
        {
            get
            {
                // Passed straight to the store with no path checks.
                return _iProperties.GetProperty("TARGETDIR");
            }
            set
            {
                _iProperties.SetProperty("TARGETDIR", value);
            }
        }
        /// <summary>
        /// The path to the Setup project
        /// </summary>
        public string SourcePath
        {
            get
            {
                // Read-only here; IsUpgrade and SetLanguage also read SourcePath to build the
                // package and transform paths.
                return _iProperties.GetProperty("SourcePath");
            }
        }
        /// <summary>
        /// Holds the display name of the product
        /// </summary>
        public string ProductDisplayName
        {
            get
            {
                // Null and empty both count as missing.
                string displayName = _iProperties.GetProperty("ProductDisplayName");
                if (!String.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
                else
                {
                    // Reading the name has a side effect: when it is missing,
                    // EmptyProductDisplayName is set to 1 in the store, and nothing here clears it
                    // again.
                    _iProperties.SetProperty("EmptyProductDisplayName", "1");
                    return "";
                }

            }
        }
        /// <summary>
        /// Holds the display name of the product, without the trademark symbols
        /// </summary>
        public string ProductDisplayNameNoTrademarks
        {
            get
            {
                string displayName = _iProperties.GetProperty("ProductDisplayNameNoTrademarks");
                if (!String.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
                else
                {
                    // Turns a null from the store into an empty string, so callers never see null.
                    return "";
                }
            }
        }
        /// <summary>
        /// Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile)
        /// </summary>
        public string USERPROFILE
        {
            get
            {
                return _iProperties.GetProperty("USERPROFILE");
            }

        }
        /// <summary>
        /// Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        /// </summary>
        public string ALLUSERSPROFILE
        {
            get
            {
                return _iProperties.GetProperty("ALLUSERSPROFILE");
            }
        }
        /// <summary>
        /// Returns the LogonUser property
        /// </summary>
        public string LogonUser
        {
            get
            {
                return _iProperties.GetProperty("LogonUser");
            }
        }

        #region WizCOUNTRY/WizADDRESS methods
        public string PSZ_USERCOUNTRY
        {
            // Read and written straight through to the store with no validation.
            get { return this._iProperties.GetProperty("PSZ_USERCOUNTRY"); }
            set
            {
                this._iProperties.SetProperty("PSZ_USERCOUNTRY", value);
            }
        }

        #endregion //WizCOUNTRY/WizADDRESS methods

        public string PSZ_INSTALLSLA
        {
            // Like the country property, passed through with no checks.
            get { return this._iProperties.GetProperty("PSZ_INSTALLSLA"); }
            set { this._iProperties.SetProperty("PSZ_INSTALLSLA", value); }
        }
        /// <summary>
        /// Getter returns name of the driver for USB installation
        /// </summary>
        public string USBDriverName
        {
            get
            {
                // Null and empty both take the fallback branch.
                string DriverName = _iProperties.GetProperty("USBDriverName");
                if (!String.IsNullOrEmpty(DriverName))
                {
                    return DriverName;
                }
                else
                {
                    // Falls back to the trademark-free name, which is itself an empty string when
                    // unset, so the result is never null.
                    SetupLog.WriteToLog("The USBDriverName property is not set. Using ProductDisplayNameNoTrademarks instead.");
                    return ProductDisplayNameNoTrademarks;
                }
            }
        }

        /// <summary>
        /// Getter returns the Setup_Maintenance_Mode property. The getter returns
        /// empty string if the property was never set
        /// </summary>
        public string Setup_Maintenance_Mode
        {
            get
            {
                // SetupMaintenanceMode acts only on the exact values Repair and Remove and ignores
                // anything else.
                return _iProperties.GetProperty("Setup_Maintenance_Mode");
            }
        }

        /// <summary>
        /// Getter returns the string "1" if an exception occurred during setup; 
        /// otherwise, this property is not set, thus the getter returns empty string.
        /// </summary>
        public string SetupExceptionOccurred
        {
            get
            {
                // Run sets this to 1 when a step throws, before it runs the finish step.
                return _iProperties.GetProperty("SetupExceptionOccurred");
            }
        }
        /// <summary>
        /// Indicates whether a reboot will be performed immediately after setup completes (only possible in a Fresh setup)
        /// </summary>
        public string ImmediateRebootConfirmed
        {
            get
            {
                return _iProperties.GetProperty("ImmediateRebootConfirmed");
            }
            set
            {
                _iProperties.SetProperty("ImmediateRebootConfirmed", value);
            }
        }
        /// <summary>
        /// Set to "1" when user doesn't want to immediately reboot after setup succeeds (so we can skip the Finish page)
        /// </summary>
        public string SetupSuccessRebootDeclined
        {
            set
            {
                _iProperties.SetProperty("SetupSuccessRebootDeclined", value);
            }
        }
        /// <summary>
        /// Set to let us know whether setup was completed or cancelled (thus we don't show sucess message)
        /// </summary>
        public string SetupCancelled
        {
            get
            {
                // Run reads this key before each step; exactly 1 stops the loop and runs the last
                // step.
                return _iProperties.GetProperty("SetupCancelled");
            }
            set
            {
                _iProperties.SetProperty("SetupCancelled", value);
            }
        }

        /// <summary>
        /// Getter returns the string "1" or "0", indicating whether the setup project is set
        /// to add a shortcut to the desktop; otherwise, this property is not set, thus the 
        /// getter returns "1"
        /// </summary>
        public string ADD_DESKTOP_SHORTCUT
        {
            get
            {
                string ADD_DESKTOP_SHORTCUT_VALUE = _iProperties.GetProperty("ADD_DESKTOP_SHORTCUT");
                if (!String.IsNullOrEmpty(ADD_DESKTOP_SHORTCUT_VALUE))
                {
                    // Only the exact strings 1 and 0 pass; values such as true or a padded " 1"
                    // fall through to the default.
                    if (String.Compare(ADD_DESKTOP_SHORTCUT_VALUE, "1") == 0
                        || String.Compare(ADD_DESKTOP_SHORTCUT_VALUE, "0") == 0)
                    {
                        return ADD_DESKTOP_SHORTCUT_VALUE;
                    }
                }

                SetupLog.WriteToLog("The ADD_DESKTOP_SHORTCUT property is not set. Defaulting to 1.");
                // The default means a desktop shortcut is requested unless the store holds exactly
                // 0.
                return "1";
            }
            set
            {
                _iProperties.SetProperty("ADD_DESKTOP_SHORTCUT", value);
            }
        }
        /// <summary>
        /// Set to cause app to launch, this can be read/killed in actions like CheckRunningProcesses
        /// </summary>
        public string Launch_App
        {
            set
            {
                _iProperties.SetProperty("Launch_App", value);
            }
        }


        /// <summary>
        /// When this under user control, we must skip the cancel dialog
        /// </summary>
        public string CancellingWithoutUI
        {
            set
            {
                // FinalUIStep skips waiting on view handles when this holds exactly 1.
                _iProperties.SetProperty("CancellingWithoutUI", value);
            }
        }

        /// <summary>
        /// Informs setup that user documents were skipped by the admin and Setup should attempt to close running processes.
        /// </summary>
        public string CloseRunningProcesses
        {
            set
            {
                _iProperties.SetProperty("CloseRunningProcesses", value);
            }
        }

        /// <summary>
        /// Getter returns the string "1" or "0", indicating whether the setup has the
        /// license accepted or not
        /// </summary>
        public string LicenseAccepted
        {
            get
            {
                // Reads the LICENSEACCEPTED key, which differs from the property's own name.
                string LICENSEACCEPTED_VALUE = _iProperties.GetProperty("LICENSEACCEPTED");
                if (!String.IsNullOrEmpty(LICENSEACCEPTED_VALUE))
                {
                    if (String.Compare(LICENSEACCEPTED_VALUE, "1") == 0
                        || String.Compare(LICENSEACCEPTED_VALUE, "0") == 0)
                    {
                        return LICENSEACCEPTED_VALUE;
                    }
                }

                SetupLog.WriteToLog("The LICENSEACCEPTED property is not set. Defaulting to 0.");
                // The default means anything other than an exact 1 counts as not accepted, whether
                // the key is unset or holds some other value.
                return "0";
            }
            set
            {
                _iProperties.SetProperty("LICENSEACCEPTED", value);
            }
        }
        #endregion

        /// <summary>
        /// Constructor to setup sequence with the default step collection
        /// </summary>
        /// <param name="iProperties">Properties collection passed in from Setup.exe</param>
        /// <param name="iProjectHooks">Hook collection passed in from project actions, views, etc</param>
        /// <param name="productMsiManager">Manager of the product msi packages</param>
        public Sequence(IProperties iProperties, IProjectHooks iProjectHooks, IProductMsiManager productMsiManager)
        {

            // The collaborators are stored before the steps are built, because each step receives
            // them.
            _iProperties = iProperties;
            _iProjectHooks = iProjectHooks;
            _prodMsiMgr = productMsiManager;

            _listOfWaitHandles = new ArrayList();
            // langXXXX must hold a culture name that CultureInfo accepts, or construction throws
            // before any step exists.
            _ci = new CultureInfo(_iProperties.GetProperty("langXXXX"));

            // Each step gets this Sequence as its callback. Order matters: initialization, UI
            // prompts, pre-chain, chain, post-chain, then the final UI step that Run treats as the
            // finish step.
            _iStepInterfaceList = new IStep[]{
                new SetupDll.InitializationStep(_iProperties, this, _iProjectHooks, _prodMsiMgr),
                new SetupDll.UIStep(_iProperties, this,  _iProjectHooks),
                new SetupDll.PreChainStep(_iProperties, this, _iProjectHooks, _prodMsiMgr),
                new SetupDll.ChainStep(_iProperties, this, _iProjectHooks, _prodMsiMgr),
                new SetupDll.PostChainStep(_iProperties, this, _iProjectHooks, _prodMsiMgr),
                new SetupDll.FinalUIStep(_iProperties, this, _iProjectHooks)};

        }

        /// <summary>
        /// Constructor to setup sequence with custom step collection
        /// </summary> 
        /// <param name="iProperties">Properties collection passed in from Setup.exe</param>
        /// <param name="iProjectHooks">Hook collection passed in from project actions, views, etc</param>
        /// <param name="iStepInterfaceList">Steps to run in order</param>
        /// <param name="productMsiManager">Manager of the product msi packages</param>
        public Sequence(IProperties iProperties, IProjectHooks iProjectHooks, IStep[] iStepInterfaceList, IProductMsiManager productMsiManager)
        {
            // Unlike the default constructor, no steps are built here; the caller's array is used
            // as given, and its last element plays the finish-step role in Run.
            _iProperties = iProperties;
            _iProjectHooks = iProjectHooks;
            _prodMsiMgr = productMsiManager;

            _listOfWaitHandles = new ArrayList();
            _iStepInterfaceList = iStepInterfaceList;
            _ci = new CultureInfo(_iProperties.GetProperty("langXXXX"));

        }


        /// <summary>
        /// This is the driving function of the Setup Sequence
        /// </summary>
        public void Run()
        {
            // Holds the short name of the current step and lives outside the loop, so the catch
            // block can log which step failed.
            string step = "";
            try
            {
                // Tells the message handler that setup is starting and passes it the full command
                // line from the store.
                _prodMsiMgr.MsiMsgHandler.NotifyInitialize(_iProperties.GetProperty("FullCmdLine"));

                foreach (IStep istep in _iStepInterfaceList)
                {
                    // Keeps the text after the first dot of the step's ToString:
                    // SetupDll.ChainStep gives ChainStep, a name with no dot is used whole, and
                    // A.B.C gives only B.
                    step = istep.ToString().LastIndexOf(".") == -1 ? istep.ToString() : istep.ToString().Split('.')[1];

                    // Before executing each step, check to see if we need to halt setup..
                    // However, unfortunately if halting during the InitializationStep due to an incorrect OS, no Finish Page is shown
                    // If the UI needs to be rendered again, this if statement needs to be revisited
                    if (String.Compare(_iProperties.GetProperty("SetupCancelled"), "1") == 0)
                    {
                        // When cancel is seen before a step, the last step runs once here and the
                        // loop ends; if SetupCancelled is already 1 before the first step, only
                        // the finish step runs.
                        SetupLog.WriteToLog("Executing step: FinalUIStep");
                        _iStepInterfaceList[_iStepInterfaceList.Length - 1].Run();
                        break;
                    }

                    // each step has a UI part (used to prompt user for info) 
                    //      and an Exec part (actually executes the tasks for the step)
                    try
                    {
                        SetupLog.WriteToLog("Executing step: " + step);
                        // Steps run synchronously on the caller's thread; the next step starts
                        // only after this one returns.
                        istep.Run();

                    }
                    catch (Exception ex)
                    {
                        // Recorded in the store so that SetupExceptionOccurred reads 1 for the
                        // finish step and for views.
                        _iProperties.SetProperty("SetupExceptionOccurred", "1");
                        string exceptionErr = "Exception occurred in: " + step;
                        SetupLog.WriteToLog(exceptionErr);
                        string exceptionType = ex.GetType().ToString();
                        // The type is matched by its full name, so only SetupException itself
                        // skips message logging; any subclass has its message logged.
                        if (String.Compare(exceptionType, "SetupDll.SetupException") != 0)
                        {
                            SetupLog.WriteToLog(ex.Message);
                        }
                        // Views are told of the error before the finish step runs.
                        _informViewOfException(ex);

                        // The finish step is skipped when ImmediateRebootRequired is exactly 1;
                        // either way the loop then ends and no later step runs.
                        if (String.Compare(_iProperties.GetProperty("ImmediateRebootRequired"), "1") != 0)
                        {
                            SetupLog.WriteToLog("Executing step: FinalUIStep");
                            _iStepInterfaceList[_iStepInterfaceList.Length - 1].Run();
                        }

                        break;
                    }
                }

                // Reached after success, cancel and step failure alike, because step exceptions
                // are caught inside the loop; the argument is always the string 0.
                _prodMsiMgr.MsiMsgHandler.NotifyTerminate("0");

                // Also raised after a caught step failure; views can read SetupExceptionOccurred
                // to tell the outcomes apart.
                _sequenceComplete();
            }
            catch (Exception e)
            {
                //let view know of exception
                _informViewOfException(e);
                // Reached when the notifications, the finish step outside the inner try, or the
                // completion event throw; neither NotifyTerminate nor completion follows on this
                // path.
                if (_informAppOfException != null)
                {
                    _informAppOfException(e);
                }
            }
        }

        /// <summary>
        /// Steps call this to report progress; the null check lets them do so with no view
        /// subscribed.
        /// </summary>
        public void TriggerStepStart(string step)
        {
            if (InformViewOfStepStart != null)
            {
                InformViewOfStepStart(step);
            }
        }

        /// <summary>
        /// Counterpart of TriggerStepStart, with the same null check.
        /// </summary>
        public void TriggerStepEnd(string step)
        {
            if (InformViewOfStepEnd != null)
            {
                InformViewOfStepEnd(step);
            }
        }

        /// <summary>
        /// Blocks the caller until a view calls ProcessWindowsInstallerPromptResult; the chosen
        /// answer can then be read from WindowsInstallerPromptResult.
        /// </summary>
        public void TriggerInformViewOfWindowsInstallerPrompt(string message)
        {
            // The event is created before the view is told, so a view that answers at once still
            // finds an event to signal.
            _waitForWindowsInstallerResult = new ManualResetEvent(false);
            _informViewOfWindowsInstallerPrompt(message);

            //wait indefinitely for the view to let us know what the user pressed
            _waitForWindowsInstallerResult.WaitOne();
            // Returns the event to unsignalled once the answer has been taken.
            _waitForWindowsInstallerResult.Reset();
        }

        public void ProcessWindowsInstallerPromptResult(string message)
        {
            // The answer is stored before signalling, so the waiting caller reads the new value
            // when it wakes.
            _windowsInstallerPromptResult = message;
            _waitForWindowsInstallerResult.Set();
        }

        /// <summary>
        /// Views can register a wait handle. This is to make sure the Setup doesn
        /// completion doesn't cause the views to quit. The views must tell us when
        /// they are completely destoyed. This function can be called by a view to register
        /// a wait handle.
        /// </summary>
        /// <param name="waitOnMe">WaitHandle on which the Setup program will Sleep on until signalled</param>
        public void RegisterViewWaitHandle(WaitHandle waitOnMe)
        {
            // Only handles registered before FinalUIStep reads ListOfWaitHandles are waited on.
            _listOfWaitHandles.Add(waitOnMe);
        }

        /// <summary>
        /// Decide how to handle setup maintenance mode if needed
        /// </summary>
        public void SetupMaintenanceMode()
        {
            // If setting up maintenance mode for repair, clean the REINSTALL and REINSTALLMODE, and
            // then set then to the default
            if (String.Compare(_iProperties.GetProperty("Setup_Maintenance_Mode"), "Repair") == 0)
            {
                // Populate summary info values for REINSTALLMODE or they will default to (Version 4.0 emulation)
                if (String.IsNullOrEmpty(_iProperties.GetProperty("REINSTALLMODE")))
                {
                    // Repair fills REINSTALLMODE with oums and REINSTALL with ALL only when each
                    // is empty, so values already in the store win.
                    _iProperties.SetProperty("REINSTALLMODE", "oums");
                }

                // Populate the REINSTALL state with ALL, so the ReinstallMode settings will take effect
                if (String.IsNullOrEmpty(_iProperties.GetProperty("REINSTALL")))
                {
                    // In contrast, the Remove branch below always overwrites REMOVE with ALL, and
                    // any other mode value leaves the store untouched.
                    _iProperties.SetProperty("REINSTALL", "ALL");
                }
            }
            else if (String.Compare(_iProperties.GetProperty("Setup_Maintenance_Mode"), "Remove") == 0)
            {
                // Populate REMOVE       
                _iProperties.SetProperty("REMOVE", "ALL");
            }
        }

        /// <summary>
        /// Determine if we should be running in Maintenance Mode on an already
        /// installed product
        /// </summary>
        /// <returns>true if they are to go into Maintenance Mode, false otherwise</returns>
        private bool IsMaintenanceMode()
        {
            bool isInMaintenanceMode = false;
            // Maintenance means the package that the manager selects is itself already installed;
            // when no package is selected, the result is false.
            IProductMsi pMsi = _prodMsiMgr.SelectManaged();
            if (pMsi != null && pMsi.IsInstalled())
            {
                SetupLog.WriteToLog("We're in Maintenance Mode, as this version of the product is already installed");
                isInMaintenanceMode = true;
            }
            return isInMaintenanceMode;
        }

        /// <summary>
        /// This is a helper method to parse version numbers.
        /// Empty version numbers are valid, meaning a version number of '0'.
        /// We check whether the string is uint only in order to determine
        /// if we are upgrading.
        /// </summary>
        /// <param name="versionSection">section of a dot-delimited version number string</param>
        /// <returns>true if the section is valid, false otherwise</returns>
        private static bool validateVersionNumber(ref string versionSection)
        {
            // Only ASCII digits count when trimming the end of the section; the check below uses
            // Char.IsDigit.
            char[] decimalChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

            // Trailing non-digits are dropped. For example, 12b becomes 12 and rc becomes 0, but
            // 1a2 keeps its inner letter and fails the digit check.
            int lastIndexOfDigit = versionSection.LastIndexOfAny(decimalChars);
            if (lastIndexOfDigit < 0)
            {
                versionSection = "0"; // no numerics found, assign 0.
            }
            else if (lastIndexOfDigit != versionSection.Length - 1)
            {
                versionSection = versionSection.Substring(0, lastIndexOfDigit + 1);
            }

            if (String.IsNullOrEmpty(versionSection))
            {
                versionSection = "0";
            }

            // Returns false when any non-digit remains; the section has been trimmed through ref
            // whether or not it passes.
            foreach (char c in versionSection)
            {
                if (!Char.IsDigit(c))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Determine if one dot-delimited version is greater than another
        /// </summary>
        /// <param name="thisProductVer">the new version</param>
        /// <param name="thatProductVer">the previous version</param>
        /// <returns>true if thisProductVer is greater than thatProductVer, false otherwise</returns>
        private bool IsThisVersionGreater(string thisProductVer, string thatProductVer)
        {
            bool isUpgrade = false;

            IList<string> thisVersionList = new List<string>(thisProductVer.Split(new Char[] { '.' }));
            IList<string> thatVersionList = new List<string>(thatProductVer.Split(new Char[] { '.' }));

            while (thisVersionList.Count < thatVersionList.Count)
                thisVersionList.Add("0");

            while (thatVersionList.Count < thisVersionList.Count)
                thatVersionList.Add("0");


            // Segments are compared left to right and the loop stops at the first difference. So
            // 2.0 against 1.9 is greater, 1.2 against 1.10 compares 2 with 10 and is not greater,
            // and equal versions return false.
            for (int i = 0; i < thisVersionList.Count; i++)
            {
                string thisVersionSection = thisVersionList[i];
                string thatVersionSection = thatVersionList[i];

                // A section that fails validation throws SetupException with localized text
                // formatted in _ci; Run catches it without logging its message.
                if (!validateVersionNumber(ref thisVersionSection))
                {
                    SetupLog.WriteToLog(String.Format("Unable to parse the new MSI version string: {0}.", thisProductVer));

                    //this version string failed exceptionally
                    throw new SetupException(String.Format(locRm.GetString("InvalidMSIVersionNew", _ci), thisProductVer));
                }

                if (!validateVersionNumber(ref thatVersionSection))
                {
                    SetupLog.WriteToLog(String.Format("Unable to parse the previous MSI version string: {0}.", thatProductVer));

                    //this version string failed exceptionally
                    throw new SetupException(String.Format(locRm.GetString("InvalidMSIVersionOld", _ci), thatProductVer));
                }


                // A section beyond int range, such as 9999999999, makes Convert.ToInt32 throw
                // OverflowException rather than SetupException.
                int thisSegment = Convert.ToInt32(thisVersionSection);
                int thatSegment = Convert.ToInt32(thatVersionSection);

                // if we've got a segment of the version that is greater
                // from what we've already installed we go to upgrade
                if (thisSegment > thatSegment)
                {
                    SetupLog.WriteToLog("We're doing an upgrade because the previous version is less than the new version.");
                    isUpgrade = true;
                }

                // if we've found an inequality already, no point in 
                // parsing more version segments
                if (thisSegment != thatSegment)
                {
                    break;
                }
            }

            return isUpgrade;
        }

        /// <summary>
        /// Determine if we are performing an upgrade.  If there's a related
        /// product then in fact we are upgrading.  However... there's an issue
        /// here which is that we want to make sure the product we've found is
        /// in fact a previous version of the product.
        /// </summary>
        /// <returns>true if setup detects an upgrade scenario</returns>
        private bool IsUpgrade()
        {


            //setup our buffers here
            StringBuilder productCode       = new StringBuilder(255);
            // The buffers hold 255 characters. uiLength is passed by ref and changed by each call,
            // so it is set back to 255 before every later read.
            StringBuilder upgradeCode       = new StringBuilder(255);
            StringBuilder currentVersion    = new StringBuilder(255);


            uint uiLength = 255;

            //assume we're not upgrading.
            bool isUpgrade = false;


            // Selected Product refers to the product we are installing.
            // if however, the upgradecode matches. we are in fact upgrading
            IProductMsi newProductMsi = _prodMsiMgr.SelectManaged();
            if (newProductMsi != null)
            {
                //open up our db
                IntPtr hMSIHandle = IntPtr.Zero;

                // The package path is the source directory joined with the selected package's file
                // name.
                String msiFile = Path.Combine(_iProperties.GetProperty("SourcePath"), newProductMsi.FileName);

                // If the package cannot be opened, the result stays false and no handle is opened
                // or closed.
                MSI_ERRORS err = MsiInterop.MsiOpenPackage(msiFile, ref hMSIHandle);


                if (MSI_ERRORS.ERROR_SUCCESS == err)
                {
                    // Reads the new package's UpgradeCode, then its ProductVersion into a separate
                    // buffer.
                    try
                    {
                        MsiInterop.MsiGetProperty(hMSIHandle, "UpgradeCode", upgradeCode, ref uiLength);

                        uiLength = 255;
                        MsiInterop.MsiGetProperty(hMSIHandle, "ProductVersion", currentVersion, ref uiLength);

                        // Takes the first product registered under that upgrade code, index 0; only
                        // that one is compared, even if several related products exist.
                        err = MsiInterop.MsiEnumRelatedProducts(upgradeCode.ToString(), 0, 0, productCode);


                        //if we have an upgrade code, the latest version is replacing the old version
                        //at least in theory.
                        if (MSI_ERRORS.ERROR_SUCCESS == err)
                        {
                            uiLength = 255;
                            StringBuilder relatedVersion = new StringBuilder((int)uiLength);

                            // Reads the installed product's VersionString; if this read fails, the
                            // result stays false and GetInstallMode reports Fresh.
                            err = MsiInterop.MsiGetProductInfo(productCode.ToString(), "VersionString", relatedVersion, ref uiLength);

                            if (MSI_ERRORS.ERROR_SUCCESS == err)
                            {
                                string newVersion = currentVersion.ToString();
                                string previousVersion = relatedVersion.ToString();
                                SetupLog.WriteToLog("IsUpgrade: New version = " + newVersion + ", Previous version = " + previousVersion);
                                // Counts as an upgrade only when the new version is strictly greater.
                                // An installed related product that is equal or newer gives false, so
                                // GetInstallMode reports Fresh for it.
                                isUpgrade = IsThisVersionGreater(newVersion, previousVersion);
                            }
                        }
                    }
                    finally
                    {
                        // Closes the package handle whether or not a related product was found.
                        MsiInterop.MsiCloseHandle(hMSIHandle);
                    }
                }
            }

            return isUpgrade;
        }

        /// <summary>
        /// Determine if the properties request a plain removal of the product
        /// </summary>
        /// <returns>true if REMOVE is set and no other maintenance action is requested</returns>
        private bool IsUninstall()
        {
            // Any non-empty REMOVE counts, unless REPAIR, ADDLOCAL, ADDSOURCE, ADVERTISE or PATCH
            // also holds a value; GetInstallMode then picks ReInstall instead.
            return !String.IsNullOrEmpty(_iProperties.GetProperty("REMOVE"))
                && String.IsNullOrEmpty(_iProperties.GetProperty("REPAIR"))
                && String.IsNullOrEmpty(_iProperties.GetProperty("ADDLOCAL"))
                && String.IsNullOrEmpty(_iProperties.GetProperty("ADDSOURCE"))
                && String.IsNullOrEmpty(_iProperties.GetProperty("ADVERTISE"))
                && String.IsNullOrEmpty(_iProperties.GetProperty("PATCH"));
        }

        /// <summary>
        /// Invoke the triggering of a rollback
        /// </summary>
        public void TriggerMsiRollback()
        {
            //ensure there's an msi instance
            if (_prodMsiMgr != null)
            {
                // Only the manager is null-checked; the handler returned by MsiMsgHandler is used
                // directly, here and in the two methods below.
                _prodMsiMgr.MsiMsgHandler.NotifyCancelSetup();
            }
        }

        /// <summary>
        /// Suspend the Msi event proc to continue execution rather than being aborted with the cancel.
        /// </summary>
        public void SuspendMsiForCancel()
        {
            //ensure there's an msi instance
            if (_prodMsiMgr != null)
            {
                // Tells the handler to hold the installer's event processing rather than abort
                // while a cancel is being handled.
                _prodMsiMgr.MsiMsgHandler.SetSuspendMsi();
            }
        }

        /// <summary>
        /// Resumes the Msi event proc upon returning from a cancel.
        /// </summary>
        public void ResumeMsiForCancel()
        {
            //ensure there's an msi instance
            if (_prodMsiMgr != null)
            {
                // Releases the hold set by SuspendMsiForCancel on the same handler.
                _prodMsiMgr.MsiMsgHandler.SetResumeMsi();
            }
        }

        /// <summary>
        /// Determines the InstallMode for the executing sequence, which is determined by examining the MSI properties.
        /// </summary>
        /// <returns>Installation mode</returns>
        public InstallMode GetInstallMode()
        {
            // Computed once. Later calls return the cached value even if REMOVE or other
            // properties change, because IsUninstall is consulted only on the first call.
            if (_cachedInstallMode == InstallMode.None)
            {
                // If we are in maintenance mode, we are doing an uninstall or reinstall
                if (IsMaintenanceMode())
                {
                    // Maintenance is checked before upgrade: when this package is already
                    // installed, REMOVE decides between UnInstall and ReInstall, and both set
                    // REFRESHINGSAMEVERSION.
                    _cachedInstallMode = this.IsUninstall() ? InstallMode.UnInstall : InstallMode.ReInstall;

                    // Mark this setting so we can have the action's take another action if we're performing a uninstall
                    _iProperties.SetProperty("REFRESHINGSAMEVERSION", "1");
                }
                else if (IsUpgrade()) // If not in maintenance mode, but we detect another version of our msi is installed, we should do an upgrade
                {
                    // The flags are written only as side effects of the first call, so code
                    // reading them must run after GetInstallMode has been called.
                    _cachedInstallMode = InstallMode.Upgrade;

                    // Mark this setting so we can have the action's take another action if we're performing a upgrade
                    _iProperties.SetProperty("UPGRADINGPREVIOUSVERSION", "1");

                    // if doing an upgrade, we don't quite know whether its going to be a downgrade
                    // or upgrade so don't prune the msi pckg at runtime. Just leave it
                }
                else // Else, this is an original installation
                {
                    // Also reached when the installed related product has an equal or newer
                    // version, or when the version lookup fails.
                    _cachedInstallMode = InstallMode.Fresh;
                }
            }
            return _cachedInstallMode;
        }

        /// <summary>
        /// Method used to provide ProductDisplayName from the Project.vdproj.
        /// </summary>
        public string GetProductDisplayName()
        {
            // Reads ProductName, a different key from the one behind ProductDisplayName.
            return _iProperties.GetProperty("ProductName");
        }

        /// <summary>
        /// Returns the result of the msi install chain. If chained not performed or not yet complete, returns none
        /// </summary>
        /// <returns>The result of the msi install chain</returns>
        public InstallChainResult GetChainResult()
        {
            // Unset or empty maps to None.
            string installChainResultString = _iProperties.GetProperty("Chain_Result");
            if (!string.IsNullOrEmpty(installChainResultString))
            {
                switch (installChainResultString)
                {
                    // 1641 and 3010 both map to RebootRequired, 1602 to UserCancelled and 0 to
                    // Success; any other text, including a padded code, maps to Failure.
                    case "1641":
                        return InstallChainResult.RebootRequired;
                    case "3010":
                        return InstallChainResult.RebootRequired;
                    case "1602":
                        return InstallChainResult.UserCancelled;
                    case "0":
                        return InstallChainResult.Success;
                    default:
                        return InstallChainResult.Failure;
                }
            }

            return InstallChainResult.None;
        }

        public string GetLanguage()
        {
            // Returns the culture name, such as en-US, not the numeric locale that SetLanguage
            // takes.
            return _iProperties.GetProperty("langXXXX");
        }

        public string GetLanguageFullName()
        {
            // The native display name set by SetLanguage, such as Deutsch.
            return _iProperties.GetProperty("currentLang");
        }

        public void SetLanguage(String langNumber)
        {
            // Numbers not listed, including null, fall to the default English branch.
            switch (langNumber)
            {
                // English uses no transform file and clears TRANSFORMS; the other
                // branches point TRANSFORMS at a file under SourcePath.
                case "1033":    //english
                    _iProperties.SetProperty("langXXXX", "en-US");
                    _iProperties.SetProperty("currentLang", "English");
                    _iProperties.SetProperty("transformFile", "");
                    _iProperties.SetProperty("TRANSFORMS", "");
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1033");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "en");
                    // Replacing _ci makes later localized exception text use the new culture.
                    _ci = new CultureInfo("en-US");
                    break;
                // Each branch writes the same keys. For 1029: langXXXX is cs-CZ, transformFile is
                // 1029.mst, TRANSFORMS is SourcePath joined with 1029.mst, PSZ_PREFERREDLANGUAGE
                // is 1029 and PSZ_LANGUAGE is cs.
                case "1029":    //cs-CZ
                    _iProperties.SetProperty("langXXXX", "cs-CZ");
                    _iProperties.SetProperty("currentLang", "Čeština");
                    _iProperties.SetProperty("transformFile", "1029.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1029.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1029");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "cs");
                    _ci = new CultureInfo("cs-CZ");
                    break;
                case "1031":    //de-DE
                    _iProperties.SetProperty("langXXXX", "de-DE");
                    _iProperties.SetProperty("currentLang", "Deutsch");
                    _iProperties.SetProperty("transformFile", "1031.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1031.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1031");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "de");
                    _ci = new CultureInfo("de-DE");
                    break;
                case "1034":    //es-ES
                    _iProperties.SetProperty("langXXXX", "es-ES");
                    _iProperties.SetProperty("currentLang", "Español");
                    _iProperties.SetProperty("transformFile", "1034.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1034.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1034");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "es");
                    _ci = new CultureInfo("es-ES");
                    break;
                case "1036":    //fr-FR
                    _iProperties.SetProperty("langXXXX", "fr-FR");
                    _iProperties.SetProperty("currentLang", "Français");
                    _iProperties.SetProperty("transformFile", "1036.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1036.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1036");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "fr");
                    _ci = new CultureInfo("fr-FR");
                    break;
                case "1038":    //hu-HU
                    _iProperties.SetProperty("langXXXX", "hu-HU");
                    _iProperties.SetProperty("currentLang", "Magyar");
                    _iProperties.SetProperty("transformFile", "1038.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1038.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1038");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "hu");
                    _ci = new CultureInfo("hu-HU");
                    break;
                case "1057":    //id-ID
                    _iProperties.SetProperty("langXXXX", "id-ID");
                    _iProperties.SetProperty("currentLang", "Bahasa Indonesia");
                    _iProperties.SetProperty("transformFile", "1057.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1057.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1057");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "id");
                    _ci = new CultureInfo("id-ID");
                    break;
                case "1040":    //it-IT
                    _iProperties.SetProperty("langXXXX", "it-IT");
                    _iProperties.SetProperty("currentLang", "Italiano");
                    _iProperties.SetProperty("transformFile", "1040.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1040.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1040");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "it");
                    _ci = new CultureInfo("it-IT");
                    break;
                case "1041":    //ja-JP
                    _iProperties.SetProperty("langXXXX", "ja-JP");
                    _iProperties.SetProperty("currentLang", "日本語");
                    _iProperties.SetProperty("transformFile", "1041.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1041.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1041");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "ja");
                    _ci = new CultureInfo("ja-JP");
                    break;
                case "1042":    //ko-KR
                    _iProperties.SetProperty("langXXXX", "ko-KR");
                    _iProperties.SetProperty("currentLang", "한국어");
                    _iProperties.SetProperty("transformFile", "1042.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1042.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1042");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "ko");
                    _ci = new CultureInfo("ko-KR");
                    break;
                case "1043":    //nl-NL
                    _iProperties.SetProperty("langXXXX", "nl-NL");
                    _iProperties.SetProperty("currentLang", "Nederlands");
                    _iProperties.SetProperty("transformFile", "1043.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1043.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1043");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "nl");
                    _ci = new CultureInfo("nl-NL");
                    break;
                case "1045":    //pl-PL
                    _iProperties.SetProperty("langXXXX", "pl-PL");
                    _iProperties.SetProperty("currentLang", "Polski");
                    _iProperties.SetProperty("transformFile", "1045.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1045.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1045");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "pl");
                    _ci = new CultureInfo("pl-PL");
                    break;
                // The short code here is br, not the culture's pt prefix; pt goes to Portuguese
                // (Portugal).
                case "1046":    //pt-BR
                    _iProperties.SetProperty("langXXXX", "pt-BR");
                    _iProperties.SetProperty("currentLang", "Português (Brasil)");
                    _iProperties.SetProperty("transformFile", "1046.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1046.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1046");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "br");
                    _ci = new CultureInfo("pt-BR");
                    break;
                case "2070":    //pt-PT
                    _iProperties.SetProperty("langXXXX", "pt-PT");
                    _iProperties.SetProperty("currentLang", "Português (Padrão)");
                    _iProperties.SetProperty("transformFile", "2070.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "2070.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "2070");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "pt");
                    _ci = new CultureInfo("pt-PT");
                    break;
                case "1049":    //ru-RU
                    _iProperties.SetProperty("langXXXX", "ru-RU");
                    _iProperties.SetProperty("currentLang", "Русский");
                    _iProperties.SetProperty("transformFile", "1049.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1049.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1049");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "ru");
                    _ci = new CultureInfo("ru-RU");
                    break;
                case "1055":    //tr-TR
                    _iProperties.SetProperty("langXXXX", "tr-TR");
                    _iProperties.SetProperty("currentLang", "Türkçe");
                    _iProperties.SetProperty("transformFile", "1055.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1055.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1055");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "tr");
                    _ci = new CultureInfo("tr-TR");
                    break;
                // The short code here is cn, not a prefix of zh-CN.
                case "2052":    //zh-CN
                    _iProperties.SetProperty("langXXXX", "zh-CN");
                    _iProperties.SetProperty("currentLang", "简体中文");
                    _iProperties.SetProperty("transformFile", "2052.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "2052.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "2052");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "cn");
                    _ci = new CultureInfo("zh-CN");
                    break;
                // The short code here is tw, which keeps it apart from the cn used for zh-CN.
                case "1028":    //zh-TW
                    _iProperties.SetProperty("langXXXX", "zh-TW");
                    _iProperties.SetProperty("currentLang", "繁體中文");
                    _iProperties.SetProperty("transformFile", "1028.mst");
                    _iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1028.mst"));
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1028");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "tw");
                    _ci = new CultureInfo("zh-TW");
                    break;
                // Writes the same values as 1033, so any unlisted number installs in English with
                // no transform.
                default:
                    _iProperties.SetProperty("langXXXX", "en-US");
                    _iProperties.SetProperty("currentLang", "English");
                    _iProperties.SetProperty("transformFile", "");
                    _iProperties.SetProperty("TRANSFORMS", "");
                    _iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1033");
                    _iProperties.SetProperty("PSZ_LANGUAGE", "en");
                    _ci = new CultureInfo("en-US");
                    break;
            }
        }
    }


    /// <summary>
    /// Acts as the finish step; in the default list it comes last, so Run calls it on completion,
    /// on cancel and after a step failure.
    /// </summary>
    public class FinalUIStep : Step
    {
        //----------------------------------------------------------
        // FinalUIStep constructor:
        //----------------------------------------------------------

        public FinalUIStep(IProperties iProperties, ISequence iSequence, IProjectHooks iProjectHooks)
            : base(iProperties, iSequence, iProjectHooks)
        {
        }

        //----------------------------------------------------------
        // RunExtended:
        //----------------------------------------------------------
        //-----------------------------------------------------------
        //If there are no wait handles to wait on, then we're done, 
        //but if there are, we need to wait until they tell us that 
        //they are complete. 
        //-----------------------------------------------------------
        //
        protected override void RunExtended()
        {
            //check to see if we even have any handles to wait on
            if (_iSequence.ListOfWaitHandles.Length > 0)
            {
                // When CancellingWithoutUI is exactly 1 the wait is skipped. Otherwise
                // WaitHandle.WaitAll blocks with no timeout until every registered handle is
                // signalled, and it accepts at most 64 handles.
                if (string.Compare(_iProperties.GetProperty("CancellingWithoutUI"), "1") != 0)
                {
                    //we don't want to allow another cancel dialog to come up here, it muxes stuff up.
                    WaitHandle.WaitAll(_iSequence.ListOfWaitHandles);
                }
            }
        }
    }
}
