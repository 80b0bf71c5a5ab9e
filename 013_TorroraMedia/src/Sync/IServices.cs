/*
 * The three sync services: music to the device, computer pictures to the device, and device
 * camera pictures to the computer.
 */
namespace Torrora.Media.Sync
{
    using System;
    using System.Collections.Generic;
    using Torrora.Application.Utilities.FileSystem;
    using Torrora.Media.Music;
    using Torrora.Media.Pictures;

    /// <summary>
    /// MusicService implements this; playlist selection and autofill are stored per device, and the
    /// selection is also stored per source.
    /// </summary>
    public interface IMusicService : ISyncService
    {
        MediaSource GetCurrentMusicSource();

        /// <summary>
        /// Loading runs on a worker thread, and only the latest request is kept: an older load that
        /// finishes later is dropped without raising any event.
        /// </summary>
        void RequestMusicSource(MediaSource source);

        IList<IMusicPlaylist> GetPlaylists();

        IList<IMusicPlaylist> GetSelectedPlaylists();

        /// <summary>
        /// Only playlists whose IsSupported is true.
        /// </summary>
        IList<IMusicPlaylist> GetSupportedPlayListsForDevice();

        /// <summary>
        /// Matched by Id against the current library; an unknown playlist or null gives an empty
        /// list, not an exception.
        /// </summary>
        IList<IMusicTrack> GetTracks(IMusicPlaylist playlist);

        bool HasPlaylists();

        bool IsLibraryEmpty();

        /// <summary>
        /// Adding a playlist that is already selected, or one that is not in the library, saves
        /// nothing and raises nothing; removing behaves the same way.
        /// </summary>
        void AddPlaylistForSync(IMusicPlaylist playlist);

        void RemovePlaylistForSync(IMusicPlaylist playlist);

        /// <summary>
        /// Changes made after this call are gathered and announced together as one
        /// SelectionChangedEventArgs when EnableSelectionChanges is called.
        /// </summary>
        void DisableSelectionChanges();

        void EnableSelectionChanges();

        /// <summary>
        /// Setting this saves the choice to the device settings at once, provided a device is
        /// selected.
        /// </summary>
        bool IsMusicAutofillSelected { get; set; }

        event EventHandler<MediaSourceEventArgs> MusicDataSourceChanging;

        event EventHandler<MusicSourceStatusEventArgs> MusicSourceUnsupported;
    }

    public interface IPictureService : ISyncService
    {
        IList<IPictureList> GetPictureLists();

        IList<IPictureList> GetSelectedPictureLists();

        IList<IPicture> GetPictures(IPictureList list);

        void SelectPictureListForSyncFromDesktop(IPictureList list, bool notify);

        void DeselectPictureListForSyncFromDesktop(IPictureList list, bool notify);

        void InitiateAddPictureListToDesktopLibrary(ILibraryFolder folder, bool allowRemovableMedia);

        void RemovePictureListFromDesktopLibrary(IPictureList list);

        bool IsRunning { get; }

        bool IsSelectionChangeAllowed { get; }

        event EventHandler AddPictureListStarted;

        event EventHandler<AddPictureFolderResult> AddPictureListFinished;
    }

    public interface IPictureImportService : ISyncService
    {
        bool IsAllPicturesImport { get; set; }

        bool IsRunning { get; }

        bool IsDestinationDriveAvailable { get; }

        bool IsDestinationFolderAvailable { get; }

        IList<IPicture> GetAllPicturesOnDevice();

        IMediaLibrary Library { get; }

        object Controller { get; }

        IFolderPath PictureImportPath { get; set; }

        AddFolderFailureReason IsValidPictureImportPath(IFolderPath path);
    }
}
