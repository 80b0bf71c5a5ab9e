/*
 * Wraps an absolute folder path and offers existence checks, creation, child lookup, size totals,
 * change watching and deletion on it. Child enumeration is the backbone: GetChildFolders and
 * GetChildFiles list the first level lazily through DirectoryInfo, and Children joins them with
 * folders first. Delete, GetSizeInBytes and GetChildCount all walk Children, and the first two
 * recurse into sub-folders themselves. Existence is checked against DotNetPath, some reads use
 * OriginalPath, and the final removal calls NativeMethods.RemoveDirectory on Win32Path. Reparse
 * points are never descended into: a folder that is one lists no children, and the size and delete
 * walks skip such children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Torrora.Application.Utilities.FileSystem
{
	/// <summary>
	/// An absolute path to a folder, which typically, but not necessarily, exists.
	/// </summary>
	public class FolderPath : FullPath, IFolderPath
	{
		public FolderPath(string path)
			: base(path)
		{ }

		/// <summary>
		/// The name of the folder, with the rest of the path left out.
		/// </summary>
		/// <remarks>
		/// This matches the Win32 format.
		/// </remarks>
		public string LeafFolderName { get { return System.IO.Path.GetFileName(OriginalPath); } }

		/// <summary>
		/// Gets the creation date and time of a directory in Coordinated Universal Time (UTC) format.
		/// </summary>
		/// <returns>A <see cref="System.DateTime"/> structure set to the creation date and time for the specified directory. This value is expressed in UTC time.</returns>
		public DateTime CreationTimeUtc { get { return Directory.GetCreationTimeUtc(DotNetPath); } }
		/// <summary>
		/// Gets or sets the creation date and time, in local time, of the specified file or directory.
		/// </summary>
		/// <returns>A <see cref="System.DateTime"/> structure that is set to the creation date and time for the specified file or directory. This value is expressed in local time.</returns>
		public DateTime CreationTime { get { return Directory.GetCreationTime(DotNetPath); } }

		/// <summary>
		/// Returns the last date/time that this folder was modified.
		/// </summary>
		/// <remarks>
		/// NOTE: This value applies to the folder itself, not its content.
		/// </remarks>
		public DateTime GetLastWriteTime()
		{
			// Uses OriginalPath, whereas Exists and the creation-time properties use DotNetPath.
			return Directory.GetLastWriteTime(OriginalPath);
		}

		/// <summary>
		/// Returns the UTC last date/time that this folder was modified.
		/// </summary>
		/// <remarks>
		/// NOTE: This value applies to the folder itself, not its content.
		/// </remarks>
		public DateTime GetLastWriteTimeUtc()
		{
			return Directory.GetLastWriteTimeUtc(OriginalPath);
		}

		/// <summary>
		/// True if the IFilePath is a valid folder.
		/// </summary>
		/// <remarks>
		/// NOTE: On Win32, this folder's existance is used.
		/// </remarks>
		public bool Exists { get { return Directory.Exists(DotNetPath); } }

		/// <summary>
		/// Ensures that the directory exists.
		/// </summary>
		/// <remarks>
		/// This will create this folder,
		/// and all of its parent folders, if they do not already exist.
		/// </remarks>
		public void EnsureExists()
		{
			// Parents are ensured first and recursively, so each missing ancestor is created from
			// the top down before this folder; if the folder already exists, nothing happens.
			if (!Exists) {
				Parent.EnsureExists();
				Directory.CreateDirectory(OriginalPath);
			}
		}

		/// <summary>
		/// Ensures that the directory exists.
		/// </summary>
		/// <remarks>
		/// This will create this folder,
		/// and all of its parent folders, if they do not already exist.
		/// </remarks>
		public void EnsureExists(FileAttributes fileAttributes)
		{
			// The attributes are added even when the folder already existed, so an existing folder
			// also gains them.
			EnsureExists();
			AddAttributes(fileAttributes);
		}

		public void ValidateExists()
		{
			if (!Exists)
				throw new DirectoryNotFoundException(ToString());
		}

		/// <summary>
		/// Builds the path only; nothing is checked on disk.
		/// </summary>
		public IFolderPath ChildFolder(string childPath) { return Combine(this, childPath); }
		public IFilePath ChildFile(string filePath) { return FilePath.Combine(this, filePath); }
		public IFilePath ChildFileWithExtension(string filePath, string extension)
		{
			Validate.ParamNotNull(filePath, "filePath");
			Validate.ParamNotNull(extension, "extension");

			string fullFilePath;

			// A leading dot is kept as given; otherwise one is inserted, so ("report", "txt") and
			// ("report", ".txt") both give report.txt.
			if (extension.StartsWith(".", StringComparison.OrdinalIgnoreCase))
				fullFilePath = filePath + extension;
			else
				fullFilePath = filePath + '.' + extension;

			return FilePath.Combine(this, fullFilePath);
		}

		public static bool IsAncestor(IFullPath path, IFullPath possibleAncestor)
		{
			// Only folders can be ancestors. The walk starts at the parent of path, so a path is
			// never its own ancestor, and it stops at a drive root. For example, path C:\a\b with
			// candidate C:\a matches on the first step, while candidate C:\a\b is compared with
			// C:\a and then C:\ and returns false.
			if (!possibleAncestor.IsFolder)
				return false;
			IFolderPath parent = null;
			// A drive root has no parent to test, so it has no ancestors.
			if (!path.IsDriveRoot)
				parent = path.Parent;

			while (parent != null)
			{
				if (parent.IsSamePath(possibleAncestor))
					return true;
				// The root has just been compared, so the walk stops here rather than asking a
				// root for its Parent.
				if (parent.IsDriveRoot)
					return false;
				parent = parent.Parent;
			}
			return false;
		}

		public int GetChildCount()
		{
			int number = 0;
			// Counting enumerates every folder and file. A missing folder or a folder that is a
			// reparse point counts 0, because Children yields nothing for it.
			foreach (IFullPath _ in Children)
			{
				Validate.AssertNotNull(_);
				number++;
			}
			return number;
		}

		/// <summary>
		/// Gets all files starting in the current folder with any of the given extensions.
		/// </summary>
		public IEnumerable<IFilePath> GetChildFilesWithExtensions(params string[] extensions)
		{
			// The cast selects the IEnumerable<string> overload; passing the array directly would
			// bind back to this params overload.
			return GetChildFilesWithExtensions((IEnumerable<string>)extensions);
		}

		/// <summary>
		/// Gets all files starting in the current folder with any of the given extensions.
		/// </summary>
		public IEnumerable<IFilePath> GetChildFilesWithExtensions(IEnumerable<string> extensions)
		{
			// Searches the top folder only.
			return GetChildFilesWithExtensions(SearchOption.TopDirectoryOnly, extensions);
		}

		/// <summary>
		/// Gets all files starting in the current folder with any of the given extensions.
		/// </summary>
		public IEnumerable<IFilePath> GetChildFilesWithExtensions(SearchOption search, IEnumerable<string> extensions)
		{
			// Extensions become "*." wildcards, which are then matched against each file name.
			return GetChildFiles(search, GetWildcardPrefixWithExtensions(extensions));
		}

		/// <summary>
		/// Deletes the current directory, including any sub-directories and files.
		/// </summary>
		/// <returns>True if the folder is sucessfully deleted; otherwise false.</returns>
		public bool Delete(FolderDeleteOptions options)
		{
			// Children are handled before the folder itself, and the folder is removed only if
			// nothing remains. Any child that the options skip (reparse points, sub-folders in
			// shallow mode, undeletable folders without forcing) therefore ends in an IOException
			// rather than a false return. False is returned only by the empty-only options when
			// any child exists, and in that case nothing has been deleted.
			Validate.ParamNotNull(options, "options");

			if (!Exists) {
				var name = String.IsNullOrEmpty(OriginalPath) ? "<no directory name" : OriginalPath;
				throw new DirectoryNotFoundException(String.Format("Directory \"{0}\" was not found and could not be deleted.", name));
			}

			// GetDirectories and GetFiles each take their array when enumeration of that group
			// begins, so deleting entries inside this loop does not change the sequence being
			// walked.
			foreach (FullPath child in Children) {
				// The empty-only option requires that the folder be empty
				if (!options.DeleteNonEmptyFolders)
					return false;
				// Links are neither followed nor deleted.
				if (child.IsReparsePoint)
					continue;
				if (child.IsFolder) {
					if (options.RecurseSubDirectories) {
						// Without forcing, an undeletable sub-folder is left untouched, and it
						// later makes the emptiness check throw.
						if (!child.IsDeleteable) {
							if (!options.ForceDeletionAttributes)
								continue;
							// Not directly deleteable; remove the offending attributes
							child.RemoveAttributes(FileAttributes.System | FileAttributes.ReadOnly | FileAttributes.Hidden);
						}
						((IFolderPath)child).Delete(options);
					}
				} else {
					 /* Files are deleted as what they are, not by their name,
					 * deal with it as its own file type by asking it do it.
					 */
					((FilePath)child).Delete(options.ForceDeletionAttributes);
				}
			}
			// Re-enumerates from disk. For example, a shallow delete of a folder that holds one
			// sub-folder deletes the files, finds a count of 1 and throws.
			if (GetChildCount() != 0) {
				var name = String.IsNullOrEmpty(OriginalPath) ? "<no directory name" : OriginalPath;
				throw new IOException(String.Format("Directory \"{0}\" was not empty and could not be deleted.", name));
			}

			// Win32Exception() with no arguments picks up the last Win32 error, which becomes the
			// inner exception.
			if (!NativeMethods.RemoveDirectory(Win32Path))
				throw new IOException(null, new Win32Exception());
			return true;
		}

		public static IFolderPath Combine(Environment.SpecialFolder specialFolder, params string[] relativePathsToSubfolder)
		{
			// Only the combined string is kept, wrapped again as a FolderPath.
			return new FolderPath(FullPath.Combine(specialFolder, relativePathsToSubfolder).OriginalPath);
		}

		public static IFolderPath Combine(IFolderPath folder, params string[] relativePathsToSubfolder)
		{
			return new FolderPath(FullPath.Combine(folder, relativePathsToSubfolder).OriginalPath);
		}

		/// <summary>
		/// Gets the size of the directory in bytes-
		/// </summary>
		/// <param name="onDiskSize">
		/// If true, the returned size is relative to the cluster size. Small files will
		/// end up with a size of at least one cluster. Use this if you need to verify free space
		/// on an NTFS or similar drive. If false, the returned size is a literal computation
		/// of the content of the file.
		/// </param>
		/// <param name="shallow">If true, the returned size only includes the
		/// content of the current folder; none of its sub-folders. If false,
		/// the returned size includes the current folder, plus all of its sub-folders.</param>
		public long GetSizeInBytes(bool shallow, bool onDiskSize)
		{
			long size = 0;
			// A folder that does not exist throws rather than returning 0; an existing empty
			// folder, or a folder that is a reparse point, gives 0.
			if (!Exists) {
				var name = String.IsNullOrEmpty(OriginalPath) ? "<no directory name" : OriginalPath;
				throw new System.IO.FileNotFoundException(String.Format("Directory \"{0}\" does not exist and its size could not be read.", name));
			}

			foreach (FullPath child in Children) {
				// Reparse-point children are skipped, so linked content is not added to the total.
				if (child.IsReparsePoint)
					continue;
				if (child.IsFolder) {
					if (!shallow) {
						// The recursion always passes shallow as false, so a deep total includes
						// every level, and onDiskSize is forwarded to each level.
						size += ((FolderPath)child).GetSizeInBytes(false, onDiskSize);
					}
				} else {
					// Files are handled by their actual type, not by their name.
					if (onDiskSize)
						size += ((FilePath)child).FileSizeOnDiskInBytes;
					else
						size += ((FilePath)child).FileSizeInBytes;
				}
			}
			return size;
		}

		public FileSystemWatcher CreateWatcher(bool includeSubfolders)
		{
			// Watching a reparse point is refused.
			if (IsReparsePoint)
				throw new InvalidOperationException();
			var watcher = new FileSystemWatcher();
			if (Exists) {
				watcher.Path = this.DotNetPath;
				watcher.IncludeSubdirectories = includeSubfolders;
			} else {
				// A folder that does not exist yet is watched through its parent, filtered to its
				// own name, so its creation is seen. Sub-folders cannot be covered in that case,
				// and the partly built watcher is disposed before the exception is thrown.
				if (includeSubfolders) {
					watcher.Dispose();
					throw new InvalidOperationException();
				}
				watcher.Path = this.Parent.DotNetPath;
				watcher.Filter = this.LeafFolderName;
			}
			// No events are raised until the caller sets EnableRaisingEvents; the caller owns the
			// watcher and must dispose it.
			return watcher;
		}

		public static FolderPath FromDriveLetter(char letter)
		{
			if (!IsDriveLetterChar(letter))
				throw new ArgumentOutOfRangeException("letter");
			// Starting with string.Empty makes + join text instead of adding character codes, so
			// 'D' gives D:\.
			string path = string.Empty + letter + ':' + '\\';
			return new FolderPath(path);
		}

		/// <summary>
		/// Gets all of the paths in the current folder.
		/// </summary>
		public IEnumerable<FullPath> Children
		{
			get
			{
				// Folders are yielded before files. The casts rely on ChildFolder and ChildFile
				// returning FolderPath and FilePath objects.
				foreach (FolderPath subfolder in GetChildFolders())
					yield return subfolder;

				foreach (FilePath file in GetChildFiles())
					yield return file;
			}
		}

		/// <summary>
		/// All first-level folders in the current folder.
		/// </summary>
		/// <returns>A list of absolute paths to the child folders.</returns>
		public IEnumerable<IFolderPath> GetChildFolders()
		{
			// Yields nothing for a folder that does not exist or is itself a reparse point, so
			// walks never descend through links.
			if (!Exists || IsReparsePoint)
				yield break;

			var dirinfo = ToDirectoryInfo();
			// GetDirectories reads the whole level into an array when enumeration starts, and each
			// entry is rebuilt from its Name under this path.
			foreach (var dir in dirinfo.GetDirectories()) {
				var subFolder = ChildFolder(dir.Name);
				yield return subFolder;
			}
		}
		/// <summary>
		/// All first-level folders in the current folder that match the pattern.
		/// </summary>
		/// <returns>A list of absolute paths to the child folders.</returns>
		public IEnumerable<IFolderPath> GetChildFolders(string pattern)
		{
			// Because this is an iterator, the check runs on the first MoveNext, not when the
			// method is called.
			Validate.ParamNotNullOrEmpty(pattern, "pattern");

			foreach (var folder in this.GetChildFolders()) {
				// The wildcard is matched against the leaf name only.
				if (NativeMethods.PathMatchSpec(folder.LeafFolderName, pattern))
					yield return folder;
			}
		}

		/// <summary>
		/// All first-level files in the current folder.
		/// </summary>
		/// <returns>A list of absolute paths to the child files.</returns>
		public IEnumerable<IFilePath> GetChildFiles()
		{
			if (!Exists || IsReparsePoint)
				yield break;
			var dirinfo = ToDirectoryInfo();
			foreach (var file in dirinfo.GetFiles()) {
				var filepath = ChildFile(file.Name);
				yield return filepath;
			}
		}
		/// <summary>
		/// Builds a wildcard pattern for each of the given extensions.
		/// </summary>
		public IEnumerable<string> GetWildcardPrefixWithExtensions(IEnumerable<string> extensions)
		{
			Validate.ParamNotNull(extensions, "extensions");

			// An extension that normalizes to txt yields *.txt. The sequence is lazy, so it is
			// rebuilt each time it is enumerated.
			foreach (var extensionRaw in extensions) {
				string extension = FilePath.NormalizeFileType(extensionRaw);
				yield return "*." + extension;
			}
		}
		/// <summary>
		/// Obtains a list of file from the current folder, based on the given wildcards
		/// </summary>
		public IEnumerable<IFilePath> GetChildFiles(SearchOption searchDepth, IEnumerable<string> patterns)
		{
			Validate.ParamNotNull(patterns, "patterns");

			// Patterns are tested against each file until one matches, so a file is yielded at
			// most once, and patterns is enumerated once per file.
			foreach (FilePath file in this.GetChildFiles()) {
				foreach (var pattern in patterns) {
					if (NativeMethods.PathMatchSpec(file.FileName, pattern)) {
						yield return file;
						break;
					}
				}
			}
			// Top-level matches come first, followed by each sub-folder's matches in depth-first
			// order.
			if (searchDepth == SearchOption.AllDirectories) {
				foreach (var folder in this.GetChildFolders()) {
					// A recursive call to GetChildFiles will
					// set the pattern for all subdirectories
					var extra = folder.GetChildFiles(searchDepth, patterns);
					foreach (var file in extra)
						yield return file;
				}
			}
		}
	}
}
