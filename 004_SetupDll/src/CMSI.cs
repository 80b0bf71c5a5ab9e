/*
 * Decides whether a Windows Installer return code counts as success and turns an error code into
 * the system's message text. Both helpers are static and share no state, so they can be called in
 * any order.
 */
using System;
using System.Threading;

namespace SetupDll
{
    using InstallerWrapper;

	// Return codes from the Microsoft Windows Installer Service
	// See the online documentation for more information

	// The method IsSuccessfulMsiReturnCode in CMSI.cs is used to determine if a MSI return code is a 
	// successful return code.

	// The method GetMsiErrorMessage(int dwErrCode) in 
	// CMSI.cs is used to convert the return code to a error string.

	/// <summary>
	/// This abstract class is used for checking and describing Windows Installer return codes
	/// </summary>
	public abstract class CMSI 
	{
		public static bool IsSuccessfulMsiReturnCode (uint iReturn)
		{
			bool retValue = false;

			// Zero and the two reboot codes all count as success, so a code of
			// ERROR_SUCCESS_REBOOT_REQUIRED gives true, while any other value gives false.
			if (( iReturn == 0 ) || ( ERROR.ERROR_SUCCESS_REBOOT_REQUIRED == iReturn ) || (ERROR.ERROR_SUCCESS_REBOOT_INITIATED == iReturn ) )
				retValue = true;
		
			return retValue;
		}

		public static string GetMsiErrorMessage(int dwErrCode) 
		{
			string strErrMsg = "";
			IntPtr ipErrMsg = new IntPtr();

			// Asks the system message table for the code's text in the current thread culture's
			// language, leaving inserts unexpanded; the text is returned through strErrMsg, which
			// starts empty.
			MsiInterop.FormatMessage(
									FORMAT_MESSAGE.FORMAT_MESSAGE_ALLOCATE_BUFFER | 
									FORMAT_MESSAGE.FORMAT_MESSAGE_IGNORE_INSERTS  |
									FORMAT_MESSAGE.FORMAT_MESSAGE_FROM_SYSTEM,
									ref ipErrMsg, 
									dwErrCode,
									Thread.CurrentThread.CurrentCulture.LCID,
									ref strErrMsg, 
									0,
									new IntPtr()
									);

			return strErrMsg;
		}		
	}
}
