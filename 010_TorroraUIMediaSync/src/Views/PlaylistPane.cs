/*
 * Implements the playlist view of the music sync screen as a passive pane that a presenter drives.
 * The presenter attaches itself, then pushes data sources, playlists, loading messages and wait
 * states through the public members. Each of these passes its UI work as a delegate to
 * InvokeHandler or InvokeSyncHandler. User actions flow back the other way: combo changes, item
 * clicks and check changes are forwarded to the presenter. The presenter must therefore be
 * attached before the lists raise events. Programmatic combo selection detaches the change
 * handler, so the presenter is not called back for changes it requested itself.
 */
namespace Torrora.UI.MediaSync.Views
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using Controls;
    using Torrora.Application.Logging;
    using Torrora.Application.Utilities;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Media;
    using Torrora.Media.Common;
    using Torrora.Media.Music;
    using Torrora.UI.Components;
    using Torrora.UI.Components.Animation;
    using Torrora.UI.MediaSync.Presenters;
    using Resources;
    using Theme;

    public class PlaylistPane : CustomControl, IPlaylistView
    {
        public PlaylistPane()
        {
            this.InitializeComponent();

            // Handlers are wired after InitializeComponent because the controls they reference do
            // not exist before it runs.
            _cboMusicSource.SelectionChanged += new SelectionChanged(this.OnDataSourceChanged);
            _pvwPlaylists.ItemClicked += this.OnPlaylistViewClicked;
            _pvwPlaylists.SelectionChanged += this.OnPlaylistSelectionChanged;

            _presenter = null;
            // The status label is built in code rather than by the designer, so it is added to the
            // outer table by hand and sent behind the other controls.
            _musicStatusLabel = this.CreateMusicStatusLabel();
            _musicStatusLabel.SendToBack();
            _tblOuter.Controls.Add(_musicStatusLabel);

            MediaSyncApplicationContext.LocaleChanged += this.InitializeStrings;
            // Keeps the status label stretched across the pane and pinned to its bottom edge
            // whenever the pane is resized.
            this.Resize += (e, m) =>
            {
                _musicStatusLabel.Width = this.Width;
                _musicStatusLabel.Top = this.Height - _musicStatusLabel.Height;
            };
        }

        /// <summary>
        /// Must be called before the pane raises selection, click or source events, because those
        /// handlers assert that a presenter is present.
        /// </summary>
        public void AttachPresenter(IPlaylistViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public void UpdatePlaylists(IList<IMusicPlaylist> playlists, IList<IMusicPlaylist> selectedPlaylists, IList<IMusicPlaylist> compatiblePlaylists)
        {
            this.InvokeHandler(
                () =>
                {
                    // Sets give constant-time membership tests per playlist, using the playlist
                    // type's own Equals and GetHashCode.
                    HashSet<IMusicPlaylist> selectedSet = new HashSet<IMusicPlaylist>(selectedPlaylists);
                    HashSet<IMusicPlaylist> compatibleSet = new HashSet<IMusicPlaylist>(compatiblePlaylists);

                    _pvwPlaylists.SuspendLayout();
                    // The list is rebuilt from scratch on each call, so any item state not carried
                    // by the three input lists is lost.
                    _pvwPlaylists.Clear();

                    // add back playlists
                    foreach (IMusicPlaylist playlist in playlists)
                    {
                        PlaylistItem playlistItem = new PlaylistItem(playlist);
                        // Example: playlists A, B and C, selected {B}, compatible {A, B} gives A
                        // unchecked and enabled, B checked and enabled, C unchecked and greyed
                        // out.
                        playlistItem.Checked = selectedSet.Contains(playlist);
                        playlistItem.Enabled = compatibleSet.Contains(playlist);
                        playlistItem.Dock = DockStyle.Top;
                        _pvwPlaylists.AddMediaItem(playlistItem);
                    }

                    // update to view configuration to match list items
                    _pvwPlaylists.UpdateSelection();

                    // update the music pane depending on whether there is a selected playlist
                    if (_pvwPlaylists.SelectedItem != null)
                    {
                        IMusicPlaylist selectedPlaylist = ((PlaylistItem)_pvwPlaylists.SelectedItem).Playlist;
                        _presenter.UpdateSelectedPlaylist(selectedPlaylist);
                    }

                    _pvwPlaylists.ResumeLayout();
                    // A completed playlist load also ends the library-loading indicator.
                    _tblWait.Visible = false;
                });
        }

        public void UpdateDataSources(IEnumerable<KeyValuePair<MediaSource, DataSourceStatus>> dataSources, MediaSource currentSource)
        {
            this.InvokeHandler(
                () =>
                {
                    _cboMusicSource.Clear();

                    // Maps the sources this pane can offer; any other source reported by the
                    // presenter is skipped and never appears in the combo.
                    Dictionary<MediaSource, String> syncSources = new Dictionary<MediaSource, string>();
                    syncSources[MediaSource.ITunes] = Language.ItunesPlaylistLabel;
                    syncSources[MediaSource.WindowsMediaPlayer] = Language.WMPPlaylistLabel;

                    // selectedIndex counts only the added entries. With sources [Other, WMP,
                    // ITunes] and current ITunes, the combo holds WMP at 0 and ITunes at 1, so
                    // selectedIndex becomes 1. It stays -1 when the current source is absent.
                    int selectedIndex = -1;
                    int currentIndex = 0;
                    foreach (KeyValuePair<MediaSource, DataSourceStatus> source in dataSources)
                    {
                        if (syncSources.ContainsKey(source.Key))
                        {
                            DataSourceInfo info = new DataSourceInfo();
                            info.MediaSource = source.Key;
                            _cboMusicSource.AddItem(info);

                            if (currentSource == info.MediaSource)
                            {
                                selectedIndex = currentIndex;
                            }

                            ++currentIndex;
                        }
                    }

                    // Detaching first means any SelectionChanged raised while setting the index
                    // does not reach OnDataSourceChanged. A new delegate instance still removes
                    // the handler because delegates compare by target and method.
                    _cboMusicSource.SelectionChanged -= new SelectionChanged(this.OnDataSourceChanged);
                    if (selectedIndex != -1)
                    {
                        _cboMusicSource.SelectedIndex = selectedIndex;
                    }
                    _cboMusicSource.SelectionChanged += new SelectionChanged(this.OnDataSourceChanged);
                });
        }

        public void SetDataSource(MediaSource source)
        {
            this.InvokeHandler(
                () =>
                {
                    if (_cboMusicSource.SelectedIndex >= 0)
                    {
                        // Early exit when the requested source is already selected avoids
                        // reselecting it.
                        DataSourceInfo info = _cboMusicSource[_cboMusicSource.SelectedIndex] as DataSourceInfo;
                        if (info.MediaSource == source)
                        {
                            return;
                        }
                    }

                    // Scans every entry and selects the one whose source matches, again with the
                    // change handler detached so the presenter is not notified.
                    for (int i = 0; i < _cboMusicSource.Items.Count; ++i)
                    {
                        DataSourceInfo info = _cboMusicSource[i] as DataSourceInfo;
                        if (info.MediaSource == source)
                        {
                            _cboMusicSource.SelectionChanged -= new SelectionChanged(this.OnDataSourceChanged);
                            _cboMusicSource.SelectedIndex = i;
                            _cboMusicSource.SelectionChanged += new SelectionChanged(this.OnDataSourceChanged);
                        }
                    }
                });
        }

        public bool WaitCursor
        {
            set
            {
                this.InvokeHandler(
                    () =>
                    {
                        // Has no effect until the pane is hosted on a form.
                        if (this.ParentForm != null)
                        {
                            this.ParentForm.Cursor = value ? Cursors.WaitCursor : Cursors.Default;
                        }
                    });
            }
        }

        public bool WaitAnimationVisible
        {
            get
            {
                return _tblWait.Visible;
            }

            set
            {
                // Unlike most members this uses InvokeSyncHandler, so callers can rely on the
                // visibility being set when the setter returns.
                this.InvokeSyncHandler(
                    () =>
                    {
                        _tblWait.Visible = value;
                    });
            }
        }

        public void ClearPlaylists()
        {
            this.InvokeHandler(
                () =>
                {
                    _pvwPlaylists.Clear();
                });
        }

        public void MusicSourceLoading(string message)
        {
            this.InvokeHandler(
                () =>
                {
                    // The list stays visible while loading, with the message shown in the bottom
                    // status label.
                    _pvwPlaylists.Show();
                    ShowMusicStatusPane(message);
                });
        }

        public void MusicSourceLoaded()
        {
            this.InvokeHandler(
                () =>
                {
                    HideMusicStatusPane();
                });
        }

        public bool MusicSourcesEnabled
        {
            set
            {
                this.InvokeHandler(
                    () =>
                    {
                        _cboMusicSource.Enabled = value;
                    });
            }
        }

        /// <summary>
        /// Source selection is only ever disabled here, never re-enabled; ShowMusicControls is what
        /// turns it back on.
        /// </summary>
        public void HidePlaylistControls(string message, bool disableSourceSelection)
        {
            this.InvokeHandler(
                () =>
                {
                    _pvwPlaylists.Hide();

                    if (disableSourceSelection)
                    {
                        _cboMusicSource.Enabled = false;
                    }

                    _tblWait.Visible = false;

                    ShowMusicStatusPane(message);
                });
        }

        public void UpdatePlaylist(IMusicPlaylist playlist, bool supported)
        {
            this.InvokeHandler(
                () =>
                {
                    // find playlist item in pane list and update its contents
                    foreach (PlaylistItem item in _pvwPlaylists.GetMediaItems())
                    {
                        // Matches on the Id cast to IntegerMediaId rather than on the playlist
                        // object, so a fresh object for the same playlist finds its existing item.
                        // Only the first match is changed.
                        if ((IntegerMediaId)item.Playlist.Id == (IntegerMediaId)playlist.Id)
                        {
                            item.Playlist = playlist;
                            item.Enabled = supported;
                            item.Refresh();

                            // If the changed playlist is the one on display, the presenter gets
                            // the new object so the detail view reflects it.
                            if ((_pvwPlaylists.SelectedItem as PlaylistItem) == item)
                            {
                                _presenter.UpdateSelectedPlaylist(playlist);
                            }

                            break;
                        }
                    }
                });
        }

        public void AddPlaylist(IMusicPlaylist playlist, bool supported)
        {
            this.InvokeHandler(
                () =>
                {
                    // The new item is appended at the end and its Checked state is left at the
                    // item's default.
                    PlaylistItem item = new PlaylistItem(playlist);
                    item.Dock = DockStyle.Top;
                    item.Enabled = supported;
                    _pvwPlaylists.AddMediaItem(item);
                });
        }

        public void RemovePlaylist(IMusicPlaylist playlist)
        {
            this.InvokeHandler(
                () =>
                {
                    // find playlist item in pane list, remove from pane
                    foreach (PlaylistItem item in _pvwPlaylists.GetMediaItems())
                    {
                        // Uses the same Id match as UpdatePlaylist; the loop breaks right after
                        // removal, so the collection is not enumerated after it is modified.
                        if ((IntegerMediaId)item.Playlist.Id == (IntegerMediaId)playlist.Id)
                        {
                            _pvwPlaylists.RemoveMediaItem(item);
                            break;
                        }
                    }
                });
        }

        public void SetPlaylistSourceToHaveFocus()
        {
            this.InvokeHandler(() => _cboMusicSource.Focus());
        }

        public void ShowMusicControls()
        {
            this.InvokeHandler(
                () =>
                {
                    _cboMusicSource.Enabled = true;
                    _pvwPlaylists.Show();
                    HideMusicStatusPane();
                });
        }

        public bool PlaylistsVisible
        {
            get
            {
                bool visible = false;
                // The captured local is read after the call, so the result is the list's
                // visibility only once the delegate has run; otherwise false is returned.
                this.InvokeSyncHandler(
                    () =>
                    {
                        visible = _pvwPlaylists.Visible;
                    });

                return visible;
            }
        }

        private void ShowMusicStatusPane(string message)
        {
            _musicStatusLabel.Text = message;
            _musicStatusLabel.Show();
        }

        private void HideMusicStatusPane()
        {
            _musicStatusLabel.Hide();
        }

        /// <summary>
        /// Called from the constructor, so Height and Width here are the designer size of 258 by
        /// 397. The Resize handler then keeps the position current.
        /// </summary>
        private Label CreateMusicStatusLabel()
        {
            Label retVal = new Label();
            retVal.Text = String.Empty;
            retVal.AutoSize = true;
            retVal.AutoEllipsis = true;
            retVal.ForeColor = Color.Black;
            retVal.Top = this.Height - retVal.Height;
            retVal.Width = this.Width;
            retVal.TextAlign = ContentAlignment.MiddleCenter;
            // Vertical padding of 15 on each side gives the message room above and below within
            // the auto-sized label.
            retVal.Padding = new Padding(0, 15, 0, 15);

            return retVal;
        }

        /// <summary>
        /// The sender is the item whose check box changed, and its new Checked value is passed on
        /// as the selection state. Other senders are ignored.
        /// </summary>
        private void OnPlaylistSelectionChanged(object sender, EventArgs args)
        {
            Torrora.Application.Utilities.Validate.AssertNotNull(_presenter);

            PlaylistItem item = sender as PlaylistItem;
            if (item != null)
            {
                _presenter.OnPlaylistSelectionChanged(item.Playlist, item.Checked);
            }
        }

        /// <summary>
        /// A click on an item makes its playlist the one the presenter shows, independent of
        /// whether it is checked.
        /// </summary>
        private void OnPlaylistViewClicked(object sender, EventArgs args)
        {
            Torrora.Application.Utilities.Validate.AssertNotNull(_presenter);

            PlaylistItem item = sender as PlaylistItem;
            if (item != null)
            {
                _presenter.UpdateSelectedPlaylist(item.Playlist);
            }
        }

        private void OnDataSourceChanged(CustomComboBox comboBox, object selectedObject)
        {
            LogManager.BBMSLogger.WriteToLog(LogConstants.LOG_ID_UBER_DEBUG, "OnDataSourceChanged");
            Torrora.Application.Utilities.Validate.AssertNotNull(_presenter);

            // Reads the entry from the combo's own SelectedIndex rather than the selectedObject
            // argument; both assertions must hold before the presenter is told.
            DataSourceInfo info = _cboMusicSource[_cboMusicSource.SelectedIndex] as DataSourceInfo;
            Torrora.Application.Utilities.Validate.AssertNotNull(info);
            _presenter.DataSourceChanged(info.MediaSource);
        }

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            
            // The list and the outer table share one background so the pane looks continuous.
            _pvwPlaylists.BackColor = Colors.MusicPaneBackground;
            _tblOuter.BackColor = Colors.MusicPaneBackground;
        }

        /// <summary>
        /// Also runs on every MediaSyncApplicationContext.LocaleChanged, resetting the combo text
        /// and the loading label to the current language.
        /// </summary>
        protected override void InitializeStrings()
        {
            this.InvokeHandler(
                () =>
                {
                    _cboMusicSource.Text = String.Empty;
                    _lblWait.Text = Language.MusicLibraryLoad;
                });
        }

        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; child controls are released by the base
            // class.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaylistPane));
            this._tblOuter = new System.Windows.Forms.TableLayoutPanel();
            this._cboMusicSource = new Torrora.UI.Components.CustomComboBox();
            this._pvwPlaylists = new Torrora.UI.MediaSync.Controls.MediaView();
            this._tblWait = new System.Windows.Forms.TableLayoutPanel();
            this._picWaitSpin = new System.Windows.Forms.PictureBox();
            this._pnlOuter = new System.Windows.Forms.Panel();
            this._lblWait = new System.Windows.Forms.Label();
            this._tblOuter.SuspendLayout();
            this._tblWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picWaitSpin)).BeginInit();
            this._pnlOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.ColumnCount = 1;
            this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._cboMusicSource, 0, 0);
            this._tblOuter.Controls.Add(this._pvwPlaylists, 0, 2);
            this._tblOuter.Controls.Add(this._tblWait, 0, 1);
            this._tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblOuter.Location = new System.Drawing.Point(0, 0);
            this._tblOuter.Margin = new System.Windows.Forms.Padding(2);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.RowCount = 3;
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Size = new System.Drawing.Size(258, 397);
            this._tblOuter.TabIndex = 0;
            // 
            // _cboMusicSource
            // 
            this._cboMusicSource.BackColor = System.Drawing.SystemColors.Window;
            this._cboMusicSource.Dock = System.Windows.Forms.DockStyle.Top;
            this._cboMusicSource.HoverBackgroundImage = ((System.Drawing.Image)(resources.GetObject("_cboMusicSource.HoverBackgroundImage")));
            this._cboMusicSource.HoverDropDownImage = ((System.Drawing.Image)(resources.GetObject("_cboMusicSource.HoverDropDownImage")));
            this._cboMusicSource.HoverTextColor = System.Drawing.Color.Black;
            this._cboMusicSource.Location = new System.Drawing.Point(1, 1);
            this._cboMusicSource.Margin = new System.Windows.Forms.Padding(1);
            this._cboMusicSource.Name = "_cboMusicSource";
            this._cboMusicSource.NormalBackgroundImage = ((System.Drawing.Image)(resources.GetObject("_cboMusicSource.NormalBackgroundImage")));
            this._cboMusicSource.NormalDropDownImage = ((System.Drawing.Image)(resources.GetObject("_cboMusicSource.NormalDropDownImage")));
            this._cboMusicSource.NormalTextColor = System.Drawing.Color.Black;
            this._cboMusicSource.SelectedIndex = -1;
            this._cboMusicSource.Size = new System.Drawing.Size(256, 22);
            this._cboMusicSource.Sorted = false;
            this._cboMusicSource.TabIndex = 2;
            // 
            // _pvwPlaylists
            // 
            this._pvwPlaylists.Animation = null;
            this._pvwPlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pvwPlaylists.ForeColor = System.Drawing.Color.Black;
            this._pvwPlaylists.Location = new System.Drawing.Point(0, 48);
            this._pvwPlaylists.Margin = new System.Windows.Forms.Padding(0);
            this._pvwPlaylists.Name = "_pvwPlaylists";
            this._pvwPlaylists.Size = new System.Drawing.Size(258, 349);
            this._pvwPlaylists.TabIndex = 3;
            // 
            // _tblWait
            // 
            this._tblWait.AutoSize = true;
            this._tblWait.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tblWait.ColumnCount = 2;
            this._tblWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblWait.Controls.Add(this._picWaitSpin, 0, 0);
            this._tblWait.Controls.Add(this._lblWait, 1, 0);
            this._tblWait.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblWait.Location = new System.Drawing.Point(0, 24);
            this._tblWait.Margin = new System.Windows.Forms.Padding(0);
            this._tblWait.Name = "_tblWait";
            this._tblWait.RowCount = 1;
            this._tblWait.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblWait.Size = new System.Drawing.Size(258, 24);
            this._tblWait.TabIndex = 4;
            // 
            // _picWaitSpin
            // 
            this._picWaitSpin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._picWaitSpin.BackColor = System.Drawing.Color.Transparent;
            this._picWaitSpin.Image = global::Torrora.UI.MediaSync.Properties.Resources.CircularWaitSpin;
            this._picWaitSpin.Location = new System.Drawing.Point(8, 4);
            this._picWaitSpin.Margin = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this._picWaitSpin.Name = "_picWaitSpin";
            this._picWaitSpin.Size = new System.Drawing.Size(16, 16);
            this._picWaitSpin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._picWaitSpin.TabIndex = 0;
            this._picWaitSpin.TabStop = false;
            // 
            // _pnlOuter
            // 
            this._pnlOuter.Controls.Add(this._tblOuter);
            this._pnlOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlOuter.Location = new System.Drawing.Point(0, 0);
            this._pnlOuter.Margin = new System.Windows.Forms.Padding(2);
            this._pnlOuter.Name = "_pnlOuter";
            this._pnlOuter.Size = new System.Drawing.Size(258, 397);
            this._pnlOuter.TabIndex = 0;
            // 
            // _lblWait
            // 
            this._lblWait.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._lblWait.AutoSize = true;
            this._lblWait.Location = new System.Drawing.Point(32, 4);
            this._lblWait.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this._lblWait.Name = "_lblWait";
            this._lblWait.Size = new System.Drawing.Size(141, 16);
            this._lblWait.TabIndex = 1;
            this._lblWait.Text = "Loading music library...";
            // 
            // PlaylistPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._pnlOuter);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PlaylistPane";
            this.Size = new System.Drawing.Size(258, 397);
            this._tblOuter.ResumeLayout(false);
            this._tblOuter.PerformLayout();
            this._tblWait.ResumeLayout(false);
            this._tblWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picWaitSpin)).EndInit();
            this._pnlOuter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _tblOuter;
        private CustomComboBox _cboMusicSource;
        private System.Windows.Forms.Panel _pnlOuter;
        private MediaView _pvwPlaylists;
        private System.Windows.Forms.TableLayoutPanel _tblWait;
        private System.Windows.Forms.PictureBox _picWaitSpin;
        private System.Windows.Forms.Label _lblWait;

        #endregion
        /// <summary>
        /// Combo entry that carries a source. Its ToString supplies the visible text, giving the
        /// WMP label for Windows Media Player and the iTunes label for every other source.
        /// </summary>
        private class DataSourceInfo
        {
            public MediaSource MediaSource;

            public override string ToString()
            {
                if (MediaSource == MediaSource.WindowsMediaPlayer)
                {
                    return Language.WMPPlaylistLabel;
                }

                return Language.ItunesPlaylistLabel;
            }
        }

        /// <summary>
        /// Bottom status label for loading and error messages, shown and hidden through
        /// ShowMusicStatusPane and HideMusicStatusPane.
        /// </summary>
        private readonly Label _musicStatusLabel;
        /// <summary>
        /// Null until AttachPresenter is called. UpdatePlaylists and UpdatePlaylist call it without
        /// a check, and the event handlers assert it.
        /// </summary>
        private IPlaylistViewPresenter _presenter;
    }
}
