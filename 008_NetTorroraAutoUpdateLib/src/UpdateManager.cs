/*
 * Drives an update from start to finish. CheckForUpdate hands the schema download to an HTTP
 * downloader, GetPayload parses the saved schema and starts the payload download, and
 * ExecuteUpdate checks the installer's code signature and certificate chain before launching it.
 * The downloader's five events are raised again as UpdateManager events with the manager as
 * sender, so callers subscribe only here. Each call reads the shared path, schema name, URL and
 * app name fields, so setting a property affects the next call. The calls are meant to run in
 * order: CheckForUpdate, then GetPayload once UpdateManagerSchemaDownloaded fires, then
 * ExecuteUpdate on a downloaded file.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Net.Torrora.AutoUpdateLib.Model;
using Net.Torrora.AutoUpdateLib.Signature;
using Torrora.Application.Utilities;

namespace Net.Torrora.AutoUpdateLib
{
	/// <summary>
	/// The UpdateManager class is the front-end class of AutoUpdate.
	/// 
	/// Creation, execution and access to internal members of the AutoUpdate object is facilitated through the UpdateManager class.
	/// UpdateManager facilitates the following AutoUpdate operations: 
	/// - Schema and payload download
	///     - Schema and payload download events are exposed to the user
	/// - Error handling
	/// - File signature verification
	/// </summary>
	public class UpdateManager
	{       
		/// <summary>
		/// The four certificate constants are whole distinguished-name components that HasNameParts
		/// looks for in the signer's issuer and subject. CertSubjO is split on ", " so that each of
		/// its components is matched on its own.
		/// </summary>
		private const string CertIssuerO = "O=\"VeriSign, Inc.\"";
		private const string CertIssuerOu = "OU=VeriSign Trust Network";
		private const string CertSubjCn = "CN=Sample Device Maker";
		private const string CertSubjO = "O=Sample Device Maker, L=Sampletown, S=Sample Province, C=XX";
		/// <summary>
		/// Only the three-argument constructor uses this, appending the application name directly
		/// to it.
		/// </summary>
		private const string DefaultPayloadPath = "C:\\Updates\\";
		private const string DefaultSchemaFileName = "AutoUpdate.xml";

	    /// <summary>
		/// Occurs during an schema/payload download to report the progress of the download job
		/// </summary>
		public event EventHandler<UpdateManagerEventArgs> UpdateManagerMessage;

        /// <summary>
		/// Occurs when an error is encountered during an schema/payload download
		/// </summary>
		public event EventHandler<UpdateManagerEventArgs> UpdateManagerException;

		/// <summary>
        /// Occurs during a download to report the download progress
        /// </summary>
        public event EventHandler<UpdateManagerEventArgs> UpdateManagerDownloadProgress;

        /// <summary>
        /// Occurs upon completion of the schema download
        /// </summary>
		public event EventHandler<UpdateManagerEventArgs> UpdateManagerSchemaDownloaded;

		/// <summary>
		/// Occurs upon payload download completion
		/// </summary>
		public event EventHandler<UpdateManagerEventArgs> UpdateManagerPayloadDownloaded;
			
		/// <summary>
		/// The path to which the update payload is saved
		/// </summary>
		private string _payloadPath;
		
		/// <summary>
		/// Name of the schema file
		/// </summary>
		private string _schemaFile;

        /// <summary>
        /// Location from where the config file should be downloaded from
        /// </summary>
        private string _schemaURL;

		private readonly UpdateManagerType _updateManagerType;
		private string _applicationName;
		/// <summary>
		/// Assigned once by InitializeDownloadManager during construction; every download, check
		/// and cancel goes through it.
		/// </summary>
		private IDownloader _downloader;
        private VersionInfo _appVersion;

        /// <summary>
        /// Instantiation of UpdateManager and all related internal subcomponents.
        /// </summary>
        /// <param name="appName">The name of the application for which we would like to get an update</param>
        /// <param name="schemaURL">The location from where the config file(AutoUpdate.xml) should be downloaded from</param>
        /// <param name="managerType"> Specifies the update manager engine type we would like to use </param>
        public UpdateManager(string appName, string schemaURL, UpdateManagerType managerType)
        {
            _updateManagerType = managerType;
            _applicationName = appName;
            _appVersion = new VersionInfo();
            // For example, appName MyApp gives the payload path C:\Updates\MyApp\.
            _payloadPath = DefaultPayloadPath + appName + "\\";
            _schemaFile = DefaultSchemaFileName;
            _schemaURL = schemaURL;

            // An unsupported managerType, such as BITS, throws InvalidOperationException here, so
            // construction fails instead of leaving _downloader null.
            InitializeDownloadManager(managerType);
        }

        /// <summary>
        /// Instantiation of UpdateManager and all related internal subcomponents.
        /// </summary>
        /// <param name="appName">The name of the application for which we would like to get an update</param>
        /// <param name="localPath">The location to which the schema and payload should be downloaded to</param>
        /// <param name="schemaFileName">The name which should be given to the schema file after it is downloaded</param>
        /// <param name="schemaURL">The location from where the config file(AutoUpdate.xml) should be downloaded from</param>
        /// <param name="managerType">Specifies the update manager engine type we would like to use</param>
		public UpdateManager(string appName, string localPath, string schemaFileName, string schemaURL, UpdateManagerType managerType)
		{
		    _updateManagerType = managerType;
		    _applicationName = appName;
		    _appVersion = new VersionInfo();
		    // localPath is stored as given, and GetPayload later appends the schema name with no
		    // separator, so it should end with a path separator.
		    _payloadPath = localPath;
		    _schemaFile = schemaFileName;
		    _schemaURL = schemaURL;
        
            InitializeDownloadManager(managerType);
        }
    
		/// <summary>
		/// Static method to start the specified windows service.
		/// </summary>
		/// <param name="serviceName"></param>
		public static void StartService(string serviceName) 
		{
			// Utils.StartService wraps any failure in UpdateException.
			Utils.StartService(serviceName);
		}
        
	    /// <summary>
		/// Static method to indicate whether the specified window service is currently running.
		/// </summary>
		/// <param name="serviceName"></param>
		public static bool ServiceRunning(string serviceName) 
		{
			// A service in StartPending counts as not running, and failures arrive as
			// SystemException rather than UpdateException.
			return Utils.ServiceRunning(serviceName);
		}

		/// <summary>
		/// Starts the process of checking for an update. This method launches the schema download job using the underlying download manager specified and utilizes it to download the schema.
		/// </summary>
		/// <param name="currentVersion">The current applications version as per the version found in the apps version resource</param>
		public void CheckForUpdate (VersionInfo currentVersion)
		{
		    // AppVersion reflects the last version passed in. The outcome of the check comes back
		    // through the re-raised downloader events, not as a return value.
		    _appVersion = currentVersion;
			_downloader.CheckForUpdate(currentVersion, _applicationName, _schemaFile, _payloadPath, _schemaURL);
		}

		/// <summary>
		/// Generates the payload update job using the updated locally downloaded schema file and launches the download job
		/// </summary>
		/// <param name="currentVersion">The current applications version as per the version found in the apps version resource</param>
		public void GetPayload(VersionInfo currentVersion)
		{
			_appVersion = currentVersion;
			// Reads the schema saved by the earlier CheckForUpdate download, at _payloadPath and
			// _schemaFile joined with no separator.
			SchemaParser p = new SchemaParser(_payloadPath + _schemaFile, _appVersion);

			try
			{
				// If ProcessPayloadSchemaXML throws an UpdateException, it becomes an
				// ErrorNoPayloadDetails event below; any other exception reaches the caller.
				XmlNode xmlPayloadInfo = p.ProcessPayloadSchemaXML();	
				// Only the direct File children of the payload node are collected, and the whole
				// list is handed to the downloader.
				XmlNodeList filesNode = xmlPayloadInfo.SelectNodes("File");

				if (filesNode != null && filesNode.Count > 0)
				{
					// The payload node must carry an UpdatedVersion attribute; its text is passed
					// to the downloader as the version being applied.
					string updateVersion = xmlPayloadInfo.Attributes.GetNamedItem("UpdatedVersion").InnerText;
					_downloader.Download(filesNode, updateVersion, _applicationName, _payloadPath);
				}
				else
				{
					// A missing or empty File list is reported through the exception event rather
					// than thrown, so GetPayload still returns normally.
					UpdateException ex = new UpdateException("Unable to generate payload job. No downloadable file details specified.");
					if (UpdateManagerException != null) UpdateManagerException(this, new UpdateManagerEventArgs(ex, UpdateManagerEventArgs.FailureReason.ErrorNoPayloadDetails));
				}
			}
			catch(UpdateException ex)
			{
				if (UpdateManagerException != null) UpdateManagerException(this, new UpdateManagerEventArgs(ex, UpdateManagerEventArgs.FailureReason.ErrorNoPayloadDetails));
			}
		}

		/// <summary>
		/// Executes the update executable referred path using the updater options specified
		/// </summary>
		/// <returns>
		/// <see cref="SignatureState"/>, Provides an summary of results returned from the verification process
		/// </returns>
		/// <exception cref="UpdateException">
		/// Thrown if file signature validation fails to run the update file. 
		/// </exception>
		public SignatureState ExecuteUpdate(string executionPath)
		{
			// The defaults require the expected publisher certificate and use SHA1 for the file
			// signature check.
			return ExecuteUpdate(executionPath, true, SignatureType.SHA1);
		}

		/// <summary>
		/// Executes the update executable referred path using the updater options specified
		/// </summary>
		/// <param name="executionPath"></param>
		/// <param name="verifyTORRORACertificate"></param>
		/// <returns>
		/// <see cref="SignatureState"/>, Provides an summary of results returned from the verification process
		/// </returns>
		/// <exception cref="UpdateException">
		/// Thrown if file signature validation fails to run the update file. 
		/// </exception>
		public SignatureState ExecuteUpdate(string executionPath, bool verifyTORRORACertificate, SignatureType fileSignatureHashType)
		{
			try
			{
				// Verification always runs first, and the file is started only if it returns NONE.
				SignatureState signState = VerifySignature(executionPath, verifyTORRORACertificate, fileSignatureHashType);

				if (signState == SignatureState.NONE)
				{
					// Any other state returns without launching, so callers must inspect the
					// result to tell a refused launch from a started one.
					Process.Start(executionPath);
				}    

				return signState;
			}
            catch (UpdateException)
            {
                // UpdateExceptions, including those from VerifySignature, pass through unchanged
                // so they are not wrapped twice.
                throw;
            }
            catch(Exception ex)
            {
                // Any other failure, including one from Process.Start, is wrapped with the file
                // path in the message.
                throw new UpdateException(string.Format("ERROR: {0} occured while attempting to run update file {1}.", ex.Message, executionPath), ex);
            }
		}

		/// <summary>
		/// This method cancels the download job through the underlying download manager.
		/// </summary>
		public void CancelJob()
		{
			// Cancellation is by name, so it targets the job started under the current AppName.
			_downloader.Cancel(_applicationName);
		}

		/// <summary>
		/// Initializes the download manager component to the corresponding type specified by UpdateManager. Only the HTTPDownloader is supported.
		/// </summary>
		/// <param name="managerType">Specifies the download manager type we would like to initialize and use</param>
		private void InitializeDownloadManager(UpdateManagerType managerType)
		{
		    switch (managerType)
		    {
		        case UpdateManagerType.HTTP:
		            _downloader = new HTTPDownloader(this);
		            break;
		        default:
		            throw new InvalidOperationException("Invalid UpdateManagerType, current implementation only supports HTTP.");
		    }

		    // Each handler below forwards one downloader event with this manager as sender;
		    // subscribing here is only possible because the switch either assigned _downloader or
		    // threw.
		    _downloader.PayloadDownloadCompleted += HandlePayloadDownloadCompleted;
			_downloader.SchemaDownloadCompleted  += HandleSchemaDownloadCompleted;
			_downloader.DownloaderMessage        += HandleDownloaderMessage;
			_downloader.DownloaderException      += HandleDownloaderException;
            _downloader.DownloadProgress         += HandleDownloadProgress;
		}

        private void HandleDownloadProgress(object sender, UpdateManagerEventArgs args)
        {
            // The args pass through untouched, so subscribers see exactly the downloader's data.
            if (UpdateManagerDownloadProgress != null) UpdateManagerDownloadProgress(this, args);
        }

	    private void HandleDownloaderException(object sender, UpdateManagerEventArgs args)
	    {
	        if (UpdateManagerException != null) UpdateManagerException(this, args);
	    }

	    private void HandleDownloaderMessage(object sender, UpdateManagerEventArgs e)
	    {
	        if (UpdateManagerMessage != null) UpdateManagerMessage(this, e);
	    }

	    private void HandleSchemaDownloadCompleted(object sender, UpdateManagerEventArgs e)
	    {
	        if (UpdateManagerSchemaDownloaded != null) UpdateManagerSchemaDownloaded(this, e);
	    }

	    private void HandlePayloadDownloadCompleted(object sender, UpdateManagerEventArgs e)
	    {
	        if (UpdateManagerPayloadDownloaded != null) UpdateManagerPayloadDownloaded(this, e);
	    }

	    /// <summary>
		/// Validates the signature authenticity on the existing file at the specified file path. This method requires the publisher's TORRORA certificate, it can also be used to verify the signature on any executable.
		/// </summary>
		/// <param name="filePath">The path on disk to the file to verify</param>
		/// <returns>
		/// <see cref="SignatureState"/>, Provides an summary of results returned from the verification process
		/// </returns>
		/// <example>
		/// The sample shows how to call the VerifySignature method.
		/// <code>
		///if (!System.IO.File.Exists(payloadPath + "AppLoader.exe"))
		///{
		///    Console.WriteLine("\tERROR : Specified File does not exist {0}", payloadPath + "AppLoader.exe");
		///    return;
		///}
		///
		///SignatureState signState = updateManager.VerifySignature(payloadPath + "AppLoader.exe");
		/// </code>
		/// </example>
		public SignatureState VerifySignature(string filePath)
		{
			// Uses the same defaults as the one-argument ExecuteUpdate: publisher check on, with
			// SHA1.
			return VerifySignature(filePath, true, SignatureType.SHA1);
		}

		/// <summary>
		/// Validates the signature authenticity on the existing file at the specified file path. This method optionally requires the publisher's TORRORA certificate, it can also be used to verify the signature on any executable.
		/// </summary>
		/// <param name="filePath">The path on disk to the file to verify</param>
		/// <param name="verifyTORRORACertificate">Determines whether we verify the end certificate against RIMs signature or verify whether its signed by any trusted certificate</param>
		/// <returns>
		/// <see cref="SignatureState"/>, Provides an summary of results returned from the verification process
		/// </returns>
		/// <example>
		/// The sample shows how to call the VerifySignature method.
		/// <code>
		///if (!System.IO.File.Exists(payloadPath + "AppLoader.exe"))
		///{
		///    Console.WriteLine("\tERROR : Specified File does not exist {0}", payloadPath + "AppLoader.exe");
		///    return;
		///}
		///
		///SignatureState signState = updateManager.VerifySignature(payloadPath + "AppLoader.exe", false, SignatureType.SHA1);
		/// </code>
		/// </example>
		public SignatureState VerifySignature(string filePath, bool verifyTORRORACertificate, SignatureType fileSignatureHashType)
		{
			// foundTORRORACert records whether the signer passed the publisher check.
			// foundRootCert starts true and turns false only when the online build reports
			// RevocationStatusUnknown, which triggers the offline retry.
			bool foundTORRORACert = false;
            bool foundRootCert = true;

			SignatureState signState;

			try
			{
				// A missing file returns FILE_NOT_FOUND without touching any certificate code.
				if(File.Exists(filePath))
				{
                    X509Chain chain;
                    
                    SignatureValidator signVal = new SignatureValidator(filePath, fileSignatureHashType);
                    // Any state other than NONE from the file signature check is returned as it
                    // is, skipping all certificate checks.
                    signState = signVal.Validate();

                    if (signState == SignatureState.NONE)
                    {
                        // Takes the signer's certificate from the file's embedded signature; for
                        // an unsigned file this throws a CryptographicException, which is handled
                        // below.
                        X509Certificate2 cert = new X509Certificate2(X509Certificate2.CreateFromSignedFile(filePath));
                        // The first attempt checks revocation online and allows up to two minutes
                        // for fetching revocation data.
                        chain = PrepCertChain(X509RevocationMode.Online);

                        // This replaces the NoFlag set by PrepCertChain, so expired or
                        // not-yet-valid certificates do not by themselves fail the build.
                        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreNotTimeValid;

                        bool chainValid = chain.Build(cert);

                        if (!chainValid)
                        {
                            // Only RevocationStatusUnknown leads to a retry; any other failure
                            // keeps chainValid false and ends as CERTIFICATE_CHAIN_INVALID.
                            foreach (X509ChainStatus status in chain.ChainStatus)
                            {
                                if (status.Status == X509ChainStatusFlags.RevocationStatusUnknown)
                                {
                                    foundRootCert = false;
                                    break;
                                }
                            }
                        }

                        if (!chainValid && !foundRootCert)
                        {
                            // The second attempt uses only revocation data already cached on the
                            // machine, and its result alone decides the outcome.
                            chain = PrepCertChain(X509RevocationMode.Offline);
                            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreNotTimeValid;

                            chainValid = chain.Build(cert);
                        }
                        // when TORRORA certificate verification is requested the signing certificate must be the TORRORA code signing certificate,
                        // otherwise any valid chain is accepted
                        if (chainValid)
                        {
                            if (verifyTORRORACertificate)
                            {
                                // ChainElements[0] is the end certificate the chain was built for,
                                // which is the file's signer.
                                X509Certificate2 signer = chain.ChainElements[0].Certificate;

                                // The issuer must contain both the OU and O components, and the
                                // subject must contain the CN and every component of CertSubjO.
                                // Each must match one whole component exactly.
                                if (HasNameParts(signer.IssuerName, CertIssuerOu, CertIssuerO) &&
                                    HasNameParts(signer.SubjectName, CertSubjCn) &&
                                    HasNameParts(signer.SubjectName, CertSubjO.Split(new[] { ", " }, StringSplitOptions.None)))
                                {
                                    foundTORRORACert = true;
                                }
                            }
                            else
                            {
                                foundTORRORACert = true;
                            }
                            // signState stays NONE only when the chain is valid and, if the check
                            // was requested, the publisher matched.
                            if (verifyTORRORACertificate && !foundTORRORACert)
                            {
                                signState = SignatureState.TORRORA_CERTIFICATE_NOT_FOUND;
                            }
                        }
                        else
                        {
                            signState = SignatureState.CERTIFICATE_CHAIN_INVALID;
                        }
                    }
                }
                else
                {
                    signState = SignatureState.FILE_NOT_FOUND;
                }
			}
		    catch (CryptographicException ex)
			{  
				// Failures are sorted by message text: a missing file or a missing signer object
				// becomes a state, and anything else is rethrown as UpdateException.
				if (ex.Message.Contains("The system cannot find the file specified"))
				{
					signState = SignatureState.FILE_NOT_FOUND;
				}
				else if (ex .Message.Contains("Cannot find the requested object"))
				{
					signState = SignatureState.CERTIFICATE_NOT_FOUND;
				}
			    else
			    {
			        throw new UpdateException(string.Format("ERROR: {0} occured while attempting to verify digital signature on file {1}.", ex.Message, filePath), ex);
			    }
			}
            catch(Exception ex)
            {
                // Every other failure is wrapped, so the only exception this method ever throws is
                // UpdateException.
                throw new UpdateException(string.Format("ERROR: {0} occured while attempting to verify digital signature on file {1}.", ex.Message, filePath), ex); 
            }
			return signState;        
		}

        /// <summary>
        /// Checks that every given component appears as a whole component of the distinguished name
        /// </summary>
        /// <param name="name">Distinguished name to inspect</param>
        /// <param name="parts">Components such as "CN=value"</param>
        /// <returns>True if all components are present</returns>
        private static bool HasNameParts(X500DistinguishedName name, params string[] parts)
        {
            // Decoding with UseNewLines puts one component per line; for example, CN=A, O=B
            // becomes the lines CN=A and O=B. Splitting on both line-ending styles and trimming
            // leaves the exact components.
            string[] rdns = name.Decode(X500DistinguishedNameFlags.UseNewLines).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < rdns.Length; i++)
            {
                rdns[i] = rdns[i].Trim();
            }

            foreach (string part in parts)
            {
                // Array.IndexOf needs an exact, case-sensitive match of a whole component, so O=B
                // matches but O= or a substring does not. A single missing part returns false.
                if (Array.IndexOf(rdns, part.Trim()) < 0)
                {
                    return false;
                }
            }
            // An empty parts list returns true.
            return true;
        }

        /// <summary>
        /// Preparing cert chain
        /// </summary>
        /// <param name="mode">Cert Revocation Mode</param>
        /// <returns>X509Chain</returns>
        private X509Chain PrepCertChain(X509RevocationMode mode)
        {
            X509Chain chain = new X509Chain();

            // Revocation is checked for the end and intermediate certificates but not for the
            // root.
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

            if (mode == X509RevocationMode.Online)
            {
                // The two-minute limit applies only online, since an offline build fetches
                // nothing.
                chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 0, 2, 0);
            }

            chain.ChainPolicy.RevocationMode = mode;

            return chain;
        }
		
		#region Properties
        /// <summary>
		/// Path to which the update payload is downloaded.
		/// </summary>
		public string PayloadPath
		{
			get
			{
				return _payloadPath;
			}
			set
			{
				// Changing the path moves both where GetPayload looks for the schema and where the
				// next download is saved.
				_payloadPath = value;
			}
		}
	   
	    /// <summary>
		/// Contains version information of the application which was passed to the UpdateManager during instantiation using the VersionInfo class
		/// </summary>
		public VersionInfo AppVersion
		{
			get
			{
				// Holds the version from the last CheckForUpdate or GetPayload call; before either
				// call, it is the fresh VersionInfo created in the constructor.
				return _appVersion;
			}
		}

		/// <summary>
		/// The application name for which the update is performed.
		/// </summary>
		public string AppName
		{
			get
			{
				return _applicationName;
			}
			set
			{
				// Later downloads and CancelJob use the new name, so a job started under the old
				// name is no longer the one CancelJob cancels.
				_applicationName = value;
			}
		}

		/// <summary>
		/// Name of the schema file
		/// </summary>
		public string SchemaFileName
		{
			get 
			{
				return _schemaFile;
			}
			set 
			{
				_schemaFile = value;
			}
		}

	    /// <summary>
		/// URL Location to which the config file(AutoUpdate.xml) should be downloaded from
		/// </summary>
		public string SchemaURL
		{
			get 
			{
				return _schemaURL;
			}
			set 
			{
				_schemaURL = value;
			}
		}

	    /// <summary>
		/// Currently used download manager type
		/// </summary>
		public UpdateManagerType UpdateManagerType
		{
			get
			{
				// This is read-only because the downloader is chosen once in the constructor and
				// never replaced.
				return _updateManagerType;
			}
		}
		#endregion
	}
}
