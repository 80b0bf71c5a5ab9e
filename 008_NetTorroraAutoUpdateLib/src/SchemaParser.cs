/*
 * Reads an update schema XML from disk and decides what the running app version should do. The
 * root element's Version attribute names the latest release. Each UpgradePath child covers an
 * inclusive MinVersion to MaxVersion range and carries an Action, plus an UpdatedVersion for
 * downloads. ProcessSchemaXML turns the first matching path into an UpdateSchema command, and
 * ProcessPayloadSchemaXML returns the first matching path whose action leads to a download. Both
 * reload the file on every call and wrap failures in UpdateException.
 */
using System;
using System.IO;
using System.Xml;
using Net.Torrora.AutoUpdateLib.Model;
using Torrora.Application.Utilities;

namespace Net.Torrora.AutoUpdateLib
{
    public class SchemaParser
    {

        /// <summary>
        /// The version tested against every UpgradePath range.
        /// </summary>
        private readonly VersionInfo _appVersion;
        private readonly string m_schemaPath;

        //Constants
        public const string SCHEMA_XML_ATRRIB_VERSION = "Version";
        public const string SCHEMA_XML_ATTRIB_ACTION = "Action";
        public const string SCHEMA_XML_ATTRIB_MINVERSION = "MinVersion";
        public const string SCHEMA_XML_ATTRIB_MAXVERSION = "MaxVersion";
        public const string SCHEMA_XML_NODE_UPGRADEPATH = "UpgradePath";
        public const string SCHEMA_XML_ATTRIB_UPDVERSION = "UpdatedVersion";
        public const string SCHEMA_XML_NODE_FILE = "File";
        public const string SCHEMA_XML_ATTRIB_CMD = "CmdLine";
        public const string SCHEMA_XML_ATTRIB_WHATSNEW = "WhatsNewURL";
        /// <summary>
        /// Action text is upper-cased before comparison, so "Download" in the file also matches.
        /// </summary>
        public const string SCHEMA_ACTION_DOWNLOAD = "DOWNLOAD";
        public const string SCHEMA_ACTION_STOP = "STOP";
        public const string SCHEMA_ACTION_FORCE = "FORCE";

        /// <summary>
        /// SchemaParser Contructor.
        /// </summary>
        /// <param name="schemaPath"></param>
        /// <param name="appVersion"></param>
        public SchemaParser(string schemaPath, VersionInfo appVersion)
        {
            m_schemaPath = schemaPath;
            _appVersion = appVersion;
        }

        /// <summary>
        /// Processes the schema XML to get the version till which user can update.
        /// This method should be called after the schema has been downloaded and is
        /// residing on the disk.
        /// </summary>
        /// <returns></returns>
        public UpdateSchema ProcessSchemaXML()
        {
            XmlDocument schemaDoc = null;
            var found = false;

            var updateVersion = "";
            // These defaults stand until a matching path overrides them; if nothing matches, RESET
            // replaces them below.
            UpdateCommand updateCommand = UpdateCommand.CONTINUE;
            string whatsNewUrl = "";

            try
            {
                // Load Schema XML
                schemaDoc = new XmlDocument();
                schemaDoc.Load(m_schemaPath);

                // If the root Version attribute is missing, GetNamedItem returns null and the
                // failed dereference is wrapped as UpdateException below.
                var maxVersion = schemaDoc.DocumentElement.Attributes.GetNamedItem(SCHEMA_XML_ATRRIB_VERSION).InnerText;

                var upgradePaths = schemaDoc.DocumentElement.SelectNodes(SCHEMA_XML_NODE_UPGRADEPATH);

                // Paths are checked in document order and the first range containing the app
                // version wins. For example, with ranges 1.0-1.5 and 1.2-2.0, version 1.3 takes
                // the first range and the second is never read.
                foreach (XmlNode node in upgradePaths)
                {
                    if (VersionIsApplicable(node))
                    {
                        found = true;
                        // Any action not listed below falls through to CONTINUE with no target
                        // version.
                        string action = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_ACTION).InnerText.ToUpper();

                        if (action == SCHEMA_ACTION_DOWNLOAD)
                        {
                            // DOWNLOAD and FORCE both need UpdatedVersion; without it the lookup
                            // fails and parsing throws.
                            updateVersion = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_UPDVERSION).InnerText;
                            updateCommand = UpdateCommand.DOWNLOAD;
                        }
                        else if (action == SCHEMA_ACTION_STOP)
                        {
                            updateVersion = "";
                            updateCommand = UpdateCommand.STOP;
                        }
                        else if (action == SCHEMA_ACTION_FORCE)
                        {
                            updateVersion = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_UPDVERSION).InnerText;
                            updateCommand = UpdateCommand.FORCE;
                        }
                        else
                        {
                            updateVersion = "";
                            updateCommand = UpdateCommand.CONTINUE;
                        }

                        // WhatsNewURL is optional, and leaving it out keeps the empty string.
                        var whatsNew = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_WHATSNEW);
                        if (whatsNew != null)
                        {
                            whatsNewUrl = whatsNew.InnerText;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }
                // No range covers the app version, so the result is RESET with an empty target.
                if (!found)
                {
                    updateVersion = "";
                    updateCommand = UpdateCommand.RESET;
                }

