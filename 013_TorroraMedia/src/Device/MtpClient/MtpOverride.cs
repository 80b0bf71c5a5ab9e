/*
 * A device that connects in MTP mode has no mass storage: the user is asked whether it may be
 * switched to mass-storage mode.
 */
namespace Torrora.Media.Device.MtpClient
{
    using System;
    using BBDeviceFileAccessLib;
    using Torrora.Media.Device;
    using Torrora.Media.Sync.Events;
    using Torrora.Media.Sync.Exceptions;

    internal static class MtpOverride
    {
        /// <summary>
        /// Asks through DeviceInMTPMode (handlers block until the user answers), tells
        /// MtpOverrideSubmitted, and switches the device unless a handler vetoed.
        /// </summary>
        public static void SwitchToMassStorage(BBDevice device, object sender,
            EventHandler<VetoRequestEventArgs> deviceInMtpMode, EventHandler mtpOverrideSubmitted)
        {
            if (device.GetUSBMode() != DEVICE_USBMODE.USBMODE_MTP)
            {
                return;
            }
            VetoRequestEventArgs request = new VetoRequestEventArgs();
            EventRaiser.Raise(deviceInMtpMode, sender, request);
            EventRaiser.Raise(mtpOverrideSubmitted, sender);
            if (request.IsVetoed)
            {
                throw new DeviceConnectException(UsbFailureReason.NotInMassStorageMode);
            }
            device.ForceEnableUSBMassStorage(MSVOLUME_TYPE.MSVOLUME_ALL);
        }
    }
}
