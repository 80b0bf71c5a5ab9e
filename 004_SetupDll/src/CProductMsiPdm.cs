/*
 * A dependent (pdm) entry that reuses the base class's file, command-line and run logic and
 * records a parent product. InitializePdm chooses the source from how the manager's managed
 * product is installed. RunInstall picks a package install or a reconfiguration by product code.
 */
using System.Resources;

namespace SetupDll
{
	/// <summary>
	/// This container represents a pdm. Extends the CProductMsi class.
	/// </summary>
	public class CProductMsiPdm : CProductMsi, IProductMsiPdm
	{


        #region IProductMsi Members

		private IProductMsi _parent;
        private IProperties _iProperties;
        private IProductMsiManager _iProductMsiManager;
        private string _progresstext;
        public IProductMsi Parent
		{ 
			get 
			{
				return _parent;
			}
			set 
			{
				this._parent = value;
			}
		}

		#endregion

        public CProductMsiPdm(IProperties iProperties, IProductMsiManager iProductMsiManager)
            : base(iProperties, iProductMsiManager)
        {
            this._iProperties =  iProperties ;
            this._iProductMsiManager = iProductMsiManager ;

        }
        /// <summary>
        /// The MSI resolve path is used only when the manager's managed product reports installed;
        /// when SelectManaged returns no product, the file is initialized as not installed.
        /// </summary>
        public void InitializePdm()
        {
            // Initialize all properties and check to see if file exists.
            if (!string.IsNullOrEmpty(this.ProductCode))
            {
                IProductMsi managed = _iProductMsiManager.SelectManaged();
                if (managed == null || !managed.IsInstalled())
                {
                    this.InitializeFile(false);
                }
                else
                {
                    this.InitializeFile(true);
                }
                this.InitializeCmdLine();
            }
        }

        /// <summary>
        /// Tests FileName, not the full path, for the package, so a relative name is checked
        /// against the current directory. Unlike the base RunInstall, it runs no further pdm chain.
        /// </summary>
        public override int RunInstall()
        {
            if (this.IsInstalled())
            {
                // then call configure
                if (System.IO.File.Exists(this.FileName))
                {
                    return this.RunMsiInstallProduct();
                }
                else
                {
                    return this.RunMsiConfigureProductEx();
                }
            }
            return this.RunMsiInstallProduct();
        }

	}
}
