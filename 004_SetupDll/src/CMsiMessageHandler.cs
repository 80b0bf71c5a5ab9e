/*
 * Acts as the external user-interface handler that Windows Installer calls for each message while
 * a chain of packages runs, and keeps the combined progress for the whole chain. The code expects
 * NotifyInitialize first, which picks the message mask and registers InstallUIHandler.
 * NotifyChainStarted comes next, then NotifyNextMsiInChainStarted and NotifyCurrentMsiInChainEnded
 * around each package, and finally NotifyChainEnd and NotifyTerminate. InstallUIHandler masks the
 * message type, records the context and dispatches to a handler that raises the matching event;
 * progress, action-start and action-data messages also update per-package byte counters, which
 * DisplayProgressMessage turns into one 0–100 figure. A cancel request sets flags that make later
 * progress replies cancel the running package, switch the percentage into a falling rollback
 * figure and refuse the next package. SetSuspendMsi and SetResumeMsi block and release the thread
 * delivering progress messages.
 */
using System;
using System.Threading;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security;
using System.Reflection;
using InstallerWrapper;
namespace SetupDll
{
	 public class CMsiMessageHandler : IMsiMessageHandler, IMSIEventPublisher
    {
        /// <summary>
        /// Backing delegate for UpdateProgress; it stays null until a handler is added, so every
        /// raiser checks it before invoking.
        /// </summary>
        private UpdateProgressHandler _onUpdateProgress;

