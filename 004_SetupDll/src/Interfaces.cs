/*
 * The contracts between Setup.exe, the sequence, its steps and views, the package manager and the
 * project plug-in, as the implementing classes and their callers use them.
 */
using System;
using System.Threading;

namespace SetupDll
{
    public interface IProperties
    {
        string[] GetAllProperties();
        void SetProperty(string strProp, string strValue);
        string GetProperty(string strProp);
        void SetUILevel(uint iValue);
        uint GetUILevel();
        bool IsAdminInstall();
        void PassPublicPropsToCore(IntPtr hMSI);
        void GetPropsFromCore(IntPtr hMSI);
    }

    public interface IProductMsiManager
    {
        CMsiMessageHandler MsiMsgHandler { get; }
        int GetProductCount();
        string[] GetProductList();
        IProductMsi GetProduct(string key);
        void UpdateProduct(IProductMsi prod, string key);
        IProductMsi SelectManaged();
        IProductMsiPdm[] SelectPdm(string strMsiProductCode);
        int InitializeAll();
        int InitializeAllPdm();
    }

    public interface IProductMsi
    {
        string ProductCode { get; set; }
        string DisplayName { get; set; }
        string Managed { get; set; }
        string FileName { get; set; }
        string CmdLine { get; set; }
        string Tics { get; set; }
        string ConditionalProperty { get; set; }
        string DownloadURL { get; set; }
        Int64 DownloadSizeInBytes { get; set; }
        bool ForceDownload { get; set; }
        string Scheduled { get; }
        string[] SupportFileList { get; }
        IProductMsiPdm[] PdmList { get; }
        bool IsInstalled();
        bool IsExe();
        void InitializeProduct();
        string ResolveSource(bool bShowUI);
        void Schedule();
        int RunInstall();
        void RunInstallRollBack();
        void RunDbmsInstallChainRollBack();
        int RunAdminInstall();
        InstallerWrapper.MSI_ERRORS Open(ref IntPtr hMsi);
        void SetProperty(string strProp, string strValue);
        bool AddPdm(IProductMsiPdm objToAdd);
    }

    public interface IProductMsiPdm : IProductMsi
    {
        IProductMsi Parent { get; set; }
        void InitializePdm();
        new int RunInstall();
    }

    public interface IMsiMessageHandler
    {
        int InstallUIHandler(IntPtr ctContext, uint iMessageType, string strMessage);
    }

    public interface IMSIEventPublisher
    {
        event UpdateProgressHandler UpdateProgress;
    }

    public interface IProjectHooks
    {
        void StepStart(string step);
        void StepEnd(string step);
    }

    public interface ISetupAppExtension
    {
        UIHandler CreateView(InstallerWrapper.INSTALLUILEVEL uiLevel, IEventPublisher iEventPublisher);
        Sequence CreateController(IProperties properties, IProductMsiManager msiManager);
    }

    public interface ISequence
    {
        event SetupAppDelegate informAppOfException;
        event SequenceCompleteDelegate SequenceComplete;
        WaitHandle[] ListOfWaitHandles { get; }
        string WindowsInstallerPromptResult { get; }
        void Run();
        void TriggerStepStart(string step);
        void TriggerStepEnd(string step);
        void TriggerInformViewOfWindowsInstallerPrompt(string message);
    }

    public interface IEventPublisher
    {
        event StepDelegate StepStart;
        event StepDelegate StepEnd;
        event ExceptionDelegate InformViewOfException;
        event WindowsInstallerMsgDelegate InformViewOfWindowsInstallerPrompt;
        IMSIEventPublisher MSIEvents { get; }
        void RegisterViewWaitHandle(WaitHandle waitOnMe);
        void ProcessWindowsInstallerPromptResult(string message);
        string GetLanguage();
        string GetLanguageFullName();
        void SetLanguage(string langNumber);
        InstallMode GetInstallMode();
        InstallChainResult GetChainResult();
        void SetupMaintenanceMode();
        void TriggerMsiRollback();
        void SuspendMsiForCancel();
        void ResumeMsiForCancel();
        string ProductDisplayName { get; }
        string SourcePath { get; }
        string USERPROFILE { get; }
        string ALLUSERSPROFILE { get; }
        string LogonUser { get; }
        string Setup_Maintenance_Mode { get; }
        string TARGETDIR { get; set; }
        string PSZ_USERCOUNTRY { get; set; }
        string PSZ_INSTALLSLA { get; set; }
        string ADD_DESKTOP_SHORTCUT { get; set; }
        string LicenseAccepted { get; set; }
        string SetupCancelled { get; set; }
        string ImmediateRebootConfirmed { get; set; }
        string SetupSuccessRebootDeclined { set; }
        string CancellingWithoutUI { set; }
        string CloseRunningProcesses { set; }
    }

    public interface IStep
    {
        void Run();
    }

    public interface IView
    {
        void Run();
    }
}
