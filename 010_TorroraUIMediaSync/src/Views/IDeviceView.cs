/*
 * Device pane contract: a device presenter attaches, and the pane holds a readable and writable
 * device Image.
 */
using System.Drawing;
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Abstract.
    /// </summary>
	public interface IDeviceView
	{
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Device Presenter.</param>
		void AttachPresenter(IDevicePresenter presenter);

        /// <summary>
        /// Image.
        /// </summary>
		Image Image
		{
			get;
			set;
		}
	}
}