        /// <summary>
        /// Every event in this class uses the same accessor pattern: add and remove combine or
        /// remove the delegate under a lock on this instance, so subscriptions made from different
        /// threads do not drop each other's handlers.
        /// </summary>
        public event UpdateProgressHandler UpdateProgress
        {
            add
            {
                lock (this)
                {
                    _onUpdateProgress = (UpdateProgressHandler)Delegate.Combine(_onUpdateProgress, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onUpdateProgress = (UpdateProgressHandler)Delegate.Remove(_onUpdateProgress, value);
                }
            }
        }

        private CancelSetupHandler _onCancelSetup;

        public event CancelSetupHandler CancelSetup
        {
            add
            {
                lock (this)
                {
                    _onCancelSetup = (CancelSetupHandler)Delegate.Combine(_onCancelSetup, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onCancelSetup = (CancelSetupHandler)Delegate.Remove(_onCancelSetup, value);
                }
            }
        }

        private INSTALLMESSAGE_ACTIONDATA_delegate _onActionData;

        public event INSTALLMESSAGE_ACTIONDATA_delegate eventINSTALLMESSAGE_ACTIONDATA
        {
            add
            {
                lock (this)
                {
                    _onActionData = (INSTALLMESSAGE_ACTIONDATA_delegate)Delegate.Combine(_onActionData, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onActionData = (INSTALLMESSAGE_ACTIONDATA_delegate)Delegate.Remove(_onActionData, value);
                }
            }
        }

        private INSTALLMESSAGE_ACTIONSTART_delegate _onActionStart;

        public event INSTALLMESSAGE_ACTIONSTART_delegate eventINSTALLMESSAGE_ACTIONSTART
        {
            add
            {
                lock (this)
                {
                    _onActionStart = (INSTALLMESSAGE_ACTIONSTART_delegate)Delegate.Combine(_onActionStart, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onActionStart = (INSTALLMESSAGE_ACTIONSTART_delegate)Delegate.Remove(_onActionStart, value);
                }
            }
        }

        private INSTALLMESSAGE_COMMONDATA_delegate _onCommonData;

        public event INSTALLMESSAGE_COMMONDATA_delegate eventINSTALLMESSAGE_COMMONDATA
        {
            add
            {
                lock (this)
                {
                    _onCommonData = (INSTALLMESSAGE_COMMONDATA_delegate)Delegate.Combine(_onCommonData, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onCommonData = (INSTALLMESSAGE_COMMONDATA_delegate)Delegate.Remove(_onCommonData, value);
                }
            }
        }

        private INSTALLMESSAGE_ERROR_delegate _onError;

        public event INSTALLMESSAGE_ERROR_delegate eventINSTALLMESSAGE_ERROR
        {
            add
            {
                lock (this)
                {
                    _onError = (INSTALLMESSAGE_ERROR_delegate)Delegate.Combine(_onError, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onError = (INSTALLMESSAGE_ERROR_delegate)Delegate.Remove(_onError, value);
                }
            }
        }

        private INSTALLMESSAGE_FATALEXIT_delegate _onFatalExit;

        public event INSTALLMESSAGE_FATALEXIT_delegate eventINSTALLMESSAGE_FATALEXIT
        {
            add
            {
                lock (this)
                {
                    _onFatalExit = (INSTALLMESSAGE_FATALEXIT_delegate)Delegate.Combine(_onFatalExit, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onFatalExit = (INSTALLMESSAGE_FATALEXIT_delegate)Delegate.Remove(_onFatalExit, value);
                }
            }
        }

        private INSTALLMESSAGE_FILESINUSE_delegate _onFilesInUse;

        public event INSTALLMESSAGE_FILESINUSE_delegate eventINSTALLMESSAGE_FILESINUSE
        {
            add
            {
                lock (this)
                {
                    _onFilesInUse = (INSTALLMESSAGE_FILESINUSE_delegate)Delegate.Combine(_onFilesInUse, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onFilesInUse = (INSTALLMESSAGE_FILESINUSE_delegate)Delegate.Remove(_onFilesInUse, value);
                }
            }
        }

        /// <summary>
        /// Raised with no arguments, so subscribers never see the info message text.
        /// </summary>
        private INSTALLMESSAGE_INFO_delegate _onInfo;

        public event INSTALLMESSAGE_INFO_delegate eventINSTALLMESSAGE_INFO
        {
            add
            {
                lock (this)
                {
                    _onInfo = (INSTALLMESSAGE_INFO_delegate)Delegate.Combine(_onInfo, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onInfo = (INSTALLMESSAGE_INFO_delegate)Delegate.Remove(_onInfo, value);
                }
            }
        }

        /// <summary>
        /// Raised from NotifyInitialize with the command line text, before the UI level and message
        /// mask are chosen.
        /// </summary>
        private INSTALLMESSAGE_INITIALIZE_delegate _onInitialize;

        public event INSTALLMESSAGE_INITIALIZE_delegate eventINSTALLMESSAGE_INITIALIZE
        {
            add
            {
                lock (this)
                {
                    _onInitialize = (INSTALLMESSAGE_INITIALIZE_delegate)Delegate.Combine(_onInitialize, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onInitialize = (INSTALLMESSAGE_INITIALIZE_delegate)Delegate.Remove(_onInitialize, value);
                }
            }
        }

        private INSTALLMESSAGE_OUTOFDISKSPACE_delegate _onOutOfDiskSpace;

        public event INSTALLMESSAGE_OUTOFDISKSPACE_delegate eventINSTALLMESSAGE_OUTOFDISKSPACE
        {
            add
            {
                lock (this)
                {
                    _onOutOfDiskSpace = (INSTALLMESSAGE_OUTOFDISKSPACE_delegate)Delegate.Combine(_onOutOfDiskSpace, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onOutOfDiskSpace = (INSTALLMESSAGE_OUTOFDISKSPACE_delegate)Delegate.Remove(_onOutOfDiskSpace, value);
                }
            }
        }

        /// <summary>
        /// Raised with the raw progress string on every progress message, after any pause has been
        /// released and before the string is parsed.
        /// </summary>
        private INSTALLMESSAGE_PROGRESS_delegate _onProgress;

        public event INSTALLMESSAGE_PROGRESS_delegate eventINSTALLMESSAGE_PROGRESS
        {
            add
            {
                lock (this)
                {
                    _onProgress = (INSTALLMESSAGE_PROGRESS_delegate)Delegate.Combine(_onProgress, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onProgress = (INSTALLMESSAGE_PROGRESS_delegate)Delegate.Remove(_onProgress, value);
                }
            }
        }

        private INSTALLMESSAGE_RESOLVESOURCE_delegate _onResolveSource;

        public event INSTALLMESSAGE_RESOLVESOURCE_delegate eventINSTALLMESSAGE_RESOLVESOURCE
        {
            add
            {
                lock (this)
                {
                    _onResolveSource = (INSTALLMESSAGE_RESOLVESOURCE_delegate)Delegate.Combine(_onResolveSource, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onResolveSource = (INSTALLMESSAGE_RESOLVESOURCE_delegate)Delegate.Remove(_onResolveSource, value);
                }
            }
        }

        private INSTALLMESSAGE_SHOWDIALOG_delegate _onShowDialog;

        public event INSTALLMESSAGE_SHOWDIALOG_delegate eventINSTALLMESSAGE_SHOWDIALOG
        {
            add
            {
                lock (this)
                {
                    _onShowDialog = (INSTALLMESSAGE_SHOWDIALOG_delegate)Delegate.Combine(_onShowDialog, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onShowDialog = (INSTALLMESSAGE_SHOWDIALOG_delegate)Delegate.Remove(_onShowDialog, value);
                }
            }
        }

        private INSTALLMESSAGE_TERMINATE_delegate _onTerminate;

        /// <summary>
        /// Raised from NotifyTerminate with the final result text before the summary is logged.
        /// </summary>
        public event INSTALLMESSAGE_TERMINATE_delegate eventINSTALLMESSAGE_TERMINATE
        {
            add
            {
                lock (this)
                {
                    _onTerminate = (INSTALLMESSAGE_TERMINATE_delegate)Delegate.Combine(_onTerminate, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onTerminate = (INSTALLMESSAGE_TERMINATE_delegate)Delegate.Remove(_onTerminate, value);
                }
            }
        }

        private INSTALLMESSAGE_USER_delegate _onUser;

        public event INSTALLMESSAGE_USER_delegate eventINSTALLMESSAGE_USER
        {
            add
            {
                lock (this)
                {
                    _onUser = (INSTALLMESSAGE_USER_delegate)Delegate.Combine(_onUser, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onUser = (INSTALLMESSAGE_USER_delegate)Delegate.Remove(_onUser, value);
                }
            }
        }

        private INSTALLMESSAGE_WARNING_delegate _onWarning;

        public event INSTALLMESSAGE_WARNING_delegate eventINSTALLMESSAGE_WARNING
        {
            add
            {
                lock (this)
                {
                    _onWarning = (INSTALLMESSAGE_WARNING_delegate)Delegate.Combine(_onWarning, value);
                }
            }
            remove
            {
                lock (this)
                {
                    _onWarning = (INSTALLMESSAGE_WARNING_delegate)Delegate.Remove(_onWarning, value);
                }
            }
        }

        //------------------------------------------------------------------------------
       private int
           PROGRESS_INSCRIPT_RATIO_ADMIN = 3,
           PROGRESS_INSCRIPT_RATIO_INSTALL = 5;
       /// <summary>
       /// Cleared after the first start of the InstallRemoveTorroraUsbDriverNT action for one specific
       /// product, so only later starts of that action push a progress update; nothing sets it back
       /// to true, so it spans the whole life of this object.
       /// </summary>
       private bool m_bInstallRemoveTorroraUsbDriverNT = true;

		 /// <summary>
		 /// Stores the property and product sources and puts every counter, flag and text into its
		 /// idle state; no Windows Installer registration happens until NotifyInitialize runs.
		 /// </summary>
		 public CMsiMessageHandler(IProperties iProperties, IProductMsiManager iProdMsiMgr)
		 {
			  _iProperties = iProperties;
			  _iProdMsiMgr = iProdMsiMgr;

           m_structProgressInfo.fProgress = 0.0F;
           m_structProgressInfo.szProgressText = "";

           // The delegate is created once and kept in _handler so the instance later passed to
           // MsiSetExternalUI is the same one NotifyCancelSetup invokes.
           _handler = new MsiInstallUIHandler(this.InstallUIHandler);
			  m_strProgressTextFormatted = "";

			  // The pause event starts unsignaled, but it is only waited on while _bPauseMsi is
			  // true, which only SetSuspendMsi sets.
			  _pauseMsi = new ManualResetEvent(false);
			  _bPauseMsi = false;
			  m_bAutoResetProgress = false;
			  m_bLogU = false;
			  m_fInScriptRatio = 0;
           m_bForwardProgress = false;
			  m_bInScript = false;
			  m_bEnableActionData = false;
			  m_bCancel = false;
			  m_bCancelChain = false;
			  // Holds the four numeric fields of the last parsed progress message;
			  // OnInstallMessageProgress reads them by index, so the array needs exactly four
			  // slots.
			  m_aiProgressField = new int[4];
			  m_aiProgressField[0] = 0;
			  m_aiProgressField[1] = 0;
			  m_aiProgressField[2] = 0;
			  m_aiProgressField[3] = 0;
			  m_iRunning = 0;
			  m_iNumberToInstall = 0;
			  m_fOverallProgress = 0.0F;
			  m_iOverallProgressFromLastInstaller = 0;
			  m_iNumberOfInstallsCompleted = 0;
			  m_bInstallChainStarted = false;
			  m_bRollbackProgress = false;
			  m_strProgressText = "";
			  m_pvCurrentContext = CONTEXT_TYPE.CONTEXT_NONE;
			  m_strCurrentMsiApi = "";
			  m_strRunningMsi = "";
			  m_strAction = "";
			  m_strActionTime = "";
			  m_strActionDesc = "";
			  m_strField1 = "";
			  m_strField2 = "";
			  m_strField3 = "";
			  m_strField4 = "";
			  // Full UI is only the starting value; NotifyInitialize replaces it with the level
			  // read from the properties.
			  m_iUILevel = INSTALLUILEVEL.INSTALLUILEVEL_FULL;
			  m_bIsAdminAction = false;
			  m_lMsiProgress = 0;
			  m_iMsiProgressStep = 0;
			  m_lMsiProgressTotal = 0;
			  m_bDisableRollback = false;

			  m_bUseMsiProgress = false;
			  m_iNumberToInstallTemp = 0;
			  m_iOverallProgressFromLastInstallerTemp = 0;
			  m_fOverallProgressTemp = 0;
			  m_iRunningTemp = 0;
			  m_strProgressTextTemp = "";
		 }

		 /// <summary>
		 /// Snapshot of the last overall percent and text sent through UpdateProgress, filled by
		 /// DisplayProgressMessage just before it raises the event.
		 /// </summary>
		 public struct UPDATEPROGRESS_INFO
		 {
			  public float fProgress;
           public string szProgressText;
		 };

		 /// <summary>
		 /// Callback registered with MsiSetExternalUI and also invoked directly by
		 /// NotifyCancelSetup; ctContext tells them apart (1 from Windows Installer, 2 from setup),
		 /// and the int returned is the answer Windows Installer receives for the message.
		 /// </summary>
		 public int InstallUIHandler(IntPtr ctContext, uint iMessageType, string strMessage)
		 {
			  // Windows Installer packs the message type into the top byte and button and icon
			  // flags into the lower bits, so masking with 0xFF000000 leaves only the type that
			  // the switch compares against.
			  INSTALLMESSAGE im_Message_Type_msi =
				  (INSTALLMESSAGE)(0xFF000000 & (iMessageType));
			  INSTALLMESSAGE im_Message_Type_setup =
				  (INSTALLMESSAGE)(0xFF000000 & (iMessageType));

			  INSTALLMESSAGE im_Message_Type = im_Message_Type_msi;
			  if ((int)CMsiMessageHandler.CONTEXT_TYPE.CONTEXT_SETUP == ctContext.ToInt32())
			  {
					im_Message_Type = im_Message_Type_setup;
			  }

			  // The context is stored before dispatch because OnInstallMessageShowDialog reads it
			  // to decide whether to log.
			  SetContext((CMsiMessageHandler.CONTEXT_TYPE)ctContext.ToInt32());

			  switch (im_Message_Type)
			  {
					case INSTALLMESSAGE.INSTALLMESSAGE_FATALEXIT:
						 return OnInstallMessageFatalExit(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_ERROR:
						 return OnInstallMessageError(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_WARNING:
						 return OnInstallMessageWarning(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_INFO:
						 return OnInstallMessageInfo();
					case INSTALLMESSAGE.INSTALLMESSAGE_USER:
						 return OnInstallMessageUser(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_OUTOFDISKSPACE:
						 return OnInstallMessageOutOfDiskSpace(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_RESOLVESOURCE:
						 return OnInstallMessageResolveSource();
					case INSTALLMESSAGE.INSTALLMESSAGE_FILESINUSE:
						 return OnInstallMessageFilesInUse();
					case INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART:
						 return OnInstallMessageActionStart(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA:
						 return OnInstallMessageActionData(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_COMMONDATA:
						 return OnInstallMessageCommonData(strMessage);
					case INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS:
						 {
							  // A suspended installation is held here: this thread blocks on the
							  // event until SetResumeMsi signals it, and Windows Installer waits
							  // with it because it is waiting for this callback to return. Only
							  // progress messages are held; every other type still passes through.
							  if (true == _bPauseMsi)
							  {
									_pauseMsi.WaitOne();
							  }

							  int iRet = OnInstallMessageProgress(strMessage);
							  // Sleep(0) gives up the rest of the time slice so other ready
							  // threads can run between the frequent progress messages.
							  System.Threading.Thread.Sleep(0);
							  return iRet;
						 }
					case INSTALLMESSAGE.INSTALLMESSAGE_SHOWDIALOG:
						 return OnInstallMessageShowDialog(strMessage);
					case INSTALLMESSAGE.SETUP_CANCELSETUP:
						 return OnSetupMessageCancelSetup();

					default:
						 return OnInstallDefault(strMessage);
			  }
		 }

		 /// <summary>
		 /// Subscribers run on the thread that delivered the message, so one that touches Windows
		 /// Forms controls has to marshal to the control's thread itself.
		 /// </summary>
		 private void NotifyUpdateProgress(UpdateProgressArgs args)
		 {
           if (_onUpdateProgress != null)
				  _onUpdateProgress(args);
		 }

		 /// <summary>
		 /// Sends the cancel through the same delegate Windows Installer calls, with context 2 and
		 /// type SETUP_CANCELSETUP, so InstallUIHandler records setup context and
		 /// OnSetupMessageCancelSetup sets the cancel flags; the text argument is ignored. The
		 /// cancel takes effect at the next progress reply and at the next package start.
		 /// </summary>
		 public void NotifyCancelSetup()
		 {
			  _handler(new IntPtr((int)CONTEXT_TYPE.CONTEXT_SETUP), (uint)INSTALLMESSAGE.SETUP_CANCELSETUP, "Not Used");
		 }

		 /// <summary>
		 /// The flag is raised and then the event is reset; the progress branch of InstallUIHandler
		 /// checks the flag and then blocks on the event, so the next progress message after this
		 /// call stops the installation in place.
		 /// </summary>
		 public void SetSuspendMsi()
		 {
			  _bPauseMsi = true;
			  _pauseMsi.Reset();
		 }

		 /// <summary>
		 /// Clears the flag and signals the event, releasing a thread already blocked in WaitOne;
		 /// as a manual-reset event it stays signaled until the next suspend.
		 /// </summary>
		 public void SetResumeMsi()
		 {
			  _bPauseMsi = false;
			  _pauseMsi.Set();
		 }

		 /// <summary>
		 /// Writes the final summary for the whole run. The first of SetupCancelled,
		 /// SetupExceptionOccurred and SetupSuccessRebootDeclined found set to "1" picks the
		 /// wording, so a cancelled run is reported as cancelled even when an exception was also
		 /// flagged. The method always returns 1.
		 /// </summary>
		 public int NotifyTerminate(string strMessage)
		 {
			  string strTemp = "";

           if (_onTerminate != null)
				  _onTerminate(strMessage);

			  try
			  {
					SetupLog.WriteToLog("================================================================================\r\n");

					if (String.Compare(_iProperties.GetProperty("SetupCancelled"), "1") == 0)
					{
                    strTemp = String.Format("{0} Installation Was Cancelled/Rolled Back.", _iProperties.GetProperty("ProductDisplayName"));
					}
					else if (String.Compare(_iProperties.GetProperty("SetupExceptionOccurred"), "1") == 0)
					{
						 strTemp = String.Format("An exception occurred in the {0} installation.",
							 _iProperties.GetProperty("ProductDisplayName"));
					}
					else if (String.Compare(_iProperties.GetProperty("SetupSuccessRebootDeclined"), "1") == 0)
					{
                    strTemp = String.Format("{0} Installation Complete. A reboot is still necessary, but was declined.",
                        _iProperties.GetProperty("ProductDisplayName"));
					}
					else
					{
                    strTemp = String.Format("{0} Installation Complete.", _iProperties.GetProperty("ProductDisplayName"));
					}

					SetupLog.WriteToLog(strTemp);

					// strMessage carries the numeric final result; a non-numeric value throws
					// here, the catch below absorbs it, and the result line is not written.
					int iRetVal = Convert.ToInt32(strMessage);

					strTemp =
						String.Format("Result: {0} -- {1}",
						iRetVal, CMSI.GetMsiErrorMessage(iRetVal));

					// When an exception was flagged only the summary line appears, without the
					// result line.
					if (String.Compare(_iProperties.GetProperty("SetupExceptionOccurred"), "1") != 0)
					{
						 SetupLog.WriteToLog(strTemp);
					}
			  }
			  catch
			  {
			  }

			  return 1;
		 }

		 /// <summary>
		 /// Has to run before any package starts: it fixes the admin flag, UI level and rollback
		 /// flag that the progress code reads, chooses which message types Windows Installer
		 /// forwards, and registers InstallUIHandler with context 1, so every forwarded message
		 /// reaches the handler tagged as an MSI message.
		 /// </summary>
		 public int NotifyInitialize(string strMessage)
		 {
           if (_onInitialize != null)
				  _onInitialize(strMessage);

			  if (true == _iProperties.IsAdminInstall())
			  {
					m_bIsAdminAction = true;
			  }
			  else
			  {
					m_bIsAdminAction = false;
			  }

			  m_iUILevel = (INSTALLUILEVEL)(_iProperties.GetUILevel());

			  // Only ever sets the flag; any value other than "1" leaves it as it was.
			  if (String.Compare(_iProperties.GetProperty("DISABLEROLLBACK"), "1") == 0)
			  {
					m_bDisableRollback = true;
			  }

			  int iINSTALLLOGMODE = 0;

			  string strLogOptions = _iProperties.GetProperty("Log_Options");

			  // With the default "voicewarmup", all six letters tested below (m, e, w, u, a, r)
			  // are present, so the fatal-exit, error, warning, user, action-start and action-data
			  // bits are all set.
			  if (String.IsNullOrEmpty(strLogOptions))
			  {
					SetupLog.WriteToLog("The Log_Options property is not set. Setting the default logging options to voicewarmup.");
					strLogOptions = "voicewarmup";
			  }

			  if (strLogOptions.IndexOf('m') >= 0)
			  {
					iINSTALLLOGMODE |= INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT;
			  }
			  if (strLogOptions.IndexOf('e') >= 0)
			  {
					iINSTALLLOGMODE |= INSTALLLOGMODE.INSTALLLOGMODE_ERROR;
			  }
			  if (strLogOptions.IndexOf('w') >= 0)
			  {
					iINSTALLLOGMODE |= INSTALLLOGMODE.INSTALLLOGMODE_WARNING;
			  }
			  if (strLogOptions.IndexOf('u') >= 0)
			  {
					// 8
					m_bLogU = true;
					iINSTALLLOGMODE |= INSTALLLOGMODE.INSTALLLOGMODE_USER;
			  }
			  if (strLogOptions.IndexOf('a') >= 0)
			  {
					// 256
					iINSTALLLOGMODE |= INSTALLLOGMODE.INSTALLLOGMODE_ACTIONSTART;
			  }
			  if (strLogOptions.IndexOf('r') >= 0)
			  {
					// 512
					iINSTALLLOGMODE |= INSTALLLOGMODE.INSTALLLOGMODE_ACTIONDATA;
			  }

			  // Basic UI adds the progress, action-start and action-data bits to the
			  // letter-derived ones, which the percentage calculation in this class depends on.
			  if (INSTALLUILEVEL.INSTALLUILEVEL_BASIC == m_iUILevel)
			  {
					iINSTALLLOGMODE =
						iINSTALLLOGMODE |
						INSTALLLOGMODE.INSTALLLOGMODE_PROGRESS |
						INSTALLLOGMODE.INSTALLLOGMODE_ACTIONSTART |
						INSTALLLOGMODE.INSTALLLOGMODE_ACTIONDATA;
			  }


			  // Reduced and full UI replace the letter-derived mask entirely with a fixed set that
			  // covers most message types but not info or files-in-use, so for those levels
			  // Log_Options only affects m_bLogU.
			  if ((INSTALLUILEVEL.INSTALLUILEVEL_REDUCED == m_iUILevel) ||
					(INSTALLUILEVEL.INSTALLUILEVEL_FULL == m_iUILevel))
			  {
					iINSTALLLOGMODE =
						 (
						 INSTALLLOGMODE.INSTALLLOGMODE_FATALEXIT |
						 INSTALLLOGMODE.INSTALLLOGMODE_ERROR |
						 INSTALLLOGMODE.INSTALLLOGMODE_WARNING |
						 INSTALLLOGMODE.INSTALLLOGMODE_PROGRESS |
						 INSTALLLOGMODE.INSTALLLOGMODE_ACTIONSTART |
						 INSTALLLOGMODE.INSTALLLOGMODE_ACTIONDATA |
						 INSTALLLOGMODE.INSTALLLOGMODE_USER |
						 INSTALLLOGMODE.INSTALLLOGMODE_COMMONDATA |
						 INSTALLLOGMODE.INSTALLLOGMODE_INITIALIZE |
						 INSTALLLOGMODE.INSTALLLOGMODE_TERMINATE |
						 INSTALLLOGMODE.INSTALLLOGMODE_RESOLVESOURCE |
						 INSTALLLOGMODE.INSTALLLOGMODE_SHOWDIALOG |
						 INSTALLLOGMODE.INSTALLLOGMODE_OUTOFDISKSPACE
						 );

					if (true == m_bLogU)
					{
						 iINSTALLLOGMODE = iINSTALLLOGMODE | INSTALLLOGMODE.INSTALLLOGMODE_USER;
					}
			  }

			  // Reduced UI, and refresh or upgrade runs, let Windows Installer show its own
			  // progress-only UI; every other run hides its UI except for source resolution and
			  // leaves progress display to the events raised here.
			  IntPtr prev = IntPtr.Zero;
			  if (INSTALLUILEVEL.INSTALLUILEVEL_REDUCED == m_iUILevel)
			  {
					MsiInterop.MsiSetInternalUI(
						 INSTALLUILEVEL.INSTALLUILEVEL_DEFAULT |
						 INSTALLUILEVEL.INSTALLUILEVEL_NONE |
						 INSTALLUILEVEL.INSTALLUILEVEL_PROGRESSONLY,
						 ref prev
						 );
			  }
			  else if (
				  (String.Compare(_iProperties.GetProperty("REFRESHINGSAMEVERSION"), "1") == 0) ||
				  (String.Compare(_iProperties.GetProperty("UPGRADINGPREVIOUSVERSION"), "1") == 0))
			  {
					MsiInterop.MsiSetInternalUI(
						 INSTALLUILEVEL.INSTALLUILEVEL_DEFAULT |
						 INSTALLUILEVEL.INSTALLUILEVEL_NONE |
						 INSTALLUILEVEL.INSTALLUILEVEL_PROGRESSONLY,
						 ref prev
						 );
			  }
			  else
			  {
					MsiInterop.MsiSetInternalUI(
						 INSTALLUILEVEL.INSTALLUILEVEL_NONE |
						 INSTALLUILEVEL.INSTALLUILEVEL_SOURCERESONLY,
						 ref prev
						 );
			  }

			  SetupLog.WriteToLog("Initializing");

			  string strStatusMessage;
           if (String.Compare(strMessage, "") == 0)
           {
               strStatusMessage = "SETUPAPP COMMAND LINE: empty, no values passed in.";
           }
           else
           {
               strStatusMessage = String.Format("SETUPAPP COMMAND LINE: {0}", strMessage);
           }

			  SetupLog.WriteToLog(strStatusMessage);

			  try
			  {
					// For refresh or upgrade runs a null handler is registered, so no messages
					// reach InstallUIHandler and none of the events or progress updates in this
					// class fire for those runs; every other run registers the mask built above
					// with context 1.
					if ((String.Compare(_iProperties.GetProperty("REFRESHINGSAMEVERSION"), "1") == 0) ||
					 (String.Compare(_iProperties.GetProperty("UPGRADINGPREVIOUSVERSION"), "1") == 0))
					{
						 MsiInterop.MsiSetExternalUI(null, (uint)(iINSTALLLOGMODE), new IntPtr((int)CONTEXT_TYPE.CONTEXT_MSI));
					}
					else
					{
						 MsiInterop.MsiSetExternalUI(_handler, (uint)(iINSTALLLOGMODE), new IntPtr((int)CONTEXT_TYPE.CONTEXT_MSI));
					}
			  }
			  catch (Exception e)
			  {
					String strStatus;
					strStatus = String.Format("MsiSetExternalUI failed: {0}", e.Message);
					SetupLog.WriteToLog(strStatus);
			  }

			  return 1;
		 }

		 /// <summary>
		 /// Resets the chain-wide counters and context, then walks the product list to set
		 /// m_iNumberToInstall, the divisor DisplayProgressMessage uses to give each package an
		 /// equal share of 100 percent, and logs the plan. Executables are logged and numbered but
		 /// not counted as installs, and a package's PDM list is only examined when the package
		 /// itself is scheduled.
		 /// </summary>
		 public int NotifyChainStarted()
		 {
			  m_iRunning = 0;
			  m_iNumberToInstall = 0;
			  m_fOverallProgress = 0;
			  m_iOverallProgressFromLastInstaller = 0;
			  m_iNumberOfInstallsCompleted = 0;

			  m_bInstallChainStarted = true;
			  m_bRollbackProgress = false;

			  m_pvCurrentContext = CONTEXT_TYPE.CONTEXT_NONE;
			  m_strCurrentMsiApi = "";
			  m_strRunningMsi = "";
			  m_strAction = "";
			  m_strActionTime = "";
			  m_strActionDesc = "";
			  m_strField1 = "";
			  m_strField2 = "";
			  m_strField3 = "";
			  m_strField4 = "";

			  String strTest = "";
			  int iEachItem = 0;
			  int iRunningItem = 0;
			  String strLogString = "Execute Chain:\r\n";
           string strPCode, strFile;

			  string[] strProductArray = _iProdMsiMgr.GetProductList();
           IProductMsi pcProd;
			  // Example: with products A (scheduled, with PDM P1 scheduled and P2 not), B (a
			  // scheduled executable) and C (not scheduled), iEachItem ends at 5, iRunningItem at
			  // 3 and m_iNumberToInstall at 2, logged as "3 of 5 items will be executed".
			  foreach (string strProduct in strProductArray)
			  {
					pcProd = _iProdMsiMgr.GetProduct(strProduct);
					iEachItem++;
					// Count scheduled instead of number to install
					if ("1" == pcProd.Scheduled)
					{
                    if (!pcProd.IsExe())
                    {
							m_iNumberToInstall++;
						}
						iRunningItem++;

						strPCode = pcProd.ProductCode;
						strFile = pcProd.FileName;
                    strLogString += String.Format("{0}\tProduct: {1}\tFile: {2}\r\n", iRunningItem, strPCode, strFile);

						IProductMsiPdm[] PdmArray = pcProd.PdmList;
						if (null != PdmArray)
						{
							 foreach (IProductMsiPdm pdm in PdmArray)
							 {
								  iEachItem++;
                          if ("1" == pdm.Scheduled)
								  {
                              if (!pdm.IsExe())
                              {
										 m_iNumberToInstall++;
									}
									iRunningItem++;

                          strPCode = pdm.ProductCode;
                          strFile = pdm.FileName;
                          strLogString += String.Format("{0}\tProduct: {1}\tFile: {2}\r\n", iRunningItem, strPCode, strFile);
								  }
							 }
						}
					}
			  }

			  // An admin action adds one logged pseudo item after the real ones but does not raise
			  // m_iNumberToInstall.
			  if (m_bIsAdminAction)
			  {
					iEachItem++;
					iRunningItem++;
					strLogString += String.Format("{0}\tProduct: {1}\tFile: {2}\r\n", iRunningItem, "After Admin Action", "After Admin Action");
			  }


			  SetupLog.WriteToLog("================================================================================\r\n");
			  SetupLog.WriteToLog("Install Chain Start");
			  strTest =
				  String.Format("{0} of {1} items will be executed",
					  iRunningItem, iEachItem);
			  SetupLog.WriteToLog(strTest);
			  SetupLog.WriteToLog(strLogString);

			  // Sets the multiplier applied to in-script byte totals, 3 for admin actions and 5
			  // otherwise; NotifyNextMsiInChainStarted lowers it to 1 for an admin action once
			  // rollback has begun.
			  if (m_bIsAdminAction)
			  {
					m_fInScriptRatio = PROGRESS_INSCRIPT_RATIO_ADMIN;
			  }
			  else
			  {
					m_fInScriptRatio = PROGRESS_INSCRIPT_RATIO_INSTALL;
			  }

			  return 1;
		 }

		 /// <summary>
		 /// Called before each package runs, with strMessage holding API, package, progress flag
		 /// and command line separated by '|'; parts beyond four are ignored and missing ones keep
		 /// their defaults. It resets per-package progress state and increments m_iRunning, and it
		 /// returns 1602 instead of 1 when a chain cancel is pending.
		 /// </summary>
		 public int NotifyNextMsiInChainStarted(string strMessage)
		 {
			  m_bForwardProgress = false;
			  m_bInScript = false;

			  m_bEnableActionData = false;
			  m_bCancel = false;

			  // During rollback the cancelling text set by OnSetupMessageCancelSetup is kept in
			  // place of the normal progress text.
			  if (!m_bRollbackProgress)
			  {
               m_strProgressText = _iProperties.GetProperty("Str_ProgressText");
			  }
			  m_aiProgressField[0] = 0;
			  m_aiProgressField[1] = 0;
			  m_aiProgressField[2] = 0;
			  m_aiProgressField[3] = 0;

			  //context
			  m_strCurrentMsiApi = "";
			  m_strRunningMsi = "";
			  m_strAction = "";
			  m_strActionTime = "";
			  m_strActionDesc = "";
			  m_strField1 = "";
			  m_strField2 = "";
			  m_strField3 = "";
			  m_strField4 = "";

			  string strCommandLine = "";
			  string strFullPackagePath = strMessage;

			  m_bUseMsiProgress = false;

			  // Only do this reset if this is a multiple msi product
			  // (or multiple msps)
			  if (m_iNumberToInstallTemp > 0)
			  {
					m_iNumberToInstall = m_iNumberToInstallTemp;
					m_iOverallProgressFromLastInstaller = m_iOverallProgressFromLastInstallerTemp;
					m_fOverallProgress = m_fOverallProgressTemp;
					m_iRunning = m_iRunningTemp;

					m_iNumberToInstallTemp = 0; // only reset once
					m_iOverallProgressFromLastInstallerTemp = 0;
					m_fOverallProgressTemp = 0;
					m_iRunningTemp = 0;
					m_strProgressTextTemp = "";
			  }

			  //------------------------------------
			  // parses current msi path
			  // parses running msi path
			  // parses command line
			  //------------------------------------
			  int iNumberOfArgs = 0;

			  // Example: for "MsiInstallProduct|pkg.msi|1|REBOOT=ReallySuppress", the API name,
			  // the package and the command line land in their strings, and the third part turns
			  // on m_bUseMsiProgress; only the exact text "1" does so.
			  foreach (string strArg in strFullPackagePath.Split('|'))
			  {
					iNumberOfArgs++;

					if (1 == iNumberOfArgs)
					{
						 m_strCurrentMsiApi = strArg;
					}
					else if (2 == iNumberOfArgs)
					{
						 m_strRunningMsi = strArg;
					}
					else if (3 == iNumberOfArgs)
					{
						 if ("1" == strArg)
						 {
							  m_bUseMsiProgress = true;
						 }
					}
					else if (4 == iNumberOfArgs)
					{
						 strCommandLine = strArg;
					}
			  }

			  m_lMsiProgress = 0;
			  m_iMsiProgressStep = 0;
			  m_lMsiProgressTotal = 0;

			  if (m_bIsAdminAction)
			  {
					if (m_bRollbackProgress)
					{
						 m_fInScriptRatio = 1;
					}
			  }


			  // Incremented before the cancel check, so a package refused because of a pending
			  // cancel is still logged as "Running: n of m".
			  m_iRunning++;

			  SetupLog.WriteToLog("================================================================================\r\n");

			  string strTemp;
			  strTemp = String.Format("Running: {0} of {1}", m_iRunning, m_iNumberToInstall);
			  SetupLog.WriteToLog(strTemp);

			  strTemp = String.Format("{0}: {1}", m_strCurrentMsiApi, m_strRunningMsi);
			  SetupLog.WriteToLog(strTemp);

			  strTemp = String.Format("Command Line: {0}", strCommandLine);
			  SetupLog.WriteToLog(strTemp);

			  // The pending chain cancel is consumed here: the flag is cleared, the package is
			  // logged as ended with the user-cancel code 1602, and 1602 is returned to the
			  // caller.
			  if (m_bCancelChain == true)
			  {
					m_bCancelChain = false;
					NotifyCurrentMsiInChainEnded("1602");
					return 1602;
			  }

			  // A package run with its own progress gets the bar to itself: the chain counters are
			  // saved in the Temp fields and replaced by a chain of one, so DisplayProgressMessage
			  // shows this package from 0 to 100, and the next call to this method restores the
			  // saved values.
			  if (m_bUseMsiProgress)
			  {
					// save existing
					m_iNumberToInstallTemp = m_iNumberToInstall;
					m_iOverallProgressFromLastInstallerTemp = m_iOverallProgressFromLastInstaller;
					m_fOverallProgressTemp = m_fOverallProgress;
					m_iRunningTemp = m_iRunning;
					m_strProgressTextTemp = m_strProgressText;

					// set new
					m_iNumberToInstall = 1;
					m_iOverallProgressFromLastInstaller = 0;
					m_fOverallProgress = 0;
					m_iRunning = 1;
			  }

			  return 1;
		 }

		 /// <summary>
		 /// Called after each package with its numeric result code, and a non-numeric value throws
		 /// from Convert.ToInt32 below. It fixes the whole-number overall percent as the baseline
		 /// for the next package and counts completed installs, which rollback later divides by.
		 /// </summary>
		 public int NotifyCurrentMsiInChainEnded(string strMessage)
		 {
			  m_iOverallProgressFromLastInstaller = (int)m_fOverallProgress;

			  // Admin actions, cancelled packages, executables and anything run during rollback
			  // are not counted as completed installs.
			  if ((m_bIsAdminAction == false) && (m_bCancel == false) &&
					(!("Executable" == m_strCurrentMsiApi)) &&
					(m_bRollbackProgress == false)
					)
			  {
					m_iNumberOfInstallsCompleted++;
			  }

			  // A cancel switches the chain into rollback display: the baseline and the overall
			  // percent jump to 100, so DisplayProgressMessage counts down from there as rollback
			  // progress arrives.
			  if (m_bCancel)
			  {
					m_bRollbackProgress = true;

					m_iOverallProgressFromLastInstaller = 100;
					m_fOverallProgress = 100;
					// The completed count drops by one only from 2 or more; a count of 0 or 1 is
					// left as it is.
					if (m_iNumberOfInstallsCompleted > 1)
					{
						 m_iNumberOfInstallsCompleted--;
					}
			  }

			  // While the chain is active m_bCancel is cleared, so the next package's progress
			  // replies are not cancels; a pending chain cancel is still carried by
			  // m_bCancelChain.
			  if (m_bInstallChainStarted)
			  {
					m_bCancel = false;
			  }

			  String strTemp;
			  strTemp = String.Format("{0}: {1}", m_strCurrentMsiApi, m_strRunningMsi);
			  SetupLog.WriteToLog(strTemp);

			  strTemp = String.Format("{0}", CMSI.GetMsiErrorMessage(Convert.ToInt32(strMessage)));
			  SetupLog.WriteToLog(strTemp);

			  return 1;
		 }

		 /// <summary>
		 /// Answers 3, the IDABORT value, to every fatal-exit message after raising the event.
		 /// </summary>
		 private int OnInstallMessageFatalExit(string strMessage)
		 {
          if (_onFatalExit != null)
				  _onFatalExit(strMessage);

			  return 3;
		 }

		 /// <summary>
		 /// Errors get the same IDABORT answer whatever buttons the message offered.
		 /// </summary>
		 private int OnInstallMessageError(string strMessage)
		 {
          if (_onError != null)
				  _onError(strMessage);

			  return 3;
		 }

		 /// <summary>
		 /// Warning, user and out-of-disk-space messages are answered with 1, IDOK, once their
		 /// events have been raised.
		 /// </summary>
		 private int OnInstallMessageWarning(string strMessage)
		 {
          if (_onWarning != null)
				  _onWarning(strMessage);

			  return 1;
		 }

		 private int OnInstallMessageUser(string strMessage)
		 {
          if (_onUser != null)
				  _onUser(strMessage);

			  return 1;
		 }

		 private int OnInstallMessageOutOfDiskSpace(string strMessage)
		 {
          if (_onOutOfDiskSpace != null)
				  _onOutOfDiskSpace(strMessage);

			  return 1;
		 }

		 private int OnInstallMessageInfo()
		 {
          if (_onInfo != null)
				  _onInfo();

			  return 1;
		 }

		 /// <summary>
		 /// Returning 0 tells Windows Installer the message was not handled here, so its own
		 /// internal UI, which NotifyInitialize limited to source resolution or progress, deals
		 /// with it.
		 /// </summary>
		 private int OnInstallMessageResolveSource()
		 {
          if (_onResolveSource != null)
				  _onResolveSource();

			  return 0;
		 }

		 /// <summary>
		 /// Files-in-use is likewise left to Windows Installer by returning 0.
		 /// </summary>
		 private int OnInstallMessageFilesInUse()
		 {
          if (_onFilesInUse != null)
				  _onFilesInUse();

			  return 0;
		 }

		 private int OnInstallMessageRmFilesInUse()
		 {
			  return 0;
		 }

		 /// <summary>
		 /// Besides raising the event, it parses the action text into time, name and description.
		 /// When the current package has its own progress bar, it also rebuilds the progress text
		 /// so each action's description follows the package text.
		 /// </summary>
		 private int OnInstallMessageActionStart(String strMessage)
		 {
          if (_onActionStart != null)
				  _onActionStart(strMessage);

			  // For one product, matched by its exact display name, later starts of the
			  // InstallRemoveTorroraUsbDriverNT action push the current overall percent with the
			  // action name as text; the first start only clears m_bInstallRemoveTorroraUsbDriverNT.
			  if (String.Compare(_iProperties.GetProperty("ProductDisplayName"), "Contoso® Music Bridge") == 0 &&
					strMessage.Contains("InstallRemoveTorroraUsbDriverNT"))
			  {
					if (m_bInstallRemoveTorroraUsbDriverNT)
					{
						 // first time in, do nothing
						 m_bInstallRemoveTorroraUsbDriverNT = false;
					}
					else
					{
						 // might be the second time in, update progress
                   UpdateProgressArgs args = new UpdateProgressArgs("InstallRemoveTorroraUsbDriverNT", m_fOverallProgress);
                   NotifyUpdateProgress(args);
					}
			  }

			  ParseActionStartMessage(strMessage);

			  // Example: with saved text "Installing" and description "Copying new files", the
			  // text becomes "Installing Copying new files"; with no saved text the description
			  // alone is used, and it may be empty.
			  if (m_bUseMsiProgress)
			  {
					// overriding progress text, if needed
					if ("" != m_strProgressTextTemp)
					{
						 if ("" != m_strActionDesc)
						 {
							  m_strProgressText = String.Format("{0} {1}", m_strProgressTextTemp, m_strActionDesc);
						 }
						 else
						 {
							  m_strProgressText = m_strProgressTextTemp;
						 }
					}
					else
					{
						 m_strProgressText = m_strActionDesc;
					}
			  }

			  return 1;
		 }

		 /// <summary>
		 /// Each action-data message moves the package position by m_iMsiProgressStep, the signed
		 /// step set by the last ProgressColor message, but only once a total exists, action data
		 /// is enabled and the UI level is above none. For example, a step of 2048 over five
		 /// messages adds 10240 bytes, or removes them while moving backward.
		 /// </summary>
		 private int OnInstallMessageActionData(string strMessage)
		 {
          if (_onActionData != null)
				  _onActionData(strMessage);

			  if ((m_lMsiProgressTotal > 0) && (m_bEnableActionData) &&
					(INSTALLUILEVEL.INSTALLUILEVEL_NONE < m_iUILevel))
			  {
					m_lMsiProgress += m_iMsiProgressStep;
					DisplayProgressMessage();
			  }

			  if (true == m_bEnableActionData)
			  {
					return 0;
			  }

			  return 1;
		 }

		 /// <summary>
		 /// Splits the common-data text into four fields and takes the type from field 1,
		 /// defaulting to 4 when that field is empty. An empty message returns 0 before parsing,
		 /// which leaves the fields from the previous common-data message in place.
		 /// </summary>
		 private int OnInstallMessageCommonData(string strMessage)
		 {
          if (_onCommonData != null)
				  _onCommonData(strMessage);

			  if (String.IsNullOrEmpty(strMessage))
					return 0;

			  ParseCommonDataMessage(strMessage);

			  int iType = 4;
			  if ("" != m_strField1)
			  {
					iType = Convert.ToInt32(m_strField1);
			  }

			  switch (iType)
			  {
					case 2:
						 {
							  if ("" != m_strField2)
							  {
									int iCabCount = Convert.ToInt32(m_strField2);
							  }
							  break;
						 }
			  }

			  return 0;
		 }

		 /// <summary>
		 /// Turns Windows Installer progress messages into package byte counters and a direction,
		 /// then has DisplayProgressMessage convert them into the chain percentage. Every exit
		 /// answers 2 while m_bCancel is set and 1 otherwise, which is how a cancel request reaches
		 /// the running installation.
		 /// </summary>
		 private int OnInstallMessageProgress(string strMessage)
		 {
			  float fActionPercent = 0;

          if (_onProgress != null)
				  _onProgress(strMessage);

			  if (strMessage == "")
			  {
					if (m_bCancel)
						 return 2;
					else
						 return 1;
			  }

			  if (!ParseProgressString(strMessage))
			  {
					if (m_bCancel) return 2;
					else return 1;
			  }

			  int progressMessageType = m_aiProgressField[0];
			  int bytesMoved = m_aiProgressField[1];
			  int progressScriptStep = m_aiProgressField[2];
			  int inScript = m_aiProgressField[3];

			  switch (progressMessageType)
			  {
					case 0: //ProgressTotal

						 // Field 4 of a reset message says whether the counts belong to script
						 // execution.
						 m_bInScript = ((inScript == 1) ? true : false);

						 if (bytesMoved == 0)
						 {
							  // restart
							  m_lMsiProgressTotal = 0;
							  m_lMsiProgress = 0;
						 }
						 else
						 {
							  // Outside the script the new total is scaled so the bar keeps its
							  // relative position. Example: with 500 of 1000 done (ratio 0.5) and
							  // a new total of 2000, iChange is 1000, the total becomes 3000 and
							  // progress 1500, still 50 percent.
							  if (m_bInScript == false)
							  {
                       fActionPercent = (float)m_lMsiProgress / (float)m_lMsiProgressTotal;
									if (0 == fActionPercent)
									{
										 fActionPercent = 1;
									}
									int iChange = (int)(bytesMoved * fActionPercent);
									if (iChange < 0)
									{
										 iChange = 0;
									}

                       m_lMsiProgressTotal = (long)bytesMoved + iChange;
                       m_lMsiProgress = (long)(m_lMsiProgressTotal * fActionPercent);
									if (m_lMsiProgress < 0)
                           m_lMsiProgress = 0;
							  }
							  else
							  {
									// the script part operates at script ratio percent of full bytesMoved
									float fInScript = bytesMoved * m_fInScriptRatio;
                           // Example: with the install ratio of 5, a script total of 10000 becomes
                           // 50000, and progress restarts at 0.
                           m_lMsiProgressTotal = (long)fInScript;
                           m_lMsiProgress = 0;
							  }
						 }

						 // work out the direction of progress
						 if (progressScriptStep == 0)
						 {
							  // add progress as ACTIONs happen
							  m_bForwardProgress = true;
						 }
						 else
						 {
							  // in rollback, remove progress as ACTIONs happen
							  m_bForwardProgress = false;
						 }

						 break;
					case 1: //ProgressColor
						 {
							  // A ProgressColor message with a positive field 3 makes each later
							  // action-data message move progress by field 2 bytes, negated when
							  // moving backward; a zero field 3 stops action data from moving it.
							  // With no total yet, the message is ignored.
							  if (0 != m_lMsiProgressTotal)
							  {
									if (progressScriptStep > 0)
									{
										 m_iMsiProgressStep = (m_bForwardProgress ?
															  bytesMoved : -bytesMoved);

										 m_bEnableActionData = true;

										 // if there is movement, display progress
										 DisplayProgressMessage();
									}
									else
									{
										 m_bEnableActionData = false;
									}
							  }
						 }
						 break;
					case 2: //ProgressIncrement
						 {
							  if (0 != m_lMsiProgressTotal)
							  {
									// For admin actions an increment also sets the action-data
									// step and enables it, so the action-data messages that follow
									// keep moving progress.
									if (m_bIsAdminAction)
									{
										 // force movement
										 m_iMsiProgressStep = (m_bForwardProgress ?
															  bytesMoved : -bytesMoved);

										 // enable the next ACTIONDATA by our own means
										 m_bEnableActionData = true;
									}

									// Forward increments add bytes and backward ones subtract
									// them, and the percent is recomputed each time.
									m_lMsiProgress = m_lMsiProgress + ((m_bForwardProgress ?
														 bytesMoved : -bytesMoved));

									// if there is movement, display progress
									DisplayProgressMessage();
							  }
						 }
						 break;
					case 3: //ProgressAdd
						 {
							  // if there is no m_lMsiProgressTotal the status bar will not update
                       if (m_lMsiProgressTotal > 0)
							  {
                           m_lMsiProgressTotal = m_lMsiProgressTotal + bytesMoved;
							  }
							  break;
						 }
					case 9: //ProgressComplete
						 {
							  // Each completion message appends a dot to the completion text
							  // property, giving a growing series: "Done" becomes "Done .", then
							  // "Done ..", then "Done ...".
							  string strTemp = _iProperties.GetProperty("Str.ProgressTotalText.Complete");
							  if (!strTemp.EndsWith("."))
							  {
									strTemp = strTemp + " .";
							  }
							  else
							  {
									strTemp += ".";
							  }
							  _iProperties.SetProperty("Str.ProgressTotalText.Complete", strTemp);
							  break;
						 }
			  }

			  if (m_bCancel)
					return 2;
			  else
					return 1;
		 }

		 // Parse the following string:
		 // <Type>:<N1>:<Integer1> <Type>:<N2>:<Integer2> <Type>:<N3>:<Integer3> <Type>:<N4>:<Integer4>
		 // <Type> is the type of progress
		 // <N1>,<N2> and <N3> are the number of fields supplied with this message
		 // <Integer1>.. <Integer4> are the respective sizes of the fields.
		 private bool ParseProgressString(string strMessage)
		 {
			  string[] strProgressField = new string[4];

			  if (strProgressField.Length == 0)
			  {
					return false;
			  }

			  // Each match, such as "2: 4096 ", is a digit, a colon, a space, digits and trailing
			  // whitespace, and the text after ": " becomes the field; a field with no match stays
			  // null and converts to 0 below.
			  Regex reMatchProgressText = new Regex(@"\d:\s\d+\s");
			  int iMatch = 0;
			  foreach (Match amatch in reMatchProgressText.Matches(strMessage))
			  {
					if (iMatch > 3)
					{
						 return false;
					}
					strProgressField[iMatch++] = amatch.Value.Substring(amatch.Value.IndexOf(":") + 2).Trim();
			  }

			  // update m_aiProgressField so actual values are used during ACTIONs
			  m_aiProgressField[0] = Convert.ToInt32(strProgressField[0]);
			  m_aiProgressField[1] = Convert.ToInt32(strProgressField[1]);
			  m_aiProgressField[2] = Convert.ToInt32(strProgressField[2]);
			  m_aiProgressField[3] = Convert.ToInt32(strProgressField[3]);
			  return true;
		 }

		 /// <summary>
		 /// Dialogs raised in setup context are logged by name, while those from Windows Installer
		 /// (context 1) return at once without logging. The answer is 0 in both cases.
		 /// </summary>
		 private int OnInstallMessageShowDialog(string strMessage)
		 {
          if (_onShowDialog != null)
				  _onShowDialog(strMessage);

			  // eg, "DlgFinished.Bmp"
			  // this is called each time an MSI is executed
			  // so we CANNOT show restart here

			  string strDlgBmp = strMessage;

			  int iRetVal = 0;

			  if (CONTEXT_TYPE.CONTEXT_MSI == m_pvCurrentContext)
			  {
					return iRetVal;
			  }

			  String strTemp;
			  strTemp = String.Format("Load dialog: -> {0}", strDlgBmp);
			  SetupLog.WriteToLog(strTemp);

			  return iRetVal;
		 }

		 /// <summary>
		 /// Any message type the switch does not match lands here, including initialize and
		 /// terminate messages when the full or reduced mask forwards them; it is logged and
		 /// answered with 0.
		 /// </summary>
		 private int OnInstallDefault(string strMessage)
		 {
			  String strStatus;
			  strStatus = String.Format("********** DEBUG Error: OnInstallDefault -> {0}", strMessage);
			  SetupLog.WriteToLog(strStatus);
			  return 0;
		 }

		 /// <summary>
		 /// Setting both flags does two jobs: m_bCancel makes every later progress reply 2 so the
		 /// running package stops, and m_bCancelChain makes the next NotifyNextMsiInChainStarted
		 /// refuse the package. The cancelling text replaces both display properties and the
		 /// progress text.
		 /// </summary>
		 private int OnSetupMessageCancelSetup()
		 {
			  m_bCancelChain = true;
			  m_bCancel = true;

			  string strCancellingString = _iProperties.GetProperty("Str.Initializing.Text.Cancelling");
			  _iProperties.SetProperty("Str.Initializing.Text", strCancellingString);
			  _iProperties.SetProperty("Str.ProgressTotalText.Complete", strCancellingString);

			  // Overriding to prevent overlap with initializing dialog messages.
			  m_strProgressText = strCancellingString;

			  return 2; // return 2 to cancel
		 }

		 /// <summary>
		 /// Logs the text for the chain result code and clears m_bInstallChainStarted, after which
		 /// NotifyCurrentMsiInChainEnded no longer clears m_bCancel. strMessage must be numeric, or
		 /// Convert.ToInt32 throws.
		 /// </summary>
		 public int NotifyChainEnd(string strMessage)
		 {
			  string strTemp;

			  strTemp = String.Format("{0}", CMSI.GetMsiErrorMessage(Convert.ToInt32(strMessage)));

			  if (!(String.IsNullOrEmpty(strTemp)))
					SetupLog.WriteToLog(strTemp);

			  SetupLog.WriteToLog("Installation Chain End");

			  SetupLog.WriteToLog("================================================================================\r\n");
			  m_bInstallChainStarted = false;

			  return 1;
		 }

		 ////////////////////////////////
		 private void SetContext(CONTEXT_TYPE ctContext)
		 {
			  m_pvCurrentContext = ctContext;
		 }

		 ////////////////////////////////
		 private void ParseActionStartMessage(string szMessage)
		 {
			  string szMsgTo = szMessage;
			  m_strAction = "";
			  m_strActionTime = "";
			  m_strActionDesc = "";
			  string szLetter = "";

			  bool bFirstPartComplete = false;
			  bool bSecondPartComplete = false;

			  int iEnd = szMsgTo.Length;
			  for (int iCount = 0; iCount < iEnd; iCount++)
			  {
					if (false == bFirstPartComplete)
					{
						 szLetter = szMsgTo.Substring(iCount, 1);
						 m_strActionTime += szLetter;
						 if (":" == szLetter)
						 {
							  if (((iCount + 1) < iEnd) && (" " == szMsgTo.Substring(iCount + 1, 1)))
							  {
									bFirstPartComplete = true;
									iCount += 2;  //to move past the whitespace that follows ':' and then to begin with
							  }

						 }
					}

					// The jump of two can pass the end when a separator closes the text, so the
					// loop stops here before the next Substring; otherwise the same iteration
					// reads the character just landed on, so none is skipped.
					if (iCount >= iEnd) break;

					if ((true == bFirstPartComplete) && (false == bSecondPartComplete))
					{
						 szLetter = szMsgTo.Substring(iCount, 1);
						 m_strAction += szLetter;
						 if ("." == szLetter)
						 {
							  if (((iCount + 1) < iEnd) && (" " == szMsgTo.Substring(iCount + 1, 1)))
							  {
									bSecondPartComplete = true;
									m_strAction = m_strAction.TrimEnd('.');
									iCount += 2;  //to move past the whitespace that follows '.' and then to begin with
							  }
						 }
					}

					if (iCount >= iEnd) break;

					if (true == bFirstPartComplete)
					{
						 if (true == bSecondPartComplete)
						 {
							  szLetter = szMsgTo.Substring(iCount, 1);
							  m_strActionDesc += szLetter;
						 }
					}
			  }
			  m_strActionDesc = m_strActionDesc.TrimStart(new char[0]);
		 }

		 /// <summary>
		 /// Works like ParseProgressString but keeps the numbers as strings; a field with no match
		 /// is set to null rather than left empty.
		 /// </summary>
		 private void ParseCommonDataMessage(string strMessage)
		 {
			  m_strField1 = "";
			  m_strField2 = "";
			  m_strField3 = "";
			  m_strField4 = "";

			  //------------------------------------
			  // Parse the CommonData string
			  //------------------------------------
			  string[] CommonDataField = new string[4];
			  Regex reMatchCommonDataText = new Regex(@"\d:\s\d+\s");
			  int aiMatch = 0;
			  foreach (Match amatch in reMatchCommonDataText.Matches(strMessage))
			  {
					if (aiMatch > 3)
					{
						 return;
					}
					CommonDataField[aiMatch++] = amatch.Value.Substring(amatch.Value.IndexOf(":") + 1).Trim();
			  }

			  m_strField1 = CommonDataField[0];
			  m_strField2 = CommonDataField[1];
			  m_strField3 = CommonDataField[2];
			  m_strField4 = CommonDataField[3];

			  return;
		 }

		 /// <summary>
		 /// Converts the package counters into the chain percentage and raises UpdateProgress. The
		 /// package share is the package percent divided by iOperateCount, and it is normally added
		 /// to the baseline left by earlier packages. Example: 40 percent through the second of
		 /// four packages with baseline 25 gives 25 + 40/4 = 35.
		 /// </summary>
		 private void DisplayProgressMessage()
		 {
			  if (INSTALLUILEVEL.INSTALLUILEVEL_NONE == m_iUILevel)
			  {
					return;
			  }
			  if ((0 == m_lMsiProgressTotal) || (0 == m_iNumberToInstall))
			  {
					return;
			  }

			  float fInstaller = ((float)m_lMsiProgress / (float)m_lMsiProgressTotal);
			  fInstaller *= 100;

			  int iTemp = (int)fInstaller;
			  // Readings of 0 or below, or above 100 percent, are dropped without an update.
			  if ((0 >= iTemp) || (iTemp > 100))
			  {
					return;
			  }

			  // The divisor is 1 when the package has its own bar or a cancel is pending before
			  // rollback, so the package percent is used whole; during rollback it is the
			  // completed-install count.
			  int iOperateCount = 1;
			  if (false == m_bUseMsiProgress)
			  {
					if (false == m_bCancel)
					{
						 if (false == m_bRollbackProgress)
						 {
							  // normal case, equal weight given to each MSI
							  iOperateCount = m_iNumberToInstall;
						 }
						 else
						 {
							  // rolling back, normalize to count of completed installs
							  iOperateCount = m_iNumberOfInstallsCompleted;
						 }
					}
			  }

			  float fProgress = fInstaller / iOperateCount;

			  // Outside rollback the bar only moves one way: while installing a smaller value is
			  // ignored, and once a cancel is requested a larger one is.
			  if (false == m_bRollbackProgress)
			  {
					fProgress += m_iOverallProgressFromLastInstaller;

					if (false == m_bCancel)
					{
						 if (fProgress < m_fOverallProgress)
						 {
							  return;
						 }
					}
					else
					{
						 if (fProgress > m_fOverallProgress)
						 {
							  return;
						 }
					}
			  }
			  else
			  {
					// rolling back, the progress for the completed installs is
					// moves from m_iOverallProgressFromLastInstaller to 0
					// with negative sign
					fProgress = m_iOverallProgressFromLastInstaller - fProgress;

					// Example: baseline 100 after a cancel, two completed installs and a rollback
					// reading of 50 percent give 100 − 25 = 75; a value above the current overall
					// is ignored, so the bar only falls.
					if (fProgress > m_fOverallProgress)
					{
						 return;
					}

			  }

			  m_fOverallProgress = fProgress;

			  // A negative result is clamped to 0 and stored without an update; a value above 100
			  // is stored but not sent.
			  if (m_fOverallProgress < 0)
			  {
					m_fOverallProgress = 0;
					return;
			  }
			  if (m_fOverallProgress > 100)
			  {
					return;
			  }

			  //when m_strProgressText == "" update just send percentage
			  m_strProgressTextFormatted = "";

			  // Text is attached only when progress text is set and the whole percent is above 0.
			  // In text containing "%d" the whole percent replaces it, and any other text is sent
			  // unchanged.
			  if ((!m_bAutoResetProgress) &&
					(!(String.IsNullOrEmpty(m_strProgressText))) && ((int)m_fOverallProgress > 0))
			  {
					if (m_strProgressText.IndexOf("%d") >= 0)
					{
						 m_strProgressTextFormatted = m_strProgressText.Replace("%d", ((int)m_fOverallProgress).ToString());
					}
					else
					{
						 m_strProgressTextFormatted = m_strProgressText;
					}
			  }

			  m_structProgressInfo.szProgressText = m_strProgressTextFormatted;
			  m_structProgressInfo.fProgress = m_fOverallProgress;

           UpdateProgressArgs args = new UpdateProgressArgs(m_structProgressInfo.szProgressText, m_structProgressInfo.fProgress);
           NotifyUpdateProgress(args);
		 }

		 /// <summary>
		 /// The values match the context pointers that come with messages: MsiSetExternalUI is
		 /// registered with 1, and NotifyCancelSetup passes 2.
		 /// </summary>
		 private enum CONTEXT_TYPE
		 {
			  CONTEXT_NONE = 0,
			  CONTEXT_MSI = 1,
			  CONTEXT_SETUP = 2
		 };

		 /// <summary>
		 /// Kept in a field so the delegate registered with MsiSetExternalUI stays referenced for
		 /// as long as this object lives.
		 /// </summary>
		 private MsiInstallUIHandler _handler;

		 private UPDATEPROGRESS_INFO m_structProgressInfo;
		 private String m_strProgressTextFormatted;

		 //misc
		 private bool m_bLogU;
		 private int[] m_aiProgressField;
		 /// <summary>
		 /// True when field 3 of the last reset message was 0; it decides whether increments and
		 /// action-data steps add or subtract.
		 /// </summary>
		 private bool m_bForwardProgress;
		 private bool m_bInScript;
		 /// <summary>
		 /// Set by ProgressColor and by admin increments; while it is true, each action-data
		 /// message moves progress.
		 /// </summary>
		 private bool m_bEnableActionData;
		 /// <summary>
		 /// Per-package cancel, cleared at each package start and, while the chain runs, at each
		 /// package end.
		 /// </summary>
		 private bool m_bCancel;

		 //context
		 private String m_strProgressText;
		 private String m_strProgressTextTemp;
		 /// <summary>
		 /// Installs finished before a cancel; during rollback it is the divisor for the package
		 /// percent.
		 /// </summary>
		 private int m_iNumberOfInstallsCompleted;
		 private int m_iRunning;
		 /// <summary>
		 /// Chain cancel request, consumed by the next NotifyNextMsiInChainStarted.
		 /// </summary>
		 private bool m_bCancelChain;
		 private bool m_bInstallChainStarted;
		 /// <summary>
		 /// Once a cancel sets it, it stays true until NotifyChainStarted clears it.
		 /// </summary>
		 private bool m_bRollbackProgress;
		 private CONTEXT_TYPE m_pvCurrentContext;
		 private String m_strCurrentMsiApi;
		 private String m_strRunningMsi;
		 private String m_strAction;
		 private String m_strActionTime;
		 private String m_strActionDesc;
		 private String m_strField1;
		 private String m_strField2;
		 private String m_strField3;
		 private String m_strField4;

		 private INSTALLUILEVEL m_iUILevel;

		 private bool m_bIsAdminAction;
		 private bool m_bDisableRollback;

		 /// <summary>
		 /// Chain counters saved while a package shows its own progress; m_iNumberToInstallTemp
		 /// above 0 marks a pending restore.
		 /// </summary>
		 private int m_iRunningTemp;
		 private int m_iNumberToInstallTemp;
		 private int m_iOverallProgressFromLastInstallerTemp;
		 private float m_fOverallProgressTemp;

		 /// <summary>
		 /// Multiplier for in-script totals: 5 for installs, 3 for admin actions and 1 for admin
		 /// rollback.
		 /// </summary>
		 private float m_fInScriptRatio;
		 private bool m_bUseMsiProgress;
		 /// <summary>
		 /// Byte total and position of the current package; position divided by total gives the
		 /// package percentage.
		 /// </summary>
		 private long m_lMsiProgressTotal;
		 private long m_lMsiProgress;
		 private int m_iMsiProgressStep;

		 /// <summary>
		 /// Packages sharing the bar; while it is 0, DisplayProgressMessage sends nothing.
		 /// </summary>
		 private int m_iNumberToInstall;
		 /// <summary>
		 /// Whole-number overall percent reached when the previous package ended; the next
		 /// package's share is added to it, or subtracted from it during rollback.
		 /// </summary>
		 private int m_iOverallProgressFromLastInstaller;
		 /// <summary>
		 /// Last overall percent, from 0 to 100, against which the direction checks compare each
		 /// new value.
		 /// </summary>
		 private float m_fOverallProgress;

		 private bool m_bAutoResetProgress;

		 private IProperties _iProperties;
		 private IProductMsiManager _iProdMsiMgr;
		 private ManualResetEvent _pauseMsi;
		 private bool _bPauseMsi;

	}

}
