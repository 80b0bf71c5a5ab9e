/*
 * Bundles three independent switches for folder deletion into immutable objects: whether to
 * recurse into sub-folders, whether non-empty folders may be deleted, and whether blocking
 * attributes are stripped. Callers can obtain these objects only through the eight static presets,
 * one for each combination. FolderPath.Delete reads the three properties while it walks a folder's
 * children.
 */
using System.ComponentModel;
using System.Security.Permissions;

namespace Torrora.Application.Utilities.FileSystem
{
	/// <summary>
	/// Defines the options to use when deleting a folder.
	/// </summary>
	public sealed class FolderDeleteOptions
	{
		/// <summary>
		/// Set from the emptyOnly constructor argument and exposed inverted as
		/// DeleteNonEmptyFolders, so true means that any child stops the delete.
		/// </summary>
		readonly bool _emptyOnly;
		/// <summary>
		/// Exposed unchanged as ForceDeletionAttributes.
		/// </summary>
		readonly bool _forceDelete;
		/// <summary>
		/// Exposed inverted as RecurseSubDirectories; when true, FolderPath.Delete leaves
		/// sub-folders in place.
		/// </summary>
		readonly bool _shallow;

		/// <summary>
		/// Private, so the static presets are the only instances. The argument order (shallow,
		/// emptyOnly, forceDelete) differs from the field order, so OnlyIfEmptyAndDeletable, built
		/// from (true, true, false), is shallow, empty-only and not forced.
		/// </summary>
		private FolderDeleteOptions(bool shallow, bool emptyOnly, bool forceDelete)
		{
			_shallow = shallow;
			_emptyOnly = emptyOnly;
			_forceDelete = forceDelete;
		}

		/// <summary>
		/// If true, then all sub-directories and files are deleted too.
		/// If false, then sub-directories are not deleted.
		/// </summary>
		public bool RecurseSubDirectories { get { return !_shallow; } }

		/// <summary>
		/// If true, then non-empty folders can be deleted.
		/// </summary>
		public bool DeleteNonEmptyFolders { get { return !_emptyOnly; } }

		/// <summary>
		/// If true, then ReadOnly, System, and Hidden attributes are removed before deleting.
		/// If false, then child folders and files cannot be deleted if those attributes are set.
		/// </summary>
		public bool ForceDeletionAttributes { get { return _forceDelete; } }

		/// <summary>
		/// Deletes all files and folders, including sub-folders, whose attributes
		/// allow them to be deleted.
		/// </summary>
		public static readonly FolderDeleteOptions AllDeleteableFilesAndFolders = new FolderDeleteOptions(false, false, false);

		/// <summary>
		/// The folder is only deleted if it is empty. Attributes are not overridden.
		/// </summary>
		public static readonly FolderDeleteOptions AllEmptyDeletableFolders = new FolderDeleteOptions(false, true, false);

		/// <summary>
		/// The folder is only deleted if it is empty.
		/// </summary>
		public static readonly FolderDeleteOptions AllEmptyFolders = new FolderDeleteOptions(false, true, true);

		/// <summary>
		/// This option will forciably delete any file or folder. Folders with ReadOnly,
		/// System or Hidden attributes will have those attributes removed.
		/// </summary>
		public static readonly FolderDeleteOptions AllFilesAndFolders = new FolderDeleteOptions(false, false, true);

		/// <summary>
		/// The folder is only deleted if it is empty.
		/// </summary>
		public static readonly FolderDeleteOptions OnlyIfEmpty = new FolderDeleteOptions(true, true, true);

		/// <summary>
		/// The folder is only deleted if it is empty. Attributes are not overridden.
		/// </summary>
		public static readonly FolderDeleteOptions OnlyIfEmptyAndDeletable = new FolderDeleteOptions(true, true, false);

		/// <summary>
		/// Only deletes files in the folder. Sub-folders are not deleted, so a folder
		/// that contains sub-folders cannot be deleted.
		/// </summary>
		public static readonly FolderDeleteOptions ShallowDeletableFiles = new FolderDeleteOptions(true, false, false);

		/// <summary>
		/// Only deletes files in the folder. Not any subfolders will be deleted.
		/// </summary>
		public static readonly FolderDeleteOptions ShallowFiles = new FolderDeleteOptions(true, false, true);
	}
}
