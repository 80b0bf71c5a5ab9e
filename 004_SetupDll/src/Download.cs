/*
 * Class for downloading the SLA and prereq files.
 */
using System;
using System.IO;
using System.Net;

namespace SetupDll
{
    public class Download
    {
        // Folder where the files will reside locally.
        private string _downloadFolder; 

        // Public properties to be visible by the test suite
        public string downloadFolder
        {
            get {  return _downloadFolder; }
        }

        // Web URI where files are stored
        private string _webURI;
        public string webURI
        {
            get { return _webURI; }
        }

        // Web Folder on URI site in case the SLA folder doesn't reside on the root folder
        private string _webFolder;
        public string webFolder
        {
            get { return _webFolder; }
        }

        public Download(string strWebFolder, string strDownloadFolder, string strWebURI)
        {
            // Set defaults if the given parameters are invalid.
            if (String.IsNullOrEmpty(strDownloadFolder))
                strDownloadFolder = Path.GetTempPath();
           
            // Tack on an http:// to the beginning of the URI if it has neither scheme.
            if (!strWebURI.StartsWith(@"http://") && !strWebURI.StartsWith(@"https://"))
                strWebURI = @"http://" + strWebURI;
            
            // Ensure the end of the URI has an ending '/'. 
            if (!strWebURI.EndsWith(@"/"))
                strWebURI += @"/";

            _webURI = strWebURI;
            _webFolder = strWebFolder;
            _downloadFolder = strDownloadFolder;
        }

        // Backwards compatibility. Delegates over to WebFolder-aware constructor above.
        public Download(string downloadFolder, string strWebURI)
            : this("", downloadFolder, strWebURI)
        {
        }

        public Download(string strWebURI)
            : this("", Path.GetTempPath(), strWebURI)
        {
        }

        /* 
         * Downloads one file from the web.
         *  
		 * @returns true if the download was successful, false otherwise.
		 * 
		 */
        public bool DownloadOneFile(String fileName)
        {

            // Produce the full name and path for the local file to save to.
            String fileUri = _webURI;
            if ( !String.IsNullOrEmpty(_webFolder) )
                fileUri += _webFolder;
            if ( !fileUri.EndsWith("/") )
                fileUri += "/";

            fileUri += fileName;
            string saveAs = Path.Combine(_downloadFolder, fileName);
            // Go download the file
            try
            {
                // Ensure the download dir exists.
                if (!Directory.Exists(_downloadFolder))
                    Directory.CreateDirectory(_downloadFolder);
                else // Remove any previous copy of the file
                {
                    if (File.Exists(saveAs))
                    {
                        File.Delete(saveAs);
                    }
                }

                WebClient myClient = new WebClient();

                DateTime dtstart = DateTime.Now;

                myClient.DownloadFile(fileUri, saveAs);

                TimeSpan Elapsed = DateTime.Now - dtstart;

                return true;
            }
            catch (WebException ex)
            {
                SetupLog.WriteToLog(string.Format("Web exception: {0} ", ex.Message));
            }
            catch (System.Security.SecurityException e)
            {
                SetupLog.WriteToLog(string.Format("Web exception: {0} ", e.Message));
            }

            return false;
        }

        /* 
         * Helper function for downloading the required SLA.ini
         */
        public bool DownloadSlaIni()
        {
            bool rv = false;
            string fileName = "SLA.ini";
            string saveAs = Path.Combine(_downloadFolder, fileName);

            if (DownloadOneFile(fileName) && File.Exists(saveAs))
                rv = true;

            return rv;
        }

    }
}
