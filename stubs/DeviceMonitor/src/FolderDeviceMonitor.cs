/*
 * Stand-in for the handheld and its native device-monitor COM component (BBDeviceFileAccessLib).
 * The handhelds attached to this computer are folders: each subfolder of the root folder named by
 * the environment variable MEDIASYNC_DEVICE_ROOT that holds a descriptor file "device.txt" is one
 * attached device (once the descriptor names its PIN); its subfolders "internal" and "card" are its mass-storage volumes (device
 * memory and media card). Adding or removing a device folder (its descriptor) raises
 * OnDeviceAttach / OnDeviceDetach; a volume folder coming or going raises OnVolumeChange. The
 * root folder is looked at every 250 ms.
 */
namespace DeviceMonitor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using BBDeviceFileAccessLib;

    public class FolderDeviceMonitor : BBDeviceFileAccessMonitor, IDisposable
    {
        public const string RootVariable = "MEDIASYNC_DEVICE_ROOT";

        private readonly string _root;
        private readonly Dictionary<string, FolderDevice> _devices = new Dictionary<string, FolderDevice>(StringComparer.Ordinal);
        private readonly Thread _watcher;
        private volatile bool _stopped;

        public FolderDeviceMonitor()
        {
            _root = Environment.GetEnvironmentVariable(RootVariable);
            if (string.IsNullOrEmpty(_root))
            {
                throw new InvalidOperationException(RootVariable + " does not name the folder of the attached devices.");
            }
            Directory.CreateDirectory(_root);
            foreach (string folder in FindDeviceFolders())
            {
                FolderDevice device = new FolderDevice(this, folder);
                _devices.Add(folder, device);
                device.KnownVolumes = device.VolumeFolders();
            }
            _watcher = new Thread(Watch);
            _watcher.IsBackground = true;
            _watcher.Start();
        }

        public event _IBBDeviceFileAccessMonitorEvents_OnDeviceAttachEventHandler OnDeviceAttach;
        public event _IBBDeviceFileAccessMonitorEvents_OnDeviceDetachEventHandler OnDeviceDetach;
        public event _IBBDeviceFileAccessMonitorEvents_OnDisconnectEventHandler OnDisconnect;
        public event _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler OnPasswordRequired;
        public event _IBBDeviceFileAccessMonitorEvents_OnVolumeChangeEventHandler OnVolumeChange;
        public event _IBBDeviceFileAccessMonitorEvents_OnWPDeviceChangeEventHandler OnWPDeviceChange;

        public string Version()
        {
            return typeof(FolderDeviceMonitor).Assembly.GetName().Version.ToString();
        }

        public BBDevices ConnectedDevices()
        {
            lock (_devices)
            {
                return new FolderCollection<BBDevice>(_devices.Values);
            }
        }

        /// <summary>
        /// The launcher names the device it started the program for; a folder device needs no
        /// desktop channel set up, so nothing is done.
        /// </summary>
        public void InitializeDesktopIntegration(uint PIN, string connInfo)
        {
        }

        /// <summary>
        /// Asks the monitor's client for the password; null when nobody answers.
        /// </summary>
        internal string RequestPassword(uint pin, ushort maxAttempts, ushort attempt)
        {
            string password = null;
            _IBBDeviceFileAccessMonitorEvents_OnPasswordRequiredEventHandler handler = OnPasswordRequired;
            if (handler != null)
            {
                handler(pin, maxAttempts, attempt, out password);
            }
            return password;
        }

        public void Dispose()
        {
            _stopped = true;
        }

        private IEnumerable<string> FindDeviceFolders()
        {
            List<string> folders = new List<string>();
            foreach (string folder in Directory.GetDirectories(_root))
            {
                if (DeviceDescriptor.IsComplete(folder))
                {
                    folders.Add(folder);
                }
            }
            return folders;
        }

        private void Watch()
        {
            while (!_stopped)
            {
                Thread.Sleep(250);
                if (_stopped)
                {
                    return;
                }
                try
                {
                    Look();
                }
                catch (IOException)
                {
                    // The root or a device folder went away while being read: look again.
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // A device went away while it was being read: look again.
                }
            }
        }

        /// <summary>
        /// Compares the folders with the devices and volumes known so far and tells the changes.
        /// </summary>
        private void Look()
        {
            List<string> found = new List<string>(FindDeviceFolders());
            List<FolderDevice> attached = new List<FolderDevice>();
            List<FolderDevice> detached = new List<FolderDevice>();
            lock (_devices)
            {
                foreach (string folder in new List<string>(_devices.Keys))
                {
                    if (!found.Contains(folder))
                    {
                        detached.Add(_devices[folder]);
                        _devices.Remove(folder);
                    }
                }
                foreach (string folder in found)
                {
                    if (!_devices.ContainsKey(folder))
                    {
                        FolderDevice device = new FolderDevice(this, folder);
                        device.KnownVolumes = device.VolumeFolders();
                        _devices.Add(folder, device);
                        attached.Add(device);
                    }
                }
            }
            foreach (FolderDevice device in detached)
            {
                if (OnDeviceDetach != null)
                {
                    OnDeviceDetach(device);
                }
            }
            foreach (FolderDevice device in attached)
            {
                if (OnDeviceAttach != null)
                {
                    OnDeviceAttach(device);
                }
            }
            List<FolderDevice> devices;
            lock (_devices)
            {
                devices = new List<FolderDevice>(_devices.Values);
            }
            foreach (FolderDevice device in devices)
            {
                if (attached.Contains(device))
                {
                    continue;
                }
                List<string> volumes = device.VolumeFolders();
                foreach (string volume in device.KnownVolumes)
                {
                    if (!volumes.Contains(volume))
                    {
                        RaiseVolumeChange(device, MSVOLUME_EVENT.MSVOLUMEEVENT_VOLUME_REMOVED, volume);
                    }
                }
                foreach (string volume in volumes)
                {
                    if (!device.KnownVolumes.Contains(volume))
                    {
                        RaiseVolumeChange(device, MSVOLUME_EVENT.MSVOLUMEEVENT_VOLUME_ARRIVED, volume);
                    }
                }
                device.KnownVolumes = volumes;
            }
        }

        private void RaiseVolumeChange(FolderDevice device, MSVOLUME_EVENT volumeEvent, string volume)
        {
            if (OnVolumeChange != null)
            {
                OnVolumeChange(device, volumeEvent, new FolderVolume(device, volume));
            }
        }
    }
}
