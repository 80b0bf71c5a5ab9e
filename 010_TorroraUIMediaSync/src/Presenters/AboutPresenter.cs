using System;
using System.Reflection;
using Microsoft.Win32;
using Torrora.Application.AutoUpdate;
using Torrora.Application.Utilities;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Presenter for the about box that answers every property freshly on each read.
    /// </summary>
    class AboutPresenter : DisposableBase, IAboutPresenter
    {
        private readonly IAboutView _view;
        /// <summary>
        /// Kept only so that it can be exposed through Autoupdater, and nothing in this class calls
        /// it.
        /// </summary>
        private readonly AutoUpdater _autoupdater;

        /// <summary>
        /// Gets the auto updater.
        /// </summary>
        /// <value>The auto updater.</value>
        public AutoUpdater Autoupdater {
            get { return _autoupdater; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="autoupdater">The auto updater.</param>
        public AboutPresenter(IAboutView view, AutoUpdater autoupdater)
        {
            _view = view;
            _autoupdater = autoupdater;
        }

        /// <summary>
        /// Gets the product version from the registry.
        /// </summary>
        /// <value>The product version.</value>
        public string ProductVersion
        {
            get
            {
                //Get the product version string from the registry
                RegistryKey k = Registry.LocalMachine.OpenSubKey(RegistryManager.REGKEY_INSTALL);
                // Starting from an empty string means a missing key also ends in the
                // assembly-version fallback.
                String version = "";

                // OpenSubKey returns null when the key does not exist.
                if (k != null)
                {
                    // The "as" cast yields null when the value is absent or is not a string, for
                    // example a DWORD.
                    try
                    {
                        version = k.GetValue("InstallVersion") as string;
                    }
                    finally
                    {
                        k.Close();
                    }
                }

                //If we can't get it from the registry, assume it's the same as the assembly version
                if (String.IsNullOrEmpty(version))
                {
                    // This fallback covers a missing key, a missing value, a value that is not a
                    // string and an empty value.
                    return AssemblyVersion;
                }

                return version;
            }
        }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        /// <value>The assembly version.</value>
        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Gets the assembly copyright.
        /// </summary>
        /// <value>The assembly copyright.</value>
        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // When the assembly has no such attribute, the about box shows an empty string
                // instead of failing.
                if (attributes.Length == 0)
                {
                    return "";
                }
                // Only the first matching attribute is used.
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// Gets the assembly company.
        /// </summary>
        /// <value>The assembly company.</value>
        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        /// <summary>
        /// Gets the assembly trademark.
        /// </summary>
        /// <value>The assembly trademark.</value>
        public string AssemblyTrademark
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTrademarkAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyTrademarkAttribute)attributes[0]).Trademark;
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            // The view receives this presenter and reads the version and attribute properties from
            // it.
            _view.AttachPresenter(this);        
        }
    }
}
