/*
 * Handles program start-up: Main parses the command-line switches into a MusicSyncAppOptions, then
 * uses two named mutexes to decide whether this is the only running copy. Only the first copy
 * builds a MediaSyncApplicationContext and runs the message loop. Later copies either warn the
 * user or bring the running copy's windows forward. Each path ends in a MusicSyncAppExitCode,
 * which Main returns as the process exit code.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Torrora.Application.Logging;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Torrora.UI.MediaSync.Resources;
using System.Globalization;

#endregion

namespace Torrora.UI.MediaSync
{
	using Application = System.Windows.Forms.Application;

	internal static class Program
	{
		/// <summary>
		/// Used to display the app to the forefront of the desktop in the event that the
		/// MediaSyncApp.exe is already running and is launched again.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// The ShowWindowAsync() windows API flag
		/// </summary>
		private const int SwRestore = 9;

		/// <summary>
		/// Logs any exception that reaches the AppDomain without being caught. It relies on Main
		/// routing UI-thread exceptions here instead of showing the Windows Forms error dialog.
		/// </summary>
		public static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			LogManager.BBMSLogger.WriteExceptionToLog((Exception)(e.ExceptionObject), 59999);
		}

		[STAThread]
		private static int Main(string[] args)
		{
			#region Setting up error handling

			MusicSyncAppOptions options = new MusicSyncAppOptions();
			MusicSyncAppExitCode exitCode;

			// Makes exceptions on the UI thread propagate rather than be swallowed by
			// Application's dialog, so the AppDomain handler below sees them. It must run before
			// any control is created.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomainUnhandledException);
			#endregion

			// Argument errors skip the single-instance check and the UI entirely, and fall
			// straight through to the exit-code return.
			exitCode = ProcessArgs(args, options);
			if (exitCode == MusicSyncAppExitCode.Success)
			{
				#region Check for another instance of this application
				bool newGlobalMutex;
				bool newSessionMutex;

				// Allow apps running under a different user account and higher privilege level to communicate
				// http://blogs.msdn.com/dotnetinterop/archive/2008/09/17/synchronizing-multiple-net-application-instances-with-a-mutex.aspx
				MutexSecurity securitySettings = new MutexSecurity();
				SecurityIdentifier sidEveryone = new SecurityIdentifier("S-1-1-0"); // World SID
				MutexAccessRule rule = new MutexAccessRule(sidEveryone, MutexRights.FullControl, AccessControlType.Allow);

				// The global mutex is shared across sessions, so it gets a rule granting full
				// control to everyone. Without it, a copy under another account could fail to open
				// the existing mutex.
				securitySettings.AddAccessRule(rule);

				// Avoid launching two (2) instances of this application
				// http://windowsclient.net/blogs/faqs/archive/2007/09/17/single-instance-app-the-easy-way.aspx
				// Use a Local\ or Global\ prefix to make the named mutex unique
				// http://msdn.microsoft.com/en-us/library/system.threading.mutex.aspx
				using (Mutex appMutex = new Mutex(false, @"Global\BlackBerry Media Sync App UI", out newGlobalMutex, securitySettings))
				{
					// The unprefixed name lives in the current session's namespace. Comparing it
					// with the global result tells apart a copy running in another session from
					// one running in this session.
					using (Mutex sessionMutex = new Mutex(false, "BlackBerry Media Sync App UI", out newSessionMutex))
					{
						// The global mutex is newly created only when no other copy exists
						// anywhere, so only this branch starts the UI.
						if (newGlobalMutex)
						{
							Application.EnableVisualStyles();
							Application.SetCompatibleTextRenderingDefault(false);

							MediaSyncApplicationContext appContext = new MediaSyncApplicationContext();
							appContext.Options = options;

							if (appContext.InitContext())
							{
								// When a parent window was requested, the message loop is skipped
								// and only InitContext's outcome is reported through ExitCode.
								if (options.IsParentWindowRequested == false)
								{
									Application.Run(appContext);
								}
							}

							// The context's ExitCode replaces Success here, so a failure inside
							// InitContext or the run loop is what Main returns.
							exitCode = appContext.ExitCode;
						}
						else if (newSessionMutex)
						{
							// Reached when the global name already existed but the session name
							// did not, meaning the running copy belongs to another session.
							MessageBox.Show(Language.AppRunning, Language.MediaSyncTitle, MessageBoxButtons.OK);

							exitCode = MusicSyncAppExitCode.AlreadyRunning;
						}
						else
						{
							//
							// it was started using a different user account
							// http://www.codeproject.com/KB/system/processenum.aspx
							//
							Process[] mediaSyncProcesses = Process.GetProcessesByName(Assembly.GetExecutingAssembly().GetName().Name);

							// Both names already existed, so a copy runs in this session. Every
							// process with this assembly's name, including this one, gets its main
							// window restored and then brought to the front.
							foreach (Process process in mediaSyncProcesses)
							{
								IntPtr mainWindowHandle = process.MainWindowHandle;

								if (ShowWindowAsync(mainWindowHandle, SwRestore))
								{
									SetForegroundWindow(mainWindowHandle);
								}
							}

							exitCode = MusicSyncAppExitCode.AlreadyRunning;
						}
					}
				}

				#endregion
			}

			// Debug must appear on the command line before a failing switch, because parsing stops
			// at the first error and later switches are never read.
			if ((exitCode != MusicSyncAppExitCode.Success) && (options.AllowDebugMessages == true))
			{
				MessageBox.Show(String.Format("[Debug message]\n\nThe error code returned is:\n     {0} - {1}", (int)exitCode, exitCode), "Music Sync Error");
			}

			return (int)exitCode;
		}

		/// <summary>
		/// This function will execute all the command-line switches passed in to the BlackBerry Media Sync application.
		/// Most command-line switches will cause the application to exit.
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private static MusicSyncAppExitCode ProcessArgs(string[] args, MusicSyncAppOptions options)
		{
			// Success stays unless a switch fails. An empty argument list therefore succeeds with
			// default options.
			MusicSyncAppExitCode retExitCode = MusicSyncAppExitCode.Success;

			// we have some arguments to process
			for (int iArg = 0; iArg < args.Length; iArg++)
			{
				string arg = args[iArg];

				// Both "-" and "/" introduce a switch, and switch names compare
				// case-insensitively. Any bare value not consumed by a preceding switch ends
				// parsing as InvalidSwitch.
				if (arg.StartsWith("-", StringComparison.OrdinalIgnoreCase) || arg.StartsWith("/", StringComparison.OrdinalIgnoreCase))
				{
					string switchStr = arg.Remove(0, 1);

					if (string.Compare(switchStr, "parentWindow", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						// Switches that take a value consume the next argument. If none remains,
						// the loop stops with that switch's MissingValue code.
						iArg++;

						if (iArg == args.Length)
						{
							retExitCode = MusicSyncAppExitCode.ParentWindowMissingValue;

							break;
						}

						string handle = args[iArg];

						// The handle must be "0x" plus two hex digits per pointer byte: 10
						// characters in a 32-bit process, 18 in a 64-bit one. For example,
						// "0x0001A2B4" passes on 32-bit and parses to 107188.
						if (handle.Length != ((IntPtr.Size * 2) + 2) || (handle.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase) == false))
						{
							retExitCode = MusicSyncAppExitCode.ParentWindowMisformat;
							break;
						}

						handle = handle.Remove(0, 2);

						try
						{
							// The parse width follows the pointer size, so the value always fits
							// the IntPtr constructor used.
							if (IntPtr.Size == 4)
							{
								Int32 val = Int32.Parse(handle, NumberStyles.AllowHexSpecifier);

								options.ParentHandle = new IntPtr(val);
							}
							else
							{
								Int64 val = Int64.Parse(handle, NumberStyles.AllowHexSpecifier);

								options.ParentHandle = new IntPtr(val);
							}
						}
						catch (FormatException)
						{
							retExitCode = MusicSyncAppExitCode.ParentWindowMisformat;

							break;
						}
					}
					else if (string.Compare(switchStr, "devicePIN", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						iArg++;

						if (iArg == args.Length)
						{
							retExitCode = MusicSyncAppExitCode.DevicePinMissingValue;

							break;
						}

						string devicePin = args[iArg];

						// The first two characters are dropped without checking them, and the rest
						// is read as hex. So "0x1F" and "ab1F" both give 31.
						if (devicePin.Length < 2)
						{
							retExitCode = MusicSyncAppExitCode.DevicePinMisformat;

							break;
						}

						devicePin = devicePin.Remove(0, 2);

						try
						{
							UInt32 pin = UInt32.Parse(devicePin, NumberStyles.AllowHexSpecifier);

							options.DevicePin = pin;
						}
						catch (Exception e) when (e is FormatException || e is OverflowException)
						{
							retExitCode = MusicSyncAppExitCode.DevicePinMisformat;

							break;
						}
					}
					else if (string.Compare(switchStr, "desktopComm", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						iArg++;

						if (iArg == args.Length)
						{
							retExitCode = MusicSyncAppExitCode.DesktopCommMissingValue;

							break;
						}

						string commToken = args[iArg];

						// The token is stored as given; no format check happens here.
						options.DeviceToken = commToken;
					}
					else if (string.Compare(switchStr, "languageId", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						iArg++;

						if (iArg == args.Length)
						{
							retExitCode = MusicSyncAppExitCode.LanguageIdMissingValue;

							break;
						}

						string langId = args[iArg];

						try
						{
							// NumberStyles.None accepts only plain decimal digits, so signs,
							// spaces or a hex prefix cause LanguageIdMisformat.
							Int32 lang = Int32.Parse(langId, NumberStyles.None);

							options.LanguageId = lang;
						}
						catch (ArgumentException)
						{
							retExitCode = MusicSyncAppExitCode.LanguageIdMisformat;

							break;
						}
						catch (Exception e) when (e is FormatException || e is OverflowException)
						{
							retExitCode = MusicSyncAppExitCode.LanguageIdMisformat;

							break;
						}

					}
					else if (string.Compare(switchStr, "debug", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						options.AllowDebugMessages = true;
					}
					else if (string.Compare(switchStr, "?", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						retExitCode = MusicSyncAppExitCode.Usage;

						break;
					}
					else if (string.Compare(switchStr, "help", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						retExitCode = MusicSyncAppExitCode.Usage;

						break;
					}
					else if (string.Compare(switchStr, "h", StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						retExitCode = MusicSyncAppExitCode.Usage;

						break;
					}
					else
					{
						// An unknown switch name stops parsing immediately.
						retExitCode = MusicSyncAppExitCode.InvalidSwitch;

						break;
					}
				}
				else
				{
					retExitCode = MusicSyncAppExitCode.InvalidSwitch;

					break;
				}
			}

			// Freeze runs on every path, including early breaks, so options are frozen with
			// whatever was parsed before the stop.
			options.Freeze();

			return retExitCode;
		}

		/// <summary>
		/// Exposes a raw window handle as an IWin32Window, for APIs that expect an owner window.
		/// </summary>
		internal class Win32Window : IWin32Window
		{
			public Win32Window(IntPtr parentHandle)
			{
				// A zero handle is rejected at construction, so a Win32Window always wraps a
				// nonzero handle.
				if (parentHandle == IntPtr.Zero)
				{
					throw new ArgumentOutOfRangeException("parentHandle");
				}

				_handle = parentHandle;
			}

			#region IWin32Window Members

			public IntPtr Handle
			{
				get
				{
					return _handle;
				}
			}

			private readonly IntPtr _handle;

			#endregion
		}

		/// <summary>
		/// Main casts these values to int as the process exit code, so the numbers are the contract
		/// with whatever launched the program and must not be renumbered.
		/// </summary>
		internal enum MusicSyncAppExitCode
		{
			Success = (0),

			InvalidSwitch = (1),

			Usage = (2),

			AlreadyRunning = (3),

			ParentWindowMissingValue = (4),

			ParentWindowMisformat = (5),

			ParentWindowDoesNotExist = (16),

			ParentWindowIsNotSupportedApplication = (17),

			ParentWindowCouldNotBeSet = (18),

			ParentWindowHasNoPosition = (19),

			DesktopCommMissingValue = (20),

			DesktopCommMisformat = (21),

			DevicePinNotConnected = (22),

			DevicePinMissingValue = (23),

			DevicePinMisformat = (24),

			LanguageIdMissingValue = (25),

			LanguageIdMisformat = (26),

			LanguageIdNotSupported = (32),
		}
	}
}
