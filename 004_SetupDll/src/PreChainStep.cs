/*
 * Prepares the chain before any package is installed, through the Step override RunExtended. It
 * reinitializes product and PDM state when the managed product is already installed outside an
 * admin install. It then schedules every product with its PDM entries and stores the requested
 * reboot behaviour while forcing reboots off.
 */
namespace SetupDll
{
	/// Step that is run before a chain package is installed
	public class PreChainStep : Step
	{
		#region Instance Variables

		private IProductMsiManager _iProdMsiMgr;

		#endregion // Instance Variables

		#region Constructors

		/// Constructor for the class
		public PreChainStep(IProperties iProperties, ISequence iSequence, IProjectHooks iProjectHooks, IProductMsiManager iprodmsimgr)
			: base(iProperties, iSequence, iProjectHooks)
		{
			_iProdMsiMgr = iprodmsimgr;
		}
		#endregion // Constructors

		#region Controller Implementation

		// Specific Step implementation
		protected override void RunExtended()
		{
			// Refresh the currently installed product state
			IProductMsi productMsi = _iProdMsiMgr.SelectManaged();
			if (productMsi.IsInstalled())
			{
				// Admin installs skip the refresh.
				if (!_iProperties.IsAdminInstall())
				{
					_iProdMsiMgr.InitializeAll();
					_iProdMsiMgr.InitializeAllPdm();
				}
			}
			// Schedule all products
			ScheduleProducts();

			// Suppress reboots while chaining and remember the requested reboot behaviour
			string strReboot = _iProperties.GetProperty("REBOOT");
			// REBOOT is read before being overwritten; an empty request leaves REBOOT_CHAIN as it
			// was.
			_iProperties.SetProperty("REBOOT", "ReallySuppress");
			if (!string.IsNullOrEmpty(strReboot))
			{
				_iProperties.SetProperty("REBOOT_CHAIN", strReboot);
			}
		}

		/// Schedule all the products
		private void ScheduleProducts()
		{
			string[] listProducts = _iProdMsiMgr.GetProductList();

			foreach (string product in listProducts)
			{
				IProductMsi productMsi = _iProdMsiMgr.GetProduct(product);
				productMsi.Schedule();

				if (null != productMsi.PdmList)
				{
					// Schedule all .pdm products
					foreach (CProductMsiPdm productPdm in productMsi.PdmList)
					{
						productPdm.Schedule();
					}
				}

				// Each scheduled product is written back under the same name it was fetched with.
				_iProdMsiMgr.UpdateProduct(productMsi, product);
			}
		}

		#endregion // Controller Implementation
	}
}
