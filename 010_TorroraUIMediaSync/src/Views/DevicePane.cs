/*
 * Shows the connected device's picture zoomed to fit, and hides the picture box whenever the image
 * is null; setting the image always goes through InvokeHandler.
 */
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Image=System.Drawing.Image;

namespace Torrora.UI.MediaSync.Views
{
	public partial class DevicePane : CustomControl, IDeviceView
	{
		private IDevicePresenter _presenter;
		
		public DevicePane()
		{
			InitializeComponent();
		}

		public void AttachPresenter(IDevicePresenter presenter)
		{
			_presenter = presenter;
		}

		public Image Image
		{
			get { return _pictDevice.Image; }

			set 
			{ 
				// A null image hides the box as well as clearing it, so no empty frame is left on
				// screen.
				if (value != null)
				{
					InvokeHandler(delegate 
						{
							_pictDevice.Visible = true;
							_pictDevice.Image = value; 
						}
					);
				}
				else
				{
					InvokeHandler(delegate
						{
							_pictDevice.Visible = false;
							_pictDevice.Image = value;
						}
					);
				}
			}
		}
	}
}
