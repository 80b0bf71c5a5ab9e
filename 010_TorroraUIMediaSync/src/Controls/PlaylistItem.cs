/*
 * One row of the playlist list: a check box that chooses the playlist for sync and the playlist's
 * name. Checked holds the state and raises CheckChanged only when the user ticks the box; a
 * disabled row (a playlist the device cannot take) greys its text and its box. Two rows are equal
 * when they show the same playlist, so MediaView keeps the selection across a rebuild.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.Media.Music;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Controls
{
    /// <summary>
    /// List item showing one music playlist.
    /// </summary>
    public class PlaylistItem : MediaListItem
    {
        private IMusicPlaylist _playlist;
        private bool _checked;
        private bool _enabled = true;
        private CheckBox _chkSelected;
        private Label _lblName;

        public PlaylistItem(IMusicPlaylist playlist)
        {
            _playlist = playlist;
            InitializeComponent();
            SubscribeToEvents();
            Refresh();
        }

        public IMusicPlaylist Playlist
        {
            get { return _playlist; }
            set { _playlist = value; }
        }

        public override bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                _chkSelected.Checked = value;
            }
        }

        public override bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                _chkSelected.Enabled = value;
                base.Enabled = value;
            }
        }

        public override void Refresh()
        {
            _lblName.Text = _playlist.Name;
            base.Refresh();
        }

        public override bool Equals(object obj)
        {
            PlaylistItem other = obj as PlaylistItem;
            return other != null && Equals(other._playlist.Id, _playlist.Id);
        }

        public override int GetHashCode()
        {
            return _playlist.Id.GetHashCode();
        }

        private void OnBoxClicked(object sender, EventArgs e)
        {
            _checked = _chkSelected.Checked;
            OnCheckChanged(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            _chkSelected = new CheckBox();
            _lblName = new Label();
            SuspendLayout();
            _chkSelected.AutoSize = true;
            _chkSelected.Dock = DockStyle.Left;
            _chkSelected.Padding = new Padding(4, 0, 0, 0);
            _chkSelected.Click += OnBoxClicked;
            _lblName.AutoEllipsis = true;
            _lblName.Dock = DockStyle.Fill;
            _lblName.Font = Fonts.DefaultFont;
            _lblName.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(_lblName);
            Controls.Add(_chkSelected);
            Height = 22;
            Name = "PlaylistItem";
            ResumeLayout(false);
        }
    }
}
