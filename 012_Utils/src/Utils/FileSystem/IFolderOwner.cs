/*
 * Lets any type expose the one folder it is bound to through a single IFolderPath property.
 */
namespace Torrora.Application.Utilities.FileSystem
{
    public interface IFolderOwner
    {
        IFolderPath FolderPath { get;}
    }
}
