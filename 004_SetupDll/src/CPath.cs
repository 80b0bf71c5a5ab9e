/*
 * Static helpers for backslash-separated Windows path strings, plus a recursive folder copy. The
 * path helpers only trim, append or split on backslashes and never touch the disk, while
 * CopyAllFiles mirrors a whole tree and overwrites existing files.
 */
using System;
using System.IO;

namespace SetupDll
{
    /// <summary>
    /// Contains only static members, and being abstract it is never instantiated.
    /// </summary>
    public abstract class CPath
    {
        // Path Related Functions

        #region Methods

        public static String GetPathAsFile(String strPath)
        {
            // This function trims off the trailing \ (if there
            // is one) from strPath.
            return strPath.TrimEnd('\\') ;
        }

        /// <summary>
        /// Trim is used only for the test, so the returned string keeps its whitespace; for
        /// example, "C:\a\ " comes back unchanged, trailing space included.
        /// </summary>
        public static String GetPathAsFolder(String strPath)
        {
            // This function puts a \ onto the end of strPath,
            // if it is not already there.
            if (strPath.Trim().EndsWith(@"\")) 
            {
                return strPath ;
            }
            else 
            {
                return (strPath + @"\");
            }
        }
		
        /// <summary>
        /// Returns the path without its last item and writes that item into strFileName, after
        /// stripping trailing backslashes. For example, C:\a\b\ returns C:\a and sets b; a string
        /// with no backslash returns "" and sets the whole string.
        /// </summary>
        public static String LopOffLastItem(String strPath, ref String strFileName)
        {
            // Internal copy of strPath.
            String strReturn = GetPathAsFile (strPath) ;
            int nPos ;
			
            // Get the last location of a \
            nPos = strReturn.LastIndexOf('\\') ;
			
            if (nPos == -1) 
            {
                strFileName = strReturn ;
                strReturn = "" ;
            }
            else 
            {
                strFileName = strReturn.Substring (nPos + 1) ;
                strReturn = strReturn.Substring (0, nPos) ;
            }
			
            return strReturn ;
        }

        /// <summary>
        /// Same as the two-argument form, but the last item is discarded and only the folder part
        /// is returned.
        /// </summary>
        public static String LopOffLastItem(String strPath)
        {
            // This one is just an overload so we don't have to deal 
            // with both a reference for the string.
            String strFilename = "";
			
            return LopOffLastItem(strPath, ref strFilename) ;
        }

        /// <summary>
        /// Trims spaces around each backslash-separated part and rebuilds the path with a trailing
        /// backslash; for example, "C:\ a \b " gives "C:\a\b\". The loop stops at the first empty
        /// part, so a leading \\ or a doubled backslash cuts off everything after it.
        /// </summary>
        public static String TrimIllegalSpacesFromFolderNamesInPath(String strPath)
        {
            // strPath comes in with no file appended at the end.
            // This function checks each folder string between the 
            // backslashes to see if there are spaces around the 
            // folder name, and trims them off.

            // First, remove any trailing backslash.
            String[] strToken = GetPathAsFile(strPath).Split('\\') ;
            String strReturn = "";
            String strFolderName ;
			
            foreach (String strTok in strToken)
            {
                // An empty part ends the loop rather than being skipped, so the parts after it are
                // never read.
                if (string.IsNullOrEmpty(strTok)) 
                {
                    // Must be the root folder.
                    break ;
                }

                strFolderName = strTok.Trim() ;

                if (!string.IsNullOrEmpty(strFolderName)) 
                {
                    // If we've got anything at all, 
                    // add it to the return string.
                    strReturn += strFolderName + @"\" ;
                }
            }
           
            return strReturn ;
        }

        /// <summary>
        /// Searches for a backslash from index 2 onward, past a drive letter and colon. For
        /// example, C:\a\b gives C:\ and \\srv\share\x gives \\srv\; a path with no backslash in
        /// that range is returned whole, plus a trailing backslash.
        /// </summary>
        public static String GetRoot(String strPath)
        {
            // First, remove any trailing backslash.
            string strSavePath = GetPathAsFile(strPath);
            string strReturn = "";
            int iOffset = 2;
			
            iOffset = strSavePath.Length >= iOffset ? strSavePath.IndexOf('\\', iOffset) : -1;

            // If we found the backslash, return the folder it ends.
            if (iOffset >= 0) 
            {
                iOffset++;

                // Now get a substring from the beginning.
                strReturn = strSavePath.Substring(0, iOffset);
            }
            else 
            {
                // Just return the entire path.
                strReturn = strSavePath;
            }

            return GetPathAsFolder(strReturn) ;
        }

        /// <summary>
        /// Copy all files and subfolders of a folder to the target folder,
        /// creating the target folder if it does not exist yet.
        /// </summary>
        /// <param name="source">
        /// Source folder path.
        /// </param>
        /// <param name="target">
        /// Target folder path.
        /// </param>
        public static void CopyAllFiles(String source, String target)
        {
            // Appends a separator so child names can be concatenated directly onto target.
            if (target[target.Length - 1] != Path.DirectorySeparatorChar)
                target += Path.DirectorySeparatorChar;
            if (!Directory.Exists(target)) Directory.CreateDirectory(target);
            String[] fileEntries = Directory.GetFileSystemEntries(source);

            foreach (String Item in fileEntries)
            {
                // Subfolders recurse with the same rules, and File.Copy is called with overwrite
                // enabled, so files already in the target are replaced.
                if (Directory.Exists(Item))
                    CopyAllFiles(Item, target + Path.GetFileName(Item));
                //if it's a file copy it
                else
                    File.Copy(Item, target + Path.GetFileName(Item),true);                
            }
        }

        #endregion
    }
}
