/*
 * Stands in for the Windows Installer (msi.dll) interop types: the enums, constant classes and
 * delegates that SetupDll passes to and gets from MsiInterop. Values are those of msi.h.
 */
using System;

namespace InstallerWrapper
{
    public delegate int MsiInstallUIHandler(IntPtr context, uint messageType, string message);

    public enum INSTALLUILEVEL : uint
    {
        INSTALLUILEVEL_NOCHANGE = 0,
        INSTALLUILEVEL_DEFAULT = 1,
        INSTALLUILEVEL_NONE = 2,
        INSTALLUILEVEL_BASIC = 3,
        INSTALLUILEVEL_REDUCED = 4,
        INSTALLUILEVEL_FULL = 5,
        INSTALLUILEVEL_PROGRESSONLY = 0x40,
        INSTALLUILEVEL_SOURCERESONLY = 0x100
    }

    /// <summary>
    /// Only three of the states that msi.h defines are declared in this stub; others, such as
    /// INSTALLSTATE_LOCAL (3), have no member.
    /// </summary>
    public enum INSTALLSTATE
    {
        INSTALLSTATE_UNKNOWN = -1,
        INSTALLSTATE_ABSENT = 2,
        INSTALLSTATE_DEFAULT = 5
    }

    public enum MSI_ERRORS : uint
    {
        NoError = 0,
        ERROR_SUCCESS = 0,
        ERROR_INVALID_HANDLE = 6,
        ERROR_OPEN_FAILED = 110,
        ERROR_MORE_DATA = 234,
        ERROR_NO_MORE_ITEMS = 259,
        ERROR_UNKNOWN_PRODUCT = 1605,
        ERROR_UNKNOWN_PROPERTY = 1608,
        ERROR_INSTALL_PACKAGE_OPEN_FAILED = 1619,
        ERROR_FUNCTION_NOT_CALLED = 1626
    }

    public enum INSTALLMESSAGE : uint
    {
        INSTALLMESSAGE_FATALEXIT = 0x00000000,
        INSTALLMESSAGE_ERROR = 0x01000000,
        INSTALLMESSAGE_WARNING = 0x02000000,
        INSTALLMESSAGE_USER = 0x03000000,
        INSTALLMESSAGE_INFO = 0x04000000,
        INSTALLMESSAGE_FILESINUSE = 0x05000000,
        INSTALLMESSAGE_RESOLVESOURCE = 0x06000000,
        INSTALLMESSAGE_OUTOFDISKSPACE = 0x07000000,
        INSTALLMESSAGE_ACTIONSTART = 0x08000000,
        INSTALLMESSAGE_ACTIONDATA = 0x09000000,
        INSTALLMESSAGE_PROGRESS = 0x0A000000,
        INSTALLMESSAGE_COMMONDATA = 0x0B000000,
        INSTALLMESSAGE_INITIALIZE = 0x0C000000,
        INSTALLMESSAGE_TERMINATE = 0x0D000000,
        INSTALLMESSAGE_SHOWDIALOG = 0x0E000000,
        // Not a Windows Installer message: setup sends it to its own handler to cancel.
        SETUP_CANCELSETUP = 0x7F000000
    }

    public enum RETURNVALUES : uint
    {
        ERROR_INSTALL_FAILURE = 1603,
        ERROR_SUCCESS_REBOOT_REQUIRED = 3010
    }

    [Flags]
    public enum FORMAT_MESSAGE
    {
        FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100,
        FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200,
        FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000
    }

    public enum MSIOPENPACKAGEFLAGS
    {
        MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE = 1
    }

    /// <summary>
    /// msi.h also defines INSTALLLOGMODE_INFO (1 &lt;&lt; 4) and INSTALLLOGMODE_FILESINUSE (1
    /// &lt;&lt; 5), which this stub leaves out.
    /// </summary>
    public sealed class INSTALLLOGMODE
    {
        public const int INSTALLLOGMODE_FATALEXIT = 1 << 0;
        public const int INSTALLLOGMODE_ERROR = 1 << 1;
        public const int INSTALLLOGMODE_WARNING = 1 << 2;
        public const int INSTALLLOGMODE_USER = 1 << 3;
        public const int INSTALLLOGMODE_RESOLVESOURCE = 1 << 6;
        public const int INSTALLLOGMODE_OUTOFDISKSPACE = 1 << 7;
        public const int INSTALLLOGMODE_ACTIONSTART = 1 << 8;
        public const int INSTALLLOGMODE_ACTIONDATA = 1 << 9;
        public const int INSTALLLOGMODE_PROGRESS = 1 << 10;
        public const int INSTALLLOGMODE_COMMONDATA = 1 << 11;
        public const int INSTALLLOGMODE_INITIALIZE = 1 << 12;
        public const int INSTALLLOGMODE_TERMINATE = 1 << 13;
        public const int INSTALLLOGMODE_SHOWDIALOG = 1 << 14;
        private INSTALLLOGMODE() { }
    }

    public sealed class ERROR
    {
        public const uint ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        public const uint ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        private ERROR() { }
    }

    public sealed class MSITRANSFORMERROR
    {
        public const int MSITRANSFORM_ERROR_ADDEXISTINGROW = 0x0001;
        public const int MSITRANSFORM_ERROR_DELMISSINGROW = 0x0002;
        public const int MSITRANSFORM_ERROR_ADDEXISTINGTABLE = 0x0004;
        public const int MSITRANSFORM_ERROR_DELMISSINGTABLE = 0x0008;
        public const int MSITRANSFORM_ERROR_UPDATEMISSINGROW = 0x0010;
        public const int MSITRANSFORM_ERROR_CHANGECODEPAGE = 0x0020;
        public const int MSITRANSFORM_ERROR_VIEWTRANSFORM = 0x0100;
        private MSITRANSFORMERROR() { }
    }
}
