/*
 * Runs the installer engine on the command-line arguments, logging any thrown failure before
 * closing the log.
 */
using System;
using SetupDll;
using System.Globalization;

namespace Setup
{
	// This is the setup program's main class. It's main function is to set
	// up the setup application (divide and conquer!).	
	public class SetupMain
	{
		public SetupMain()
		{
		}

		[STAThread]
		static void Main(string[] Args)
		{
			SetupApp Setup = new SetupApp(Args);
			try {
				Setup.Start();
			} catch (Exception e) {
				string exType = e.GetType().ToString();	
				// Compares the exact runtime type name, so only SetupDll.SetupException itself is
				// skipped; subclasses still get their message logged.
				if( string.Compare(exType,"SetupDll.SetupException") !=0 ) {
					SetupLog.WriteToLog(e.Message);					
				}
	        	DateTime T = DateTime.Now;
				// The hh specifier gives 12-hour time with no AM/PM, so 14:05:09 prints as
				// 02:05:09.
				string Txt = "=== Logging stopped: " + T.ToString("dd/MM/yyyy - hh:mm:ss ===",CultureInfo.InvariantCulture);
	        	SetupLog.WriteToLog(Txt);
				SetupLog.WriteToLog("Shutting down.");
				SetupLog.CloseLog();
			}
		}
	}
}
