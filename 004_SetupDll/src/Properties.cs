/*
 * Stores installer properties as string pairs in a Hashtable and copies them to and from a Windows
 * Installer session. GetPropsFromCore reads every property name from the session database and
 * stores each value. It then snapshots INSTALLDIR and TARGETDIR as the *_ORIGINAL properties that
 * the chain step later compares against. PassPublicPropsToCore sends back only all-upper-case
 * properties and leaves out the feature-selection ones. The UI level is kept as a decimal string
 * under SETUP_UILEVEL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using InstallerWrapper;

namespace SetupDll
{
    public class Properties : IProperties
    {
        private const string UISTEP_UILEVEL_PROP = "SETUP_UILEVEL";
        private const int MAX_PATH = 255;

        private Hashtable _msiPropertyHashtable;

        public Properties()
        {
            this._msiPropertyHashtable = new Hashtable();
        }

        #region IProperties Members

        public string[] GetAllProperties()
        {
            string[] temp = new string[this._msiPropertyHashtable.Count];
            this._msiPropertyHashtable.Keys.CopyTo(temp, 0);

            return temp;
        }

        public void SetProperty(string strProp, string strValue)
        {
            // SetProperty and GetProperty lock on this instance, so other code locking the same
            // object waits on them.
            lock (this)
            {
                if (this._msiPropertyHashtable.ContainsKey(strProp))
                {
                    this._msiPropertyHashtable[strProp] = strValue;
                }
                else
                {
                    this._msiPropertyHashtable.Add(strProp, strValue);
                }
            }
        }

        public string GetProperty(string strProp)
        {
            // A missing property reads as the empty string, never null, so callers such as
            // ChainStep can lowercase or compare the result directly.
            string ret = string.Empty;

            lock (this)
            {
                if (this._msiPropertyHashtable.ContainsKey(strProp))
                {
                    ret = Convert.ToString(this._msiPropertyHashtable[strProp]);
                }
            }

            return ret;
        }

        public void SetUILevel(uint iValue)
        {
            // Values outside the NONE to FULL range of INSTALLUILEVEL are replaced by FULL, so an
            // unexpected level shows the full UI.
            if (iValue < (uint) INSTALLUILEVEL.INSTALLUILEVEL_NONE ||
                iValue > (uint) INSTALLUILEVEL.INSTALLUILEVEL_FULL)
            {
                iValue = (uint) INSTALLUILEVEL.INSTALLUILEVEL_FULL;
            }

            string strValue = Convert.ToString(iValue, 10);
            _msiPropertyHashtable[UISTEP_UILEVEL_PROP] = strValue;
        }

        public bool IsAdminInstall()
        {
            bool bIsAdminInstall = false;

            // Admin mode is signalled only when ACTION is exactly "ADMIN", in upper case.
            if (String.Compare(GetProperty("ACTION"), "ADMIN") == 0)
            {
                bIsAdminInstall = true;
            }

            return bIsAdminInstall;
        }

        public uint GetUILevel()
        {
            // With no stored level the result is INSTALLUILEVEL_NONE, which makes
            // SetupAppExtension.CreateView choose the plain UIHandler.
            uint uiUILevel = (uint) INSTALLUILEVEL.INSTALLUILEVEL_NONE;

            if (this._msiPropertyHashtable.ContainsKey(UISTEP_UILEVEL_PROP))
            {
                uiUILevel = Convert.ToUInt32(this._msiPropertyHashtable[UISTEP_UILEVEL_PROP].ToString());
            }

            return uiUILevel;
        }

        public void PassPublicPropsToCore(IntPtr hMSI)
        {
            string strCompare = "";
            if (this._msiPropertyHashtable.Count > 0)
            {
                foreach (DictionaryEntry entry in this._msiPropertyHashtable)
                {
                    // Do not add "remove" - it is vital for managing the installer
                    string sKey = entry.Key.ToString();
                    // strCompare takes the key only when it is not one of the three
                    // feature-selection names; otherwise it keeps the previous key.
                    if (String.Compare(sKey, "ADDLOCAL") != 0 &&
                        String.Compare(sKey, "ADDSOURCE") != 0 &&
                        String.Compare(sKey, "REMOVE") != 0)
                    {
                        strCompare = sKey;
                    }

                    // A newly taken key is sent only if it is all upper case. An excluded key is
                    // compared with the previous key instead, and is sent only if that key differs
                    // from it solely in letter case.
                    if (String.Compare(strCompare.ToUpper(), sKey) == 0)
                    {
                        string strValue = entry.Value.ToString();
                        MsiInterop.MsiSetProperty(hMSI, sKey, strValue);
                    }
                }
            }
        }

        public void GetPropsFromCore(IntPtr hMSI)
        {
            // Both buffers start at MAX_PATH characters. The value buffer is enlarged below when
            // needed, but the key buffer is never resized.
            StringBuilder sKey = new StringBuilder(MAX_PATH);
            StringBuilder sValue = new StringBuilder(MAX_PATH);

            IntPtr hDatabase = MsiInterop.MsiGetActiveDatabase(hMSI);

            // Create a View object
            IntPtr hView = IntPtr.Zero;
            IntPtr hRecord = IntPtr.Zero;

            string strQuery = "SELECT * FROM `_Property`";

            // If the view cannot be opened, nothing is read and the *_ORIGINAL snapshots at the
            // end are not taken either.
            uint uiRet = MsiInterop.MsiDatabaseOpenView(hDatabase, strQuery, ref hView);
            if (0 != uiRet)
            {
                return;
            }

            // Execute the query
            MsiInterop.MsiViewExecute(hView, IntPtr.Zero);

            do
            {
                // The loop ends on the first fetch that yields no record.
                MsiInterop.MsiViewFetch(hView, ref hRecord);
                if (hRecord == IntPtr.Zero)
                {
                    break;
                }

                string strKey = "";
                string strValue = "";
                uint uiMaxValue = MAX_PATH;

                //
                // Get the key name
                //
                int iReturn;
                // Starts as ERROR_MORE_DATA, so a property is stored only when the second, resized
                // MsiGetProperty call returns 0. Any other result from the first call leaves the
                // property skipped.
                int iPropReturn = (int)MSI_ERRORS.ERROR_MORE_DATA;
                iReturn = (int)MsiInterop.MsiRecordGetString(hRecord, 1u, sKey, out uiMaxValue);
                strKey = sKey.ToString();

                if (0 == iReturn)
                {
                    // Get the required size of the value buffer
                    uiMaxValue = 0u;

                    //
                    // Get the key value
                    //
                    if (MSI_ERRORS.ERROR_MORE_DATA == MsiInterop.MsiGetProperty(hMSI,
                                                                    strKey,
                                                                    sValue,
                                                                    ref uiMaxValue))
                    {
                        // The Buffer is too small; make it bigger
                        ++uiMaxValue;
                        // The zero-size first call reports the value length, and one more
                        // character is added for the terminator. A 20-character value therefore
                        // gets a 21-character buffer.
                        sValue.EnsureCapacity((int)uiMaxValue);
                        iPropReturn = (int)MsiInterop.MsiGetProperty(hMSI,
                                                                strKey,
                                                                sValue,
                                                                ref uiMaxValue);
                    }

                    strValue = sValue.ToString();

                    // We won't be touching any properties set by features (ADDLOCAL) or items (REMOVE)
                    if (0 == iPropReturn && 
                        String.Compare(strKey, "ADDLOCAL") != 0 && 
                        String.Compare(strKey, "ADDSOURCE") != 0 &&
                        String.Compare(strKey, "REMOVE") != 0 &&
                        String.Compare(strKey, "REINSTALL") != 0 &&
                        String.Compare(strKey, "DATABASE") != 0)
                    {
                        // Update the hash table
                        SetProperty(strKey, strValue);
                    }
                }
                MsiInterop.MsiCloseHandle(hRecord);
            } while (hRecord != IntPtr.Zero);

            MsiInterop.MsiViewClose(hView);
            MsiInterop.MsiCloseHandle(hView);
            MsiInterop.MsiCloseHandle(hDatabase);

            // Taken after the refresh. UpdateFolderPropsWithCorrectPath in ChainStep compares
            // TARGETDIR_ORIGINAL with the chosen folder to decide whether to rewrite folder paths.
            SetProperty("INSTALLDIR_ORIGINAL", GetProperty("INSTALLDIR"));
            SetProperty("TARGETDIR_ORIGINAL", GetProperty("TARGETDIR"));
        }

        #endregion
    }
}
