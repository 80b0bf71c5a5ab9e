/*
 * Loads the setup XML file, copies every Setting name/value pair into the shared property store
 * and builds a package object for each child of PackageList, registering it with the package
 * manager. Failures are reported by setting XMLParsingError to "1" and returning false, which
 * InitializationStep's runtime checks later turn into an exception. ParseMsiNode recurses into pdm
 * children and keeps a running count of managed="1" values in a field, so one parser instance is
 * meant to read one file.
 */
using System;
using System.Xml; 
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace SetupDll
{
	/// <summary>
	/// Holds the property store, package manager, culture and managed-package count shared by all
	/// its parse methods.
	/// </summary>
	public class XMLParser
    {
        #region Fields.

        private IProperties _iProperties;
        private IProductMsiManager _iProdMsiMgr;
        /// <summary>
        /// Culture taken from langXXXX when the parser is built; an invalid name makes the
        /// constructor throw.
        /// </summary>
        private CultureInfo ci;

        // Resource Manager
        ResourceManager locRm = new ResourceManager("SetupDll.Resources.SetupStrings",
            Assembly.GetExecutingAssembly());

        // This is to always count our managed attributes - there
        // should always be one and only one.
        private int managedCount;

        #endregion

        #region Constructor

        public XMLParser (IProperties iProps, IProductMsiManager iProdMsiMgr)
        {
            _iProperties = iProps;
            _iProdMsiMgr = iProdMsiMgr;
            ci = new CultureInfo(_iProperties.GetProperty("langXXXX"));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when the file exists, every Setting is valid and every PackageList
        /// child parses, and every false result has XMLParsingError set first. Only XmlException is
        /// caught here, so a FormatException from a non-numeric size attribute, for instance,
        /// leaves this method.
        /// </summary>
        public bool ReadConfigFile(string xmlFileName)
        {
            bool bGotMsi = false;
            // First check to make sure the XML file exists.
            // If it doesn't exit with an error code.
            try
            {
                if (!File.Exists(xmlFileName))
                {
                    // The setup.xml file is missing. Setup Must Exit.
                    SetupLog.WriteToLog("The setup.xml file is missing. Setup must exit.");
                    _iProperties.SetProperty("XMLParsingError", "1");

                    return false;
                }

                // Load up our XML file.
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the load from resolving external DTDs or entities that the
                // file refers to.
                doc.XmlResolver = null;
                doc.Load(xmlFileName);

                // Get our list of Settings.
                XmlNodeList SettingsList = doc.SelectNodes("//SetupXML/Settings/Setting");

                // At least one Setting under SetupXML/Settings is required.
                if (SettingsList.Count == 0)
                {
                    SetupLog.WriteToLog("Required node Setting is missing from the Setup.xml file. Setup must exit.");
                    _iProperties.SetProperty("XMLParsingError", "1");

                    return false;
                }

                // Done with this. Let's parse this list and add the info we require
                // to lists and properties.
                bool bGotProductName = false;
                // Each Setting takes only name and value attributes, and both must be nonempty;
                // any other attribute is fatal. An omitted attribute stays "", so a Setting with
                // no value stores an empty property.
                foreach (XmlNode Setting in SettingsList)
                {
                    // Here is where we can one at a time, read in the values and
                    // set the properties.
                    string strAttribute = "";
                    string strValue = "";
                    foreach (XmlAttribute SettingItem in Setting.Attributes)
                    {
                        switch (SettingItem.Name.ToLower())
                        {
                            case "name":
                                if (string.IsNullOrEmpty(SettingItem.Value))
                                {
                                    SetupLog.WriteToLog("A value in the Settings node of the Setup.xml file is empty. Setup must exit.");
                                    _iProperties.SetProperty("XMLParsingError", "1");
                                }
                                else
                                {
                                    if (string.Compare(SettingItem.Value, "ProductDisplayName") == 0)
                                    {
                                        // Once true this stays true for every later Setting.
                                        bGotProductName = true;
                                    }

                                    strAttribute = SettingItem.Value;
                                }
                                break;
                            case "value":
                                if (string.IsNullOrEmpty(SettingItem.Value))
                                {
                                    SetupLog.WriteToLog("A value in the Settings node of the Setup.xml file is empty. Setup must exit.");
                                    _iProperties.SetProperty("XMLParsingError", "1");
                                }
                                else
                                {
                                    strValue = SettingItem.Value;
                                }
                                break;
                            default:
                                {
                                    SetupLog.WriteToLog("The " + SettingItem.Name +
                                        " element in the Settings node of the Setup.xml file is unrecognized. Setup must exit.");
                                    _iProperties.SetProperty("XMLParsingError", "1");
                                }
                                break;
                        }

                        // The shared flag is checked after every attribute, so parsing stops at
                        // the first bad one.
                        if (string.Compare(_iProperties.GetProperty("XMLParsingError"), "1") == 0)
                            return false;
                    }

                    // Okay all is well - pass this attribute to our properties.
                    // Finally pass the property.
                    _iProperties.SetProperty(strAttribute, strValue);
                }

                if (!bGotProductName)
                {
                    // We didn't get a value for ProductDisplayName. That is a catastrophic
                    // error.
                    SetupLog.WriteToLog("The ProductDisplayName element could not be found in the Settings node of the Setup.xml file. Setup must exit.");
                    // This runs once after all Settings, so ProductDisplayName may be in any
                    // position.
                    _iProperties.SetProperty("XMLParsingError", "1");

                    return false;
                }

                // Get our list of Packages
                XmlNodeList PackageList = doc.SelectNodes("//SetupXML/PackageList");

                // PackageList is required and its children must be Package or Msi elements.
                // XmlNode names for comments are #comment, so an XML comment there is rejected
                // like an unknown element.
                if (PackageList.Count == 0)
                {
                    SetupLog.WriteToLog("Required node PackageList is missing from the Setup.xml file. Setup must exit.");
                    _iProperties.SetProperty("XMLParsingError", "1");

                    return false;
                }
                // We need to get to the Package that is in there.
                else
                {
                    foreach (XmlNode Package in PackageList)
                    {
                        // So we have our package. Let's get our Package attrubutes
                        // and save them off to our manager class.
                        // We should have multiple MSI Packages and EXE packages.
                        foreach (XmlNode Pak in Package.ChildNodes)
                        {
                            switch (Pak.Name.ToLower())
                            {
                                case "package":
                                    {
                                        // A Package element becomes a CProductMsi of type Msi and
                                        // is keyed by the string form of GetProductCount(), taken
                                        // before the add.
                                        CProductMsi Msi = new CProductMsi(_iProperties, _iProdMsiMgr);
                                        Msi.ProductType = "Msi";

                                        if (ParsePackageNode(Pak, Msi))
                                            _iProdMsiMgr.UpdateProduct(Msi, _iProdMsiMgr.GetProductCount().ToString());
                                        else
                                            _iProperties.SetProperty("XMLParsingError", "1");
                                    }
                                    break;
                                case "msi":
                                    {
                                        // An Msi element is built the same way but goes through
                                        // the stricter ParseMsiNode, which also counts managed
                                        // values and reads child elements.
                                        CProductMsi Msi = new CProductMsi(_iProperties, _iProdMsiMgr);
                                        Msi.ProductType = "Msi";
                                        bGotMsi = true;

                                        if (ParseMsiNode(Pak, Msi))
                                            _iProdMsiMgr.UpdateProduct(Msi, _iProdMsiMgr.GetProductCount().ToString());
                                        else
                                            _iProperties.SetProperty("XMLParsingError", "1");
                                    }
                                    break;
                                default:
                                    {
                                        SetupLog.WriteToLog("The " + Pak.Name + " element in the PackageList node of the Setup.xml file is unrecognized. Setup must exit.");
                                        _iProperties.SetProperty("XMLParsingError", "1");
                                    }
                                    break;
                            }

                            // The first failing child ends the whole read with false.
                            if (string.Compare(_iProperties.GetProperty("XMLParsingError"), "1") == 0)
                                return false;
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // The parser's message goes to the log before the generic formatting hint, and the
                // flag is set as on every other failure path.
                SetupLog.WriteToLog(e.Message);
                SetupLog.WriteToLog("An unexpected error has occurred while parsing the Setup.xml file. Check the formatting (tags, values, quotes, etc.)");
                _iProperties.SetProperty("XMLParsingError", "1");

                return false;
            }

            // With any Msi node present, exactly one managed="1" value is required overall.
            if (bGotMsi && managedCount != 1)
            {
                SetupLog.WriteToLog("One msi node must have a Managed attribute value of 1 in the Setup.xml file. Setup must exit.");
                _iProperties.SetProperty("XMLParsingError", "1");

                return false;
            }

            // Fall through - we've read in everything just fine.
            return true;
        }

        /// <summary>
        /// Requires a file that exists (relative names resolve against the current directory) and a
        /// nonempty displayName. Unknown attributes are only logged, and the managed count is
        /// untouched here.
        /// </summary>
        private bool ParsePackageNode(XmlNode packageNode, IProductMsi packageObj)
        {
            // These attributes are required for all exe's.
            bool bGotFile = false;
            bool bGotDisplay = false;

            foreach (XmlAttribute asExe in packageNode.Attributes)
            {
                switch (asExe.Name.ToLower())
                {
                    case "file":
                        if (!File.Exists(asExe.Value))
                        {
                            SetupLog.WriteToLog("The file: " + asExe.Value + " does not exist in the Exe node of the Setup.xml. Setup must exit.");
                            return false;
                        }
                        bGotFile = true;
                        packageObj.FileName = asExe.Value;
                        break;
                    case "displayname":
                        if (!string.IsNullOrEmpty(asExe.Value))
                        {
                            bGotDisplay = true;
                            packageObj.DisplayName = asExe.Value;
                        }
                        else
                        {
                            SetupLog.WriteToLog("The displayName attribute in the Exe node cannot be empty. Setup must exit.");
                            return false;
                        }
                        break;
                    case "cmdline":
                        packageObj.CmdLine = asExe.Value;
                        break;
                    case "conditionalprop":
                        packageObj.ConditionalProperty = asExe.Value;
                        break;
                    case "url":
                        packageObj.DownloadURL = asExe.Value;
                        break;
                    case "size":
                        // Convert.ToInt64 throws for a value that is not a whole number, and
                        // ReadConfigFile does not catch that.
                        packageObj.DownloadSizeInBytes = Convert.ToInt64(asExe.Value);
                        break;
                    case "forcedownload":
                        // Any value other than the exact string "0" counts as true; for example,
                        // "no" enables forced download.
                        packageObj.ForceDownload = asExe.Value == "0" ? false : true;
                        break;
                    case "tics":
                        // The Tics attribute enables / disables
                        // Tics for individual Downloads.
                        packageObj.Tics = asExe.Value;
                        break;
                    default:
                        {
                            SetupLog.WriteToLog("The " + asExe.Name + " attribute in the Exe node of the Setup.xml is unrecognized.");
                        }
                        break;
                }
            }
            // Catches a required attribute that is missing entirely, since the checks above only
            // run for attributes that are present.
            if (!bGotFile || !bGotDisplay)
            {
                SetupLog.WriteToLog("The file and displayName attributes MUST be set properly in all of the Exe nodes of the Setup.xml file. Setup must exit.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// An Msi or pdm node needs productCode, managed ("0" or "1"), an existing file,
        /// displayName and a nonempty cmdline; unknown attributes are only logged. Child elements
        /// are read only after the attributes pass, and pdm children recurse into this same method
        /// with the same rules.
        /// </summary>
        private bool ParseMsiNode(XmlNode msiNode, IProductMsi msiObject)
        {
            // These attributes are required for all msi's.
            bool bGotProdID = false;
            bool bGotManaged = false;
            bool bGotFile = false;
            bool bGotDisplay = false;
            bool bGotCmdLine = false;


            foreach (XmlAttribute asMsi in msiNode.Attributes)
            {
                switch (asMsi.Name.ToLower())
                {
                    case "productcode":
                        if (!string.IsNullOrEmpty(asMsi.Value))
                        {
                            bGotProdID = true;
                            msiObject.ProductCode = asMsi.Value;
                        }
                        else
                        {
                            SetupLog.WriteToLog("The productCode attribute in the Msi node of the Setup.xml file cannot be empty. Setup must exit.");
                            return false;
                        }
                        break;
                    case "managed":
                        if (string.Compare(asMsi.Value, "1") == 0 || string.Compare(asMsi.Value, "0") == 0)
                        {
                            if (string.Compare(asMsi.Value, "1") == 0)
                            {
                                // managedCount is a field, so it adds up across every Msi and pdm
                                // node this parser has read.
                                managedCount++;
                            }
                            
                            bGotManaged = true;
                            msiObject.Managed = asMsi.Value;
                        }
                        else
                        {
                            SetupLog.WriteToLog("The Managed attribute in the Msi node of the Setup.xml file must be 0 or 1. Setup must exit.");
                            return false;
                        }
                        break;
                    case "file":
                        if (File.Exists(asMsi.Value))
                        {
                            bGotFile = true;
                            msiObject.FileName = asMsi.Value;
                        }
                        else
                        {
                            SetupLog.WriteToLog("The file: " + asMsi.Value + " does not exist in the Msi node of the Setup.xml file. Setup must exit.");
                            return false;
                        }
                        break;
                    case "displayname":
                        if (!string.IsNullOrEmpty(asMsi.Value))
                        {
                            bGotDisplay = true;
                            msiObject.DisplayName = asMsi.Value;
                        }
                        else
                        {
                            SetupLog.WriteToLog("The displayName attribute in the Msi node of the Setup.xml file cannot be empty. Setup must exit.");
                            return false;
                        }
                        break;
                    case "cmdline":
                        if (!string.IsNullOrEmpty(asMsi.Value))
                        {
                            bGotCmdLine = true;
                            msiObject.CmdLine = asMsi.Value;
                        }
                        else
                        {
                            SetupLog.WriteToLog("The cmdline attribute in the Msi node of the Setup.xml file must be set to SETUP_ALL_PUBLIC. Setup must exit.");
                            return false;
                        }
                        break;
                    case "conditionalprop":
                        msiObject.ConditionalProperty = asMsi.Value;
                        break;
                    case "url":
                        msiObject.DownloadURL = asMsi.Value;
                        break;
                    case "size":
                        msiObject.DownloadSizeInBytes = Convert.ToInt64(asMsi.Value);
                        break;
                    case "forcedownload":
                        msiObject.ForceDownload = asMsi.Value == "0" ? false : true;
                        break;
                    case "tics":
                        // The Tics attribute enables / disables
                        // Tics for individual downloads.
                        msiObject.Tics = asMsi.Value;
                        break;
                    default:
                        {
                            SetupLog.WriteToLog("The " + asMsi.Name + " attribute in the Msi node of the Setup.xml is unrecognized.");
                        }
                        break;
                }
            }
            if (!bGotProdID || !bGotManaged || !bGotFile || !bGotDisplay || !bGotCmdLine)
            {
                SetupLog.WriteToLog("The productCode, managed, file, displayName, and cmdline attributes MUST be set properly in all of the Msi nodes of the Setup.xml file. Setup must exit.");
                return false;
            }

            // Checked after each node against the running total, so a second managed node fails
            // at count 2; a missing managed node is caught once all nodes are read.
            if (managedCount > 1)
            {
                SetupLog.WriteToLog("One msi node must have a Managed attribute value of 1 in the Setup.xml file. Setup must exit.");
                // We don't have a package with the Managed attribute. We need to stop.
                return false;
            }

            // Now parse the Properties and Child Packages (in that order). 
            foreach (XmlNode pkgItem in msiNode.ChildNodes)
            {
                switch (pkgItem.Name.ToLower())
                {
                    case "properties":
                        if (!ParsePropertiesNode(pkgItem, msiObject))
                        {
                            return false;
                        }
                        break;
                    case "pdm":
                        // Only children of an Msi element are handled; a pdm nested inside a pdm
                        // has msiNode named pdm and is skipped silently.
                        if (msiNode.Name.ToLower() == "msi")
                        {
                            CProductMsiPdm pdmSetting = new CProductMsiPdm(_iProperties, _iProdMsiMgr);
                            pdmSetting.ProductType = "pdm";
                            // The pdm is linked to its parent and attached before its own
                            // attributes are parsed.
                            pdmSetting.Parent = msiObject;

                            // This will add the PDM as a tree node in the 
                            // product msi for proper parent/child relationship.
                            msiObject.AddPdm(pdmSetting);

                            if (!ParseMsiNode (pkgItem, pdmSetting))
                            {
                                return false;
                            }
                        }
                        break;
                    default:
                        {
                            SetupLog.WriteToLog("The " + pkgItem.Name + " element in the Msi node is unrecognized.");
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores each child's name/value pair on the package, and both attributes must be
        /// nonempty. Any other attribute sets XMLParsingError here and returns false. Child element
        /// names are not checked, and an omitted attribute is stored as "".
        /// </summary>
        private bool ParsePropertiesNode(XmlNode propsNode, IProductMsi msiObject)
        {
            // Propertes node is only a collection  of 
            // name value pairs that will be set in the msi. There
            // can be an arbitrary number of children and attributes.

            foreach (XmlNode props in propsNode.ChildNodes)
            {
                if (props.NodeType != XmlNodeType.Element)
                    continue;

                string strName = "";
                string strValue = "";

                // These attributes are the individual properties.
                foreach (XmlAttribute propItem in props.Attributes)
                {
                    switch (propItem.Name.ToLower())
                    {
                        case "name":
                            if (string.IsNullOrEmpty(propItem.Value))
                            {
                                SetupLog.WriteToLog("A value in the child Properties node of the Setup.xml file is empty. Setup must exit.");
                                _iProperties.SetProperty("XMLParsingError", "1");
                            }
                            else
                            {
                                strName = propItem.Value;
                            }
                            break;
                        case "value":
                            if (string.IsNullOrEmpty(propItem.Value))
                            {
                                SetupLog.WriteToLog("A value in the child Properties node of the Setup.xml file is empty. Setup must exit.");
                                _iProperties.SetProperty("XMLParsingError", "1");
                            }
                            else
                            {			
                                strValue = propItem.Value;
                            }
                            break;
                        default:
                            {
                                SetupLog.WriteToLog("The " + propItem.Name + " element in the child Properties node of the Setup.xml file is unrecognized. Setup must exit.");
                                _iProperties.SetProperty("XMLParsingError", "1");
                            }
                            break;
                    } // switch

                    // Checked after each attribute so the first bad one stops parsing before any
                    // pair is stored for that child.
                    if (string.Compare(_iProperties.GetProperty("XMLParsingError"), "1") == 0)
                        return false;
                }

                // Fall through - we've got valid properties - set them in the msi object.
                msiObject.SetProperty(strName, strValue);
            }

            // Reached when every child passed, and by then each pair has been stored on the
            // package in document order.
            return true;
        }

        #endregion
    }
}
