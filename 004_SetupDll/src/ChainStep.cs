/*
 * Runs the installer chain. It fixes the folder properties and logs the user's choices, then
 * either installs every scheduled product package in turn or admin-installs all packages. The
 * outcome goes into the Chain_Result property. Package order comes from the product manager's key
 * list, and each return code decides whether the chain moves on, rolls back after a cancel, or
 * stops. A failed result becomes a SetupException. It carries either a localized message with the
 * code or, for 1603, the error text found in the setup log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Resources;
using System.Reflection;
namespace SetupDll
{
    public class ChainStep : Step
    {
        #region Protected Properties

        protected IProductMsiManager _iProdMsiMgr;
        private CultureInfo _ci;
        /// <summary>
        /// Localized messages come from the assembly's SetupStrings resources, looked up in _ci.
        /// </summary>
        ResourceManager locRm = new ResourceManager("SetupDll.Resources.SetupStrings", Assembly.GetExecutingAssembly());

        #endregion
        #region Overridden Functions

        public ChainStep(
                    IProperties iProperties, 
                    ISequence iSequence, 
                    IProjectHooks iProjectHooks,
                    IProductMsiManager iProdMsiMgr) 
            : base(iProperties, iSequence, iProjectHooks)
        {
            this._iProdMsiMgr = iProdMsiMgr;

            // The langXXXX property must already hold a culture name when this step is built. It
            // becomes the culture for every message this step raises.
            this._ci = new CultureInfo(_iProperties.GetProperty("langXXXX"));
        }

        protected override void RunExtended()
        {
            // NotifyChainEnd is reached only when neither chain method throws, so a failed chain
            // reports its start but not its end here.
            this._iProdMsiMgr.MsiMsgHandler.NotifyChainStarted();

            // Must update targetdir etc *before* we do any install or admin.

            UpdateFolderPropsWithCorrectPath();

            // Logged after the folder update, so the log shows the TARGETDIR the packages will
            // actually get.
            LogUserChoices();

            if (this._iProperties.IsAdminInstall())
            {
                ExecuteChainAdmin();
            }
            else
            {
                ExecuteChainInstall();
            }

            this._iProdMsiMgr.MsiMsgHandler.NotifyChainEnd("0");
        }

        #endregion
        #region Chain Installation Functions

        /// <summary>
        /// Walks the package list by index, installing each scheduled product and moving forward
        /// until past the end. A cancel (1602) switches to rollback mode. In that mode the index is
        /// not advanced on that pass; each later pass steps it back by one and rolls back the
        /// product it fetched. The loop stops when the index reaches 0 or the end of the list.
        /// Example: with three packages and a cancel from index 1, the next pass fetches index 1
        /// again, rolls it back, drops to 0 and stops. Reboot codes are remembered but do not stop
        /// the chain.
        /// </summary>
        private void ExecuteChainInstall()
        {
            int iFinalResult = 0;
            int iInstallResult = 0;
            long iNextPackage = 0;
            bool bChainStop = false;
            bool bRollingBack = false; 

            string[] strPackageOrder = this._iProdMsiMgr.GetProductList();

            while (!bChainStop)
            {
                // The product is fetched before the rollback decrement, so in rollback mode each
                // pass acts on the index left by the previous pass.
                IProductMsi prod = this._iProdMsiMgr.GetProduct(strPackageOrder[iNextPackage]);

                if (bRollingBack)
                {
                    --iNextPackage;
                    // In case we rollback package 0
                    if (iNextPackage < 0)
                    { 
                        iNextPackage = 0;
                    }
                }

                // Unscheduled products are neither installed nor rolled back. iInstallResult keeps
                // the previous package's value for the checks below.
                if (String.Compare(prod.Scheduled, "1") == 0)
                {
                    // Install the product if we're not rolling back
                    if (!bRollingBack)
                    {
                        iInstallResult = prod.RunInstall();
                    }

                    // Roll back the product
                    else
                    {
                        prod.RunInstallRollBack();
                        prod.RunDbmsInstallChainRollBack();
                    }
                }

                // Of the reboot codes 1641 and 3010, the later one wins. A reboot code met while
                // rolling back does not replace the cancel code.
                if ((int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_INITIATED == iInstallResult || (int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_REQUIRED == iInstallResult)
                {
                    // Reboot: force, suppress, initiate or error codes

                    // Don't change rollback status due to reboot requirements
                    if (!bRollingBack)
                    {
                        // Save the most recent error
                        iFinalResult = iInstallResult;
                    }
                }
                else if (1602 == iInstallResult)
                {
                    // Cancel due to user action

                    // Keep the cancel code
                    iFinalResult = iInstallResult;
                    // The index stays where it is on this pass; the next pass does the stepping
                    // back.
                    bRollingBack = true;
                }
                else if (iInstallResult != 0)
                {
                    // We have some kind of hard error.  Bail!
                    iFinalResult = iInstallResult;
                    // A hard error ends the chain at once, with that code as the final result.
                    bRollingBack = true;
                    bChainStop = true;
                    break;
                }

                if (!bRollingBack)
                {
                    ++iNextPackage;
                }

                // This also fires once rollback brings the index to 0, which ends the rollback.
                if (iNextPackage <= 0 || iNextPackage >= strPackageOrder.Length)
                {
                    bChainStop = true;
                }
            }

            // Stored before any exception is thrown, so later steps can read the result even when
            // the chain failed.
            _iProperties.SetProperty("Chain_Result", iFinalResult.ToString());
            // A cancel (1602) is reported only through Chain_Result and never raises an exception
            // here.
            if (!CMSI.IsSuccessfulMsiReturnCode((uint) iFinalResult) && 1602 != iFinalResult)
            {
                SetupLog.WriteToLog(String.Format("The installation failed with return code: {0}.", iFinalResult.ToString()));
                if ((int)InstallerWrapper.RETURNVALUES.ERROR_INSTALL_FAILURE == iFinalResult)
                {
                    // details at the end of the log.
                    // The log stays open for writing while it is read from the start. The first
                    // line containing "(Error" is taken as the failure detail.
                    StreamReader reader = new StreamReader(new FileStream(SetupLog.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    string line = "";
                    try
                    {
                        do
                        {
                            line = reader.ReadLine();
                        } while (line != null && !line.Contains("(Error"));

                        if (!String.IsNullOrEmpty(line))
                        {
                            // The message starts three characters after the first '}' and loses
                            // its last character. For a line ending "}: Disk full)" the message is
                            // "Disk full".
                            line = line.Substring(line.IndexOf('}') + 3);
                            throw new SetupException(line.Remove(line.Length - 1));
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                else
                {
                    // Any other failure uses the localized INSTALL_FAILED_RETURN_CODE text with
                    // the code filled in.
                    throw new SetupException(String.Format(locRm.GetString("INSTALL_FAILED_RETURN_CODE", _ci), iFinalResult.ToString()));
                }
            }
        }

        /// <summary>
        /// Admin-installs every product in list order, whether or not it is scheduled. A reboot
        /// code (3010 or 1641) is kept as the final result and the loop continues; any other
        /// nonzero code stops it. A later 0 does not clear an earlier code, so results 0, 3010, 0
        /// give a final result of 3010.
        /// </summary>
        private void ExecuteChainAdmin()
        {
            int iFinalResult = 0;
            string[] strPackageOrder = this._iProdMsiMgr.GetProductList();

            foreach (string key in strPackageOrder)
            {
                IProductMsi prod = this._iProdMsiMgr.GetProduct(key);
                int iRes = prod.RunAdminInstall();
                if (0 != iRes)
                {
                    iFinalResult = iRes;
                    if ((int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_REQUIRED != iRes && (int)InstallerWrapper.ERROR.ERROR_SUCCESS_REBOOT_INITIATED != iRes)
                    {
                        break;
                    }
                }
            }

            _iProperties.SetProperty("Chain_Result", iFinalResult.ToString());
            // On failure the admin target folder is deleted before the exception is thrown. A
            // cancel (1602) deletes it without throwing.
            if (!CMSI.IsSuccessfulMsiReturnCode((uint) iFinalResult))
            {
                // Cleanup
                ExecuteChainAdminRollback();

                // Sometimes, for admin uninstall, we don't get a roll back during cleanup.
                if (1602 != iFinalResult)
                {
                    SetupLog.WriteToLog(String.Format("The installation failed with return code: {0}.", iFinalResult.ToString()));
                    throw new SetupException(String.Format(locRm.GetString("INSTALL_FAILED_RETURN_CODE", _ci), iFinalResult.ToString()));
                }
            }
        }

        /// <summary>
        /// Deletes the whole TARGETDIR tree recursively, including anything that was there before
        /// setup. A missing folder is left alone.
        /// </summary>
        private void ExecuteChainAdminRollback()
        {
            string strMsiDir = _iProperties.GetProperty("TARGETDIR");

            if (Directory.Exists(strMsiDir))
            {
                Directory.Delete(strMsiDir, true);
            }
        }

        private void UpdateFolderPropsWithCorrectPath()
        {
            /*
             * Basic properties, such as ?DIR, need to be updated with the correct path before we build
             * the Msi package strings.  The package string contains these properties on the right side
             * for properties and spawned processes.  This needs to happen for both admin and regular installation.
             * 
             * For admin, this takes the form a new TARGETDIR property.  For installed products, we need to
             * replace the old paths with the new ones in the appropriate properties.
             */

            IProductMsi prod = this._iProdMsiMgr.SelectManaged();
            bool bAdmin = this._iProperties.IsAdminInstall();

            // Use original path as-is for managed products installed in standard mode.
            if (prod.IsInstalled() && !bAdmin)
            {
                // Use the installed folder and properties
                return;
            }

            // TARGETDIR is the property handled for both admin and normal installs.
            string strDefaultProperty = "TARGETDIR";

            if (bAdmin)
            {
                strDefaultProperty = "TARGETDIR";
            }

            // The value is cleaned with CPath and saved back in folder form, so the packages and
            // the comparison below use the same spelling.
            string strDefaultDir = this._iProperties.GetProperty(strDefaultProperty);
            strDefaultDir = CPath.TrimIllegalSpacesFromFolderNamesInPath(strDefaultDir);

            this._iProperties.SetProperty(strDefaultProperty, CPath.GetPathAsFolder(strDefaultDir));

            // Update the Folder props with correct path
            if (!bAdmin)
            {
                string strCurrentDir = CPath.GetPathAsFolder(strDefaultDir);
                string strOriginalDir = _iProperties.GetProperty("TARGETDIR_ORIGINAL");

                // TARGETDIR_ORIGINAL is the value captured by Properties.GetPropsFromCore, and an
                // unchanged folder needs no rewriting. The comparison is case-sensitive, so a
                // change only in letter case still triggers the rewrite.
                if (String.Compare(strOriginalDir, strCurrentDir) == 0)
                {
                    return;
                }

                string[] values = _iProperties.GetAllProperties();

                // For each of the folder properties, replace the original dir path with the current one.
                foreach (string key in values)
                {
                    string strKey = key;
                    string strUpperMsiKey = strKey;

                    strUpperMsiKey = strUpperMsiKey.ToUpper();
                    // Only keys that are already all upper case are rewritten. Mixed-case and
                    // lower-case keys are left alone.
                    if (strUpperMsiKey.Equals(strKey))
                    {
                        string strPath = this._iProperties.GetProperty(key);
                        if (!string.IsNullOrEmpty(strPath))
                        {
                            // A plain, case-sensitive substring replace. With original C:\App\ and
                            // current D:\Tools\App\, the value C:\App\Data\ becomes
                            // D:\Tools\App\Data\. Paths written in a different case are not
                            // matched.
                            strPath = strPath.Replace(strOriginalDir, strCurrentDir);
                            // TARGETDIR is skipped because it was already set above.
                            if (String.Compare(strUpperMsiKey, "TARGETDIR") != 0)
                            {
                                this._iProperties.SetProperty(strUpperMsiKey, strPath);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Log Functions

        private void LogUserChoices()
        {
            SetupLog.WriteToLog("The final install directory is: " + this._iProperties.GetProperty("TARGETDIR"));

            // Write the final language choice to the log file.
            SetupLog.WriteToLog("The final preferred language is: " + this._iProperties.GetProperty("PSZ_LANGUAGE"));

            // Write information about the transform being applied to the log file.
            if (String.Compare(this._iProperties.GetProperty("PSZ_LANGUAGE").ToLower(), "en") == 0)
            {
                SetupLog.WriteToLog("No transform will be applied, as the preferred language is EN.");
            }
            else
            {
                SetupLog.WriteToLog("The transform we'll be applying is: " + this._iProperties.GetProperty("transformFile"));
            }

            // Write information about the final selection on the add desktop shortcut check box to the log file.
            if (String.Compare(this._iProperties.GetProperty("ADD_DESKTOP_SHORTCUT"), "1") == 0)
            {
                SetupLog.WriteToLog("The final choice for adding a desktop shortcut is YES.");
            }
            else
            {
                SetupLog.WriteToLog("The final choice for adding a desktop shortcut is NO.");
            }
        }

        #endregion
    }
}
