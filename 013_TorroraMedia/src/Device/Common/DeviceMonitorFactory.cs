/*
 * Creates the device monitor: the type named by the "DeviceMonitorType" application setting
 * (assembly-qualified name), else the native monitor component.
 */
namespace Torrora.Media.Device.Common
{
    using System;
    using System.Configuration;
    using BBDeviceFileAccessLib;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Device;

    internal static class DeviceMonitorFactory
    {
        public const string MonitorTypeSetting = "DeviceMonitorType";

        public static BBDeviceFileAccessMonitor Create()
        {
            string typeName = ConfigurationManager.AppSettings[MonitorTypeSetting];
            // When the setting is absent or empty, the native monitor component is created
            // directly.
            if (string.IsNullOrEmpty(typeName))
            {
                return new BBDeviceFileAccessMonitor();
            }
            // With throwOnError true, a name that cannot be resolved throws here instead of giving
            // null. The type needs a public parameterless constructor, and the object must be
            // castable to BBDeviceFileAccessMonitor, or the cast throws InvalidCastException.
            return (BBDeviceFileAccessMonitor) Activator.CreateInstance(Type.GetType(typeName, true));
        }

        /// <summary>
        /// The reason the app shows for an error code of a device call.
        /// </summary>
        public static UsbFailureReason ToFailureReason(int errorCode)
        {
            switch (errorCode)
            {
                // Both failures to enable mass storage map to NotInMassStorageMode, the same
                // reason MtpOverride throws when a handler vetoes the switch.
                case ConstantComErrors.CannotEnableMassStorage:
                case ConstantComErrors.CannotEnableInternalMediaCardBeforeExternal:
                    return UsbFailureReason.NotInMassStorageMode;
                case ConstantComErrors.MassStorageDisabled:
                    return UsbFailureReason.MassStorageNotUnlocked;
                case ConstantComErrors.DeviceNotSupported:
                    return UsbFailureReason.DeviceDoesNotSupportMtp;
                case ConstantComErrors.DeviceNotOperational:
                    return UsbFailureReason.InvokeEngineeringMode;
                case ConstantComErrors.DeviceHasMtpActive:
                    return UsbFailureReason.MtpPendingReboot;
                // Any other code gives Unknown, so this mapping never returns None.
                default:
                    return UsbFailureReason.Unknown;
            }
        }
    }
}
