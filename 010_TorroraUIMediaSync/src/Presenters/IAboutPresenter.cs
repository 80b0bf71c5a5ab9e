/*
 * Read-only presenter contract behind the About view: five string properties for product and
 * assembly metadata, plus an AutoUpdater instance. Like other presenters it is started through
 * IPresenter.Start and must be disposed.
 */
using System;
using Torrora.Application.AutoUpdate;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// About Presenter Interface.
    /// </summary>
	public interface IAboutPresenter : IPresenter, IDisposable
	{
		/// <summary>
		/// Product Version.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		string ProductVersion
		{
			// Every metadata property is getter-only, so the view can read these values but cannot
			// change them.
			get;
		}

		/// <summary>
		/// Assembly Version.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		string AssemblyVersion
		{
			get;
		}

		/// <summary>
		/// Assembly Copyright.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		string AssemblyCopyright
		{
			get;
		}

		/// <summary>
		/// Assembly Company.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		string AssemblyCompany
		{
			get;
		}

		/// <summary>
		/// Assembly Trademark.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		string AssemblyTrademark
		{
			get;
		}
        AutoUpdater Autoupdater
        {
            // Getter only, so callers can use the AutoUpdater but never replace it through this
            // interface.
            get;
        }
	}
}
