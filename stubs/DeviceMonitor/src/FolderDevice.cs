/*
 * Stand-in for one handheld behind the device monitor (BBDeviceFileAccessLib's device, device
 * info and volume objects), working from its folder: the descriptor "device.txt" and the volume
 * folders "internal" (device memory) and "card" (media card).
 */
namespace DeviceMonitor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using BBDeviceFileAccessLib;

    public class FolderDevice : BBDevice
    {
        internal const int ConnectionProblem = unchecked((int) 0x80040209);
        internal const int Aborted = unchecked((int) 0x80004004);
        internal const string InternalVolume = "internal";
        internal const string CardVolume = "card";

        private readonly FolderDeviceMonitor _monitor;
        private readonly uint _pin;
        private bool _connected;
        private bool _unlocked;

        internal FolderDevice(FolderDeviceMonitor monitor, string folder)
        {
            _monitor = monitor;
            Folder = folder;
            _pin = DeviceDescriptor.Read(folder).Pin;
            KnownVolumes = new List<string>();
        }

        internal string Folder { get; private set; }

        internal List<string> KnownVolumes { get; set; }

        /// <summary>
        /// Fails with the descriptor's error code when it names one. A device with a password
        /// asks for it (attempt 1 to maxattempts) until the answer matches; no answer aborts.
        /// </summary>
        public void Connect()
        {
            DeviceDescriptor descriptor = DeviceDescriptor.Read(Folder);
            if (descriptor.Error != 0)
            {
                throw new COMException("The device answered with an error.", descriptor.Error);
            }
            if (!string.IsNullOrEmpty(descriptor.Password) && !_unlocked)
            {
                for (ushort attempt = 1; attempt <= descriptor.MaxAttempts && !_unlocked; attempt++)
                {
                    string answer = _monitor.RequestPassword(_pin, descriptor.MaxAttempts, attempt);
                    if (string.IsNullOrEmpty(answer))
                    {
                        throw new COMException("No password was given.", Aborted);
                    }
                    _unlocked = answer == descriptor.Password;
                }
                if (!_unlocked)
                {
                    throw new COMException("The password attempts ran out.", ConnectionProblem);
                }
            }
            _connected = true;
        }

        public void Disconnect()
        {
            _connected = false;
            _unlocked = false;
        }

        public bool IsConnected()
        {
            return _connected;
        }

        /// <summary>
        /// Switches the USB mode: mass storage when enabled, MTP when not; kept in the descriptor.
        /// </summary>
        public BBDeviceInfo EnableUSBMassStorage(MSVOLUME_TYPE volume, bool enable)
        {
            DeviceDescriptor.SetValue(Folder, DeviceDescriptor.UsbModeKey, enable ? "USBMS" : "MTP");
            return GetDeviceInfo();
        }

        public BBDeviceInfo GetDeviceInfo()
        {
            return new FolderDeviceInfo(this);
        }

        /// <summary>
        /// The volume folders that exist, when the device is in mass-storage mode and unlocked.
        /// </summary>
        public BBMassStorageVolumes GetMassStorageVolumes()
        {
            List<BBMassStorageVolume> volumes = new List<BBMassStorageVolume>();
            DeviceDescriptor descriptor = DeviceDescriptor.Read(Folder);
            if (descriptor.UsbMode == DEVICE_USBMODE.USBMODE_USBMS && (string.IsNullOrEmpty(descriptor.Password) || _unlocked))
            {
                foreach (string volume in VolumeFolders())
                {
                    volumes.Add(new FolderVolume(this, volume));
                }
            }
            return new FolderCollection<BBMassStorageVolume>(volumes);
        }

        public BBDeviceInfo ForceEnableUSBMassStorage(MSVOLUME_TYPE volume)
        {
            return EnableUSBMassStorage(volume, true);
        }

        public BBDeviceApplications GetApplications()
        {
            throw new NotSupportedException("The device stand-in has no applications.");
        }

        public BBDeviceApplication GetApplication(string appID)
        {
            throw new NotSupportedException("The device stand-in has no applications.");
        }

        public void InstallApplication(string jadFileName)
        {
            throw new NotSupportedException("The device stand-in has no applications.");
        }

        public void RemoveApplication(string appID)
        {
            throw new NotSupportedException("The device stand-in has no applications.");
        }

        public uint GetPIN()
        {
            return _pin;
        }

        public DEVICE_USBMODE GetUSBMode()
        {
            return DeviceDescriptor.Read(Folder).UsbMode;
        }

        internal List<string> VolumeFolders()
        {
            List<string> volumes = new List<string>();
            foreach (string name in new[] { InternalVolume, CardVolume })
            {
                if (Directory.Exists(Path.Combine(Folder, name)))
                {
                    volumes.Add(name);
                }
            }
            return volumes;
        }
    }

    public class FolderDeviceInfo : BBDeviceInfo
    {
        private readonly FolderDevice _device;

        internal FolderDeviceInfo(FolderDevice device)
        {
            _device = device;
        }

        public BBMassStorageVolumes GetMassStorageVolumes()
        {
            return _device.GetMassStorageVolumes();
        }

        public string GetModel()
        {
            return DeviceDescriptor.Read(_device.Folder).Model;
        }

        public MSENCRYPT_STATE GetEncryptionState()
        {
            return DeviceDescriptor.Read(_device.Folder).Encryption;
        }
    }

    /// <summary>
    /// A volume is its folder; its size comes from the descriptor ("capacity.internal",
    /// "capacity.card").
    /// </summary>
    public class FolderVolume : BBMassStorageVolume
    {
        private readonly FolderDevice _device;
        private readonly string _name;

        internal FolderVolume(FolderDevice device, string name)
        {
            _device = device;
            _name = name;
        }

        public MSVOLUME_TYPE GetVolumeType()
        {
            return _name == FolderDevice.CardVolume ? MSVOLUME_TYPE.MSVOLUME_REMOVABLE : MSVOLUME_TYPE.MSVOLUME_INTERNAL;
        }

        public string GetRootPath()
        {
            return Path.Combine(_device.Folder, _name);
        }

        public ulong GetCapacity()
        {
            return DeviceDescriptor.Read(_device.Folder).GetCapacity(_name);
        }

        public bool IsReady()
        {
            return Directory.Exists(GetRootPath());
        }
    }

    public class FolderCollection<T> : BBDevices, BBMassStorageVolumes
    {
        private readonly List<T> _items;

        internal FolderCollection(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
