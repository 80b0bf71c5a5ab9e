/*
 * Stand-in for the Windows Media Player COM type library (the WMPLib interop assembly), which
 * does not exist off Windows. It declares only what the app's WindowsMediaPlayerListener names:
 * the player object and its four library-change events with their delegate types. Nothing here
 * creates a player; a hosted player control that is not a WindowsMediaPlayer leaves the listener
 * without events, as on a system without the player. Compiled into MediaSync.exe.
 */
namespace WMPLib
{
    /// <summary>Kinds of change a playlist reports.</summary>
    public enum WMPPlaylistChangeEventType
    {
        wmplcUnknown = 0,
        wmplcClear = 1,
        wmplcInfoChange = 2,
        wmplcMove = 3,
        wmplcDelete = 4,
        wmplcInsert = 5,
        wmplcAppend = 6,
        wmplcPrivate = 7,
        wmplcNameChange = 8,
        wmplcMorph = 9,
        wmplcSort = 10,
        wmplcLast = 11
    }

    public delegate void _WMPOCXEvents_MediaCollectionChangeEventHandler();

    public delegate void _WMPOCXEvents_PlaylistChangeEventHandler(object Playlist, WMPPlaylistChangeEventType change);

    public delegate void _WMPOCXEvents_PlaylistCollectionChangeEventHandler();

    public delegate void _WMPOCXEvents_MediaChangeEventHandler(object Item);

    /// <summary>The player object behind a hosted player control.</summary>
    public interface WindowsMediaPlayer
    {
        event _WMPOCXEvents_MediaCollectionChangeEventHandler MediaCollectionChange;

        event _WMPOCXEvents_PlaylistCollectionChangeEventHandler PlaylistCollectionChange;

        event _WMPOCXEvents_PlaylistChangeEventHandler PlaylistChange;

        event _WMPOCXEvents_MediaChangeEventHandler MediaChange;
    }
}
