/*
 * Declares native kernel32 ini-file readers for Unicode text.
 */
using System.Runtime.InteropServices;
using System.Text ;

namespace SetupDll
{
	/// <summary>
    /// Class for encapsulating all private profile (ini file) methods.
	/// </summary>
	public class IniWrapper
    {
        // Functions used to read from our .ini.
        #region Read from private profile functions.

        [DllImport("kernel32", EntryPoint="GetPrivateProfileStringW", CharSet=CharSet.Unicode)]
         public static extern int GetPrivateProfileString(string section, string key, 
             string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// This has no explicit W entry point, so with CharSet.Unicode the marshaller also tries
        /// the W-suffixed export.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileSectionNames",
            CharSet = CharSet.Unicode)] 
        public static extern int GetPrivateProfileSectionNames(byte [] lpszReturnBuffer, 
            int size, string lpFileName) ;

        #endregion
	}
}
