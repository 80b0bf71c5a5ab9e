/*
 * Classifies file-system watch events: changes to watched items, deletion or renaming of the
 * watched folder itself, and watcher errors.
 */
namespace Torrora.Application.Utilities.FileSystem
{
    public enum EventSenderType
    {
        FileOrFolderChange,
        FileOrFolderDelete,
        FileOrFolderCreate,
        FileOrFolderRename,
        WatchedFolderDelete,
        WatchedFolderRename,
        WatcherError
    }
}
