/*
 * The device side of the engine: the monitor, the connection flow and the selected device.
 *
 * Connection (one attempt at a time, never on the UI thread: the password and MTP handlers
 * block until the user answers):
 *   DeviceConnectionInitiated -> Connect (PasswordRequired / PasswordAttemptSubmitted per try)
 *   -> DeviceInMTPMode / MtpOverrideSubmitted when in MTP mode -> drives
 *   -> DeviceConnectCompleteDelayedUntilSourcesLoaded while sources load
 *   -> DeviceConnectionFinished; any failure -> DeviceConnectionFailed(reason).
 * Attach and retry start an attempt on a new thread; the first one runs on the thread of
 * InitializeMediaSync.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using BBDeviceFileAccessLib;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.Events;
    using Torrora.Media.Device;
    using Torrora.Media.Device.Common;
    using Torrora.Media.Device.MtpClient;
    using Torrora.Media.Device.Support;
    using Torrora.Media.Sync.Events;
    using Torrora.Media.Sync.Exceptions;

    public sealed partial class BBMusicSyncAPI
    {
        /// <summary>
        /// Only one Connect runs at a time because of this lock. A second attach or retry waits
        /// here until the running attempt ends, including while a password or MTP handler is
        /// waiting for the user.
        /// </summary>
        private readonly object _connectLock = new object();
        private BBDeviceFileAccessMonitor _monitor;
        /// <summary>
        /// Set only when a connection completes, and cleared on detach. Readers copy it to a local
        /// first because these handlers run on different threads.
        /// </summary>
        private GallaViaInfo _selectedDevice;
        /// <summary>
        /// Set at the start of every attempt and kept after a failure, so
        /// RetryLastConnectionAttempt can repeat it. OnDeviceDetach clears it, which also keeps
        /// RaiseConnectionFailed from reporting a failure for a device that is gone.
        /// </summary>
        private BBDevice _lastAttempt;

        public IGallaViaInfo SelectedDevice
        {
            get { return _selectedDevice; }
        }

        private void StartDeviceMonitoring(uint devicePin, string deviceToken)
        {
            _monitor = DeviceMonitorFactory.Create();
            _monitor.OnDeviceAttach += OnDeviceAttach;
            _monitor.OnDeviceDetach += OnDeviceDetach;
            _monitor.OnPasswordRequired += OnPasswordRequired;
            _monitor.OnVolumeChange += OnVolumeChange;
            // A PIN of 0 skips desktop integration, and the token is then unused.
            if (devicePin != 0)
            {
                _monitor.InitializeDesktopIntegration(devicePin, deviceToken);
            }

            // The first device listed is chosen unless one matches devicePin, and a match replaces
            // it. For example, with devices A, B and C and devicePin set to B, the loop picks A
            // and then B. C does not match, so B is connected.
            BBDevice first = null;
            foreach (BBDevice device in _monitor.ConnectedDevices())
            {
                if (first == null || device.GetPIN() == devicePin)
                {
                    first = device;
                }
            }
            if (first == null)
            {
                EventRaiser.Raise(NoDevicesAttached, this);
            }
            else
            {
                // This runs on the caller's thread. InitializeMediaSync has already set
                // _sourcesLoaded, so this Connect never waits for sources.
                Connect(first);
            }
        }

        private void StopDeviceMonitoring()
        {
            BBDeviceFileAccessMonitor monitor = _monitor;
            // The field is cleared before unsubscribing, so AreAnyDevicesAttached sees null and
            // returns false while the monitor is being torn down.
            _monitor = null;
            if (monitor == null)
            {
                return;
            }
            monitor.OnDeviceAttach -= OnDeviceAttach;
            monitor.OnDeviceDetach -= OnDeviceDetach;
            monitor.OnPasswordRequired -= OnPasswordRequired;
            monitor.OnVolumeChange -= OnVolumeChange;
            // A COM monitor is released through the runtime wrapper. Any other monitor is disposed
            // only if it implements IDisposable.
            if (Marshal.IsComObject(monitor))
            {
                Marshal.ReleaseComObject(monitor);
            }
            else if (monitor is IDisposable)
            {
                ((IDisposable) monitor).Dispose();
            }
        }

        public bool AreAnyDevicesAttached()
        {
            BBDeviceFileAccessMonitor monitor = _monitor;
            if (monitor == null)
            {
                return false;
            }
            // The loop returns true on the first device enumerated and never looks at the rest. An
            // empty enumeration falls through to false.
            foreach (BBDevice device in monitor.ConnectedDevices())
            {
                return true;
            }
            return false;
        }

        public void RetryLastConnectionAttempt()
        {
            // Does nothing once the device has been detached, because OnDeviceDetach clears
            // _lastAttempt.
            BBDevice device = _lastAttempt;
            if (device != null)
            {
                ConnectInBackground(device);
            }
        }

        /// <summary>
        /// Makes the drive the target of syncs, keeps the choice and tells DefaultDriveSet and the
        /// new memory figures.
        /// </summary>
        public void ChangeBlackBerryDrive(IGallaViaDriveInfo drive)
        {
            GallaViaInfo device = _selectedDevice;
            // DefaultDriveSet is raised only when there is a selected device and SetCurrentDrive
            // accepts the drive. Otherwise the call is silently ignored.
            if (device == null || !device.SetCurrentDrive(drive))
            {
                return;
            }
            // The memory figures are updated through OnDeviceSettingsSaved, which Connect
            // subscribed, whenever the save raises SettingsSaved.
            device.SaveSettingsIfChanged();
            EventRaiser.Raise(DefaultDriveSet, this);
        }

        private void OnDeviceAttach(BBDevice device)
        {
            ConnectInBackground(device);
        }

        private void ConnectInBackground(BBDevice device)
        {
            // This is a background thread, so a blocked attempt does not keep the process alive.
            // It also keeps the monitor's callback thread free while the password and MTP handlers
            // wait.
            Thread thread = new Thread(delegate() { Connect(device); });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Connect(BBDevice device)
        {
            lock (_connectLock)
            {
                // Recorded before anything can fail, so a retry repeats this device and
                // RaiseConnectionFailed can match it.
                _lastAttempt = device;
                EventRaiser.Raise(DeviceConnectionInitiated, this);
                GallaViaInfo connected;
                try
                {
                    device.Connect();
                    // If the device is in MTP mode, this asks the app through DeviceInMTPMode and
                    // MtpOverrideSubmitted before the drives are read.
                    MtpOverride.SwitchToMassStorage(device, this, DeviceInMTPMode, MtpOverrideSubmitted);
                    BBDeviceInfo info = device.GetDeviceInfo();
                    List<IGallaViaDriveInfo> drives = GetDrives(device);
                    // No ready mass-storage volume means nothing can be synced, so it is reported
                    // as NotInMassStorageMode.
                    if (drives.Count == 0)
                    {
                        throw new DeviceConnectException(UsbFailureReason.NotInMassStorageMode);
                    }
                    uint pin = device.GetPIN();
                    // The device's settings file goes in a folder named after its PIN. See
                    // GetDeviceSettingsPath.
                    connected = new GallaViaInfo(pin, info.GetModel(), ToEncryptionState(info.GetEncryptionState()), drives, GetDeviceSettingsPath(pin, ConstantFileNames.SettingsFilename));
                }
                catch (COMException e)
                {
                    // COM error codes from the device library are turned into a failure reason.
                    // Only this exception type and DeviceConnectException are reported as
                    // connection failures.
                    RaiseConnectionFailed(device, DeviceMonitorFactory.ToFailureReason(e.ErrorCode));
                    return;
                }
                catch (DeviceConnectException e)
                {
                    RaiseConnectionFailed(device, e.Reason);
                    return;
                }

                // A zero timeout only tests the event. The delay event is raised, and the thread
                // blocks, only while InitializeMediaSync has not yet set it. Because the event is
                // manual-reset, every later attempt passes straight through.
                if (!_sourcesLoaded.WaitOne(0))
                {
                    EventRaiser.Raise(DeviceConnectCompleteDelayedUntilSourcesLoaded, this);
                    _sourcesLoaded.WaitOne();
                }
                // The handler is subscribed before the device is published, so a settings save
                // right after connection still refreshes memory figures. OnDeviceDetach removes it
                // again.
                connected.SettingsSaved += OnDeviceSettingsSaved;
                _selectedDevice = connected;
                EventRaiser.Raise(DeviceConnectionFinished, this, new DeviceStatusEventArgs(connected.IsFirstConnection));
                // Runs after _selectedDevice is set, so the services see the new device when they
                // recompute memory.
                UpdateMemoryInformation();
                string image = _supportedDevices.CopyImageToUserFolder(connected.Model);
                // A null result means there is no picture for this model, and then no
                // DeviceImageDownloaded is raised.
                if (image != null)
                {
                    EventRaiser.Raise(DeviceImageDownloaded, this, new DeviceImageEventArgs(image));
                }
            }
        }

        private static List<IGallaViaDriveInfo> GetDrives(BBDevice device)
        {
            List<IGallaViaDriveInfo> drives = new List<IGallaViaDriveInfo>();
            foreach (BBMassStorageVolume volume in device.GetMassStorageVolumes())
            {
                // Volumes that are not ready are left out. If none are ready, Connect fails the
                // attempt.
                if (volume.IsReady())
                {
                    drives.Add(new GallaViaDriveInfo(volume));
                }
            }
            return drives;
        }

        private static EncryptionState ToEncryptionState(MSENCRYPT_STATE state)
        {
            switch (state)
            {
                case MSENCRYPT_STATE.MSENCRYPT_ENCRYPTED:
                    return EncryptionState.Enabled;
                case MSENCRYPT_STATE.MSENCRYPT_NOT_ENCRYPTED:
                    return EncryptionState.Disabled;
                default:
                    // Every encryption state other than the two known values maps to Unknown.
                    return EncryptionState.Unknown;
            }
        }

        /// <summary>
        /// A settings file of the device with this PIN, in its folder under the application data.
        /// </summary>
        internal static string GetDeviceSettingsPath(uint pin, string fileName)
        {
            // The PIN is written as eight uppercase hex digits, padded with zeros. For example,
            // PIN 0x1A2B gives the folder 00001A2B under the application data folder.
            return Path.Combine(Path.Combine(ConstantFolders.ApplicationData.ToString(), pin.ToString("X8")), fileName);
        }

        /// <summary>
        /// Tells the failure unless the device was detached during the attempt.
        /// </summary>
        private void RaiseConnectionFailed(BBDevice device, UsbFailureReason reason)
        {
            // This is a reference comparison. It differs when OnDeviceDetach cleared _lastAttempt
            // during the attempt, and then the failure is dropped.
            if (_lastAttempt != device)
            {
                return;
            }
            EventRaiser.Raise(DeviceConnectionFailed, this, new FailureEventArgs<BBMSUsbFailureInfo>(new BBMSUsbFailureInfo(reason)));
        }

        /// <summary>
        /// Asks the app for the device password (the handler blocks until the user answers) and
        /// hands the answer to the monitor; attempt counts from 1. When the device went away
        /// meanwhile, no attempt is told.
        /// </summary>
        private void OnPasswordRequired(uint pin, ushort maxAttempts, ushort attempt, out string password)
        {
            // The remaining count is maxAttempts - attempt + 1. For example, with 10 allowed,
            // attempt 1 reports 10 left and attempt 10 reports 1 left.
            PasswordRequestEventArgs request = new PasswordRequestEventArgs(pin, maxAttempts, (ushort) (maxAttempts - attempt + 1));
            EventRaiser.Raise(PasswordRequired, this, request);
            // A handler that sets no password sends an empty string rather than null.
            password = request.Password ?? string.Empty;
            BBDevice attempted = _lastAttempt;
            // The PIN is compared, not the object, because the callback only carries the PIN.
            // PasswordAttemptSubmitted is skipped once the device is no longer the current
            // attempt.
            if (attempted != null && attempted.GetPIN() == pin)
            {
                EventRaiser.Raise(PasswordAttemptSubmitted, this);
            }
        }

        private void OnDeviceDetach(BBDevice device)
        {
            uint pin = device.GetPIN();
            GallaViaInfo selected = _selectedDevice;
            BBDevice lastAttempt = _lastAttempt;
            // Devices are matched by PIN, since the detached object need not be the instance that
            // was connected.
            bool wasSelected = selected != null && selected.Pin == pin;
            if (wasSelected)
            {
                _selectedDevice = null;
                selected.SettingsSaved -= OnDeviceSettingsSaved;
            }
            // Clearing the last attempt stops retries and silences any failure still being raised
            // for it. A detach that matches neither the selection nor the attempt raises nothing.
            if (lastAttempt != null && lastAttempt.GetPIN() == pin)
            {
                _lastAttempt = null;
            }
            else if (!wasSelected)
            {
                return;
            }
            EventRaiser.Raise(DeviceDetached, this, new DeviceAttachOrDetachEventArgs());
            // Runs after the selection is cleared, so the services recompute memory with no
            // device.
            UpdateMemoryInformation();
        }

        /// <summary>
        /// A volume of the selected device came or went: its drives are read again, the target
        /// drive stays when it is still there.
        /// </summary>
        private void OnVolumeChange(BBDevice device, MSVOLUME_EVENT volumeEvent, BBMassStorageVolume volume)
        {
            GallaViaInfo selected = _selectedDevice;
            // Volume events for devices other than the selected one are ignored.
            if (selected == null || selected.Pin != device.GetPIN())
            {
                return;
            }
            // Locking on the device object keeps the drive list update from interleaving with
            // other code that locks the same instance.
            lock (selected)
            {
                selected.UpdateDrives(GetDrives(device));
            }
            // DefaultDriveSet is raised after every volume change of the selected device, even
            // when the target drive stays the same.
            EventRaiser.Raise(DefaultDriveSet, this);
            UpdateMemoryInformation();
        }

        private void OnDeviceSettingsSaved(object sender, EventArgs e)
        {
            UpdateMemoryInformation();
        }

        internal void UpdateMemoryInformation()
        {
            // Every registered service is assumed to derive from SyncServiceBase, because the cast
            // throws otherwise.
            foreach (ISyncService service in _services.Values)
            {
                ((SyncServiceBase) service).UpdateMemoryInformation();
            }
        }
    }
}
