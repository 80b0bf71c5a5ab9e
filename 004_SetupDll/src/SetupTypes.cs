/*
 * Small types shared by the engine, its views and the project plug-in: the setup failure carrying
 * a user message, progress arguments, the event delegates and the install mode and chain result.
 */
using System;

namespace SetupDll
{
    public delegate void StepDelegate(string step);
    public delegate void ExceptionDelegate(Exception e);
    public delegate void SetupAppDelegate(Exception e);
    public delegate void SequenceCompleteDelegate();
    public delegate void WindowsInstallerMsgDelegate(string message);
    public delegate void UpdateProgressHandler(UpdateProgressArgs args);
    public delegate void CancelSetupHandler();
    public delegate void INSTALLMESSAGE_ACTIONDATA_delegate(string message);
    public delegate void INSTALLMESSAGE_ACTIONSTART_delegate(string message);
    public delegate void INSTALLMESSAGE_COMMONDATA_delegate(string message);
    public delegate void INSTALLMESSAGE_ERROR_delegate(string message);
    public delegate void INSTALLMESSAGE_FATALEXIT_delegate(string message);
    public delegate void INSTALLMESSAGE_INITIALIZE_delegate(string message);
    public delegate void INSTALLMESSAGE_OUTOFDISKSPACE_delegate(string message);
    public delegate void INSTALLMESSAGE_PROGRESS_delegate(string message);
    public delegate void INSTALLMESSAGE_SHOWDIALOG_delegate(string message);
    public delegate void INSTALLMESSAGE_TERMINATE_delegate(string message);
    public delegate void INSTALLMESSAGE_USER_delegate(string message);
    public delegate void INSTALLMESSAGE_WARNING_delegate(string message);
    public delegate void INSTALLMESSAGE_FILESINUSE_delegate();
    public delegate void INSTALLMESSAGE_INFO_delegate();
    public delegate void INSTALLMESSAGE_RESOLVESOURCE_delegate();

    public class SetupException : Exception
    {
        public SetupException(string msg) : base(msg)
        {
        }

        public string Msg
        {
            get { return Message; }
        }
    }

    public class UpdateProgressArgs : EventArgs
    {
        private string _progressText;
        private float _progress;

        public UpdateProgressArgs(string progressText, float progress)
        {
            _progressText = progressText;
            _progress = progress;
        }

        public string ProgressText
        {
            get { return _progressText; }
        }

        public float Progress
        {
            get { return _progress; }
        }
    }

    public enum InstallMode
    {
        None,
        Fresh,
        Upgrade,
        UnInstall,
        ReInstall,
        Repair = ReInstall,
        Remove = UnInstall
    }

    public enum InstallChainResult
    {
        None,
        Success,
        Failure,
        RebootRequired,
        UserCancelled,
        INSTALLCHAIN_FAILURE = Failure,
        INSTALLCHAIN_CANCEL = UserCancelled
    }

    public class MainFormBasic : System.Windows.Forms.Form
    {
    }
}
