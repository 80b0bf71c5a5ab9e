/*
 * Runs the first setup step. It stops on error flags that earlier startup code left in the shared
 * property store, then compares the system msi.dll version with the configured minimum. If the
 * installed engine is older, it asks through the sequence whether to run the bundled engine setup
 * quietly; a reboot-required result copies the setup folder to TEMP, registers it under RunOnce
 * and aborts by throwing. It then opens the managed package and runs its UI sequence so the
 * package's dialogs fill properties, which are read back into the store, and finally requires
 * admin rights. Every failure leaves as a SetupException carrying localized text.
 */
using System;
using System.Resources;
using System.Globalization;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace SetupDll
{
    /// <summary>
    /// Step subclass whose work is in RunExtended; the base constructor receives the property
    /// store, sequence and hooks, and this class reads _iProperties and _iSequence throughout.
    /// </summary>
    public class InitializationStep : Step
    {
        #region Fields

        /// <summary>
        /// Package manager used to select the single managed package and, on fresh and admin
        /// installs, to initialize the package and pdm option trees.
        /// </summary>
        private IProductMsiManager _iProdMsiMgr;
        /// <summary>
        /// Culture used for every localized message lookup in this step.
        /// </summary>
        private CultureInfo _ci;

        // Resource Manager
        ResourceManager locRm = new ResourceManager("SetupDll.Resources.SetupStrings",
            Assembly.GetExecutingAssembly());

        #endregion

        #region Constructors

        /// <summary>
        /// The property store must already hold langXXXX when the step is built, because the
        /// culture is resolved here and not when the step runs; a name CultureInfo rejects makes
        /// this constructor throw.
        /// </summary>
        public InitializationStep(IProperties iProperties, ISequence iSequence, IProjectHooks iProjectHooks, 
            IProductMsiManager iProdMsiMgr) : base (iProperties, iSequence, iProjectHooks)
        {
            _iProdMsiMgr = iProdMsiMgr;
            _ci = new CultureInfo(_iProperties.GetProperty("langXXXX"));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order of steps matters: error flags are checked first so a broken configuration
        /// never reaches the version check, and the engine upgrade finishes before the UI sequence
        /// opens the package. The admin check runs last, after the UI sequence. Nothing is
        /// returned; any stop is a thrown SetupException.
        /// </summary>
        protected override void RunExtended ()
        {
            // If there was a problem with the xml or the command line, then 
            // we'll stop at this point.
            RuntimeErrorChecks();

            // Starting in version 2.0 of Windows Installer, certain 
            // properties or component paths cannot be set in the 
            // UISequence. This was done for security reasons. So in 
            // order to set these properties or component files, we
            // are now checking the version of msi.dll that is on the user's
            // machine. If it is below what we are requiring to run the product,
            // then we ask the user to upgrade Windows Installer. However, if it is
            // the same or higher version, then we want to run the UISequence
            // to allow these properties to be set in the UI.
            if (WindowsInstallerNeedsUpgrade())
            {
                // Blocks the current thread for 3000 ms before the upgrade prompt is raised.
                System.Threading.Thread.Sleep(3000);

                // Prompt the user. Asking if they would like to upgrade Windows Installer.
                _iSequence.TriggerInformViewOfWindowsInstallerPrompt(String.Format(
                    locRm.GetString("IDS_WINDOWS_INSTALLER_REQUIRED", _ci),
                    _iProperties.GetProperty("MinimumWindowsInstallerVersion")));

                // The user said Yes. They want to upgrade Windows Installer.
                if (String.Compare(_iSequence.WindowsInstallerPromptResult, "Yes") == 0)
                {
                    // Try to run the Windows Installer Setup.
                    UInt32 installReturnCode = InstallWindowsInstaller();

                    // The raw exit code is logged before it is interpreted, so both reboot and
                    // failure results leave their number in the setup log.
                    SetupLog.WriteToLog("Windows Installer installation returned: " + installReturnCode.ToString());

                    // Successful Installation, but the computer needs to be rebooted.
                    if (installReturnCode == (uint)InstallerWrapper.RETURNVALUES.ERROR_SUCCESS_REBOOT_REQUIRED)
                    {
                        // Reached for the reboot-required code, which is tested before the generic
                        // nonzero check below because it is itself a nonzero success code; in the
                        // other order a successful upgrade would be reported as a failed install.
                        SetupLog.WriteToLog("Windows Installer installation completed successfully, but needs a reboot.");

                        // Prompt the user and ask if they want to reboot now.
                        _iSequence.TriggerInformViewOfWindowsInstallerPrompt(String.Format(
                            locRm.GetString("IDS_QUESTION_WIINSTALLNEEDSREBOOT", _ci),
                            _iProperties.GetProperty("ProductDisplayName")));

                        // Only the exact, case-sensitive string Yes counts as consent; any other
                        // result, including null, takes the refusal branch.
                        if (String.Compare(_iSequence.WindowsInstallerPromptResult, "Yes") == 0)
                        {
                            // The current directory is treated as the setup source and its whole
                            // tree is copied to TEMP so Setup.exe can run after the reboot; for
                            // example, ProductDisplayNameNoTrademarks Widget gives the folder
                            // %TEMP%\Widget Installer.
                            SetupLog.WriteToLog("The user agreed to reboot after the Windows Installer installation.");

                            // First we need to copy the contents of the installer out to a
                            // folder on the disk so it will be available to the RunOnce key.

                            // First let's set the folder as:
                            string strTempFolder = Environment.GetEnvironmentVariable("TEMP") + @"\" + 
                                _iProperties.GetProperty("ProductDisplayNameNoTrademarks") + " Installer";

                            // Now we'll get the source folder of the installer.
                            string strInstallFolder = Directory.GetCurrentDirectory();

                            // Copy All Files from the original installation source folder
                            // to the temp folder.
                            SetupLog.WriteToLog("Copying the setup tool files to a temporary folder before rebooting.");
                            // CopyAllFiles creates the target if needed and overwrites files
                            // already there, so a folder left from an earlier attempt is refreshed
                            // rather than rejected.
                            CPath.CopyAllFiles(strInstallFolder, strTempFolder);

                            // Now we need to create the RunOnce key and value.
                            SetupLog.WriteToLog("Setting the RunOnce key to restart the setup tool after rebooting.");
                            // The RunOnce value name matches the temp folder name and its command
                            // is Setup.exe inside that folder. This writes under LocalMachine; if
                            // CreateSubKey or SetValue throws, the reboot flags below are never
                            // set.
                            RegistryKey runOnceKey = null;
                            runOnceKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft" + 
                                "\\Windows\\CurrentVersion\\RunOnce");

                            runOnceKey.SetValue(_iProperties.GetProperty("ProductDisplayNameNoTrademarks") + " Installer", 
                                strTempFolder + @"\Setup.exe");
                            // The key is closed before the step aborts, since the throw below ends
                            // this method.
                            runOnceKey.Close();

                            // Both flags are set before throwing because the throw ends the step;
                            // anything reading them does so after the exception has propagated.
                            // The exception message is the flag name itself.
                            _iProperties.SetProperty("ImmediateRebootRequired", "1");
                            _iProperties.SetProperty("ImmediateRebootConfirmed", "1");

                            throw new SetupException("ImmediateRebootRequired");

                        }
                        else
                        {
                            // A declined reboot marks setup as cancelled and still throws, so the
                            // UI sequence never runs on an engine whose upgrade is waiting for a
                            // reboot.
                            _iProperties.SetProperty("SetupCancelled", "1");

                            SetupLog.WriteToLog("The user refused to reboot after the Windows Installer installation.");

                            throw new SetupException("ImmediateRebootRequired");
                        }
                    }

                    // Some error occured while installing the Windows Installer.
                    if (installReturnCode != 0)
                    {
                        // Any other nonzero code ends setup with the localized install-failed
                        // message naming Windows Installer; this includes ERROR_INSTALL_FAILURE,
                        // which InstallWindowsInstaller returns when the setup file property or
                        // file is missing.
                        SetupLog.WriteToLog("Windows Installer installation failed with return code: " + installReturnCode.ToString());

                        throw new SetupException(String.Format(
                            locRm.GetString("IDS_INSTALL_FAILED", _ci), "Windows Installer"));
                    }
                    else
                    {
                        // The Windows Installer installed successfully.
                        SetupLog.WriteToLog("Windows Installer installation completed successfully.");
                    }
                }
                else
                {
                    // The user MUST install the Windows Installer First. Exit out.
                    _iProperties.SetProperty("SetupCancelled", "1");

                    // Declining the upgrade is fatal: setup is marked cancelled and aborted, so
                    // the UI sequence is never run against the older engine.
                    SetupLog.WriteToLog("The user refused to install Windows Installer.");

                    throw new SetupException("ImmediateRebootRequired");
                }
            }

            // Now set some defaults that can be used in the UISequence.
            SetDefaults();

            // Now check to make sure our User has local Admin Rights
            if (string.Compare(_iProperties.GetProperty("AdminUser"), "1") != 0)
            {
                 // AdminUser must be exactly "1"; any other value aborts with the localized
                 // not-admin message, after the UI sequence has already run.
                 SetupLog.WriteToLog("The user does not have admin rights. Setup must exit.");

                 throw new SetupException(locRm.GetString("IDS_NOT_ADMIN", _ci));
            }
        }

        /// <summary>
        /// Prepares properties and then runs the managed package's UI sequence. Only a fresh,
        /// non-admin install validates the language transform; every other case clears
        /// transformFile. Fresh and admin installs initialize the option trees. Because it always ends in RunMsiUiSequence,
        /// calling it twice runs the sequence twice.
        /// </summary>
        public void SetDefaults()
        {
            // The select managed method is always returning the one and only
            // managed msi.
            IProductMsi managedMsi = _iProdMsiMgr.SelectManaged();

            // IsInstalled on the managed package separates a fresh install from maintenance, and
            // an admin install takes the else branch even when nothing is installed.
            if (!managedMsi.IsInstalled() && !_iProperties.IsAdminInstall())
            {
                SetupLog.WriteToLog("The core product is not installed. We're doing a fresh " +
                    "installation of: " + managedMsi.DisplayName);

                // We should fix the Language Transform
                VerifyLanguageTransforms();

                // We should initialize our Options Tree.
                _iProdMsiMgr.InitializeAll();
                // Package trees first, then pdm option trees.
                _iProdMsiMgr.InitializeAllPdm();
            }
            else
            {
                // Pass an empty property.
                _iProperties.SetProperty("transformFile", "");

                // An admin install opens the packages by their file path.
                if (_iProperties.IsAdminInstall())
                {
                    _iProdMsiMgr.InitializeAll();
                    _iProdMsiMgr.InitializeAllPdm();
                }
            }

            // Runs on both branches, after transformFile and TRANSFORMS have been settled, so the
            // properties passed to the package reflect that choice.
            RunMsiUiSequence();
        }

        /// <summary>
        /// Resolves transformFile against SourcePath. For example, SourcePath C:\src and
        /// transformFile lang.mst give C:\src\lang.mst; if that file exists its full path goes into
        /// TRANSFORMS, otherwise transformFile is cleared. An empty transformFile leaves both
        /// properties untouched, and a rooted transformFile is kept as is by Path.Combine.
        /// </summary>
        private void VerifyLanguageTransforms()
        {
            // If this property is not empty (i.e. it is
            // a multi-lang package), then try to find this file.
            if (!string.IsNullOrEmpty(_iProperties.GetProperty("transformFile")))
            {
                // This is the filename of the lang transform file.
                string langTransform =
                    Path.Combine(_iProperties.GetProperty("SourcePath"), 
                    _iProperties.GetProperty("transformFile"));

                // If the lang transform file is not found, set this property 
                // to an empty string.
                if (!File.Exists(langTransform))
                {
                    // Only transformFile is cleared here; TRANSFORMS keeps whatever value it
                    // already had.
                    _iProperties.SetProperty("transformFile", "");
                }
                else
                {
                    // Great. The lang transform file was found. 
                    // Now set the Transforms property so
                    // that Setup will apply this Transform to the downloaded msi.
                    _iProperties.SetProperty("TRANSFORMS", langTransform);
                }
            }
        }

        /// <summary>
        /// Opens the managed package, pushes the public properties into it, runs AdminUISequence or
        /// InstallUISequence according to IsAdminInstall, then reads the properties back and closes
        /// the handle. TARGETDIR is captured before the sequence so the method can decide
        /// afterwards whether InstallFolder should supply the target.
        /// </summary>
        private void RunMsiUiSequence()
        {
            // Create a place to put our MsiHandle that is returned from our MsiOpen.
            IntPtr ipMsiHandle = new IntPtr(0);
            // Holds the result of the open and then of the sequence; each is checked before the
            // next step.
            InstallerWrapper.MSI_ERRORS eRet = InstallerWrapper.MSI_ERRORS.NoError;

            // This will always be the Managed Msi - which is setup to be the
            // core product that is always dependent on Windows Installer.
            IProductMsi managedMsi = _iProdMsiMgr.SelectManaged();

            // With no managed package the UI sequence is skipped and no error is raised.
            if (managedMsi == null)
            {
                return;
            }

            // Run the UISequence
            SetupLog.WriteToLog("Running the UISequence of: " + managedMsi.FileName);

            // Quick sanity check to make sure the PF_TORRORA property is set to 1.
            if (string.IsNullOrEmpty(_iProperties.GetProperty("PF_TORRORA")) || 
                string.Compare(_iProperties.GetProperty("PF_TORRORA"), "1") != 0)
            {
                // PF_TORRORA is forced to "1" before the package is opened; an empty value or any
                // other value is overwritten and logged.
                SetupLog.WriteToLog("The PF_TORRORA property is not set. Setting it to 1.");

                _iProperties.SetProperty("PF_TORRORA", "1");
            }

            // Then call MsiOpen on the Managed Msi package (our Core product).
            eRet = managedMsi.Open(ref ipMsiHandle);

            if (eRet != InstallerWrapper.MSI_ERRORS.NoError)
            {
                String strFileName = "";
                // The ref argument receives the last path item while the returned folder is
                // discarded, so for C:\src\core.msi strFileName becomes core.msi, and that file
                // name is what the user message shows.
                CPath.LopOffLastItem(managedMsi.FileName, ref strFileName);

                // Open Failed
                SetupLog.WriteToLog(String.Format(
                    "Setup failed to open the msi file: {0}",
                    managedMsi.FileName));

                throw new SetupException(String.Format(
                    locRm.GetString("ERROR_OPEN_MSI_FAILED", _ci),
                    strFileName));
            }
            // Saved before the public properties are passed in and before GetPropsFromCore reads
            // properties back, so the check near the end sees TARGETDIR as it was before the
            // sequence.
            string strSaveTargetDir = _iProperties.GetProperty("TARGETDIR");

            // Got our Handle - Now lets call MsiSetProperty for all of the public
            // properties.
            _iProperties.PassPublicPropsToCore(ipMsiHandle);

            // Call Sequence
            if (_iProperties.IsAdminInstall())
            {
                // Admin installs run AdminUISequence; the choice uses the same IsAdminInstall flag
                // that SetDefaults checked.
                eRet = InstallerWrapper.MsiInterop.MsiSequence
                (
                    ipMsiHandle,
                    "AdminUISequence",
                    0
                );
            }
            else
            {
                eRet = InstallerWrapper.MsiInterop.MsiSequence
                (
                    ipMsiHandle,
                    "InstallUISequence",
                    0
                );
            }

            // A failed sequence aborts with the same localized message and the same file-name text
            // as a failed open.
            if (eRet != InstallerWrapper.MSI_ERRORS.NoError)
            {
                String strFileName = "";
                CPath.LopOffLastItem(managedMsi.FileName, ref strFileName);

                // Sequence Failed
                InstallerWrapper.MsiInterop.MsiCloseHandle(ipMsiHandle);
                SetupLog.WriteToLog(String.Format(
                    "Setup failed to open the msi file: {0}",
                    managedMsi.FileName));

                throw new SetupException(String.Format(
                    locRm.GetString("ERROR_OPEN_MSI_FAILED", _ci),
                    strFileName));
            }
            else
            {
                // Call MsiGetProperty to get the Install/Target dir and whatever other
                // properties that were set from the Msi UISequence.
                _iProperties.GetPropsFromCore(ipMsiHandle);

                // Now close the MSI.
                InstallerWrapper.MsiInterop.MsiCloseHandle(ipMsiHandle);

                // The package's own log, named by MsiLogFile, is appended to the setup log only
                // after a successful sequence and after the handle has been closed.
                SetupLog.WriteTempMsiLogToLog(_iProperties.GetProperty("MsiLogFile"));

                // Finally we'll pass the InstallFolder relative path (if there is one)
                // from the msi tables to the Target dir property. This only happens
                // while the Core product is not installed.
                // Check to see if a TargetDir was set from the UISequence.
                string strSaveInstallFolder = _iProperties.GetProperty("InstallFolder");
                // InstallFolder supplies the target only when TARGETDIR was empty before the
                // sequence, the package is not installed and InstallFolder is set. For example,
                // ProgramFilesFolder C:\Program Files\ and InstallFolder Widget give TARGETDIR
                // C:\Program Files\Widget\, the trailing backslash added by GetPathAsFolder.
                if (string.IsNullOrEmpty(strSaveTargetDir) && 
                    !managedMsi.IsInstalled() && !string.IsNullOrEmpty(strSaveInstallFolder))
                {
                    string strFinalPath = Path.Combine(_iProperties.GetProperty("ProgramFilesFolder"),
                        strSaveInstallFolder);

                    // Set the TargetDir property now.
                    _iProperties.SetProperty("TARGETDIR",
                        CPath.GetPathAsFolder(strFinalPath));
                }
            }
        }

        #region Windows Installer Methods

        private bool WindowsInstallerNeedsUpgrade()
        {
            // First we'll get the Minimum Windows Installer Version from our .xml file.
            string strMinWiVersion = _iProperties.GetProperty("MinimumWindowsInstallerVersion");

            // If this version is empty, the configuration is invalid and Setup must exit.
            if (string.IsNullOrEmpty(strMinWiVersion))
            {
                SetupLog.WriteToLog("The MinimumWindowsInstallerVersion property is not set. Skipping the Windows Installer update.");
                
                // An empty minimum aborts with the XML-file message before msi.dll is read, so the
                // version check never runs without a target.
                throw new SetupException(String.Format(
                    locRm.GetString("IDS_XMLFILE_ERROR", _ci),
                    "Setup.exe"));
            }

            // Split our version into its numbers.
            string [] strMinWi = strMinWiVersion.Split('.');

            // Now we need to get the windows installer version from the clients machine.
            // We'll get a reference to the system directory and
            // we'll get the version of msi.dll.
            String strWinPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

            // Get the file version info from msi.dll.
            FileVersionInfo msiVersion = FileVersionInfo.GetVersionInfo(Path.Combine(strWinPath, "msi.dll"));

            SetupLog.WriteToLog("The minimum required version of Windows Installer is: " + strMinWiVersion);

            SetupLog.WriteToLog("The version of Windows Installer on this machine is: " + msiVersion.FileVersion);

            // Now we'll compare.
            // We'll just loop from 0 - 3 assuming that all versions probably have 4 number strings.
            string [] strInstWI = new string[] { msiVersion.FileMajorPart.ToString(), msiVersion.FileMinorPart.ToString(), msiVersion.FileBuildPart.ToString(), msiVersion.FilePrivatePart.ToString() };
            // fContinue stays true while parts are equal, and i is the index of the part being
            // compared.
            bool fContinue = true;
            int i=0;

            // Start the loop.
            while (fContinue)
            {
                // Each part at index i must parse as an integer, and both versions need a part at
                // every index the loop reaches, up to index 3.
                int iInstalledWINumber = Convert.ToInt32(strInstWI[i]);
                int iRequiredWINumber = Convert.ToInt32(strMinWi[i]);

                // If it is greater, get out of the loop - we don't need to do anything.
                if (iInstalledWINumber > iRequiredWINumber)
                {
                    SetupLog.WriteToLog("This machine does not need to upgrade Windows Installer.");
                    return false;
                }
                else if (iInstalledWINumber == iRequiredWINumber)
                {
                    // If we just checked the last number return from this method.
                    if (i == 3 || i == strMinWi.Length - 1)
                    {
                        // Equal at index 3 means all four parts match, which counts as new enough.
                        return false;
                    }
                    // If they are equal, let's loop around one more.
                    fContinue = true;
                }
                else
                {
                    // If it is less, also get out of the loop.
                    fContinue = false;
                }

                // Moves on to the next part; the loop exits only through a return or a smaller
                // part.
                i += 1;
            }

            // Reached only when an installed part was smaller than the required part at the same
            // index.
            SetupLog.WriteToLog("This machine needs to upgrade Windows Installer.");
            // Fall through means we still need to update.
            return true;
        }

        /// <summary>
        /// Runs WindowsInstallerSetupFile from the Tools folder under the current directory and
        /// returns its exit code. For example, wi.exe resolves to &lt;current dir&gt;\Tools\wi.exe.
        /// A missing property or file returns ERROR_INSTALL_FAILURE instead of throwing, so
        /// RunExtended reports it as a failed install.
        /// </summary>
        private UInt32 InstallWindowsInstaller()
        {
            // Get the path of the WindowsInstallerSetupFile.
            string strWindowsInstallerSetupFile = _iProperties.GetProperty("WindowsInstallerSetupFile");
            if (string.IsNullOrEmpty(strWindowsInstallerSetupFile))
            {
                SetupLog.WriteToLog("The WindowsInstallerSetupFile property is not set. Unable to install Windows Installer.");
                return (UInt32)InstallerWrapper.RETURNVALUES.ERROR_INSTALL_FAILURE;
            }

            string strWindowsInstallerPath = Path.Combine(Directory.GetCurrentDirectory(),
                @"Tools\" + strWindowsInstallerSetupFile);

            // Sanity check - make sure the file is there.
            if (!File.Exists(strWindowsInstallerPath))
            {
                SetupLog.WriteToLog("The Windows Installer Setup File is missing from the installer source files. Unable to install Windows Installer.");
                return (UInt32)InstallerWrapper.RETURNVALUES.ERROR_INSTALL_FAILURE;
            }

            // This will be the path and name of the logfile that is created by the 
            // Windows Installer Setup.
            string strLogFile = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "WindowsInstallerSetupLog.log");

            // Now, we are actually going to launch the Windows Installer setup quietly - and then return
            // back to our setup.
            SetupLog.WriteToLog("Launching the Windows Installer setup.");
            // /quiet runs the setup without its own UI, /norestart leaves the reboot decision to
            // RunExtended, and /log writes to %TEMP%\WindowsInstallerSetupLog.log.
            ProcessStartInfo startInfo = new ProcessStartInfo(strWindowsInstallerPath,
                " /quiet /norestart /log:" + strLogFile);

            Process installWinInstaller = Process.Start(startInfo);
            // WaitForExit has no timeout, so this step blocks until the setup process ends, which
            // makes ExitCode valid to read.
            installWinInstaller.WaitForExit();

            // Return the Windows Installer setup's return code.
            return (UInt32)installWinInstaller.ExitCode;
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Turns flags stored as strings by earlier startup code into a thrown SetupException, one
        /// check at a time. The first flag that is set wins, so the order decides which message the
        /// user sees when several are set. MutexCreated trips on "0" and every other flag trips on
        /// "1".
        /// </summary>
        private void RuntimeErrorChecks()
        {
            // First check to see if Setup.exe is already running. If it is,
            // we need to stop. We shouldn't allow multiple instances of
            // Setup.exe running. This can cause problems with the Windows
            // Installer - which only allows one install at a time.
            if (string.Compare(_iProperties.GetProperty("MutexCreated"), "0") == 0)
            {
                // MutexCreated "0" means another instance already holds the setup mutex, and this
                // run stops before touching Windows Installer.
                SetupLog.WriteToLog("SetupApp is already running");
                throw new SetupException(String.Format(
                    locRm.GetString("IDS_SETUPAPP_RUNNING", _ci), "Setup.exe"));
            }

            // First check to see if there was a problem with the XML file.
            if (string.Compare(_iProperties.GetProperty("XMLParsingError"), "1") == 0)
            {
                // XMLParsingError is the flag XMLParser.ReadConfigFile sets on every failure it
                // reports.
                SetupLog.WriteToLog("Unable to parse the Setup.xml Config file - exiting app");
                throw new SetupException(
                    locRm.GetString("IDS_XMLFILE_ERROR", _ci));
            }

            // Second - Project Dll's EntryPoint was not found.
            if (string.Compare(_iProperties.GetProperty("ProjectDllEntryPointError"), "1") == 0)
            {
                SetupLog.WriteToLog(String.Format("Unable to find the entry point in the project DLL: {0}.",
                    _iProperties.GetProperty("dllName")));

                throw new SetupException(String.Format(
                    locRm.GetString("ERROR_LOADING_PROJECT_DLL", _ci), 
                    _iProperties.GetProperty("dllName")));
            }

            // Third - Project DLL wasn't found.
            if (string.Compare(_iProperties.GetProperty("ProjectDllLoadError"), "1") == 0)
            {
                SetupLog.WriteToLog(String.Format("There was a problem loading the project DLL: {0}.",
                    _iProperties.GetProperty("dllName")));

                throw new SetupException(String.Format(
                    locRm.GetString("ERROR_LOADING_PROJECT_DLL", _ci),
                    _iProperties.GetProperty("dllName")));
            }

            // Fourth - Project DLL entry is empty.
            if (string.Compare(_iProperties.GetProperty("ProjectDllNameEmpty"), "1") == 0)
            {
                SetupLog.WriteToLog("The ProjectDLL name in Setup.xml is empty.");

                // This uses the same project-DLL message as the two checks above, filled with
                // dllName, which is empty in this case.
                throw new SetupException(String.Format(
                    locRm.GetString("ERROR_LOADING_PROJECT_DLL", _ci),
                    _iProperties.GetProperty("dllName")));
            }

            // Next check to see if there was a problem with the command line args.
            if (string.Compare(_iProperties.GetProperty("ParseParamError"), "1") == 0)
            {
                SetupLog.WriteToLog(String.Format("Invalid command line argument: '{0}'.",
                    _iProperties.GetProperty("ErrorArg")));

                throw new SetupException(String.Format(
                    locRm.GetString("ERROR_INVALID_COMMANDLINE", _ci),
                    _iProperties.GetProperty("ErrorArg")));
            }

            // Check for Null Args.
            if (string.Compare(_iProperties.GetProperty("NullCommandLineArgs"), "1") == 0)
            {
                // Empty command lines are rejected with their own localized message, separate from
                // the invalid-argument case above.
                SetupLog.WriteToLog("The command line argument list is empty.");

                throw new SetupException(
                    locRm.GetString("ERROR_EMPTY_COMMANDLINE", _ci));
            }

            // Final check to make sure everything was properly initialized.
            if (string.Compare(_iProperties.GetProperty("EmptyProductDisplayName"), "1") == 0)
            {
                SetupLog.WriteToLog("The ProductDisplayName property is not set.");

                throw new SetupException(
                    locRm.GetString("IDS_XMLFILE_ERROR", _ci));
            }

            // Make sure that we are running on a supported OS.
            if (string.Compare(_iProperties.GetProperty("InvalidOSFound"), "1") == 0)
            {
                SetupLog.WriteToLog("An unsupported Operating System was detected. Setup must exit.");

                // The supported-OS check comes last, and its message names the product using
                // ProductDisplayName.
                throw new SetupException(String.Format(
                    locRm.GetString("IDS_ERROR_INVALIDOSVERSION", _ci),
                    _iProperties.GetProperty("ProductDisplayName")));
            }
        }

        #endregion

        #endregion
    }
}
