/*
 * Why a connection to the handheld failed; the app shows a text per reason and offers a retry.
 */
namespace Torrora.Media.Device
{
    public enum UsbFailureReason
    {
        None = 0,
        Unknown,
        SystemBusy,
        NotInMassStorageMode,
        MassStorageNotUnlocked,
        MssRecoveryFailed,
        UsbStackNotInstalled,
        UsbControllerDriverNotInstalled,
        UsbStackShutDownNeeded,
        UsbStackInitNeeded,
        DeviceDoesNotSupportMtp,
        InvokeEngineeringMode,
        MtpPendingReboot
    }

    public class BBMSUsbFailureInfo
    {
        public BBMSUsbFailureInfo(UsbFailureReason failureReason)
        {
            FailureReason = failureReason;
        }

        public UsbFailureReason FailureReason { get; private set; }
    }
}
