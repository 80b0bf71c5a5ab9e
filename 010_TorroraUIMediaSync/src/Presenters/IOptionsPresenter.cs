/*
 * Options dialog presenter contract. To ApplyChanges and CancelChanges it adds the settings it
 * edits: device name, reserved space, current drive, locale, music source, automatic updates,
 * picture import path and picture quality. The lists to choose from (drives, locales, installed
 * music sources, supported devices) are getter-only, while the matching current selections are
 * read-write. It does not inherit IPresenter, so it declares its own Start next to Refresh.
 */
using System;
using Torrora.Media.Device;
using Torrora.Media.Device.Support;
using Torrora.UI.MediaSync.Views;
using Torrora.Application.Utilities;
using Torrora.Media;
using System.Collections.Generic;
using Torrora.Media.Sync;
using Torrora.Media.Music.SystemPlaylist;
using Torrora.Media.Device.MtpClient;
using System.Collections;
using Torrora.Media.Transport;
using Torrora.Application.Logging;
using Torrora.Media.Device.Common;
using System.Globalization;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Options Presenter.
    /// </summary>
    public interface IOptionsPresenter : IBaseOptionPresenter, IDisposable
    {
        /// <summary>
        /// Device Name.
        /// </summary>
        string DeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// Reserved Space.
        /// </summary>
        long ReservedSpace
        {
            // Typed long rather than int, so it can hold values above 2,147,483,647.
            get;
            set;
        }

        /// <summary>
        /// Device Drives.
        /// </summary>
        IEnumerable<IGallaViaDriveInfo> Drives
        {
            // Getter only; a drive is chosen through CurrentDrive, or passed explicitly to
            // SetReservedSpaceForDrive and SetMediaDeleteProperties.
            get;
        }

        /// <summary>
        /// Supported Devices.
        /// </summary>
        ISupportedDevices SupportedDevices
        {
            get;
        }

        /// <summary>
        /// Current Device.
        /// </summary>
        IGallaViaInfo CurrentDevice
        {
            // Getter only, unlike CurrentDrive and CurrentLocale, which the options screen can
            // set.
            get;
        }

        /// <summary>
        /// Current Drive.
        /// </summary>
        IGallaViaDriveInfo CurrentDrive
        {
            // The read-write selection among Drives; SetReservedSpaceForDrive takes its drive as
            // an argument instead of reading this property.
            get;
            set;
        }

        /// <summary>
        /// Locales.
        /// </summary>
        IEnumerable<CultureInfo> Locales
        {
            get;
        }

        /// <summary>
        /// Current Locale.
        /// </summary>
        CultureInfo CurrentLocale
        {
            // Read-write selection among the CultureInfo values in Locales.
            get;
            set;
        }

        /// <summary>
        /// Music Source List.
        /// </summary>
        System.Collections.Generic.HashSet<MediaSource> InstalledMusicSources
        {
            // Fully qualified so the .NET Framework's HashSet type is used and cannot clash with
            // another imported HashSet name.
            get;
        }

        /// <summary>
        /// Current Music Source.
        /// </summary>
        MediaSource CurrentMusicSource
        {
            // Read-write selection among InstalledMusicSources.
            get;
            set;
        }

        /// <summary>
        /// Update Automatically.
        /// </summary>
        bool UpdateAutomatically
        {
            get;
            set;
        }

        /// <summary>
        /// Picture Import Path.
        /// </summary>
        string PictureImportPath
        {
            // Getter only; changes go through SetPictureImportPath, which also takes whether
            // removable media is allowed.
            get;
        }

        /// <summary>
        /// Set Picture Import Path.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="allowRemovableMedia">Allow Removable Media.</param>
        void SetPictureImportPath(string path, bool allowRemovableMedia);

        /// <summary>
        /// Set Media Delete Properties.
        /// </summary>
        /// <param name="drive">BBDrive Info.</param>
        /// <param name="mediaSource">Media Source.</param>
        void SetMediaDeleteProperties(IGallaViaDriveInfo drive, MediaSource mediaSource);

        /// <summary>
        /// Set Reserved Space.
        /// </summary>
        /// <param name="bbDriveInfo">BBDrive Info.</param>
        /// <param name="refreshReservedSpace">Refresh Reserved Space.</param>
        void SetReservedSpaceForDrive(IGallaViaDriveInfo bbDriveInfo, bool refreshReservedSpace);

		/// <summary>
		/// Start method.
		/// </summary>
		void Start();

        /// <summary>
        /// Refreshes the options view.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Indicates whether pictures should be resized without preserving quality
        /// or whether they should be minimally resized while preserving quality.
        /// </summary>
        bool PreservePictureQuality { get; set; }

        /// <summary>
        /// Indicates whether the PreservePictureQuality can be changed due to
        /// minimum dimension limitations.
        /// </summary>
        bool PreservePictureQualityChangesAllowed { get; }
    }
}
