/*
 * Places the device picture beside a tab control whose tabs are hidden, with one page each for the
 * password, memory, progress, status, connection override, retry and sync result views. Each child
 * pane is exposed through its view interface so that a presenter can drive it. The presenter picks
 * a view with ShowView(ActiveView), which maps the view to its page and selects that page through
 * InvokeHandler. A delay set through TabSwitchDelay applies once, to the next real switch. Locale
 * changes stay hooked to InitializeStrings until the pane is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Properties;
using Image=System.Drawing.Image;

namespace Torrora.UI.MediaSync.Views
{
	public partial class GlobalStatusPane : CustomControl, IGlobalStatusView
	{
		#region Member Vars

		private readonly MemoryDrivePane _drivePaneMemoryMusic;
		private readonly MemoryDrivePane _drivePaneMemoryPicture;
		private readonly MtpConnectPane _paneMtpConnect;
		private readonly PasswordPane _panePassword;
		private readonly ProgressPane _paneProgress;
		private readonly RetryPane _paneRetry;
		private readonly StatusPane _paneStatus;
		private readonly CustomTabPage _tabMemory;
		private readonly CustomTabPage _tabMtpOverride;
		private readonly CustomTabPage _tabPassword;
		private readonly CustomTabPage _tabProgress;
		private readonly CustomTabPage _tabRetry;
		private readonly CustomTabPage _tabStatus;
		private readonly CustomTabPage _tabSyncResult;
		private IGlobalStatusPresenter _presenter;
		/// <summary>
		/// Milliseconds to block before the next switch to a different page; reset to 0 after that
		/// switch.
		/// </summary>
		private int _tabSwitchDelay;
		/// <summary>
		/// The page last asked for; off the UI thread the switch to it is only queued, so the
		/// selected page can still be the one before.
		/// </summary>
		private CustomTabPage _shownTab;

		#endregion

		public GlobalStatusPane()
		{
			InitializeComponent();

			// Hook Locale Change Event Handlers
			MediaSyncApplicationContext.LocaleChanged += InitializeStrings;

			// Instantiate Panes
			_panePassword = new PasswordPane {Dock = DockStyle.Fill};
			_drivePaneMemoryMusic = new MemoryDrivePane {Dock = DockStyle.Fill};
			_drivePaneMemoryPicture = new MemoryDrivePane {Dock = DockStyle.Fill};
			_paneProgress = new ProgressPane {Dock = DockStyle.Fill};
			_paneStatus = new StatusPane {Dock = DockStyle.Fill};
			_paneMtpConnect = new MtpConnectPane {Dock = DockStyle.Fill};
			_paneRetry = new RetryPane {Dock = DockStyle.Fill};

			// Instantiate Tabs
			_tabMemory = new CustomTabPage();
			_tabPassword = new CustomTabPage();
			_tabProgress = new CustomTabPage();
			_tabStatus = new CustomTabPage();
			_tabMtpOverride = new CustomTabPage();
			_tabRetry = new CustomTabPage();
			_tabSyncResult = new CustomTabPage();

			// Add tabs to pages
			_tabPassword.Controls.Add(_panePassword);
			_tabMemory.Controls.Add(_drivePaneMemoryMusic);
			_tabMemory.Controls.Add(_drivePaneMemoryPicture);
			_tabProgress.Controls.Add(_paneProgress);
			_tabStatus.Controls.Add(_paneStatus);
			_tabMtpOverride.Controls.Add(_paneMtpConnect);
			_tabRetry.Controls.Add(_paneRetry);

			// Add Tabs to tab control
			_tabDeviceStatus.Controls.Add(_tabMemory);
			_tabDeviceStatus.Controls.Add(_tabPassword);
			_tabDeviceStatus.Controls.Add(_tabProgress);
			_tabDeviceStatus.Controls.Add(_tabStatus);
			_tabDeviceStatus.Controls.Add(_tabMtpOverride);
			_tabDeviceStatus.Controls.Add(_tabRetry);
			_tabDeviceStatus.Controls.Add(_tabSyncResult);

			// Attach tab selector event
			_tabDeviceStatus.SelectedTabChanged += OnSelectedTabChanged;

			// Set up default view
			ShowView(_tabStatus);
		}

		public int TabSwitchDelay
		{
			// Set this just before ShowView to keep the current page on screen longer; only the
			// next switch to a different page waits.
			set { _tabSwitchDelay = value; }
		}

		public bool DeviceVisible
		{
			// Shows or hides the device picture beside the tabs; the designer starts it hidden.
			set { InvokeHandler(delegate { _paneDevice.Visible = value; }); }
		}

		public IStatusView StatusPane
		{
			get { return _paneStatus; }
		}

		public IMtpConnectView MtpConnectPane
		{
			get { return _paneMtpConnect; }
		}

		public IRetryView RetryPane
		{
			get { return _paneRetry; }
		}

		public void AttachPresenter(IGlobalStatusPresenter presenter)
		{
			_presenter = presenter;
		}

		public IDeviceView DevicePane
		{
			get { return _paneDevice; }
		}

		public IPasswordView PasswordPane
		{
			get { return _panePassword; }
		}

		public IMemoryDriveView MemoryMusicPane
		{
			get { return _drivePaneMemoryMusic; }
		}

		public IMemoryDriveView MemoryPicturePane
		{
			get { return _drivePaneMemoryPicture; }
		}

		public IProgressView ProgressPane
		{
			get { return _paneProgress; }
		}

		/// <summary>
		/// A value not listed here selects nothing and leaves the delay as it is.
		/// </summary>
		public void ShowView(ActiveView view)
		{
			switch (view)
			{
				case ActiveView.Memory:
					ShowView(_tabMemory);
					break;
				case ActiveView.Password:
					ShowView(_tabPassword);
					break;
				case ActiveView.Progress:
					ShowView(_tabProgress);
					break;
				case ActiveView.Status:
					ShowView(_tabStatus);
					break;
				case ActiveView.MtpConnect:
					ShowView(_tabMtpOverride);
					break;
				case ActiveView.Retry:
					ShowView(_tabRetry);
					break;
				case ActiveView.SyncResult:
					ShowView(_tabSyncResult);
					break;
			}
		}

		private void OnSelectedTabChanged(object sender, EventArgs e)
		{
			// Moves keyboard focus into the password box whenever the password page becomes
			// selected, whichever way it was selected.
			if (_tabDeviceStatus.SelectedTab == _tabPassword)
			{
				_panePassword.GivePasswordFocus();
			}
		}

		private void ShowView(CustomTabPage page)
		{
			// If the page is already showing or asked for, nothing happens and the pending delay
			// is kept for the next real switch. Example: with TabSwitchDelay set to 500 and the status page
			// selected, ShowView(ActiveView.Progress) blocks the calling thread for 500 ms,
			// selects the progress page, then sets the delay to 0, so a following
			// ShowView(ActiveView.Retry) switches at once.
			CustomTabPage tab = _shownTab;

			if (page != tab)
			{
				// Sleep the current thread for any required delay
				System.Threading.Thread.Sleep(_tabSwitchDelay);

				// Switch to the new tab
				_shownTab = page;
				InvokeHandler(delegate { _tabDeviceStatus.SelectedTab = page; });

				// Reset the tab switch delay to 0ms
				_tabSwitchDelay = 0;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The presenter is disposed together with the pane, and the locale handler is
				// removed so the application context no longer references this pane.
				if (_presenter != null)
				{
					_presenter.Dispose();
				}
				MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
				
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
	}
}
