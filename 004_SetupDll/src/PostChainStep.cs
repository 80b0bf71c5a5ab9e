/*
 * Runs once the chaining installer package has finished. For a normal install it passes any reboot
 * request from the prerequisite chainer into the REBOOT property. For an administrative install it
 * copies each product's support files from SourceDir into TARGETDIR. Any copy failure becomes a
 * SetupException whose text comes from the resource table in the culture set in the constructor.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.IO;

namespace SetupDll
{
	/// <summary>
	/// Step after the chaining MSI has completed
	/// </summary>
	public class PostChainStep : Step
	{
		#region Member Variables

		private IProductMsiManager _iProdMsiMgr;
		private CultureInfo _ci;

		// Exception Resource Manager
		ResourceManager locRm = new ResourceManager("SetupDll.Resources.SetupStrings", Assembly.GetExecutingAssembly());

		#endregion

		public PostChainStep(IProperties iProperties, ISequence iSequence, IProjectHooks iProjectHooks, IProductMsiManager iProdMsiMgr)
			: base(iProperties, iSequence, iProjectHooks)
		{
			_iProdMsiMgr = iProdMsiMgr;
			// Get the UI language from MSI and create a culture
			_ci = new CultureInfo(_iProperties.GetProperty("langXXXX"));
		}

		protected override void RunExtended ()
		{
			// If an administrative installation, copy the extra support files such 
			// as the pre-reqs and licenses into the admin images. 
			if (_iProperties.IsAdminInstall())
				AfterExecuteChainAdmin();
			else
				AfterExecuteChainInstall();
		}

		private void AfterExecuteChainInstall()
		{
			// Check for a reboot from the prereq chainer
			string reboot = _iProperties.GetProperty("REBOOT_CHAIN");
			// A null or empty REBOOT_CHAIN means no reboot was requested, so REBOOT is left as it
			// was.
			if ( ( reboot != null ) && ( reboot.Length > 0 ) )
			{
				SetupLog.WriteToLog("Setting the REBOOT property to: " + reboot);
				_iProperties.SetProperty("REBOOT", reboot);
			}
		}

		private void AfterExecuteChainAdmin()
		{
			// The admin image is complete within the chaining MSI. All necessary files
			// have been copied to the destination with the chaining MSI. 
			// We need to copy the support files (such as licences and prereqs) to the admin image.

			try
			{
				CopyAdminSupportFiles();
			}

			catch (Exception)
			{
				// Every exception from the copy ends here, whether from a missing product, a
				// missing file or a path. The log line and the localized ADMIN_FILECOPY_FAILED
				// text take its place.
				SetupLog.WriteToLog("The support files for the admin install failed to copy to the destination folder.");
				
				// Throw a setup exception with the exception that occurred
				throw new SetupException(locRm.GetString("ADMIN_FILECOPY_FAILED", _ci));
			}
		}
		
		// Copy the redist files, if any, into the admin image
		private void CopyAdminSupportFiles()
		{
			SetupLog.WriteToLog("Copying the support files for the admin install.");

			// Create the Source (Cache) and Target Path strings
			String sourcePath = _iProperties.GetProperty("SourceDir");
			String targetPath = _iProperties.GetProperty("TARGETDIR");
			
			String[] productArray = _iProdMsiMgr.GetProductList();
			
			// A null product list means there is nothing to copy and the image is left unchanged.
			if (productArray != null)
			{
				IProductMsi prodMsi;
				String supportFileSource;
				String supportFileTarget;

				// Go through each product
				foreach (String productType in productArray)
				{
					// Get a ProductMsi object for the particular MSI
					prodMsi = _iProdMsiMgr.GetProduct(productType);

					// Go through the support files for that product
					foreach (String supportFile in prodMsi.SupportFileList)
					{
						// Both paths add the file name after a backslash, so SourceDir "D:\Setup"
						// and "License.rtf" give "D:\Setup\License.rtf".
						supportFileSource = sourcePath + "\\" + supportFile;
						supportFileTarget = targetPath + "\\" + supportFile;

						// Overwrite is on, so existing files in the image are replaced. The first
						// failed copy stops both loops, and the files already copied stay in
						// place.
						File.Copy(supportFileSource, supportFileTarget, true);
					}
				}
			}
		}

	}
}
