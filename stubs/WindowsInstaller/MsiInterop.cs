/*
 * Stands in for the Windows Installer service (msi.dll) and the kernel32 FormatMessage that
 * SetupDll calls through InstallerWrapper.MsiInterop. A package is a plain text file of NAME=VALUE
 * lines (ProductCode, ProductName, ProductVersion, UpgradeCode, any other property) plus
 * File=<name> lines naming files beside it that the product installs. Installed products are kept
 * in a state file in the folder named by WINDOWS_INSTALLER_STATE (default: the user's local
 * application data, WindowsInstaller), with a cached copy of each package, so product state,
 * related products, install, repair, upgrade, uninstall and admin install give real answers. The
 * external UI handler receives action, progress and action data messages; answering IDCANCEL (2)
 * rolls the files back and returns 1602. MsiEnableLog appends a log of each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace InstallerWrapper
{
    public static class MsiInterop
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<int, object> _handles = new Dictionary<int, object>();
        private static int _nextHandle = 1;
        private static INSTALLUILEVEL _uiLevel = INSTALLUILEVEL.INSTALLUILEVEL_DEFAULT;
        private static MsiInstallUIHandler _handler;
        private static uint _filter;
        private static IntPtr _context;
        private static string _logFile;
        private static uint _logMode;

        // A session (or its database): the package path and the property table.
        private class Session
        {
            public string Package;
            public Dictionary<string, string> Props = new Dictionary<string, string>();
            public List<string> Files = new List<string>();
        }

        private class View
        {
            public Session Session;
            public List<string> Rows;
            public int Next;
        }

        #region Package and state files

        private static string StateFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("WINDOWS_INSTALLER_STATE");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowsInstaller");
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private static string StateFile
        {
            get { return Path.Combine(StateFolder, "products.txt"); }
        }

        private static Session ReadPackage(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            Session s = new Session();
            s.Package = Path.GetFullPath(path);
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq <= 0)
                {
                    continue;
                }
                string name = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                if (name == "File")
                {
                    s.Files.Add(value);
                }
                else
                {
                    s.Props[name] = value;
                }
            }
            if (!s.Props.ContainsKey("ProductCode"))
            {
                return null;
            }
            return s;
        }

        // Installed products: product code -> (name -> value).
        private static Dictionary<string, Dictionary<string, string>> ReadState()
        {
            Dictionary<string, Dictionary<string, string>> state = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(StateFile))
            {
                return state;
            }
            Dictionary<string, string> current = null;
            foreach (string line in File.ReadAllLines(StateFile))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new Dictionary<string, string>();
                    state[line.Substring(1, line.Length - 2)] = current;
                }
                else if (current != null && line.IndexOf('=') > 0)
                {
                    current[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
            return state;
        }

        private static void WriteState(Dictionary<string, Dictionary<string, string>> state)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> product in state)
            {
                text.Append("[" + product.Key + "]\n");
                foreach (KeyValuePair<string, string> value in product.Value)
                {
                    text.Append(value.Key + "=" + value.Value + "\n");
                }
            }
            File.WriteAllText(StateFile, text.ToString());
        }

        private static Dictionary<string, string> FindProduct(string productCode)
        {
            Dictionary<string, string> product;
            if (productCode != null && ReadState().TryGetValue(productCode, out product))
            {
                return product;
            }
            return null;
        }

        // NAME=VALUE or NAME="VALUE" pairs of a command line; anything else is ignored.
        private static Dictionary<string, string> ParseCommandLine(string cmdLine)
        {
            Dictionary<string, string> props = new Dictionary<string, string>();
            int i = 0;
            cmdLine = cmdLine ?? "";
            while (i < cmdLine.Length)
            {
                while (i < cmdLine.Length && cmdLine[i] == ' ')
                {
                    i++;
                }
                int start = i;
                while (i < cmdLine.Length && cmdLine[i] != '=' && cmdLine[i] != ' ')
                {
                    i++;
                }
                if (i >= cmdLine.Length || cmdLine[i] != '=')
                {
                    continue;
                }
                string name = cmdLine.Substring(start, i - start);
                i++;
                string value;
                if (i < cmdLine.Length && cmdLine[i] == '"')
                {
                    int end = cmdLine.IndexOf('"', i + 1);
                    if (end < 0)
                    {
                        end = cmdLine.Length;
                    }
                    value = cmdLine.Substring(i + 1, end - i - 1);
                    i = end + 1;
                }
                else
                {
                    int end = cmdLine.IndexOf(' ', i);
                    if (end < 0)
                    {
                        end = cmdLine.Length;
                    }
                    value = cmdLine.Substring(i, end - i);
                    i = end;
                }
                props[name] = value;
            }
            return props;
        }

        private static string ProgramFilesFolder
        {
            // Windows Installer takes ProgramFilesFolder from the system's Program Files folder;
            // this stub puts it in a "Program Files" folder under its state folder.
            get { return Path.Combine(StateFolder, "Program Files") + Path.DirectorySeparatorChar; }
        }

        private static string Folder(string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }

        #endregion

        #region Handles

        private static IntPtr NewHandle(object o)
        {
            lock (_lock)
            {
                int h = _nextHandle++;
                _handles[h] = o;
                return new IntPtr(h);
            }
        }

        private static T Get<T>(IntPtr h) where T : class
        {
            lock (_lock)
            {
                object o;
                _handles.TryGetValue(h.ToInt32(), out o);
                return o as T;
            }
        }

        private static Session GetSession(IntPtr h)
        {
            return Get<Session>(h);
        }

        public static uint MsiCloseHandle(IntPtr h)
        {
            lock (_lock)
            {
                return _handles.Remove(h.ToInt32()) ? 0u : (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
        }

        #endregion

        #region Sessions, properties and views

        private static MSI_ERRORS OpenSession(Session s, ref IntPtr hProduct)
        {
            if (s == null)
            {
                return MSI_ERRORS.ERROR_INSTALL_PACKAGE_OPEN_FAILED;
            }
            s.Props["ProgramFilesFolder"] = ProgramFilesFolder;
            s.Props["LogonUser"] = Environment.UserName;
            s.Props["USERPROFILE"] = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            s.Props["ALLUSERSPROFILE"] = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            s.Props["OriginalDatabase"] = s.Package;
            // Windows Installer sets AdminUser when the user has administrator rights; this stub
            // sets it only when the user name is root.
            if (Environment.UserName == "root")
            {
                s.Props["AdminUser"] = "1";
            }
            Log("Package opened: " + s.Package);
            hProduct = NewHandle(s);
            return MSI_ERRORS.ERROR_SUCCESS;
        }

        public static MSI_ERRORS MsiOpenPackage(string packagePath, ref IntPtr hProduct)
        {
            return OpenSession(ReadPackage(packagePath), ref hProduct);
        }

        public static MSI_ERRORS MsiOpenPackageEx(string packagePath, MSIOPENPACKAGEFLAGS options, ref IntPtr hProduct)
        {
            return OpenSession(ReadPackage(packagePath), ref hProduct);
        }

        public static MSI_ERRORS MsiOpenProduct(string productCode, ref IntPtr hProduct)
        {
            Dictionary<string, string> product = FindProduct(productCode);
            if (product == null)
            {
                return MSI_ERRORS.ERROR_UNKNOWN_PRODUCT;
            }
            Session s = ReadPackage(product["LocalPackage"]);
            MSI_ERRORS ret = OpenSession(s, ref hProduct);
            if (s != null)
            {
                s.Props["TARGETDIR"] = product["InstallLocation"];
                s.Props["INSTALLDIR"] = product["InstallLocation"];
                s.Props["Installed"] = "1";
            }
            return ret;
        }

        public static IntPtr MsiGetActiveDatabase(IntPtr hInstall)
        {
            // The database of a session is the session itself here: a new handle to it.
            Session s = GetSession(hInstall);
            return s == null ? IntPtr.Zero : NewHandle(s);
        }

        public static uint MsiSetProperty(IntPtr hInstall, string name, string value)
        {
            Session s = GetSession(hInstall);
            if (s == null)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            if (string.IsNullOrEmpty(value))
            {
                s.Props.Remove(name);
            }
            else
            {
                s.Props[name] = value;
            }
            return 0;
        }

        private static MSI_ERRORS CopyOut(string value, StringBuilder buffer, ref uint length)
        {
            uint size = length;
            length = (uint)value.Length;
            if (size <= (uint)value.Length)
            {
                return MSI_ERRORS.ERROR_MORE_DATA;
            }
            buffer.Length = 0;
            buffer.Append(value);
            return MSI_ERRORS.ERROR_SUCCESS;
        }

        public static MSI_ERRORS MsiGetProperty(IntPtr hInstall, string name, StringBuilder value, ref uint length)
        {
            Session s = GetSession(hInstall);
            if (s == null)
            {
                return MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            string v;
            s.Props.TryGetValue(name, out v);
            return CopyOut(v ?? "", value, ref length);
        }

        public static uint MsiDatabaseOpenView(IntPtr hDatabase, string query, ref IntPtr hView)
        {
            Session s = GetSession(hDatabase);
            if (s == null)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            // The only table kept is the property table.
            if (query.IndexOf("_Property", StringComparison.OrdinalIgnoreCase) < 0)
            {
                return (uint)MSI_ERRORS.ERROR_OPEN_FAILED;
            }
            View view = new View();
            view.Session = s;
            hView = NewHandle(view);
            return 0;
        }

        /// <summary>
        /// The parameter record is ignored here, unlike Windows Installer, which binds it to the
        /// query's markers.
        /// </summary>
        public static uint MsiViewExecute(IntPtr hView, IntPtr hRecord)
        {
            View view = Get<View>(hView);
            if (view == null)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            view.Rows = new List<string>(view.Session.Props.Keys);
            view.Next = 0;
            return 0;
        }

        public static uint MsiViewFetch(IntPtr hView, ref IntPtr hRecord)
        {
            View view = Get<View>(hView);
            if (view == null || view.Rows == null || view.Next >= view.Rows.Count)
            {
                hRecord = IntPtr.Zero;
                return (uint)MSI_ERRORS.ERROR_NO_MORE_ITEMS;
            }
            hRecord = NewHandle(new string[] { view.Rows[view.Next++] });
            return 0;
        }

        public static uint MsiViewClose(IntPtr hView)
        {
            View view = Get<View>(hView);
            if (view == null)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            view.Rows = null;
            return 0;
        }

        /// <summary>
        /// Windows Installer reads the buffer size from the length argument and answers
        /// ERROR_MORE_DATA when it is too small; this stub always copies the whole string.
        /// </summary>
        public static uint MsiRecordGetString(IntPtr hRecord, uint field, StringBuilder value, out uint length)
        {
            string[] record = Get<string[]>(hRecord);
            length = 0;
            if (record == null || field < 1 || field > record.Length)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            length = (uint)record[field - 1].Length;
            value.Length = 0;
            value.Append(record[field - 1]);
            return 0;
        }

        /// <summary>
        /// Windows Installer reads a transform as a binary transform file and honours
        /// errorConditions; this stub ignores errorConditions and reads the file as text.
        /// </summary>
        public static uint MsiDatabaseApplyTransform(IntPtr hDatabase, string transformFile, int errorConditions)
        {
            // A transform is a file of NAME=VALUE lines that override the package's properties.
            Session s = GetSession(hDatabase);
            if (s == null)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            if (!File.Exists(transformFile))
            {
                return (uint)MSI_ERRORS.ERROR_OPEN_FAILED;
            }
            foreach (KeyValuePair<string, string> p in ParseCommandLine(string.Join(" ", File.ReadAllLines(transformFile))))
            {
                s.Props[p.Key] = p.Value;
            }
            return 0;
        }

        /// <summary>
        /// Windows Installer runs any standard or custom action; this stub acts only on
        /// CostInitialize, which does nothing, and ResolveSource, and answers
        /// ERROR_FUNCTION_NOT_CALLED for every other name.
        /// </summary>
        public static uint MsiDoAction(IntPtr hInstall, string action)
        {
            Session s = GetSession(hInstall);
            if (s == null)
            {
                return (uint)MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            Log("Doing action: " + action);
            if (action == "CostInitialize")
            {
                return 0;
            }
            if (action == "ResolveSource")
            {
                // The source is where the product was installed from.
                Dictionary<string, string> product = FindProduct(s.Props["ProductCode"]);
                string source = product == null ? Path.GetDirectoryName(s.Package) : product["InstallSource"];
                if (!Directory.Exists(source))
                {
                    return 1612; // ERROR_INSTALL_SOURCE_ABSENT
                }
                s.Props["SourceDir"] = Folder(source);
                return 0;
            }
            return (uint)MSI_ERRORS.ERROR_FUNCTION_NOT_CALLED;
        }

        /// <summary>
        /// The mode is ignored and no action of the table runs, unlike Windows Installer, which
        /// runs each action of the named sequence table.
        /// </summary>
        public static MSI_ERRORS MsiSequence(IntPtr hInstall, string table, int mode)
        {
            // The UI sequences resolve the source and the folders the later install uses.
            Session s = GetSession(hInstall);
            if (s == null)
            {
                return MSI_ERRORS.ERROR_INVALID_HANDLE;
            }
            Log("Running sequence: " + table);
            if (!s.Props.ContainsKey("SourceDir"))
            {
                s.Props["SourceDir"] = Folder(Path.GetDirectoryName(s.Package));
            }
            if (!s.Props.ContainsKey("TARGETDIR"))
            {
                s.Props["TARGETDIR"] = ProgramFilesFolder;
            }
            if (!s.Props.ContainsKey("INSTALLDIR"))
            {
                s.Props["INSTALLDIR"] = s.Props["TARGETDIR"];
            }
            return MSI_ERRORS.ERROR_SUCCESS;
        }

        #endregion

        #region Product state and information

        /// <summary>
        /// Windows Installer can also report advertised, absent or bad-argument states; this stub
        /// gives only INSTALLSTATE_DEFAULT for a product in its state file and INSTALLSTATE_UNKNOWN
        /// otherwise.
        /// </summary>
        public static INSTALLSTATE MsiQueryProductState(string productCode)
        {
            return FindProduct(productCode) == null ? INSTALLSTATE.INSTALLSTATE_UNKNOWN : INSTALLSTATE.INSTALLSTATE_DEFAULT;
        }

        public static MSI_ERRORS MsiGetProductInfo(string productCode, string property, StringBuilder value, ref uint length)
        {
            Dictionary<string, string> product = FindProduct(productCode);
            if (product == null)
            {
                return MSI_ERRORS.ERROR_UNKNOWN_PRODUCT;
            }
            string v;
            if (!product.TryGetValue(property, out v))
            {
                return MSI_ERRORS.ERROR_UNKNOWN_PROPERTY;
            }
            return CopyOut(v, value, ref length);
        }

        public static MSI_ERRORS MsiEnumRelatedProducts(string upgradeCode, int reserved, int index, StringBuilder productCode)
        {
            int found = 0;
            foreach (KeyValuePair<string, Dictionary<string, string>> product in ReadState())
            {
                string code;
                if (product.Value.TryGetValue("UpgradeCode", out code) && string.Compare(code, upgradeCode, true) == 0 && found++ == index)
                {
                    productCode.Length = 0;
                    productCode.Append(product.Key);
                    return MSI_ERRORS.ERROR_SUCCESS;
                }
            }
            return MSI_ERRORS.ERROR_NO_MORE_ITEMS;
        }

        #endregion

        #region Install

        /// <summary>
        /// The window handle is neither read nor changed, and the level is kept only to be returned
        /// by the next call; unlike Windows Installer, no internal UI is ever shown.
        /// </summary>
        public static INSTALLUILEVEL MsiSetInternalUI(INSTALLUILEVEL level, ref IntPtr hWnd)
        {
            INSTALLUILEVEL old = _uiLevel;
            _uiLevel = level;
            return old;
        }

        public static MsiInstallUIHandler MsiSetExternalUI(MsiInstallUIHandler handler, uint messageFilter, IntPtr context)
        {
            MsiInstallUIHandler old = _handler;
            _handler = handler;
            _filter = messageFilter;
            _context = context;
            return old;
        }

        /// <summary>
        /// Windows Installer logs only the message kinds set in logMode and honours logAttributes;
        /// this stub ignores logAttributes and, for any non-zero mode, logs every line it writes.
        /// </summary>
        public static uint MsiEnableLog(uint logMode, string logFile, uint logAttributes)
        {
            _logMode = logMode;
            _logFile = logMode == 0 ? null : logFile;
            Log("=== Verbose logging started: " + DateTime.Now.ToString("dd/MM/yyyy  HH:mm:ss") + " ===");
            return 0;
        }

        private static void Log(string line)
        {
            if (_logFile != null)
            {
                File.AppendAllText(_logFile, "MSI (c) [" + DateTime.Now.ToString("HH:mm:ss:fff") + "]: " + line + Environment.NewLine);
            }
        }

        private static void LogError(int code, string text)
        {
            if (_logFile != null)
            {
                File.AppendAllText(_logFile, "Error " + code + ". " + text + Environment.NewLine);
            }
        }

        // Sends one message to the external UI handler when its filter takes it; false on cancel.
        private static bool Send(INSTALLMESSAGE type, string message)
        {
            MsiInstallUIHandler handler = _handler;
            if (handler == null || (_filter & (1u << (int)((uint)type >> 24))) == 0)
            {
                return true;
            }
            return handler(_context, (uint)type, message) != 2;
        }

        /// <summary>
        /// Only ACTION=ADMIN, REMOVE=ALL, TARGETDIR and TRANSFORMS are read from the command line,
        /// and TRANSFORMS is only recorded, never applied; Windows Installer honours every public
        /// property given there.
        /// </summary>
        public static uint MsiInstallProduct(string packagePath, string commandLine)
        {
            Session package = ReadPackage(packagePath);
            if (package == null)
            {
                LogError((int)MSI_ERRORS.ERROR_INSTALL_PACKAGE_OPEN_FAILED, "This installation package could not be opened: " + packagePath);
                return (uint)MSI_ERRORS.ERROR_INSTALL_PACKAGE_OPEN_FAILED;
            }
            return Run(package, ParseCommandLine(commandLine), packagePath);
        }

        /// <summary>
        /// installLevel and installState are ignored; Windows Installer removes the product when
        /// installState is INSTALLSTATE_ABSENT, while this stub removes it only for REMOVE=ALL on
        /// the command line.
        /// </summary>
        public static uint MsiConfigureProductEx(string productCode, int installLevel, INSTALLSTATE installState, string commandLine)
        {
            Dictionary<string, string> product = FindProduct(productCode);
            if (product == null)
            {
                return (uint)MSI_ERRORS.ERROR_UNKNOWN_PRODUCT;
            }
            return Run(ReadPackage(product["LocalPackage"]), ParseCommandLine(commandLine), product["InstallSource"]);
        }

        private static uint Run(Session package, Dictionary<string, string> props, string source)
        {
            lock (_lock)
            {
                string code = package.Props["ProductCode"];
                string name;
                package.Props.TryGetValue("ProductName", out name);
                Dictionary<string, Dictionary<string, string>> state = ReadState();
                Dictionary<string, string> installed;
                state.TryGetValue(code, out installed);
                string action;
                props.TryGetValue("ACTION", out action);
                string remove;
                props.TryGetValue("REMOVE", out remove);
                string sourceFolder = Directory.Exists(source) ? source : Path.GetDirectoryName(Path.GetFullPath(source));
                Log("Product: " + name + " -- " + (action ?? "INSTALL") + " " + code);

                if (string.Compare(action, "ADMIN", true) == 0)
                {
                    // The admin image: the package and its files under TARGETDIR.
                    string image = Folder(props.ContainsKey("TARGETDIR") ? props["TARGETDIR"] : ProgramFilesFolder);
                    List<string> files = new List<string>(package.Files);
                    files.Add(Path.GetFileName(package.Package));
                    return Copy(files, Path.GetDirectoryName(package.Package), image, name);
                }
                if (string.Compare(remove, "ALL", true) == 0)
                {
                    if (installed == null)
                    {
                        LogError((int)MSI_ERRORS.ERROR_UNKNOWN_PRODUCT, "This action is only valid for products that are currently installed.");
                        return (uint)MSI_ERRORS.ERROR_UNKNOWN_PRODUCT;
                    }
                    return Remove(state, code, name);
                }

                // Products under the same upgrade code with a lower version are replaced.
                string upgradeCode, version;
                package.Props.TryGetValue("UpgradeCode", out upgradeCode);
                package.Props.TryGetValue("ProductVersion", out version);
                // Windows Installer removes older related products only as the package's Upgrade
                // table says; this stub removes each registered product with the same upgrade code
                // and a lower version, with no table.
                foreach (string other in new List<string>(state.Keys))
                {
                    string otherUpgrade;
                    if (string.Compare(other, code, true) != 0 && upgradeCode != null
                        && state[other].TryGetValue("UpgradeCode", out otherUpgrade) && string.Compare(otherUpgrade, upgradeCode, true) == 0
                        && new Version(state[other]["VersionString"]) < new Version(version))
                    {
                        Log("Removing the older version " + state[other]["VersionString"] + " of " + other + ".");
                        uint r = Remove(state, other, name);
                        if (r != 0)
                        {
                            return r;
                        }
                        state = ReadState();
                    }
                }

                string target = installed != null ? installed["InstallLocation"]
                    : props.ContainsKey("TARGETDIR") ? props["TARGETDIR"]
                    : package.Props.ContainsKey("TARGETDIR") ? package.Props["TARGETDIR"] : ProgramFilesFolder;
                target = Folder(target);
                uint ret = Copy(package.Files, Path.GetDirectoryName(package.Package), target, name);
                if (ret != 0)
                {
                    return ret;
                }

                // Register the product with a cached copy of its package.
                string cache = Path.Combine(Path.Combine(StateFolder, "Installer"), code + ".msi");
                Directory.CreateDirectory(Path.GetDirectoryName(cache));
                if (string.Compare(Path.GetFullPath(package.Package), Path.GetFullPath(cache)) != 0)
                {
                    File.Copy(package.Package, cache, true);
                }
                Dictionary<string, string> entry = new Dictionary<string, string>();
                entry["ProductName"] = name;
                entry["VersionString"] = version;
                entry["UpgradeCode"] = upgradeCode ?? "";
                entry["InstallLocation"] = target;
                entry["InstallSource"] = installed != null ? installed["InstallSource"] : sourceFolder;
                entry["LocalPackage"] = cache;
                entry["Transforms"] = props.ContainsKey("TRANSFORMS") ? props["TRANSFORMS"] : "";
                entry["Files"] = string.Join("|", package.Files.ToArray());
                state[code] = entry;
                WriteState(state);
                Log("Product: " + name + " -- " + (installed != null ? "Configuration" : "Installation") + " completed successfully.");
                return 0;
            }
        }

        private static uint Remove(Dictionary<string, Dictionary<string, string>> state, string code, string name)
        {
            string folder = state[code]["InstallLocation"];
            string[] files = state[code]["Files"].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (!Send(INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART, "Action " + DateTime.Now.ToString("HH:mm:ss") + ": RemoveFiles. Removing files")
                || !Send(INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS, "1: 0 2: " + (files.Length * 1000 + 1000) + " 3: 0 4: 1 ")
                || !Send(INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS, "1: 1 2: 1000 3: 1 4: 0 "))
            {
                return 1602;
            }
            foreach (string file in files)
            {
                string path = Path.Combine(folder, file);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                // The handler's answer here is ignored, so a cancel during removal goes unheeded,
                // unlike Windows Installer, which rolls the removal back.
                Send(INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA, "File: " + file + ", Directory: " + folder);
            }
            File.Delete(state[code]["LocalPackage"]);
            state.Remove(code);
            WriteState(state);
            Log("Product: " + name + " -- Removal completed successfully.");
            return 0;
        }

        // Copies the files with progress messages; on cancel or failure the copied files are removed.
        private static uint Copy(List<string> files, string from, string to, string name)
        {
            List<string> done = new List<string>();
            uint ret = 0;
            try
            {
                Directory.CreateDirectory(to);
                bool go = Send(INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART, "Action " + DateTime.Now.ToString("HH:mm:ss") + ": InstallFiles. Copying new files")
                    && Send(INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS, "1: 0 2: " + (files.Count * 1000 + 1000) + " 3: 0 4: 1 ")
                    && Send(INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS, "1: 1 2: 1000 3: 1 4: 0 ");
                foreach (string file in files)
                {
                    if (!go)
                    {
                        break;
                    }
                    string path = Path.Combine(to, file);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.Copy(Path.Combine(from, file), path, true);
                    done.Add(path);
                    Log("Copying file " + file + " to " + to);
                    go = Send(INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA, "File: " + file + ", Directory: " + to + ", Size: " + new FileInfo(path).Length);
                }
                if (go)
                {
                    go = Send(INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS, "1: 2 2: 1000 3: 0 4: 0 ");
                }
                if (!go)
                {
                    ret = 1602;
                    Log("Product: " + name + " -- Installation operation cancelled by the user.");
                }
            }
            catch (Exception e)
            {
                ret = (uint)RETURNVALUES.ERROR_INSTALL_FAILURE;
                LogError((int)RETURNVALUES.ERROR_INSTALL_FAILURE, e.Message);
                Send(INSTALLMESSAGE.INSTALLMESSAGE_ERROR, e.Message);
            }
            if (ret != 0)
            {
                foreach (string path in done)
                {
                    // Every copied file is deleted, including any that replaced an existing file,
                    // whereas Windows Installer's rollback puts the earlier file back.
                    File.Delete(path);
                }
            }
            return ret;
        }

        #endregion

        public static int FormatMessage(FORMAT_MESSAGE flags, ref IntPtr source, int messageId, int languageId, ref string buffer, int size, IntPtr arguments)
        {
            // The message table of the codes this stand-in returns.
            switch (messageId)
            {
                // kernel32's FormatMessage looks the code up in the system message table and sets
                // the last error when it is unknown; this stub knows only these codes, gives an
                // empty string and 0 otherwise, and ignores flags, source, language, size and
                // arguments.
                case 0: buffer = "The operation completed successfully."; break;
                case 2: buffer = "The system cannot find the file specified."; break;
                case 1602: buffer = "User cancelled installation."; break;
                case (int)RETURNVALUES.ERROR_INSTALL_FAILURE: buffer = "Fatal error during installation."; break;
                case (int)MSI_ERRORS.ERROR_UNKNOWN_PRODUCT: buffer = "This action is only valid for products that are currently installed."; break;
                case 1612: buffer = "The installation source for this product is not available."; break;
                case (int)MSI_ERRORS.ERROR_INSTALL_PACKAGE_OPEN_FAILED: buffer = "This installation package could not be opened."; break;
                case (int)ERROR.ERROR_SUCCESS_REBOOT_INITIATED: buffer = "The requested operation completed successfully. The system will be restarted so the changes can take effect."; break;
                case (int)ERROR.ERROR_SUCCESS_REBOOT_REQUIRED: buffer = "The requested operation is successful. Changes will not be effective until the system is rebooted."; break;
                default: buffer = ""; break;
            }
            return buffer.Length;
        }

        [DllImport("user32")]
        public static extern void mouse_event(int flags, int dx, int dy, int data, int extraInfo);
    }
}
