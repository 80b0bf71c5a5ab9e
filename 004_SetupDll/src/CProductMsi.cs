/*
 * Models one entry of an install chain, either a Windows Installer package or an executable, whose
 * settings arrive through properties and whose path and command line are derived from a shared
 * IProperties store. InitializeProduct builds _fileFullPath from SourcePath, or from the installed
 * product's resolved source, and then completes the command line with bracketed [NAME]
 * placeholders. The Run methods substitute those placeholders through ResolveCmdLine just before
 * calling MsiInstallProduct or MsiConfigureProductEx, or before starting a process. Schedule and
 * EvaluateCondition decide whether the entry runs. After a successful run, the pdm entries the
 * manager selects for this product code run in order, and the first one that fails is rolled back.
 * Several steps write back into the shared properties (REBOOT, ALLUSERS, TARGETDIR,
 * Str_ProgressText, Setup_NoModalDialogs), so the order of calls matters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SetupDll
{
	/// <summary>
	/// This is the generic product suite of properties. This container represents an item that
	/// resembles an existing msi file or an exe (does not resemble a Windows Installer Package.)
	/// </summary>
	public class CProductMsi : SetupDll.IProductMsi
	{
		#region IProductMsi Members

        /// <summary>
        /// Entries added through AddPdm, kept unique by reference; PdmList hands out a new array
        /// built from this list on each call.
        /// </summary>
        private List<IProductMsiPdm> _pdmList;
        private string[] _supportFileList;

        private string   _productType ;
        private string   _productCode ;
        private string   _displayName ;
        private string   _managed     ;
        private string   _file        ;
        /// <summary>
        /// Stays empty until InitializeFile runs; the install, executable and Open paths all read
        /// it.
        /// </summary>
        private string   _fileFullPath; // path.  "SourcePath" + "file"
        /// <summary>
        /// Holds [NAME] placeholders until a Run method overwrites it with the resolved text, so
        /// running InitializeCmdLine again afterwards works on the resolved form.
        /// </summary>
        private string   _cmdLine     ;
        private string   _tics        ; // total ics //pdm
        private string   _comment     ;
        private string   _condition   ;
        /// <summary>
        /// Last return code as decimal text, written only by SetResult; GetResult parses it with
        /// Convert.ToInt32, which throws FormatException on the empty string the public constructor
        /// starts with.
        /// </summary>
        private string   _result      ;
        private string   _resulttext  ; // more details about the error//pdm
        private string   _adminsupport;
        private string   _progresstext;
        private string   _rootfolder  ;
        /// <summary>
        /// "1" means run and "0" means skip; an empty value means undecided, which lets Schedule
        /// fall through to EvaluateCondition. RunDbmsInstallChain reads this on every pdm.
        /// </summary>
        private string   _scheduled   ;
        private bool     _ifOnCD      ; //pdm
		private string	 _downloadURL;
		private Int64	 _downloadSizeInBytes = 0;
		private bool	 _forceDownload = false;

        /// <summary>
        /// Shared property store that nearly every method here reads or writes.
        /// </summary>
        private IProperties _iProperties;
        private IProductMsiManager _iProdMsiMgr;
        /// <summary>
        /// Set by SetProgressText from the langXXXX property and used only for the resource lookup.
        /// </summary>
        CultureInfo ci = null;

		public string[] SupportFileList
		{
			get 
			{
				return _supportFileList;
			}
			set 
			{
				this._supportFileList = value;
			}
		}
		public string ProductType
		{
			get 
			{
				return _productType;
			}
			set 
			{
				this._productType = value;
			}
		}
		public string ProductCode 
		{
			get 
			{
				return _productCode;
			}
			set 
			{
				this._productCode = value;
			}
		}
		public string DisplayName
		{
			get 
			{
				return _displayName;
			}
			set 
			{
				this._displayName = value;
			}
		}
		public string Managed
		{
			get 
			{
				return _managed;
			}
			set 
			{
				this._managed = value;
			}
		}
		/// <summary>
		/// Besides storing the name, the setter fills an empty DisplayName with what
		/// CPath.LopOffLastItem returns through its ref argument. A DisplayName set beforehand is
		/// therefore kept, while one set afterwards replaces the derived value.
		/// </summary>
		public string FileName
		{
			get 
			{
				return _file;
			}
			set 
			{
				this._file = value;

                // root folder is set, get the folder and assign it to displayname
                if (string.IsNullOrEmpty(this.DisplayName))
                {
                    string fileName = "";
                    CPath.LopOffLastItem(_file, ref fileName);
                    this.DisplayName = fileName;
                }
			}
		}
		public string CmdLine
		{
			get 
			{
				return _cmdLine;
			}
			set 
			{
				this._cmdLine = value;
			}
		}
		public string Tics
		{
			get 
			{
				return _tics;
			}
			set 
			{
				this._tics = value;
			}
		}
		public string Comment
		{
			get 
			{
				return _comment;
			}
			set 
			{
				this._comment = value;
			}
		}
		public string Condition
		{
			get 
			{
				return _condition;
			}
			set 
			{
				this._condition = value;
			}
		}
		public string Result
		{
			get 
			{
				return _result;
			}
			set 
			{
				this._result = value;
			}
		}
		public string ResultText
		{
			get 
			{
				return _resulttext;
			}
			set 
			{
				this._resulttext = value;
			}
		}
		public string AdminSupport
		{
			get 
			{
				return _adminsupport;
			}
			set 
			{
				this._adminsupport = value;
			}
		}
		public string ProgressText
		{
			get 
			{
				return _progresstext;
			}
			set 
			{
				this._progresstext = value;
			}
		}
		public string RootFolder
		{
			get 
			{
				return _rootfolder;
			}
			set 
			{
				this._rootfolder = value;
			}
		}
		public string Scheduled
		{
			get 
			{
				return _scheduled;
			}
			set 
			{
				this._scheduled = value;
			}
		}
		public bool IfOnCD
		{
			get 
			{
				return _ifOnCD;
			}
			set 
			{
				this._ifOnCD = value;
			}
		}
		public string ConditionalProperty
		{
			get 
			{
				return _condition;
			}
			set 
			{
				this._condition = value;
			}
		}
		public string DownloadURL
		{
			get 
			{
				return _downloadURL;
			}
			set 
			{
				this._downloadURL = value;
			}
		}
		public Int64 DownloadSizeInBytes
		{
			get 
			{
				return _downloadSizeInBytes;
			}
			set 
			{
				this._downloadSizeInBytes = value;
			}
		}
		public bool ForceDownload
		{
			get 
			{
				return _forceDownload;
			}
			set 
			{
				this._forceDownload = value;
			}
		}
		/// <summary>
		/// Each call returns a new array, so callers cannot add to or remove from the internal list
		/// through it.
		/// </summary>
		public IProductMsiPdm[] PdmList
		{
			get 
			{
				return _pdmList.ToArray();
			}
		}
		#endregion

        /// <summary>
        /// Constructor for derived pdm entries: it sets only the manager and an empty pdm list, so
        /// every string field starts as null rather than "".
        /// </summary>
        protected CProductMsi(IProductMsiManager iProductMsiMgr)
        {
            _iProdMsiMgr = iProductMsiMgr;
            _pdmList = new List<IProductMsiPdm>();
        }
        /// <summary>
        /// Every string field starts as "" so the later Compare, IndexOf, StartsWith and
        /// IsNullOrEmpty checks see an empty string instead of null.
        /// </summary>
        public CProductMsi(IProperties iProperties, IProductMsiManager iProductMsiMgr)
        {
            _productType = "";
            _productCode = "";
            _displayName = "";
            _file = "";
            _fileFullPath = "";
            _cmdLine = "";
            _tics = "";
            _comment = "";
            _condition = "";
            _managed = "";
            _result = "";
            _resulttext = "";
            _adminsupport = "";
            _progresstext = "";
            _rootfolder = "";
            _scheduled = "";
            _supportFileList = new string[0];
            this.IfOnCD = false;    // initialize

            this._iProperties = iProperties;
            this._iProdMsiMgr = iProductMsiMgr;
            _pdmList = new List<IProductMsiPdm>();
        }
        /// <summary>
        /// Queries Windows Installer for the state of _productCode. INSTALLSTATE_DEFAULT and
        /// INSTALLSTATE_ABSENT both count as installed; every other state, including unknown,
        /// counts as not installed.
        /// </summary>
        public bool IsInstalled()
        {
            bool bIsInstalled = false;

            InstallerWrapper.INSTALLSTATE state = InstallerWrapper.MsiInterop.MsiQueryProductState(this._productCode);

            if (InstallerWrapper.INSTALLSTATE.INSTALLSTATE_DEFAULT == state
                || InstallerWrapper.INSTALLSTATE.INSTALLSTATE_ABSENT == state)
            {
                bIsInstalled = true;
            }


            return bIsInstalled;
        }
        /// <summary>
        /// Managed only when the field is exactly "1"; null, "" or any other text counts as
        /// unmanaged.
        /// </summary>
        public bool IsManaged()
        {
            bool bIsManaged = false;

            if (string.Compare(this._managed, "1") == 0)
            {
                bIsManaged = true;
            }
            return bIsManaged;
        }
        /// <summary>
        /// Does nothing without a product code, except for executables. Managed entries may take
        /// their source from the installed product, while others use SourcePath alone; the file is
        /// set up first and the command line second.
        /// </summary>
        public void InitializeProduct()
        {
            // Initialize all properties and check to see if file exists.
            if (!string.IsNullOrEmpty(this._productCode) || this.IsExe())
            {
                if (this.IsManaged())
                {
                    this.InitializeFile(true);
                }
                else
                {
                    this.InitializeFile(false);
                }
                this.InitializeCmdLine();
            }
        }
        /// <summary>
        /// The full path is SourcePath joined to _file by plain concatenation, so SourcePath must
        /// already end in a separator, e.g. "D:\\setup\\" + "pkg.msi". A null SourcePath leaves the
        /// previous value in place.
        /// </summary>
        public void InitializeFile(bool bUseMsiResolve)
        {
            string sourcePath = this._iProperties.GetProperty("SourcePath");

            if (sourcePath != null)
            {
                this._fileFullPath = sourcePath + this._file;
                this._rootfolder = sourcePath;
            }

            if (bUseMsiResolve && !this._iProperties.IsAdminInstall() && this.IsInstalled())
            {
                // ResolveSource returns "" rather than null when it cannot open or resolve the
                // product. In that case the path becomes the bare file name and _rootfolder
                // becomes empty.
                sourcePath = this.ResolveSource(false);
                
                if (sourcePath != null)
                {
                    this._fileFullPath = sourcePath + this._file;
                    this._rootfolder = sourcePath;
                }
            }
        }
        /// <summary>
        /// Adds any missing standard settings as placeholders that ResolveCmdLine fills in later.
        /// Presence is tested by substring, so a setting already written by hand is kept as it is,
        /// and "NAME=" appearing anywhere, even inside another value, counts as present.
        /// Executables and the SETUP_ALL_PUBLIC keyword are left untouched.
        /// </summary>
        public void InitializeCmdLine()
        {
            if (IsExe())
            {
                return;
            }

            string strCmdLine = this._cmdLine;

            // SETUP_ALL_PUBLIC makes ResolveCmdLine pass every uppercase property instead, so
            // nothing is appended.
            if ("SETUP_ALL_PUBLIC" == strCmdLine)
            {
                return;
            }

            // Traced for an empty command line on a first, non-admin, unmanaged install with no
            // transformFile, the result is: CDPATH="[CDPATH]" REBOOT=[REBOOT] ACTION=[ACTION]
            // ALLUSERS=[ALLUSERS] SETUP_CONTEXT=[SETUP_CONTEXT] SETUP_UILEVEL=[SETUP_UILEVEL]
            // TRANSFORMS="[Setup_Lang_Transform]".
            if (string.IsNullOrEmpty(strCmdLine))
            {
                strCmdLine = "CDPATH=\"[CDPATH]\"";
            }

            // CDPATH=[CDPATH] --- //preserve cd emulation for custom behaviors
            if ( strCmdLine.IndexOf("CDPATH=")  == -1 )
            {
                strCmdLine += " CDPATH=\"[CDPATH]\"";
            }

            // REBOOT=[REBOOT]
            if (strCmdLine.IndexOf("REBOOT=") == -1)    // if is not found
            {
                strCmdLine += " REBOOT=[REBOOT]";
                // REBOOT gets a default only when this code added the placeholder, so [REBOOT]
                // does not fall back to "0" in ResolveCmdLine.
                if (string.IsNullOrEmpty(this._iProperties.GetProperty("REBOOT")))
                {
                    this._iProperties.SetProperty("REBOOT", "ReallySuppress");
                }
            }

            // ACTION=[ACTION]
            if (strCmdLine.IndexOf("ACTION=") == -1)    // if is not found
            {
                strCmdLine += " ACTION=[ACTION]";
            }

            // Three cases. Admin installs always get TARGETDIR and DISABLEROLLBACK=1. First
            // installs get ALLUSERS (defaulted to "1") and, for managed entries only, TARGETDIR.
            // Installed products get neither.
            if (this._iProperties.IsAdminInstall())
            {
                //TARGETDIR=[TARGETDIR]
                if (strCmdLine.IndexOf("TARGETDIR=") == -1)    // if is not found
                {
                    strCmdLine += " TARGETDIR=\"[TARGETDIR]\"";
                }

                // DISABLEROLLBACK=1
                if (strCmdLine.IndexOf("DISABLEROLLBACK=") == -1)    // if is not found
                {
                    strCmdLine += " DISABLEROLLBACK=1";
                }
            }
            else if (!IsInstalled())
            {
                //TARGETDIR=[TARGETDIR]
                if (strCmdLine.IndexOf("TARGETDIR=") == -1 && IsManaged())    // if is not found
                {
                    strCmdLine += " TARGETDIR=\"[TARGETDIR]\"";
                }
                // ALLUSERS=[ALLUSERS]
                if (strCmdLine.IndexOf("ALLUSERS=") == -1)    // if is not found
                {
                    strCmdLine += " ALLUSERS=[ALLUSERS]";
                    if (string.IsNullOrEmpty(this._iProperties.GetProperty("ALLUSERS")))
                    {
                        this._iProperties.SetProperty("ALLUSERS", "1");
                    }
                }
            }
            else // installed
            {
                if (this.IsManaged())
                {
                    // Records in the shared store that the managed product is already present.
                    this._iProperties.SetProperty("MANAGEDINSTALLED", "1");
                    
                    strCmdLine = strCmdLine.Replace("TARGETDIR=", "MANAGEDINSTALLED=");
                }
            }

            // SETUP_CONTEXT=[SETUP_CONTEXT]
            if (strCmdLine.IndexOf("SETUP_CONTEXT=") == -1)    // if is not found
            {
                strCmdLine += " SETUP_CONTEXT=[SETUP_CONTEXT]";
            }

            // SETUP_UILEVEL=[SETUP_UILEVEL]
            if (strCmdLine.IndexOf("SETUP_UILEVEL=") == -1)    // if is not found
            {
                strCmdLine += " SETUP_UILEVEL=[SETUP_UILEVEL]";
            }

            // REBOOT=ReallySuppress
            if ("1" == this._iProperties.GetProperty("REBOOT"))
            {
                strCmdLine += " REBOOT=ReallySuppress";
            }

            // TRANSFORMS="[Setup_Lang_Transform]"
            if (strCmdLine.IndexOf("TRANSFORMS=") == -1)    // if is not found
            {
                if (!string.IsNullOrEmpty(this._iProperties.GetProperty("transformFile")))
                {
                    string fileName;
                    fileName = this._iProperties.GetProperty("transformFile");
                    strCmdLine = strCmdLine + " TRANSFORMS=" + "\"" + fileName + "\"";
                }
                else
                {
                    strCmdLine += " TRANSFORMS=" + "\"[Setup_Lang_Transform]\"";
                }
            }

            if (string.Compare(this._iProperties.GetProperty("REFRESHINGSAMEVERSION"), "1") == 0
                || string.Compare(this._iProperties.GetProperty("UPGRADINGPREVIOUSVERSION"), "1") == 0)
            {
                strCmdLine += " /qb-";
            }


            // The stored text still contains placeholders; they are resolved separately on each
            // run.
            this._cmdLine = strCmdLine; //store it
        }
        /// <summary>
        /// Opens the installed product by its code, runs the CostInitialize and then the
        /// ResolveSource action on it, and returns its SourceDir property, or "" if opening or
        /// resolving fails. With bShowUI the internal UI is set to full for the call and restored
        /// afterwards. Without it, Setup_NoModalDialogs is forced to "1" for the call and set back
        /// to "0" only when this call was the one that changed it.
        /// </summary>
        public string ResolveSource(bool bShowUI)
        {
            InstallerWrapper.INSTALLUILEVEL oldUILevel =
                InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_NOCHANGE;

            bool bSaveModal = false;
            IntPtr IntP_Modal = new IntPtr(0);
            IntPtr MsiHandle = new IntPtr(0);
            // Overwritten by MsiOpenProduct before any check reads it.
            uint retVal = 1612;
            string sourceDirectory = "";
            if (bShowUI == true)
            {
                oldUILevel = InstallerWrapper.MsiInterop.MsiSetInternalUI(InstallerWrapper.INSTALLUILEVEL.INSTALLUILEVEL_FULL, ref IntP_Modal);
                bShowUI = true;
            }
            else if (string.Compare("1", this._iProperties.GetProperty("Setup_NoModalDialogs")) != 0)
            {
                bSaveModal = true;
                this._iProperties.SetProperty("Setup_NoModalDialogs", "1");
            }
            

            // On input this is the buffer size in characters; the call replaces it with the length
            // of the recorded Transforms value, so zero means the product has no transforms
            // recorded.
            uint transformPropertyLength = 255;
            StringBuilder transformString = new StringBuilder((int)transformPropertyLength);
            InstallerWrapper.MsiInterop.MsiGetProductInfo(this._productCode, "Transforms", transformString, ref transformPropertyLength);

            retVal = (uint)InstallerWrapper.MsiInterop.MsiOpenProduct(this._productCode, ref MsiHandle);

            if (transformPropertyLength > 0)
            {
                if (bShowUI)
                {
                    IntPtr hMsiDatabase = InstallerWrapper.MsiInterop.MsiGetActiveDatabase(MsiHandle);
                    // The error flags are distinct bits, so adding them equals OR-ing them; they
                    // name the conditions the apply call should suppress. Transforms are applied
                    // only when UI is shown.
                    InstallerWrapper.MsiInterop.MsiDatabaseApplyTransform(hMsiDatabase, transformString.ToString(),
                        (int)(InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_VIEWTRANSFORM +
                        InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_ADDEXISTINGROW +
                        InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_DELMISSINGROW +
                        InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_ADDEXISTINGTABLE +
                        InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_DELMISSINGTABLE +
                        InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_UPDATEMISSINGROW +
                        InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_CHANGECODEPAGE));
                    InstallerWrapper.MsiInterop.MsiCloseHandle(hMsiDatabase);
                }
            }

            if (retVal == 0) //ERROR_SUCCESS = 0
            {
                // CostInitialize runs before ResolveSource, and its own return code is not kept.
                InstallerWrapper.MsiInterop.MsiDoAction(MsiHandle, "CostInitialize");

                retVal = InstallerWrapper.MsiInterop.MsiDoAction(MsiHandle, "ResolveSource");

                if (retVal == 0)
                {
                    uint sourceDirLength = 255;
                    StringBuilder sourceDirName = new StringBuilder((int)sourceDirLength);
                    // After a successful ResolveSource, SourceDir holds the source folder; the
                    // buffer is 255 characters.
                    InstallerWrapper.MsiInterop.MsiGetProperty(MsiHandle, "SourceDir", sourceDirName, ref sourceDirLength);
                    sourceDirectory = sourceDirName.ToString();
                }

                InstallerWrapper.MsiInterop.MsiCloseHandle(MsiHandle);
                // The temporary log named by MsiLogFile goes to SetupLog only when the product
                // could be opened.
                SetupLog.WriteTempMsiLogToLog(this._iProperties.GetProperty("MsiLogFile"));
            }
            // Undoes exactly the change made at entry: the saved UI level or the
            // Setup_NoModalDialogs flag.
            if (bShowUI == true)
            {
                InstallerWrapper.MsiInterop.MsiSetInternalUI(oldUILevel, ref IntP_Modal);
            }
            else if ( bSaveModal == true)
            {
                this._iProperties.SetProperty("Setup_NoModalDialogs", "0");
            }

            return sourceDirectory;
        }

        /// <summary>
        /// Managed entries always get "1", except in admin installs without admin support.
        /// Unmanaged admin installs keep an explicit value, default to "1", and are forced to "0"
        /// without admin support. Otherwise an installed product is skipped with a log line, an
        /// explicit value wins, and only an empty value is decided by EvaluateCondition.
        /// </summary>
        public void Schedule()
        {
            //Schedule and EvaluateCondition since EvaluateCondition
            //can be used alone by pdm's.

            if (this.IsManaged())
            {
                this._scheduled = "1";

                if (this._iProperties.IsAdminInstall() && !this.IsAdminSupport())
                {
                    this._scheduled = "0";
                }
                return;
            }

            //else unmanaged product
            if (this._iProperties.IsAdminInstall())
            {
                if (string.IsNullOrEmpty(this._scheduled))
                {
                    this._scheduled = "1";
                }

                if (!this.IsAdminSupport())
                {
                    this._scheduled = "0";
                }

                return;
            }

            if (IsInstalled())
            {
                SetupLog.WriteToLog(this.FileName + " is already installed...skipping installation.");
                this._scheduled = "0";
                return;
            }
            if (!string.IsNullOrEmpty(this._scheduled))
            {
                return;
            }

            this._scheduled = this.EvaluateCondition();
        }
		/// <summary>
		/// Evaluates _condition against the shared properties and returns "1" or "0". All leading
		/// '!' are stripped, but any number of them inverts the result only once. An empty
		/// condition or "1" is true. NAME=VALUE compares the property with VALUE, trimming both
		/// names and ignoring case. A bare NAME is true when that property is non-empty. Example:
		/// "!ACTION=ADMIN" with ACTION set to "admin" gives "0".
		/// </summary>
		public string EvaluateCondition()
		{
			string condition = this._condition;
			bool bIsReversed = false;


			if (condition.StartsWith("!"))
			{ 
				bIsReversed = true;
			}

			//strip any leading "!"
			condition = condition.TrimStart(new char[] { '!' });

			//if nothing here, then nothing to evaluate
			if (string.IsNullOrEmpty(condition) || string.Compare(condition, "1") == 0)
			{
				if (bIsReversed == false)
				{
					return "1";
				}
				else
				{
					return "0";
				}
			}

			string retValue = "0";

			//Can be just "ARPCOMMENTS"
			
			//Can be just ARPCOMMENTS="..."

			string lhs  = "";
			string rhs  = "";
			string lhsValue  = "";

			// Splits on every '=' and uses only the first two pieces, so in A=B=C the text after
			// the second '=' is ignored.
			string[] eval = condition.Split('=');
			if (eval.Length > 1)
			{
				//COBALT_VERSION="71179"
				lhs = eval[0];
				rhs = eval[1];
				rhs = rhs.Trim();
				lhs = lhs.Trim();
				lhsValue = this._iProperties.GetProperty(lhs);

				if (string.Compare(lhsValue, rhs, true) == 0)
				{
					retValue = "1";
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(this._iProperties.GetProperty(condition)))
				{
					retValue = "1";
				}
			}
			if (bIsReversed)
			{
				if (string.Compare(retValue, "1") == 0)
				{
					retValue = "0";
				}
				else
				{
					retValue = "1";
				}
			}
			return retValue;
		}
		/// <summary>
		/// Reconfigures an already installed product by its code, with no package path needed; .exe
		/// entries are run as processes instead. The resolved text is stored back in CmdLine. If
		/// the chain handler answers 1602 to the start notice, the method returns without touching
		/// the product. The result goes through SetResult, and no end notice is sent.
		/// </summary>
		public int RunMsiConfigureProductEx()
		{
			// The extension test is case-insensitive because the name is lowered first.
			if (string.Compare(System.IO.Path.GetExtension(this._file.ToLower()), ".exe") == 0)
			{
				return RunExecutable();
			}

			int		msiRet = 0;
			string	strLocalProductCode = this.ProductCode;
			string	strCmdLine = this.ResolveCmdLine().ToString();
			this.CmdLine = strCmdLine;

			//WRITE TO LOG LINE
			if (1602 == this._iProdMsiMgr.MsiMsgHandler.NotifyNextMsiInChainStarted("RunMsiConfigureProductEx" +
				"|" + strLocalProductCode + "|" + strCmdLine ))
				return 1602;

			// Progress text is set only after the handler has accepted the start.
			this.SetProgressText();

			//call msi
			msiRet = (int)InstallerWrapper.MsiInterop.MsiConfigureProductEx(strLocalProductCode, 0, 
				InstallerWrapper.INSTALLSTATE.INSTALLSTATE_DEFAULT, strCmdLine);

			SetupLog.WriteTempMsiLogToLog(this._iProperties.GetProperty("MsiLogFile"));

			this.SetResult((uint)msiRet);
			return msiRet;
		}
		public int RunMsiInstallProduct()
		{
			return RunMsiInstallProduct(false);
		}
		/// <summary>
		/// bRollbackNode skips the start notice so a rollback is not announced as the next item in
		/// the chain, but the end notice is still sent. The command line is resolved and stored
		/// back before the call, so later calls see the resolved text.
		/// </summary>
		public int RunMsiInstallProduct(bool bRollbackNode)
		{

			if (string.Compare(System.IO.Path.GetExtension(this._file.ToLower()), ".exe") == 0)
			{
				return RunExecutable();
			}

			int msiRet = 0;

			// WRITE TO LOG

			string strFileFullPath = this._fileFullPath;

			// Let's resolve all the properties in the command line now, so we know what we are doing.
			string strCmdLine = this.ResolveCmdLine().ToString();

			// Set the progress text
			this.SetProgressText();

			// Finally update our commandline with resolved properties
			this.CmdLine = strCmdLine;

			// WRITE TO LOG LINE
			if (!bRollbackNode && 1602 == this._iProdMsiMgr.MsiMsgHandler.NotifyNextMsiInChainStarted
				("MsiInstallProduct" +"|"+ strFileFullPath+"|"+strCmdLine ))
				return 1602;

			// Call msi
            msiRet = (int)InstallerWrapper.MsiInterop.MsiInstallProduct(strFileFullPath, strCmdLine);

			SetupLog.WriteTempMsiLogToLog(this._iProperties.GetProperty("MsiLogFile"));

			//Troubleshooting: Let's remove the property if we are getting ERROR_FILE_NOT_FOUND
			if (2 == msiRet)
			{
				string msg = CMSI.GetMsiErrorMessage(msiRet) + "\n" +  strFileFullPath;
				if (string.Compare("ALL", this._iProperties.GetProperty("REMOVE")) != 0)
				{
					SetupLog.WriteToLog( msg);
				}
				else
				{
					msiRet = 0;

				}
			}
			if (this._iProperties.IsAdminInstall())
			{
				strFileFullPath = System.IO.Path.GetFileName(strFileFullPath);
			}

			this.SetResult((uint)msiRet);

			// WRITE TO LOG
            this._iProdMsiMgr.MsiMsgHandler.NotifyCurrentMsiInChainEnded(msiRet.ToString());

			return msiRet;
		}
        /// <summary>
        /// Stores the code as unsigned decimal text together with its message from
        /// CMSI.GetMsiErrorMessage. A negative exit code cast to uint shows as its unsigned value;
        /// for example, -1 is stored as "4294967295".
        /// </summary>
        public void SetResult(uint uiResult)
        {
            // Set our string values.
            string strUiResult = System.Convert.ToString(uiResult);

            this._result = strUiResult;
            this._resulttext = CMSI.GetMsiErrorMessage((int)uiResult);
        }
        public int GetResult()
        {
            return System.Convert.ToInt32(this._result);
        }

        /// <summary>
        /// Produces the text handed to the installer or process. For SETUP_ALL_PUBLIC it emits
        /// NAME="value" for every property whose name is already all uppercase and whose value is
        /// non-empty, with inner quotes removed. Otherwise every [NAME] is replaced by its quoted,
        /// trimmed value, with an empty value becoming "0". Example: REBOOT=[REBOOT] with REBOOT
        /// set to ReallySuppress becomes REBOOT="ReallySuppress".
        /// </summary>
        public StringBuilder ResolveCmdLine()
        {
            string newValue;
            string propName;
            string propValue;
            string CmdLine = this._cmdLine;

            // 7196 is only the starting capacity; the builder grows as needed.
            StringBuilder finalCmdLine = new StringBuilder(7196);

            if ("SETUP_ALL_PUBLIC" == CmdLine)
            {
                //public props only
                string[] props = this._iProperties.GetAllProperties();
                foreach (string prop in props)
                {
                    string upper = prop;
                    propName = upper;
                    propName = propName.ToUpper();
                    // A name passes only if uppercasing leaves it unchanged: "ALLUSERS" passes,
                    // "Setup_Lang_Transform" does not.
                    if (propName.CompareTo(upper) == 0)
                    {
                        propValue = this._iProperties.GetProperty(prop);
                        if (!string.IsNullOrEmpty(propValue))
                        {  
                            propValue = propValue.Replace("\"", "");
                            if (string.IsNullOrEmpty(finalCmdLine.ToString()))
                            {
                                finalCmdLine.Append(propName + "=" + "\"" + propValue + "\"");
                            }
                            else
                            {
                                finalCmdLine.Append(" " + propName + "=" + "\"" + propValue + "\"");
                                
                            }
                        }
                    }
                }
            }
            else
            {
                int nStart = 0;
                int nEnd = 0;
                int nOffset = 1;
                bool bDone = false;

                // Each pass takes the first '[' and the first ']' and replaces every occurrence of
                // that placeholder at once; the loop ends when no '[' remains. Brackets must be
                // paired and in order, because a ']' before the first '[' gives a negative length
                // and Substring throws.
                while (!bDone)
                {
                    nStart = CmdLine.IndexOf("[") + 1;
                    nEnd = CmdLine.IndexOf("]");
                    if (nStart == 0)
                    {
                        bDone = true;
                        break;
                    }
                    nOffset = nEnd - nStart;
                    propName = CmdLine.Substring(nStart, nOffset);
                    newValue = "[" + propName + "]";
                    propValue = this._iProperties.GetProperty(propName);
                    if (string.IsNullOrEmpty(propValue))
                    {
                        propValue = "0";
                    }
                    propValue = propValue.Replace("\"", "");
                    propValue = propValue.Trim();
                    CmdLine = CmdLine.Replace(newValue, "\"" + propValue + "\"");
                }
                finalCmdLine = new StringBuilder(CmdLine);
            }

            // The property itself is never set here, so every call made while PF_TORRORA is not "1"
            // logs the line and appends the setting again.
            if ((string.IsNullOrEmpty(this._iProperties.GetProperty("PF_TORRORA"))) ||
                (string.Compare(this._iProperties.GetProperty("PF_TORRORA"), "1") != 0))
            {
                SetupLog.WriteToLog("The PF_TORRORA property is not set. Setting it to 1.");
		        finalCmdLine.Append(" PF_TORRORA=\"1\"");
            }
            return finalCmdLine;
        }
		/// <summary>
		/// Admin support defaults to true; only the exact value "0" turns it off.
		/// </summary>
		public bool IsAdminSupport()
		{
			bool bAdminSupport = true;
			if (string.Compare(this._adminsupport, "0") == 0)
				bAdminSupport = false;
			return bAdminSupport;
		}

		/// <summary>
		/// Starts _fileFullPath with the resolved command line as its arguments, polls HasExited
		/// until the process ends, and records the exit code through SetResult. Unlike the MSI
		/// paths, it sends no chain notices and does not store the resolved text back in CmdLine.
		/// </summary>
		public int RunExecutable()
		{
			int returnValue = 0;

			// Set the progress text
			this.SetProgressText();

            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = this._fileFullPath;
            proc.StartInfo.Verb = "";
            proc.StartInfo.Arguments = this.ResolveCmdLine().ToString();
            proc.StartInfo.CreateNoWindow = true;            

			// WRITE TO LOG
            SetupLog.WriteToLog("Starting the install of executable " + this._productCode.ToString() + ".");
            proc.Start();

            // while the install is happening, we will keep updating the progress text - so not appears to be frozen.
            string strSavedText = this._iProperties.GetProperty("Str_ProgressText");
            int cycles = 0;
            while (!proc.HasExited)
            {
                if (cycles > 4)
                {
                    cycles = 0;
                    this._iProperties.SetProperty("Str_ProgressText", strSavedText);
                }
                cycles ++;
                System.Threading.Thread.Sleep(100);
            }

			returnValue = proc.ExitCode;
			proc.Close();

			this.SetResult((uint)returnValue);

			// WRITE TO LOG
            SetupLog.WriteToLog("Setup has completed the install of the executable with return code " + returnValue.ToString() + ".");
			return returnValue;
		}
        public string  GetProgressText()
        {
            string sProgText = this._iProperties.GetProperty("Str_ProgressText");

            return sProgText; 

        }
        /// <summary>
        /// Reads IDS_INSTALLING in the culture named by langXXXX and stores the formatted text in
        /// Str_ProgressText. new CultureInfo throws when langXXXX is null or names an unknown
        /// culture.
        /// </summary>
        public void SetProgressText()
        {
            //Open resource file
            ResourceManager rm = new ResourceManager("SetupDll.Resources.SetupStrings", Assembly.GetExecutingAssembly());

            this.ci = new CultureInfo(this._iProperties.GetProperty("langXXXX"));

            // The string read is a format string "Installing {0}." 
            // The {0} is replaced by the _displayName of the current product
            
            string sProgText = System.String.Format(rm.GetString("IDS_INSTALLING", ci), this._displayName); ;

            //Set property
            this._iProperties.SetProperty("Str_ProgressText", sProgText);
        }
        /// <summary>
        /// An installed product is reinstalled from the package when _fileFullPath exists and
        /// reconfigured by code otherwise; a product not yet installed always uses the package.
        /// Only 0, 1641 or 3010 let the pdm chain run, and a non-zero chain result replaces the
        /// product's code. For example, a product 3010 followed by chain 0 returns 3010, while a
        /// product 3010 followed by chain 1603 returns 1603.
        /// </summary>
        public virtual int RunInstall()
        {
            int msiReturnCode = 0;
            int dbmReturnCode = 0;

            if (this.IsInstalled())
            {
                // then call configure
                if (System.IO.File.Exists(this._fileFullPath))
                {
                    msiReturnCode = this.RunMsiInstallProduct();
                }
                else
                {
                    msiReturnCode = this.RunMsiConfigureProductEx();
                }
            }
            else
            {
                msiReturnCode = this.RunMsiInstallProduct();
            }

            if (msiReturnCode == 0 || (int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_INITIATED == msiReturnCode || (int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_REQUIRED == msiReturnCode)
            {
                dbmReturnCode = this.RunDbmsInstallChain();
                if (dbmReturnCode != 0)
                {
                    msiReturnCode = dbmReturnCode;
                }
            }
            return msiReturnCode;
        }
        /// <summary>
        /// Runs, in list order, only the selected pdms scheduled "1". Before any failure, a 1641 or
        /// 3010 becomes the result. The first other non-zero code becomes final and that pdm's
        /// rollback is called; later pdms still run, but their codes no longer change the result.
        /// Example: codes 0, 3010, 1603, 0 return 1603.
        /// </summary>
        public int RunDbmsInstallChain()
        {
            IProductMsiPdm[] pdmSelectList = this._iProdMsiMgr.SelectPdm(this._productCode);

            if (pdmSelectList == null)
            {
                return 0;
            }
            int curPdmDbmRetVal = 0;
            int finalRetVal = 0;
            bool bHasFailed = false;
            bool bIsFirst = true;
            long curProd = 0;

            foreach (IProductMsiPdm pdmSelection in pdmSelectList)
            {
                if (bHasFailed && !bIsFirst)
                {
                    //decrement curprod
                    curProd--;
                    if (curProd < 0)
                    {
                        curProd = 0;
                    }
                }

                if (bHasFailed)
                {
                    if (bIsFirst)
                    {
                        bIsFirst = false;
                    }
                }


                if (string.Compare(pdmSelection.Scheduled, "1") == 0)
                {
                    curPdmDbmRetVal = pdmSelection.RunInstall();
                }

                if ((int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_INITIATED == curPdmDbmRetVal ||
                    (int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_REQUIRED == curPdmDbmRetVal)
                {
                    if (!bHasFailed)
                    {
                        finalRetVal = curPdmDbmRetVal;
                    }
                }
                else if (curPdmDbmRetVal != 0)
                {
                    if (!bHasFailed)
                    {
                        bHasFailed = true;
                        finalRetVal = curPdmDbmRetVal;
                        //rollback pdm
                        pdmSelection.RunInstallRollBack();
                    }
                }

                if (!bHasFailed)
                {
                    curProd++;
                }
            }

            return finalRetVal;
        }

        /// <summary>
        /// Repeats RunInstall's choice of call. Package runs pass bRollbackNode so no start notice
        /// is sent, and all return codes are discarded.
        /// </summary>
        public void RunInstallRollBack()
        {
            if (this.IsInstalled())
            {
                // then call configure
                if (System.IO.File.Exists(this._fileFullPath))
                {
                    this.RunMsiInstallProduct(true);
                }
                else
                {
                    this.RunMsiConfigureProductEx();
                }
            }
            else
            {
                this.RunMsiInstallProduct(true);
            }
        }
        /// <summary>
        /// Runs RunInstall on every selected pdm, whatever its schedule or result.
        /// </summary>
        public void RunDbmsInstallChainRollBack()
        {
            //get the chain
            IProductMsiPdm[] pdmSelectList = this._iProdMsiMgr.SelectPdm(this._productCode);

            if (pdmSelectList == null)
                return;

            foreach (IProductMsiPdm pdmSelection in pdmSelectList)
            {
                pdmSelection.RunInstall();
            }     
        }
        /// <summary>
        /// TARGETDIR is pointed at the product's folder under the original target for the run, but
        /// only when GetProductFolder returns one. The package runs only for managed entries with
        /// admin support, or when the condition is exactly ACTION=ADMIN. The pdm admin chain runs
        /// after a successful code. TARGETDIR is restored before returning, so later entries see
        /// the original value.
        /// </summary>
        public int RunAdminInstall()
        {
            int msiReturnCode = 0;
            int dbmReturnCode = 0;

            //Get the cmdline before any changes
            string tempTargetDir = this._iProperties.GetProperty("TARGETDIR");
            string productFolder;
            productFolder = this.GetProductFolder();

            // TARGETDIR
            if (!string.IsNullOrEmpty(productFolder))
            {
                this._iProperties.SetProperty("TARGETDIR", CPath.GetPathAsFolder(
                    System.IO.Path.Combine(tempTargetDir, productFolder)));
            }

            if ((this.IsManaged() && this.IsAdminSupport()) || this.IsAdminNodeOnly() )
            {
                msiReturnCode = this.RunMsiInstallProduct();
            }

            if (CMSI.IsSuccessfulMsiReturnCode((uint)msiReturnCode))
            {
                dbmReturnCode = this.RunDbmAdminInstallChain();
                if (dbmReturnCode != 0)
                {
                    msiReturnCode = dbmReturnCode;
                }
            }

            //reset to the orig cmdline
            this._iProperties.SetProperty("TARGETDIR", tempTargetDir);
            return msiReturnCode;
        }
        /// <summary>
        /// Runs RunAdminInstall on every selected pdm without checking Scheduled. The last non-zero
        /// code is returned, and any code other than 1641 or 3010 stops the loop. Examples: 3010
        /// then 0 returns 3010; 3010, 1603, 0 stops at 1603.
        /// </summary>
        public int RunDbmAdminInstallChain()
        {
            IProductMsiPdm[] pdmSelectList = this._iProdMsiMgr.SelectPdm(this._productCode);
            if (pdmSelectList == null)
            {
                return 0;
            }
            int curPdmRetVal = 0;
            int overallRetVal = 0;

            foreach (IProductMsiPdm pdmSelection in pdmSelectList)
            {
                curPdmRetVal = pdmSelection.RunAdminInstall();
                if (curPdmRetVal != 0)
                {
                    overallRetVal = curPdmRetVal;
                    if ((int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_REQUIRED != curPdmRetVal
                        && (int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_INITIATED != curPdmRetVal)
                    {
                        break;
                    }
                }
            }
            return overallRetVal;
        }
		/// <summary>
		/// Returns the folder of _fileFullPath through the CPath helpers, or "" when that folder
		/// equals _rootfolder, so a package placed directly in the root yields no subfolder.
		/// </summary>
		public string  GetProductFolder()
		{
            string folderPath = CPath.LopOffLastItem(this._fileFullPath);
			//return some relative path if full path given
			folderPath = folderPath.Replace(CPath.GetPathAsFolder(this._rootfolder), "");

			string productFolder = CPath.GetPathAsFolder(folderPath);

			if (string.Compare(productFolder, CPath.GetPathAsFolder(this._rootfolder)) == 0)
			{
				productFolder = "";
			}

			return productFolder;


		}
		/// <summary>
		/// True only for the exact text "ACTION=ADMIN", case and spacing included.
		/// </summary>
		public bool IsAdminNodeOnly()
		{
			bool bAdminNode = false;

			if (string.Compare("ACTION=ADMIN", this._condition) == 0)
				bAdminNode = true;

			return bAdminNode;
		}
		/// <summary>
		/// Case-insensitive suffix test; InitializeCmdLine uses it to leave executable arguments
		/// alone.
		/// </summary>
		public bool IsExe()
		{
			bool bIsExe = false;

			string fileName = this._file;

			fileName = fileName.ToLower();
			
			if(fileName.EndsWith(".exe"))
			{
				bIsExe = true;
			}


			return bIsExe;
		}

		/// <summary>
		/// In admin installs, opens the package file while ignoring machine state. For an installed
		/// product, opens it by code and applies its recorded transforms. Otherwise, opens the
		/// package file. An empty SourcePath opens nothing, returns NoError and leaves hMsi
		/// unchanged; any handle returned must be closed by the caller.
		/// </summary>
		public InstallerWrapper.MSI_ERRORS Open(ref IntPtr hMsi)
		{
            InstallerWrapper.MSI_ERRORS finalRet = InstallerWrapper.MSI_ERRORS.NoError;
			string sourcePath = this._iProperties.GetProperty("SourcePath");
			if (!string.IsNullOrEmpty(sourcePath))
			{
				if (this._iProperties.IsAdminInstall())
				{
					finalRet = InstallerWrapper.MsiInterop.MsiOpenPackageEx(this._fileFullPath, InstallerWrapper.MSIOPENPACKAGEFLAGS.MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE, ref hMsi);
				}
				else if (this.IsInstalled())
				{
					StringBuilder strTransform = new StringBuilder(255);
					uint Transform_len = 255;
					
					InstallerWrapper.MsiInterop.MsiGetProductInfo(this.ProductCode, "Transforms", strTransform, ref Transform_len);

					finalRet = InstallerWrapper.MsiInterop.MsiOpenProduct(this.ProductCode, ref hMsi);

					// Zero length means no transforms are recorded for the product.
					if(Transform_len>0)
					{
						IntPtr hMsiDatabase = InstallerWrapper.MsiInterop.MsiGetActiveDatabase(hMsi);
						InstallerWrapper.MsiInterop.MsiDatabaseApplyTransform(hMsiDatabase, strTransform.ToString(),
							(int)(InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_VIEWTRANSFORM + 
							InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_ADDEXISTINGROW + 
							InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_DELMISSINGROW + 
							InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_ADDEXISTINGTABLE + 
							InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_DELMISSINGTABLE + 
							InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_UPDATEMISSINGROW + 
							InstallerWrapper.MSITRANSFORMERROR.MSITRANSFORM_ERROR_CHANGECODEPAGE));
						InstallerWrapper.MsiInterop.MsiCloseHandle(hMsiDatabase);
					}
				}
				else
				{
					finalRet = InstallerWrapper.MsiInterop.MsiOpenPackage(this._fileFullPath, ref hMsi);
				}
			}
			return finalRet;
		}


        /// <summary>
        /// Appends NAME="value" to the unresolved command line, adding a space only when text
        /// already exists. Calling it before InitializeCmdLine makes that method treat the name as
        /// already present.
        /// </summary>
        public void SetProperty(string strProp, string strValue)
        {
            if (this.CmdLine.Length > 0)
            {
                this.CmdLine += " ";
            }
            string cmd = this.CmdLine;
            this.CmdLine = cmd + strProp + "=\"" + strValue + "\"";
        }

		/// <summary>
		/// Compares by reference, so the same instance is refused with false, while a different
		/// object with equal contents is still added.
		/// </summary>
		public bool AddPdm(IProductMsiPdm objToAdd)
		{
			foreach (IProductMsiPdm pdm in _pdmList)
			{
                if (object.ReferenceEquals(objToAdd, pdm))
                {
                    return false;
                }
			}
			_pdmList.Add(objToAdd);
			return true;
		}


    }
}
