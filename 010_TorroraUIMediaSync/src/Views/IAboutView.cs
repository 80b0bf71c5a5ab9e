namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// ABout view interface
    /// </summary>
	interface IAboutView
	{
		/// <summary>
		/// Attach the presenter to the view.
		/// </summary>
		void AttachPresenter(Presenters.IAboutPresenter presenter);
	}
}
