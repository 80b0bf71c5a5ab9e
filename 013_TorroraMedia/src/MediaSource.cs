/*
 * The kinds of media the engine syncs and the places it reads them from. Several names stand for
 * one value: the app spells the same source in more than one way.
 */
namespace Torrora.Media
{
    public enum MediaSource
    {
        Unknown = 0,
        Music = 1,
        WiredMusic = 2,
        WirelessMusic = 3,
        Pictures = 4,
        Picture = Pictures,
        Desktop = Pictures,
        PictureImport = 5,
        DevicePicturesForImport = PictureImport,
        Documents = PictureImport,
        DeviceFile = 6,
        ITunes = 7,
        WMP = 8,
        WindowsMediaPlayer = WMP
    }

    /// <summary>
    /// State of a music source: installed and readable (OK), not installed, or a version the
    /// engine cannot read.
    /// </summary>
    public enum DataSourceStatus
    {
        OK = 0,
        Success = OK,
        Exists = OK,
        NotInstalled = 1,
        WrongVersion = 2
    }

    /// <summary>
    /// Why a media item can or cannot go to the device. Names that the app uses for the same
    /// reason share one value.
    /// </summary>
    public enum MediaItemStatus
    {
        Supported = 0,
        DRM = 1,
        DRMFailure = DRM,
        DRMProtected = DRM,
        NotSupported = 2,
        UnsupportedType = NotSupported,
        UnsupportedExtension = NotSupported,
        ExceededLimit = 3,
        FileTooLarge = ExceededLimit,
        UnsupportedContent = 4,
        NotFound = 5,
        FileNotFound = NotFound,
        UNC = 6,
        UNCError = UNC,
        UNCPath = UNC,
        DeviceFull = 7
    }

    /// <summary>
    /// Why a folder cannot be a picture folder or the picture import folder; None means it can.
    /// </summary>
    public enum AddFolderFailureReason
    {
        None = 0,
        Null = None,
        AlreadyExists = 1,
        Duplicate = AlreadyExists,
        BlackBerryFolder = 2,
        GallaViaDrive = BlackBerryFolder,
        UncFolder = 3,
        InvalidUNC = UncFolder,
        RootFolder = 4,
        ImportPathFolder = 5,
        AccessDenied = 6,
        Unauthorized = AccessDenied,
        PathTooLong = 7,
        RemovableMedia = 8,
        Removable = RemovableMedia
    }
}