                return new UpdateSchema(maxVersion, updateVersion, updateCommand, whatsNewUrl);
            }
            catch (Exception e)
            {
                // All failures, including XML load errors and missing attributes, surface as one
                // UpdateException with the original as the inner exception.
                throw new UpdateException(
                    String.Format("ERROR: {0} occured during parsing of schema file XML.",
                        e.Message), e);
            }
        }

        /// <summary>
        /// Checks to a schema XML Node whether it is applicable to the currently
        /// loaded assembly version or not.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool VersionIsApplicable(XmlNode node)
        {
            // Both bounds must exist on every UpgradePath examined. They are inclusive, so an app
            // exactly at MinVersion or MaxVersion qualifies.
            string minVersion = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_MINVERSION).InnerText;
            string maxVersion = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_MAXVERSION).InnerText;

            VersionInfo minVerion = new VersionInfo(minVersion);
            VersionInfo maxVerion = new VersionInfo(maxVersion);

            //Check if AppVersion is bound by this Upgrade path or not
            if (_appVersion >= minVerion && _appVersion <= maxVerion)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Finds the UpgradePath whose File child names the payload. Unlike ProcessSchemaXML, it
        /// skips matching paths with other actions and keeps searching. So a STOP range followed by
        /// a DOWNLOAD range that also covers the version yields the DOWNLOAD path.
        /// </summary>
        public XmlNode ProcessPayloadSchemaXML()
        {
            XmlDocument schemaDoc = null;
            XmlNodeList upgradePaths = null;
            XmlNode upgradePath = null;
            var found = false;
            try
            {
                // Load Schema XML
                schemaDoc = new XmlDocument();
                schemaDoc.Load(m_schemaPath);
                upgradePaths = schemaDoc.DocumentElement.SelectNodes(SCHEMA_XML_NODE_UPGRADEPATH);

                foreach (XmlNode node in upgradePaths)
                {
                    if (VersionIsApplicable(node))
                    {
                        string action = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_ACTION).InnerText.ToUpper();

                        if ((action == SCHEMA_ACTION_DOWNLOAD) || (action == SCHEMA_ACTION_FORCE))
                        {
                            string updateVersion = node.Attributes.GetNamedItem(SCHEMA_XML_ATTRIB_UPDVERSION).InnerText;
                            found = true;
                            upgradePath = node;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                // Here, no downloadable path for this version is an error rather than a RESET.
                if (!found)
                {
                    throw new UpdateException(
                        String.Format("ERROR: Unable to locate install instructions for version {0}.",
                                        _appVersion));
                }

                return upgradePath;
            }
            catch (UpdateException)
            {
                // Its own UpdateException passes through unchanged, so the message is not wrapped
                // a second time by the general handler.
                throw;
            }
            catch (Exception e)
            {
                throw new UpdateException(
                    String.Format("ERROR: {0} occured during parsing of schema file XML.",
                        e.Message), e);
            }
        }
    }
}
