/*
 * Lists the device's storage drives in a drop-down and shows the chosen drive's memory use on one
 * of two pages: a usage bar or a detailed breakdown. The two pages sit in a tab control whose tabs
 * are hidden. A presenter is attached first, then fills the drop-down through InitializeDrives and
 * picks an entry with SelectDefaultDrive. User picks reach the presenter through OnDriveChanged,
 * which calls SetCurrentDrive. Selections made in code are kept out of that path, so only user
 * changes notify the presenter.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Models;
using Torrora.UI.MediaSync.Presenters;
using Torrora.Media.Device;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views
{
	/// <summary>
	/// The control that represents a <see cref="IMemoryDriveView"/> component.
	/// </summary>
	public partial class MemoryDrivePane : CustomControl, IMemoryDriveView
	{
		private readonly MemoryBarPane _memoryBarPane;
		private readonly MemoryDetailsPane _memoryDetailsPane;
		private readonly CustomTabPage _tabMemoryBar;
		private readonly CustomTabPage _tabMemoryDetails;

		private IMemoryPresenter _presenter;

		#region Construction/Disposal

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryDrivePane"/> class.
		/// </summary>
		public MemoryDrivePane()
		{
			this.InitializeComponent();

			// Dispose removes this handler, so the application context stops holding this pane
			// after disposal.
			MediaSyncApplicationContext.LocaleChanged += this.InitializeStrings;

			_memoryBarPane = new MemoryBarPane();

			_memoryDetailsPane = new MemoryDetailsPane();
			// Only the details pane fills its page; the bar pane keeps its own size.
			_memoryDetailsPane.Dock = DockStyle.Fill;

			_tabMemoryBar = new CustomTabPage();
			_tabMemoryBar.Controls.Add(_memoryBarPane);
			_memoryTabControl.Controls.Add(_tabMemoryBar);
			_tabMemoryDetails = new CustomTabPage();
			_tabMemoryDetails.Controls.Add(_memoryDetailsPane);
			_memoryTabControl.Controls.Add(_tabMemoryDetails);

			// The pane starts on the bar view, so DetailView reads false until it is set.
			ShowView(_tabMemoryBar);
		}

		#endregion

		#region Public Methods

		#region IMemoryView Members

		/// <summary>
		/// Gets or sets whether the control is visible or not.
		/// </summary>
		public new bool Visible
		{
			get
			{
				bool visible = false;
				// The getter needs the synchronous handler because the captured value must be
				// written before it is returned.
				this.InvokeSyncHandler(delegate { visible = base.Visible; });
				return visible;
			}
			set
			{
				this.InvokeSyncHandler(delegate { base.Visible = value; });
			}
		}

		/// <summary>
		/// Associates the specified <see cref="IMemoryPresenter"/> with this <see cref="IMemoryDriveView"/>.
		/// </summary>
		/// <param name="presenter">The presenter.</param>
		public void AttachPresenter(IMemoryPresenter presenter)
		{
			_presenter = presenter;
		}

		/// <summary>
		/// Initializes the list of devices.
		/// </summary>
		/// <param name="drives">The list drives currently attached to the system.</param>
		public void InitializeDrives(List<IGallaViaDriveInfo> drives)
		{
			this.InvokeSyncHandler(delegate
			{
				_ccbDrive.SuspendLayout();
				// Clearing first means repeated calls replace the list instead of appending to it;
				// an empty list leaves the drop-down empty.
				_ccbDrive.Clear();

				foreach (IGallaViaDriveInfo modelDrive in drives)
				{
					// Each entry wraps the model drive, and SelectDefaultDrive and OnDriveChanged
					// read it back through DriveInfo.Drive.
					_ccbDrive.AddItem(new DriveInfo(modelDrive));
				}

				_ccbDrive.ResumeLayout();
			});
		}

		/// <summary>
		/// Sets the drive to be selected by default, in the device drop-down.
		/// </summary>
		/// <param name="drive">The drive to be selected by default.</param>
		public void SelectDefaultDrive(IGallaViaDriveInfo drive)
		{
			// We're using begin invoke to prevent deadlock
			// on control initialization (rightclick refresh).
			this.InvokeHandler(delegate
			{
				int count = _ccbDrive.Items.Count;

				// If the supplied drive is null, fallback to the last item in the list
				if (drive == null && count > 0)
				{
					// A null drive selects the last entry; with three drives that is index 2. A
					// null drive with no entries selects nothing, because the loop below never
					// runs.
					SelectDrive(count - 1);
					return;
				}

				for (int i = 0; i < count; i++)
				{
					DriveInfo driveInfo = _ccbDrive[i] as DriveInfo;

					// of the two devices that ended up between us,
					// blackberry and this application, use the INSTANCE
					if (driveInfo != null && driveInfo.Drive == drive && (object)driveInfo != (object)drive)
					{
						SelectDrive(i);
						break;
					}
				}
			});
		}

		/// <summary>
		/// Selects the drive based on the supplied index.
		/// </summary>
		/// <param name="driveIndex">The index of the drive to select.</param>
		private void SelectDrive(int driveIndex)
		{
			// The designer already subscribes OnDriveChanged, so removing and re-adding it keeps
			// exactly one subscription. Selecting in code therefore does not call SetCurrentDrive
			// on the presenter.
			_ccbDrive.SelectionChanged -= OnDriveChanged;
			_ccbDrive.SelectedIndex = driveIndex;
			_ccbDrive.SelectionChanged += OnDriveChanged;

			// Invalidate to update the background in the
			// event that the first drive doesnt get selected
			_ccbDrive.Invalidate();
		}

		/// <summary>
		/// Gets a reference into the bar view portion of this <see cref="IMemoryDriveView"/>.
		/// </summary>
		public IMemoryView MemoryBarPane
		{
			get { return _memoryBarPane; }
		}

		/// <summary>
		/// Gets a reference into the details view portion of this <see cref="IMemoryDriveView"/>.
		/// </summary>
		public IMemoryView MemoryDetailsPane
		{
			get { return _memoryDetailsPane; }
		}

		/// <summary>
		/// Gets or sets whether the detail view is shown, or false
		/// if the bar view is shown.
		/// </summary>
		public bool DetailView
		{
			// True only while the details page is selected.
			get { return _memoryTabControl.SelectedTab == _tabMemoryDetails; }
			set
			{
				if (value)
				{
					ShowView(_tabMemoryDetails);
				}
				else
				{
					ShowView(_tabMemoryBar);
				}
			}
		}

		#endregion

		#endregion
		#region Private Methods

		/// <summary>
		/// The method that allows for dynamic skinning of the control.
		/// </summary>
		protected override void InitializeTheme()
		{
			base.InitializeTheme();

			this.InvokeHandler(delegate
			{
				_ccbDrive.NormalBackgroundImage = null;
				_ccbDrive.HoverBackgroundImage = Theme.Resources.ButtonFlatHighlight;
				_ccbDrive.NormalTextColor = Colors.LinkColor;
				_ccbDrive.HoverTextColor = Colors.LinkColor;
				_ccbDrive.NormalDropDownImage = _ccbDrive.WhiteDropDownImage;
				_ccbDrive.HoverDropDownImage = _ccbDrive.WhiteDropDownImage;
			});
		}

		/// <summary>
		/// The method that allows for dynamic locale-ing of the control.
		/// </summary>
		protected override void InitializeStrings()
		{
			this.InvokeHandler(delegate
			{
				_ccbDrive.Text = string.Empty;
			});
		}

		private void ShowView(CustomTabPage page)
		{
			CustomTabPage selectedTab = _memoryTabControl.SelectedTab;

			// The current tab is read outside the handler, and re-selecting the page already shown
			// is skipped.
			if (page != selectedTab)
			{
				this.InvokeHandler(delegate
				{
					_memoryTabControl.SelectedTab = page;
				});
			}
		}

		#region Events/Delegates

		/// <summary>
		/// Reads the entry at SelectedIndex rather than the selectedObject argument. An entry that
		/// is not a DriveInfo sends nothing to the presenter.
		/// </summary>
		private void OnDriveChanged(CustomComboBox comboBox, object selectedObject)
		{
			// Need to use descriptor, here, as the ImageList can have changed
			// when the user right-clicks. The selected index needs to remain
			// the same, though, for this to be reliable.
			DriveInfo driveInfo = _ccbDrive[_ccbDrive.SelectedIndex] as DriveInfo;

			_ccbDrive.Invalidate();

			if (driveInfo != null)
			{
				_presenter.SetCurrentDrive(driveInfo.Drive);
			}
		}

		#endregion

		#endregion
	}
}
