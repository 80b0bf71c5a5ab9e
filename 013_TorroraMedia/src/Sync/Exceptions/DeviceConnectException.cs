/*
 * Ends a connection attempt with the reason the app shows.
 */
namespace Torrora.Media.Sync.Exceptions
{
    using System;
    using Torrora.Media.Device;

    internal class DeviceConnectException : Exception
    {
        public DeviceConnectException(UsbFailureReason reason)
            : base(reason.ToString())
        {
            Reason = reason;
        }

        public UsbFailureReason Reason { get; private set; }
    }
}
