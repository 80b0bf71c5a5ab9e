/*
 * Routes user actions to an attached presenter and lets the presenter drive the controls back.
 * Sync and import clicks call the presenter directly, while checkbox changes go out through
 * AutofillSelectionChanged with the new checked state. The presenter sets state through properties
 * whose control updates run inside the base class's invoke helpers. Labels come from
 * InitializeStrings, which reruns on each locale change until Dispose unhooks it.
 */
using System;
using System.Windows.Forms;
using Torrora.Media.Device;
using Torrora.Media.Sync;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views {
	public partial class MusicPane : CustomControl, IMusicView {
		public MusicPane() {
			InitializeComponent();
			// This subscribes to a static event, so the pane stays referenced by it until Dispose
			// removes this handler.
			MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
		}

		// ------------------------------------------------------------------------
		protected override void InitializeTheme() {
			base.InitializeTheme();

			_pnlBottom.Height = _pnlBottom.Height;
			_sptContainer.BackColor = Colors.SplitterColor;

			_lnkAlbumArtImport.LinkColor = Theme.Colors.InactiveLinkColor;
			_lnkAlbumArtImport.MouseEnter += (e,s) => { _lnkAlbumArtImport.LinkColor = Theme.Colors.HoverLinkColor; };
			_lnkAlbumArtImport.MouseLeave += (e,s) => { _lnkAlbumArtImport.LinkColor = Theme.Colors.InactiveLinkColor; };
			_lnkAlbumArtImport.LinkBehavior = LinkBehavior.HoverUnderline;

			_chkAutofill.Font = Theme.Fonts.DefaultFont;
		}

		// ------------------------------------------------------------------------
		public void AttachPresenter(IMusicPresenter presenter) {
			// Must run before the sync button or import link is clicked, since both click handlers
			// call the presenter directly.
			_presenter = presenter;
		}

		// ------------------------------------------------------------------------
		#region IMusicView Members
		private AutofillSelectionChanged _autofillSelectionChanged = null;

		public event AutofillSelectionChanged AutofillSelectionChanged {
			remove { _autofillSelectionChanged -= value; }
			add { _autofillSelectionChanged += value; }
		}

		public IPlaylistView PlaylistPane {
			get { return _panePlaylists; }
		}

		public ITrackView TrackPane {
			get { return _paneTracks; }
		}

		public bool Autofill {
			get { return _chkAutofill.Checked; }
			// Setting a value different from the current one raises CheckedChanged, so
			// AutofillSelectionChanged listeners also hear changes the presenter makes; setting
			// the same value raises nothing.
			set { InvokeSyncHandler(() => { _chkAutofill.Checked = value; }); }
		}

		public bool ImportAlbumArtVisible {
			set { InvokeHandler(() => { _lnkAlbumArtImport.Visible = value; }); }
		}

		public bool SyncEnabled {
			set { InvokeHandler(() => { _btnSync.Enabled = value; }); }
		}

		public bool AutofillCheckboxVisible {
			set {
				if(value) {
					InvokeHandler(() => { this._chkAutofill.Show(); });
				} else {
					InvokeHandler(() => { this._chkAutofill.Hide(); });
				}
			}
		}

		#endregion

		// ------------------------------------------------------------------------
		protected override void InitializeStrings() {
			InvokeHandler(() => {
				_btnSync.Text = Language.SyncMusic;
				_btnSync.Invalidate();
				_chkAutofill.Text = Language.Automix;
				_lnkAlbumArtImport.Text = Language.ImportAlbumArt;
			});
		}

		// ------------------------------------------------------------------------
		private void OnSyncClick(object sender, EventArgs e) {
			_presenter.StartSync();
		}

		// ------------------------------------------------------------------------
		private void OnAutofillSelectionChanged(object sender, EventArgs e) {
			// Copying the delegate first means a listener removed on another thread between the
			// check and the call cannot leave a null to invoke.
			AutofillSelectionChanged handler = _autofillSelectionChanged;
			if (handler != null) {
				handler(_chkAutofill.Checked);
			}
		}

		// ------------------------------------------------------------------------
		private void OnImportClick(object sender, LinkLabelLinkClickedEventArgs e) {
			_presenter.ImportAlbumArt();
		}

		// ------------------------------------------------------------------------
		protected override void Dispose(bool disposing) {
			if (disposing) {
				// Removing the handler before disposing stops later locale changes from relabeling
				// disposed controls.
				MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private IMusicPresenter _presenter;
	}
}
