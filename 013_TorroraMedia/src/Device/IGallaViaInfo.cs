/*
 * The connected handheld as the app sees it: its model, encryption, the user's settings for it
 * and its storage drives, one of which is the current target of syncs.
 */
namespace Torrora.Media.Device
{
    using System.Collections.Generic;

    public interface IGallaViaInfo
    {
        string Model { get; }

        EncryptionState EncryptionState { get; }

        IDeviceSettings Settings { get; }

        IGallaViaDriveInfo CurrentDrive { get; }

        List<IGallaViaDriveInfo> Drives { get; }

        void SaveSettingsIfChanged();
    }

    public interface IDeviceSettings
    {
        string UserChosenName { get; set; }
    }

    /// <summary>
    /// One storage of the handheld (internal memory or media card). Sizes are in bytes;
    /// ReservedSpace is kept free by syncs.
    /// </summary>
    public interface IGallaViaDriveInfo
    {
        long Capacity { get; }

        long ReservedSpace { get; set; }

        bool SettingsComplete { get; }

        bool Internal { get; }

        bool IsReady { get; }

        GallaViaDriveState State { get; }

        string RootPath { get; }
    }

    /// <summary>
    /// Result of the read/write test the engine runs on a drive when the device connects.
    /// </summary>
    public enum GallaViaDriveState
    {
        PassedTest = 1,
        FailedTest = 2
    }

    public enum EncryptionState
    {
        Unknown = 0,
        Disabled = 1,
        Enabled = 2
    }
}
