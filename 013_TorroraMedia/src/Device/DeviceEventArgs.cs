/*
 * Event arguments of the connection and memory events.
 */
namespace Torrora.Media.Device
{
    using System;
    using System.Threading;

    public class DeviceStatusEventArgs : EventArgs
    {
        public DeviceStatusEventArgs(bool isWelcomeRequired)
        {
            IsWelcomeRequired = isWelcomeRequired;
        }

        /// <summary>
        /// True on the first connection of this device to this computer.
        /// </summary>
        public bool IsWelcomeRequired { get; private set; }
    }

    public class DeviceAttachOrDetachEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raised while a connection waits for the device password; the handler writes Password
    /// ("" cancels) before it returns.
    /// </summary>
    public class PasswordRequestEventArgs : EventArgs
    {
        public PasswordRequestEventArgs(uint devicePin, ushort maxAttempts, ushort attemptsRemaining)
        {
            DevicePin = devicePin;
            MaxAttempts = maxAttempts;
            AttemptsRemaining = attemptsRemaining;
        }

        public uint DevicePin { get; private set; }

        public ushort MaxAttempts { get; private set; }

        public ushort AttemptsRemaining { get; private set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// Asks the handlers whether an action may go on; any handler may refuse it with Veto.
    /// </summary>
    public class VetoRequestEventArgs : EventArgs
    {
        private int _vetoed;

        public void Veto()
        {
            Interlocked.Exchange(ref _vetoed, 1);
        }

        public bool IsVetoed
        {
            get { return _vetoed != 0; }
        }
    }

    public class DriveNotReadyException : Exception
    {
        public DriveNotReadyException(string message)
            : base(message)
        {
        }
    }

    public interface IMemoryBarInformation
    {
        bool SelectionFitsAvailableSpace { get; }

        long Capacity { get; }

        long UsedSize { get; }

        long SyncSize { get; }

        long FreeSize { get; }

        long ActualSize { get; }
    }

    public class MemoryInformationEventArgs : EventArgs
    {
        public MemoryInformationEventArgs(IMemoryBarInformation memoryInformation, bool isUpdating)
        {
            MemoryInformation = memoryInformation;
            IsUpdating = isUpdating;
        }

        /// <summary>
        /// Null when there is no drive to show.
        /// </summary>
        public IMemoryBarInformation MemoryInformation { get; private set; }

        public bool IsUpdating { get; private set; }
    }
}
