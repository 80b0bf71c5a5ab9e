/*
 * Drives one installer run from start to finish. The constructor opens a system-wide named mutex
 * and builds the shared property bag. Start then fills that bag from Setup.xml, the registry
 * language setting and the command-line switches, and may swap in a product extension loaded from
 * a DLL. That extension builds the sequence controller and the view. The sequence runs on a worker
 * thread while the view runs on the calling thread. The completion event copies the log into the
 * target folder, closes it and reboots when confirmed, and nearly all results pass between methods
 * as string properties, with flags stored as "1".
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Xml;
using System.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;
using Torrora.Application.Logging;

namespace SetupDll
{
	/// <summary>
	/// Setup Implementation	
	/// </summary>
	public class SetupApp : System.Windows.Forms.ApplicationContext
	{
		/// <summary>
		/// Every instance in every process uses this same name, so all of them contend for one
		/// system-wide mutex.
		/// </summary>
		private const string _mutexName = "3433F87F-EE27-49ea-8E33-49C8EDB4A6D2";

		// Member Varibales
		private IView _iView;
		/// <summary>
		/// Controller that runs the install steps; Start gets it from the extension, while the test
		/// constructor supplies it directly.
		/// </summary>
		private ISequence _iSequence;
		/// <summary>
		/// Property bag shared by every method here, by the parser, the MSI manager and the
		/// controller; values are strings, and flags are stored as "1".
		/// </summary>
		private IProperties _iProperties;
		/// <summary>
		/// Factory for the controller and view; LoadProjectDll may replace it, and that has to
		/// happen before Start calls CreateController.
		/// </summary>
		private ISetupAppExtension _iSetupAppExtension;
		private IProductMsiManager _iProdMsiMgr;
		private string[] _args;
		/// <summary>
		/// Concatenation of the accepted arguments, saved as FullCmdLine only when parsing
		/// succeeds.
		/// </summary>
		private string _strFullCmdLine;
		/// <summary>
		/// True only when this object's constructor created the mutex; because initiallyOwned is
		/// set, the constructing thread then also owns it.
		/// </summary>
		private bool _wasMutexCreated;
		private System.Threading.Mutex _mutex;
		private XMLParser _xmlParser;
		private Exception _seqException;

		/// Constructor
		public SetupApp(string[] args)
		{
			_args = args;
			_iProperties = new Properties();
			_iSetupAppExtension = new SetupAppExtension();
			// The MSI manager and the XML parser share the same property bag, so values read from
			// the XML land where the command line and the steps also read them.
			_iProdMsiMgr = new CProductMsiManager(_iProperties);
			_strFullCmdLine = "";
			// initiallyOwned takes effect only when the mutex is new; if it already exists, this
			// instance gets a handle without ownership.
			_mutex = new Mutex(true, _mutexName, out _wasMutexCreated);
			_xmlParser = new XMLParser(_iProperties, _iProdMsiMgr);
		}

		// Unit test Constructor - Only use for mocking purposes
		public SetupApp(string[] args,
						IProperties iProps,
						ISequence iSeq,
						ISetupAppExtension iSetupAppExtension,
						XMLParser iXmlParser)
		{
			// Mocking constructor: everything is injected except the MSI manager, so _iProdMsiMgr
			// stays null here and is what Start hands to CreateController.
			_args = args;
			_iProperties = iProps;
			_iSequence = iSeq;
			_iSetupAppExtension = iSetupAppExtension;
			_strFullCmdLine = "";
			_mutex = new Mutex(true, _mutexName, out _wasMutexCreated);
			_xmlParser = iXmlParser;
		}

		//  Function:	Start() - Begin installation here.
        public void Start()
        {
			// Stored before anything else so later steps can tell whether this process created the
			// mutex.
			_iProperties.SetProperty("MutexCreated", (true == _wasMutexCreated) ? "1" : "0");  // record whether SetupApp mutex was created
			try
			{
				DateTime dateTime = DateTime.Now;
				// The invariant culture fixes digits and separators regardless of the user's
				// regional settings; hh is the 12-hour clock.
				String strStartTime = "=== Logging started: " + dateTime.ToString("dd/MM/yyyy - hh:mm:ss ===", CultureInfo.InvariantCulture);
				SetupLog.WriteToLog(strStartTime);
				SetupLog.WriteToLog("Starting installation");

				string strDllName = "";
				string strEntryName = "";
				// Problems InitSetup finds are recorded as properties such as XMLParsingError, not
				// in its result.
				if (InitSetup() == 0)
				{
					// Check for Project Lib in xml
					if (true == IsProjectDllFoundInSetupXml(ref strDllName, ref strEntryName))
					{
						// Load the out of box DLL via reflection and define our custom entry point
						LoadProjectDll(ref strDllName, ref strEntryName);
					}

					// Creating the controller and view
					_iSequence = _iSetupAppExtension.CreateController(_iProperties, _iProdMsiMgr);
					// The UI level starts at 5 in InitSetup and may be lowered by a /q switch. The
					// view receives the controller as its event source, so it can only be built
					// after CreateController.
					_iView = _iSetupAppExtension.CreateView((InstallerWrapper.INSTALLUILEVEL)_iProperties.GetUILevel(), (IEventPublisher)_iSequence);

					// AddHandler for informAppOfException & SequenceComplete
					_iSequence.informAppOfException += new SetupAppDelegate(SeqExceptionHandler);
					// Both handlers are attached before the worker thread starts, so no event
					// raised early in Run is missed.
					_iSequence.SequenceComplete += new SequenceCompleteDelegate(SequenceComplete);

					// Launch Sequence in parallel thread and run the View and wait for results
					Thread th = new Thread(new ThreadStart(_iSequence.Run));
					// The sequence works in parallel while Start blocks in _iView.Run on the
					// calling thread; the mutex release below happens only after the view returns,
					// and it needs this thread to own the mutex.
					th.Start();
					_iView.Run();
					// Wait for the sequence, then pass on here a failure it reported
					th.Join();
					if (_seqException != null)
						throw _seqException;

					// Explicitly release the mutex to allow other processes to enter; only the instance
					// that created it owns it
					if (_wasMutexCreated)
						_mutex.ReleaseMutex();
				}
				else
				{
					SetupLog.WriteToLog("The setup wizard failed to initialize.");
					// The message is looked up in locRm for the culture _ci that InitLanguage
					// chose.
					throw new SetupException(locRm.GetString("SetupFailedToInitialize", _ci));
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
        }

		// Handle the exception sent back from Sequence.Run()
		public void SeqExceptionHandler(Exception ex)
		{
			// Kept for Start, which rethrows it on its own thread once the sequence has ended.
			_seqException = ex;
		}

		// Handle completed sequence event
		private void SequenceComplete()
		{
			// Runs when the sequence reports completion; the finally below ends the log and
			// handles the reboot even when the copy fails.
			try
			{
				// Copy log file into sub-directory of installation path
				try
				{
					// A missing property compares unequal to "1", so the copy runs unless one of
					// the two flags was set explicitly.
					if (0 != string.Compare(_iProperties.GetProperty("SetupCancelled"), "1") &&
						0 != string.Compare(_iProperties.GetProperty("SetupExceptionOccurred"), "1"))
					{
						SetupLog.WriteToLog("Copying the log file to the installation directory.");

						// SetupLog.LogFile is the file being written now; only its name is reused
						// for the copy.
						string strLogFilePath = SetupLog.LogFile; // current file path needed for copy
						string strLogFileName = Path.GetFileName(strLogFilePath);

						string strInstDir = CPath.GetPathAsFolder(_iProperties.GetProperty("TARGETDIR"));
						// ensure log directory exists
						if (false == Directory.Exists(strInstDir + "Logs\\Installer"))
						{
							Directory.CreateDirectory(strInstDir + "Logs\\Installer");
						}
						// The concatenation assumes the folder string from GetPathAsFolder ends
						// with a backslash. For example, TARGETDIR "C:\App\" and a log named
						// setup.log copy to "C:\App\Logs\Installer\setup.log", replacing an older
						// copy of the same name.
						string strInstLogPath = strInstDir + "Logs\\Installer\\" + strLogFileName;
						if (!string.IsNullOrEmpty("runningLogFilePath") && !string.IsNullOrEmpty("finalLogFilePath"))
						{
							// copy the log file to installation path
							File.Copy(strLogFilePath, strInstLogPath, true);
						}
					}

					// delete the custom msi executable log
					SetupLog.DeleteTempMsiLog(_iProperties.GetProperty("MsiLogFile"));					
				}
				catch
				{
					// A failure while creating the folder, copying or deleting the temporary MSI
					// log only produces this log line, and completion carries on.
					SetupLog.WriteToLog("The log file failed to copy to the installation directory.");
				}
			}
			finally
			{
				// Close log file
				DateTime dateTime = DateTime.Now;
				// This closing line is written after the copy, so it appears only in the log at
				// its original path, not in the copied file.
				String strEndTime = "=== Logging stopped: " + dateTime.ToString("dd/MM/yyyy - hh:mm:ss ===", CultureInfo.InvariantCulture);
				SetupLog.WriteToLog(strEndTime);

				// Perform Reboot if necessary
				if (0 == string.Compare(_iProperties.GetProperty("ImmediateRebootConfirmed"), "1"))
				{
					SetupLog.WriteToLog("A Windows reboot has been confirmed. Rebooting Windows now.");
					// The log is closed before Windows is asked to restart.
					SetupLog.CloseLog();
					WindowsController.ExitWindows(RestartOptions.Reboot, true);
				}
				else
				{
					SetupLog.WriteToLog("Shutting down.");
					SetupLog.CloseLog();
				}
			}
		}

		/// <summary>
		/// Loads the project lib via reflection and defines the new custom entry point
		/// </summary>
		/// <param name="dllName">Project Lib DLL</param>
		/// <param name="entry">Project Lib Entry point name</param>
		/// <returns>Nothing</returns>
		protected void LoadProjectDll(ref string dllName, ref string entry)
		{
			// Any failure here (load, type scan, construction or the entry call) ends in the
			// catch, which sets ProjectDllLoadError and keeps the built-in extension, because the
			// assignment is the last step.
			try
			{
				// Records the configured path even if loading fails later.
				_iProperties.SetProperty("dllName", dllName);
				// A relative name is resolved against the current directory, the same folder
				// Setup.xml is read from.
				Assembly DllAssembly = Assembly.LoadFrom(dllName);
				// query on ProjectDll public types
				Module module = DllAssembly.GetModule(Path.GetFileName(DllAssembly.Location));
				Type[] types = module.GetTypes();

				// search on the ProjectDll public types for matching overriden iSetupAppExtension that derives from the original AppExtension
				Type modType = _iSetupAppExtension.GetType();
				// Takes the first type whose direct base is the current extension type. A type
				// derived further down is not matched, and if none matches, modType stays the
				// built-in extension type.
				foreach (Type type in types)
				{
					if (type.BaseType == modType)
					{
						modType = type;
						break;
					}
				}

				// get the new type's public functions defined thru the mehod's name
				MethodInfo meth = modType.GetMethod(entry);
				// A missing entry method is reported through ProjectDllEntryPointError and leaves
				// the extension unchanged.
				if (null == meth)
				{
					// log error about the entrypoint
					_iProperties.SetProperty("ProjectDllEntryPointError", "1");
					return;
				}

				// create new object instance from the new type 
				Object[] args = new Object[1] { _iProperties };
				// The chosen type needs a public constructor that takes the property bag alone.
				// The entry method is called with no arguments on that instance, and its result,
				// cast to SetupAppExtension, becomes the factory Start uses.
				Object formInstance = Activator.CreateInstance(modType, args);

				// invoke the new entrypoint
				_iSetupAppExtension = (SetupAppExtension)meth.Invoke(formInstance, null);
			}
			catch
			{
				// abort the load/entry functionality
				_iProperties.SetProperty("ProjectDllLoadError", "1");
			}
		}

		/// <summary>
		/// Checks for presence of custom Project Lib and it's entry point int Setup.xml
		/// </summary>
		/// <param name="dllName">Project Lib DLL</param>
		/// <param name="entry">Project Lib Entry point name</param>
		/// <returns>True if the custom Project Lib is found in Setup.xml</returns>
		protected bool IsProjectDllFoundInSetupXml(ref string dllName, ref string entry)
		{
			// parse the entry.xml node
			string strSource = Directory.GetCurrentDirectory() + "\\";
			// Same Setup.xml that InitSetup already gave the parser; it is read again here only
			// for the ProjectLib node.
			string strXMLFile = Path.Combine(strSource, "Setup.xml");
			// A missing file returns false without setting any error flag.
			if (false == File.Exists(strXMLFile))
			{
				return false;
			}
			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver keeps the load from fetching any external DTD or entity the file
			// refers to.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(strXMLFile);

			bool isDllFound = false, isEntryFound = false;
			// The ProjectLib node is mandatory: without it XMLParsingError is set, and no project
			// DLL is loaded.
			XmlNode myNode = xmlDoc.SelectSingleNode("//SetupXML/ProjectLib");
			if (myNode == null)
			{
				SetupLog.WriteToLog("Required node ProjectLib is missing from the Setup.xml file. Setup must exit.");
				_iProperties.SetProperty("XMLParsingError", "1");
				return false;
			}
			// Attribute names are matched case-sensitively; unknown ones are only logged and do
			// not by themselves cause a false result.
			foreach (XmlAttribute attr in myNode.Attributes)
			{
				if (0 == string.Compare(attr.Name, "file"))
				{
					dllName = attr.Value;
					isDllFound = true;
					SetupLog.WriteToLog("Using project dll: " + dllName);
				}
				else if (0 == string.Compare(attr.Name, "entry"))
				{
					entry = attr.Value;
					isEntryFound = true;
					SetupLog.WriteToLog("Project dll entry point: " + entry);
				}
				else
				{
					SetupLog.WriteToLog("The " + attr.Name + " attribute in the ProjectLib node of the Setup.xml file is unrecognized. Setup must exit.");
				}
			}
			// Both attributes are required. For example, file without entry sets XMLParsingError
			// and returns false, and the value already written to dllName is then not used by
			// Start.
			if (!isDllFound || !isEntryFound)
			{
				SetupLog.WriteToLog("The file or entry atrribute is not properly set in the ProjectLib node of the Setup.xml file. Setup must exit.");
				_iProperties.SetProperty("XMLParsingError", "1");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Initializes the Setup.exe by parsing the xml and command line.
		/// </summary>
		/// <returns>int. 0 is success.</returns>
		protected int InitSetup()
		{
			// init defaults
			int retVal = 0;
			_iProperties.SetProperty("PSZ_USERCOUNTRY", "us"); // this needs be set, but not in XML
			_iProperties.SetProperty("Chain_Result", 0.ToString());

			// Parse source xml
			_iProperties.SetUILevel((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_FULL);
			// The current directory is the source folder; the trailing backslash lets later code
			// append names directly.
			string strSource = Directory.GetCurrentDirectory() + "\\";
			// SourcePath must be set before InitLanguage, which combines it with the transform
			// file name to build TRANSFORMS.
			_iProperties.SetProperty("SourcePath", strSource);
			SetupLog.WriteToLog("The Source Path of the installer is: " + strSource);
			_iProperties.SetProperty("CDPATH", strSource);
			string strXMLFile = Path.Combine(strSource, "Setup.xml");
			SetupLog.WriteToLog("Reading the XML file: " + strXMLFile);
			// A parse failure only sets XMLParsingError; initialization continues with whatever
			// properties were read.
			if (!_xmlParser.ReadConfigFile(strXMLFile))
			{
				_iProperties.SetProperty("XMLParsingError", "1");
			}

			// Initialize language file
			string strPreferredLang = GetLanguageFromRegistry();
			InitLanguage(strPreferredLang);
			SetupLog.WriteToLog("The initial language of the installer is: " + _iProperties.GetProperty("PSZ_LANGUAGE"));
			// Every branch of InitLanguage sets PSZ_LANGUAGE, so a value is present here.
			if (0 != string.Compare(_iProperties.GetProperty("PSZ_LANGUAGE").ToLower(), "en"))
			{
				SetupLog.WriteToLog("The initial transform we will be applying is: " + _iProperties.GetProperty("transformFile"));
			}

			// Parse the command line
			string readmeFilePath = "";
			// On any parse failure, including /? and /help, the readme in the language folder is
			// opened. For example, SourcePath "C:\Setup\" with PSZ_LANGUAGE "de" gives
			// "C:\Setup\de\Installer Options.txt". Setup still continues, but FullCmdLine stays
			// unset.
			if (!ParseCommandLine(_args))
			{
				readmeFilePath = Path.Combine(strSource, _iProperties.GetProperty("PSZ_LANGUAGE"));
				readmeFilePath = Path.Combine(readmeFilePath, "Installer Options.txt");
				LaunchHelpFile(readmeFilePath);
			}
			else
			{
				_iProperties.SetProperty("FullCmdLine", _strFullCmdLine.ToString());
			}

			// Init install action, defaults to "Install"
			{
				// The default is applied only after parsing, so an ADMIN set by /a, or an
				// ACTION=... argument, is not overwritten.
				if (string.IsNullOrEmpty(_iProperties.GetProperty("ACTION")))
					_iProperties.SetProperty("ACTION", "INSTALL");
			}

			// Initializes the logging for the custom action executable 
			SetupLog.InitializeMsiLogging(_iProperties);
			return retVal;
		}

		/// Parses the command line by querying the args
		protected bool ParseCommandLine(string[] args)
		{
			// Carries state between arguments: "logfile" after an /l switch tells ParseParam that
			// the next plain argument is the log path.
			string strCurrentFlag = "";
			bool ret_val = true;

			// A null array is a failure flagged by NullCommandLineArgs; an empty array passes and
			// leaves the full command line empty.
			if (args == null)
			{
				_iProperties.SetProperty("NullCommandLineArgs", "1");
				return false;
			}

			// Stops at the first rejected argument and records it in ErrorArg; arguments before it
			// have already changed properties.
			foreach (String s in args)
			{
				if (!ParseParam(s, ref strCurrentFlag))
				{
					// Error parsing parameter
					_iProperties.SetProperty("ParseParamError", "1");
					_iProperties.SetProperty("ErrorArg", s);
					return false;
				}
				// Only accepted arguments are appended.
				AppendToFullCmdLine(s);
			}

			return ret_val;
		}

		/// Parses a individual paramater
		protected bool ParseParam(string arg, ref string strCurrentFlag)
		{
			// Returns false for usage errors and for /? or /help; any other flag that matches
			// nothing below is accepted without effect.
			string strUpperArg;
			bool isFlag = false;

			// Check the prefix "-" or "/" of the key. if present trim it so that the key is pure
			if (('-' == arg[0]) || ('/' == arg[0]))
			{
				isFlag = true;
				// All leading dashes and slashes are removed, so "--qn" and "/-qn" both become
				// "qn"; lowercasing below then makes switches case-insensitive.
				arg = arg.TrimStart(new char[] { '-', '/' });
			}

			if (isFlag)
			{
				arg = arg.ToLower();
				// Install types
				{
					// Admin install
					if (0 == string.Compare("a", arg))
					{
						// The install-type checks are separate ifs, not one chain, so a flag can
						// match here and still reach the blocks below.
						_iProperties.SetProperty("ACTION", "ADMIN");
					}

					// Normal un-install
					if (0 == string.Compare("uninstall", arg))
					{
						// /uninstall is rewritten to "x" so it follows the /x path; the later
						// blocks also see the rewritten value.
						arg = "x";
					}
					if (0 == string.Compare("x", arg))
					{
						_iProperties.SetProperty("REMOVE", "ALL");
					}
				}
				// binary and string arguments
				{
					// /norestart
					if (0 == string.Compare("norestart", arg))
					{
						_iProperties.SetProperty("REBOOT", "ReallySuppress");
					}
					// /promptrestart
					else if (0 == string.Compare("promptrestart", arg))
					{
						_iProperties.SetProperty("REBOOT", "Suppress");
					}
					// /forcerestart
					else if (0 == string.Compare("forcerestart", arg))
					{
						_iProperties.SetProperty("REBOOT", "Force");
					}
					// log
					// /l [i|w|e|a|r|u|c|m|+|!|*] <LogFile>
					// * = all flags
					else if (arg.StartsWith("l"))
					{
						// "/log" becomes "l*" and "/l" becomes "iwearmo". A star in the second
						// position expands to "iwearucmop", plus x and v when present, so "/l*v"
						// stores "iwearucmopv". Other forms such as "/lv" are stored as written,
						// leading l included.
						if (0 == string.Compare("log", arg))
						{
							arg = "l*";
						}
						else if (0 == string.Compare("l", arg))
						{
							arg = "iwearmo";
						}
						if ('*' == arg[1])
						{
							string tempArg = "iwearucmop";
							if (arg.IndexOf('x') > 0)
							{
								tempArg += 'x';
							}
							if (arg.IndexOf('v') > 0)
							{
								tempArg += 'v';
							}
							arg = tempArg;
						}
						_iProperties.SetProperty("Log_Options", arg);

						// the next argument is the log file
						strCurrentFlag = "logfile";
					}
					// REINSTALLMODE
					else if ('f' == arg[0])
					{
						// the reinstall mode letters follow the "f"
						string strReinstallMode = arg.Replace("f", "");
						// Every "f" is removed, so "/fvomus" stores REINSTALLMODE "vomus";
						// /forcerestart never gets here because it matched earlier in the chain.
						_iProperties.SetProperty("REINSTALLMODE", strReinstallMode);
					}
				}
				// Quiet UI level
				{
					// /quiet and /passive are rewritten to their q forms so they share the parsing
					// below: /quiet gives level 2 and /passive gives level 3.
					if (0 == string.Compare("quiet", arg))
					{
						arg = "qn";
					}
					else if (0 == string.Compare("passive", arg))
					{
						arg = "qb";
					}
					// q[n||b||r||f]
					if ('q' == arg[0])
					{
						// A bare q, or an unrecognised letter after it, gives level 2. Otherwise
						// the second character picks n for 2, b for 3, r for 4 or f for 5, and qf
						// also asks for the finish dialog.
						_iProperties.SetUILevel((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_NONE); // none
						int cchArg = arg.Length;
						if (1 < cchArg)
						{
							// parse UI level
							if ('n' == arg[1])
							{
								_iProperties.SetUILevel((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_NONE); // none
							}
							else if ('b' == arg[1])
							{
								_iProperties.SetUILevel((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_BASIC); // basic
							}
							else if ('r' == arg[1])
							{
								_iProperties.SetUILevel((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_REDUCED); // reduced
							}
							else if ('f' == arg[1])
							{
								_iProperties.SetUILevel((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_FULL); // full
								_iProperties.SetProperty("Show_Finish_Dialog", "1"); // means show success client dialog
							}
						}


						// this means always show completion dialog and this will set the defaults
						if (arg.IndexOf('+') > 1)
						{
							// Modifiers count only after the level letter (index above 1): "/qb+"
							// sets this, while in "/q+" the '+' is at index 1 and is ignored.
							_iProperties.SetProperty("Show_Finish_Dialog", "1"); // means show success client dialog
						}

						// this hides any modal dialog that may be presented during installation
						// It only matters in "qb-" mode.
						if (arg.IndexOf('-') > 1)
						{
							// "/qb-" and "/qb!" are accepted only at basic level 3; "/qn-" or
							// "/qr!" make ParseParam return false, which leads to the help file.
							if ((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_BASIC == _iProperties.GetUILevel())
							{
								_iProperties.SetProperty("Setup_NoModalDialogs", "1");
							}
							else
							{
								// signal usage incorrect
								return false;
							}
						}
						if (arg.IndexOf('!') > 1)
						{
							if ((uint)InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_BASIC == _iProperties.GetUILevel())
							{
								_iProperties.SetProperty("Setup_DisableCancel", "1");
							}
							else
							{
								// signal usage incorrect
								return false;
							}
						}
					}
				}
				// Display usage
				{
					// /? or /help			
					if ((0 == string.Compare("?", arg)) || (0 == string.Compare("help", arg)))
					{
						// /? and /help are reported as failures so the caller opens the help file.
						return false;
					}
				}
			}
			else if (0 == string.Compare("logfile", strCurrentFlag))
			{
				// The path is taken as written, without case change, and the pending state is
				// cleared.
				_iProperties.SetProperty("MsiLogFile", arg);
				strCurrentFlag = "";
			}
			else
			{
				// This is the case where we don't have a flag.
				if (arg.Length > 1 && arg.Contains("="))
				{
					// Plain arguments must have the form NAME=VALUE with an all-uppercase name:
					// "REBOOT=Force" sets REBOOT, "reboot=Force" is rejected, and in "A=b=c" only
					// "b" is kept. An argument with an empty side such as "A=" is accepted but
					// sets nothing.
					String[] properties = arg.Split(new char[] { '=' });
					if (!string.IsNullOrEmpty(properties[0]) && !string.IsNullOrEmpty(properties[1]))
					{
						strUpperArg = properties[0].ToUpper();
						if (0 == properties[0].CompareTo(strUpperArg))
						{
							_iProperties.SetProperty(properties[0], properties[1]);
						}
						else
						{
							// signal unknown argument
							return false;
						}
					}
				}
				else
				{
					// signal unknown argument
					return false;
				}
			}
			return true;
		}

		/// Creates a named system wide mutex and reports whether it already existed
		protected bool IsSetupToolAlreadyRunning()
		{
			// Reports whether a mutex with the shared name already existed: wasMutexCreated is
			// true only when this call created it.
			bool wasMutexCreated = false;
			string strMutexName = _mutexName;

			new Mutex(true, strMutexName, out wasMutexCreated);

			if (true == wasMutexCreated)
				return false;

			return true;
		}

		/// Add parameter to the installer's full command line
		protected void AppendToFullCmdLine(string arg)
		{
			// Appends with no separator, so "/qn" followed by "REBOOT=Force" yields
			// "/qnREBOOT=Force".
			if ("" == _strFullCmdLine)
			{
				_strFullCmdLine = arg;
			}
			else
			{
				_strFullCmdLine += arg;
			}
		}

		/// Launches the help files located in the install directory under each language.
		private void LaunchHelpFile(string readmeFilePath)
		{
			// A missing readme is only logged; setup does not need the help file to continue.
			if (!File.Exists(readmeFilePath))
			{
				SetupLog.WriteToLog("Readme could not be launched.");
				return;
			}
			// Opens the readme in Notepad and returns without waiting for it to close.
			Process.Start("notepad", readmeFilePath);
		}

		/// Close the log 
		public void CloseLog()
		{
			LogManager.BBMSLogger.Close();
		}

		/// Grab the system default language from from the regsitry
		/// <param>none</param>
		/// <returns>a string</returns>
		private string GetLanguageFromRegistry()
		{
			// Any failure, such as a missing property or an absent registry key or value, ends in
			// the catch and yields an empty string, which makes InitLanguage use the current
			// culture.
			try
			{
				// Preferred Language key/value strings
				string strNodeName = "InstallLanguageKey";
				string strLanguageKey = _iProperties.GetProperty(strNodeName);
				if (string.IsNullOrEmpty(strLanguageKey))
				{
					SetupLog.WriteToLog("The " + strNodeName + " property is not set.");
					throw (new SetupException("The " + strNodeName + " property is not set."));
				}
				strNodeName = "InstallLanguageKeyName";
				string strKeyName = _iProperties.GetProperty(strNodeName);
				if (string.IsNullOrEmpty(strKeyName))
				{
					SetupLog.WriteToLog("The " + strNodeName + " property is not set.");
					throw (new SetupException("The " + strNodeName + " property is not set."));
				}

				RegistryKey regKey = null;
				// The key is under HKEY_LOCAL_MACHINE; OpenSubKey returns null for a missing key,
				// so GetValue then throws into the catch.
				regKey = Registry.LocalMachine.OpenSubKey(strLanguageKey);
				object prefLangValue = regKey.GetValue(strKeyName);
				String strPreferredLang = prefLangValue.ToString();

				return strPreferredLang;
			}
			catch (Exception)
			{
				SetupLog.WriteToLog("The Preferred Language registry key could not be read, so the installer UI will default to the OS language.");
			}

			return String.Empty;
		}

		/// Sets the installer language properties for the given language number
		/// <param>string langNumber</param>
		/// <returns>void</returns>
		private void InitLanguage(string langNumber)
		{
			// Select the default installer language from the regional settings	
			if (string.IsNullOrEmpty(langNumber))
			{
				// Starts from the current culture's LCID, which is kept for languages the switch
				// below does not list. For example, ja-JP gives 1041, which the second switch
				// knows.
				langNumber = _ci.LCID.ToString();

				// fall back to regional settings if the preferred language key
				// is not available in the registry
				String lang = _ci.TwoLetterISOLanguageName.ToLower();
				String locaCountry = _ri.TwoLetterISORegionName.ToLower();
				// Listed languages map to one LCID whatever the region, so de-AT becomes 1031.
				// Portuguese and Chinese choose by region, and pt or zh with any other region
				// keeps the culture's own LCID.
				switch (lang)
				{
					case "en":
						langNumber = "1033";
						break;
					case "de":
						langNumber = "1031";
						break;
					case "es":
						langNumber = "1034";
						break;
					case "fr":
						langNumber = "1036";
						break;
					case "it":
						langNumber = "1040";
						break;
					case "nl":
						langNumber = "1043";
						break;
					case "pt":
						if (0 == string.Compare(locaCountry, "br"))
							langNumber = "1046";
						if (0 == string.Compare(locaCountry, "pt"))
							langNumber = "2070";
						break;
					case "ru":
						langNumber = "1049";
						break;
					case "zh":
						if (0 == string.Compare(locaCountry, "tw"))
							langNumber = "1028";
						if (0 == string.Compare(locaCountry, "cn"))
							langNumber = "2052";
						break;
					default:
						break;
				}
			}

			// Unlisted values, including a registry value in another form, fall to English; each
			// case also replaces _ci, which later selects the localized strings from locRm.
			switch (langNumber)
			{
				case "1033":
					_iProperties.SetProperty("langXXXX", "en-US");
					_iProperties.SetProperty("currentLang", "English");
					// English sets no transform and leaves TRANSFORMS as it was; every other case
					// points TRANSFORMS at "<LCID>.mst" in SourcePath, for example
					// "C:\Setup\1031.mst".
					_iProperties.SetProperty("transformFile", "");
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1033");
					_iProperties.SetProperty("PSZ_LANGUAGE", "en");
					_ci = new System.Globalization.CultureInfo("en-US");
					break;
				case "1029":
					_iProperties.SetProperty("langXXXX", "cs-CZ");
					_iProperties.SetProperty("currentLang", "Čeština");
					_iProperties.SetProperty("transformFile", "1029.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1029.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1029");
					_iProperties.SetProperty("PSZ_LANGUAGE", "cs");
					_ci = new System.Globalization.CultureInfo("cs-CZ");
					break;
				case "1031":
					_iProperties.SetProperty("langXXXX", "de-DE");
					_iProperties.SetProperty("currentLang", "Deutsch");
					_iProperties.SetProperty("transformFile", "1031.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1031.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1031");
					_iProperties.SetProperty("PSZ_LANGUAGE", "de");
					_ci = new System.Globalization.CultureInfo("de-DE");
					break;
				case "1034":
					_iProperties.SetProperty("langXXXX", "es-ES");
					_iProperties.SetProperty("currentLang", "Español");
					_iProperties.SetProperty("transformFile", "1034.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1034.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1034");
					_iProperties.SetProperty("PSZ_LANGUAGE", "es");
					_ci = new System.Globalization.CultureInfo("es-ES");
					break;
				case "1036":
					_iProperties.SetProperty("langXXXX", "fr-FR");
					_iProperties.SetProperty("currentLang", "Français");
					_iProperties.SetProperty("transformFile", "1036.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1036.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1036");
					_iProperties.SetProperty("PSZ_LANGUAGE", "fr");
					_ci = new System.Globalization.CultureInfo("fr-FR");
					break;
				case "1038":
					_iProperties.SetProperty("langXXXX", "hu-HU");
					_iProperties.SetProperty("currentLang", "Magyar");
					_iProperties.SetProperty("transformFile", "1038.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1038.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1038");
					_iProperties.SetProperty("PSZ_LANGUAGE", "hu");
					_ci = new System.Globalization.CultureInfo("hu-HU");
					break;
				case "1057":
					_iProperties.SetProperty("langXXXX", "id-ID");
					_iProperties.SetProperty("currentLang", "Bahasa Indonesia");
					_iProperties.SetProperty("transformFile", "1057.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1057.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1057");
					_iProperties.SetProperty("PSZ_LANGUAGE", "id");
					_ci = new System.Globalization.CultureInfo("id-ID");
					break;
				case "1040":
					_iProperties.SetProperty("langXXXX", "it-IT");
					_iProperties.SetProperty("currentLang", "Italiano");
					_iProperties.SetProperty("transformFile", "1040.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1040.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1040");
					_iProperties.SetProperty("PSZ_LANGUAGE", "it");
					_ci = new System.Globalization.CultureInfo("it-IT");
					break;
				case "1041":
					_iProperties.SetProperty("langXXXX", "ja-JP");
					_iProperties.SetProperty("currentLang", "日本語");
					_iProperties.SetProperty("transformFile", "1041.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1041.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1041");
					_iProperties.SetProperty("PSZ_LANGUAGE", "ja");
					_ci = new System.Globalization.CultureInfo("ja-JP");
					break;
				case "1042":
					_iProperties.SetProperty("langXXXX", "ko-KR");
					_iProperties.SetProperty("currentLang", "한국어");
					_iProperties.SetProperty("transformFile", "1042.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1042.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1042");
					_iProperties.SetProperty("PSZ_LANGUAGE", "ko");
					_ci = new System.Globalization.CultureInfo("ko-KR");
					break;
				case "1043":
					_iProperties.SetProperty("langXXXX", "nl-NL");
					_iProperties.SetProperty("currentLang", "Nederlands");
					_iProperties.SetProperty("transformFile", "1043.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1043.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1043");
					_iProperties.SetProperty("PSZ_LANGUAGE", "nl");
					_ci = new System.Globalization.CultureInfo("nl-NL");
					break;
				case "1045":
					_iProperties.SetProperty("langXXXX", "pl-PL");
					_iProperties.SetProperty("currentLang", "Polski");
					_iProperties.SetProperty("transformFile", "1045.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1045.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1045");
					_iProperties.SetProperty("PSZ_LANGUAGE", "pl");
					_ci = new System.Globalization.CultureInfo("pl-PL");
					break;
				case "1046":
					_iProperties.SetProperty("langXXXX", "pt-BR");
					_iProperties.SetProperty("currentLang", "Português (Brasil)");
					_iProperties.SetProperty("transformFile", "1046.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1046.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1046");
					// PSZ_LANGUAGE uses "br" here, "cn" for zh-CN and "tw" for zh-TW; these codes
					// also name the help folders.
					_iProperties.SetProperty("PSZ_LANGUAGE", "br");
					_ci = new System.Globalization.CultureInfo("pt-BR");
					break;
				case "2070":
					_iProperties.SetProperty("langXXXX", "pt-PT");
					_iProperties.SetProperty("currentLang", "Português (Padrão)");
					_iProperties.SetProperty("transformFile", "2070.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "2070.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "2070");
					_iProperties.SetProperty("PSZ_LANGUAGE", "pt");
					_ci = new System.Globalization.CultureInfo("pt-PT");
					break;
				case "1049":
					_iProperties.SetProperty("langXXXX", "ru-RU");
					_iProperties.SetProperty("currentLang", "Русский");
					_iProperties.SetProperty("transformFile", "1049.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1049.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1049");
					_iProperties.SetProperty("PSZ_LANGUAGE", "ru");
					_ci = new System.Globalization.CultureInfo("ru-RU");
					break;
				case "1055":
					_iProperties.SetProperty("langXXXX", "tr-TR");
					_iProperties.SetProperty("currentLang", "Türkçe");
					_iProperties.SetProperty("transformFile", "1055.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1055.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1055");
					_iProperties.SetProperty("PSZ_LANGUAGE", "tr");
					_ci = new System.Globalization.CultureInfo("tr-TR");
					break;
				case "2052":
					_iProperties.SetProperty("langXXXX", "zh-CN");
					_iProperties.SetProperty("currentLang", "简体中文");
					_iProperties.SetProperty("transformFile", "2052.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "2052.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "2052");
					_iProperties.SetProperty("PSZ_LANGUAGE", "cn");
					_ci = new System.Globalization.CultureInfo("zh-CN");
					break;
				case "1028":
					_iProperties.SetProperty("langXXXX", "zh-TW");
					_iProperties.SetProperty("currentLang", "繁體中文");
					_iProperties.SetProperty("transformFile", "1028.mst");
					_iProperties.SetProperty("TRANSFORMS", Path.Combine(_iProperties.GetProperty("SourcePath"), "1028.mst"));
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1028");
					_iProperties.SetProperty("PSZ_LANGUAGE", "tw");
					_ci = new System.Globalization.CultureInfo("zh-TW");
					break;
				default:
					// Default to English
					_iProperties.SetProperty("langXXXX", "en-US");
					_iProperties.SetProperty("currentLang", "English");
					_iProperties.SetProperty("transformFile", "");
					_iProperties.SetProperty("PSZ_PREFERREDLANGUAGE", "1033");
					_iProperties.SetProperty("PSZ_LANGUAGE", "en"); // ISO compliant 639 code
					_ci = new System.Globalization.CultureInfo("en-US");
					break;
			}
		}

		// Member variables		
		private System.Resources.ResourceManager locRm = new System.Resources.ResourceManager("SetupDll.Resources.SetupStrings", System.Reflection.Assembly.GetExecutingAssembly());
		/// <summary>
		/// Field initializers run before either constructor body, so _ci holds the thread culture
		/// at construction until InitLanguage replaces it.
		/// </summary>
		private System.Globalization.CultureInfo _ci = System.Threading.Thread.CurrentThread.CurrentCulture;
		/// <summary>
		/// Read only in the fallback path of InitLanguage.
		/// </summary>
		private System.Globalization.RegionInfo _ri = System.Globalization.RegionInfo.CurrentRegion;
	}
}
