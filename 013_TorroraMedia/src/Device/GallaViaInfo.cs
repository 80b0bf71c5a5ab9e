/*
 * The connected handheld and its drives as the engine builds them from the device monitor, with
 * the user's settings for the device kept in a settings file per device on this computer.
 */
namespace Torrora.Media.Device
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using BBDeviceFileAccessLib;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media.Sync;

    /// <summary>
    /// Shares one SettingsFile with its drives: drives read their values in Load and write them in
    /// Save. The device-level _changed flag and each drive's Changed flag together decide whether
    /// SaveSettings writes anything.
    /// </summary>
    internal class GallaViaInfo : IGallaViaInfo, IDeviceSettings
    {
        private readonly SettingsFile _settings;
        private string _userChosenName;
        private GallaViaDriveInfo _currentDrive;
        private bool _changed;

        public GallaViaInfo(uint pin, string model, EncryptionState encryptionState, List<IGallaViaDriveInfo> drives, string settingsPath)
        {
            Pin = pin;
            Model = model;
            EncryptionState = encryptionState;
            Drives = drives;
            _settings = new SettingsFile(settingsPath);
            // The device counts as first connected when its settings file did not exist before.
            // Marking it changed makes the first SaveSettings create the file.
            IsFirstConnection = !_settings.Existed;
            _changed = IsFirstConnection;
            // The model is the name used until the user stores another.
            _userChosenName = _settings.Get(ConstantSettingFields.UserChosenName, model);
            // The stored text is compared case-sensitively with "True". A missing value defaults
            // to preferring the internal drive.
            bool internalPreferred = _settings.Get(ConstantSettingFields.IsInternalPreferred, "True") == bool.TrueString;
            foreach (GallaViaDriveInfo drive in drives)
            {
                drive.Load(_settings);
                // The first drive is taken, then replaced only by a drive whose kind matches the
                // preference. For example, with [card, internal] and internal preferred, the card
                // is taken first and the internal drive then replaces it. If no drive matches, the
                // first one stays; with no drives, none is current.
                if (_currentDrive == null || (drive.Internal == internalPreferred && _currentDrive.Internal != internalPreferred))
                {
                    _currentDrive = drive;
                }
            }
        }

        public uint Pin { get; private set; }

        public string Model { get; private set; }

        public EncryptionState EncryptionState { get; private set; }

        public bool IsFirstConnection { get; private set; }

        public IDeviceSettings Settings
        {
            get { return this; }
        }

        public string UserChosenName
        {
            get { return _userChosenName; }
            set
            {
                if (value != _userChosenName)
                {
                    _userChosenName = value;
                    _changed = true;
                }
            }
        }

        public IGallaViaDriveInfo CurrentDrive
        {
            get { return _currentDrive; }
        }

        public List<IGallaViaDriveInfo> Drives { get; private set; }

        /// <summary>
        /// Makes one of this device's drives the target of syncs; false when it is already.
        /// </summary>
        public bool SetCurrentDrive(IGallaViaDriveInfo drive)
        {
            GallaViaDriveInfo chosen = drive as GallaViaDriveInfo;
            // Only a GallaViaDriveInfo already in Drives is accepted, so a drive object of another
            // device is refused.
            if (chosen == null || chosen == _currentDrive || !Drives.Contains(chosen))
            {
                return false;
            }
            _currentDrive = chosen;
            _changed = true;
            return true;
        }

        /// <summary>
        /// Takes the drives found after a volume change: drives no longer ready go, new ones
        /// come with their settings; the target drive stays when it is still there.
        /// </summary>
        public void UpdateDrives(List<IGallaViaDriveInfo> found)
        {
            // IsReady asks the volume and checks the folder on every call, so drives that were
            // pulled out drop here.
            Drives.RemoveAll(drive => !drive.IsReady);
            foreach (GallaViaDriveInfo drive in found)
            {
                // Matching on RootPath keeps the known object, along with its unsaved
                // ReservedSpace, and drops the newly found copy.
                if (!Drives.Exists(known => known.RootPath == drive.RootPath))
                {
                    drive.Load(_settings);
                    Drives.Add(drive);
                }
            }
            // A lost target is replaced by the first remaining drive, whatever the stored
            // preference, or by none. This replacement does not mark the settings changed.
            if (!Drives.Contains(_currentDrive))
            {
                _currentDrive = Drives.Count > 0 ? (GallaViaDriveInfo) Drives[0] : null;
            }
        }

        /// <summary>
        /// Writes the settings when anything changed since they were read or last written;
        /// true when it wrote.
        /// </summary>
        public bool SaveSettings()
        {
            // Any changed drive causes everything to be written, even when the device-level values
            // are unchanged.
            bool changed = _changed;
            foreach (GallaViaDriveInfo drive in Drives)
            {
                changed |= drive.Changed;
            }
            if (!changed)
            {
                return false;
            }
            _settings.Set(ConstantSettingFields.UserChosenName, _userChosenName);
            // With no current drive, the internal drive is stored as preferred.
            _settings.Set(ConstantSettingFields.IsInternalPreferred, _currentDrive == null || _currentDrive.Internal);
            foreach (GallaViaDriveInfo drive in Drives)
            {
                // Each drive writes only when its own Changed flag is set, and clears that flag
                // itself.
                drive.Save(_settings);
            }
            _settings.Save();
            _changed = false;
            return true;
        }

        public void SaveSettingsIfChanged()
        {
            // The event fires only after an actual write. Calling SaveSettings directly raises
            // nothing.
            if (SaveSettings() && SettingsSaved != null)
            {
                SettingsSaved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised after SaveSettingsIfChanged wrote changed settings.
        /// </summary>
        public event EventHandler SettingsSaved;
    }

    /// <summary>
    /// One mass-storage volume of the device. RootPath is where the engine keeps media on it.
    /// </summary>
    internal class GallaViaDriveInfo : IGallaViaDriveInfo
    {
        private readonly BBMassStorageVolume _volume;
        private long _reservedSpace;

        public GallaViaDriveInfo(BBMassStorageVolume volume)
        {
            _volume = volume;
            VolumePath = volume.GetRootPath();
            // Every volume type other than removable counts as internal.
            Internal = volume.GetVolumeType() != MSVOLUME_TYPE.MSVOLUME_REMOVABLE;
            Capacity = (long) volume.GetCapacity();
            string root = Internal ? ConstantFolders.DeviceInternalRootFolder : ConstantFolders.DeviceExternalRootFolderName;
            // Backslashes in the root folder constant become the platform separator before the
            // path is combined.
            RootPath = Path.Combine(VolumePath, root.Replace('\\', Path.DirectorySeparatorChar));
            // The test runs once, here, so State does not follow later changes to the drive.
            State = PassesTest() ? GallaViaDriveState.PassedTest : GallaViaDriveState.FailedTest;
        }

        public string VolumePath { get; private set; }

        public string RootPath { get; private set; }

        public long Capacity { get; private set; }

        public bool Internal { get; private set; }

        public GallaViaDriveState State { get; private set; }

        public bool IsReady
        {
            get { return _volume.IsReady() && Directory.Exists(VolumePath); }
        }

        public bool SettingsComplete { get; private set; }

        internal bool Changed { get; private set; }

        public long ReservedSpace
        {
            get { return _reservedSpace; }
            set
            {
                // While no value is stored, even assigning the current value (for example 0 on a
                // new drive) marks the drive changed, so that value gets written.
                if (value != _reservedSpace || !SettingsComplete)
                {
                    _reservedSpace = value;
                    Changed = true;
                }
            }
        }

        private string SettingName
        {
            // The key depends only on whether the drive is internal or removable.
            get { return ConstantSettingFields.ReservedSpace + (Internal ? "_INTERNAL" : "_REMOVABLE"); }
        }

        internal void Load(SettingsFile settings)
        {
            // -1 means the value was never stored. For example, a stored 1048576 gives complete
            // and 1048576, while a missing value gives incomplete and 0. A stored negative value
            // is clamped to 0 and still counts as incomplete.
            long reserved = settings.Get(SettingName, -1L);
            SettingsComplete = reserved >= 0;
            _reservedSpace = Math.Max(0L, reserved);
        }

        internal void Save(SettingsFile settings)
        {
            if (Changed)
            {
                settings.Set(SettingName, _reservedSpace);
                // Once a value is stored, assigning the same value again no longer marks the drive
                // changed.
                SettingsComplete = true;
                Changed = false;
            }
        }

        /// <summary>
        /// Writes, reads back and removes a small file in the media root.
        /// </summary>
        private bool PassesTest()
        {
            // Only I/O and access errors mark the drive as failed; any other exception escapes the
            // constructor. Creating the directory leaves the media root in place whenever the test
            // gets that far.
            try
            {
                Directory.CreateDirectory(RootPath);
                string testFile = Path.Combine(RootPath, ConstantFolders.TmpName + ConstantFileNames.TempFileSuffix);
                File.WriteAllText(testFile, VolumePath);
                bool passed = File.ReadAllText(testFile) == VolumePath;
                File.Delete(testFile);
                return passed;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
