/*
 * One row of the computer picture folder list: a check box that chooses the folder for sync, a
 * folder icon, the folder's path and its picture count. Checked holds the state and raises
 * CheckChanged only when the user ticks the box; a disabled row (an empty or missing folder) greys
 * its text and its box. Two rows are equal when they show the same picture list, so MediaView
 * keeps the selection across a rebuild.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.Media.Pictures;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Controls
{
    /// <summary>
    /// List item showing one desktop picture folder.
    /// </summary>
    public class PictureFolderItem : MediaListItem
    {
        private readonly IPictureList _pictureList;
        private bool _checked;
        private bool _enabled = true;
        private CheckBox _chkSelected;
        private PictureBox _pictFolder;
        private Label _lblName;
        private Label _lblCount;

        public PictureFolderItem(IPictureList pictureList)
        {
            _pictureList = pictureList;
            InitializeComponent();
            InitializeStrings();
            SubscribeToEvents();
        }

        public IPictureList PictureList
        {
            get { return _pictureList; }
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

        protected override void InitializeStrings()
        {
            InvokeHandler(delegate
            {
                _lblName.Text = _pictureList.FriendlyPath;
                _lblCount.Text = string.Format(Language.PictureCount, _pictureList.PictureCount);
            });
        }

        public override bool Equals(object obj)
        {
            PictureFolderItem other = obj as PictureFolderItem;
            return other != null && Equals(other._pictureList, _pictureList);
        }

        public override int GetHashCode()
        {
            return _pictureList.GetHashCode();
        }

        private void OnBoxClicked(object sender, EventArgs e)
        {
            _checked = _chkSelected.Checked;
            OnCheckChanged(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            _chkSelected = new CheckBox();
            _pictFolder = new PictureBox();
            _lblName = new Label();
            _lblCount = new Label();
            SuspendLayout();
            _chkSelected.AutoSize = true;
            _chkSelected.Dock = DockStyle.Left;
            _chkSelected.Padding = new Padding(4, 0, 0, 0);
            _chkSelected.Click += OnBoxClicked;
            _pictFolder.Dock = DockStyle.Left;
            _pictFolder.Image = Properties.Resources.MediaSync_folder_16x16;
            _pictFolder.SizeMode = PictureBoxSizeMode.CenterImage;
            _pictFolder.Width = 22;
            _lblCount.AutoSize = true;
            _lblCount.Dock = DockStyle.Right;
            _lblCount.Font = Fonts.DefaultFont;
            _lblCount.ForeColor = Colors.MediaListItemSubText;
            _lblCount.TextAlign = ContentAlignment.MiddleRight;
            _lblName.AutoEllipsis = true;
            _lblName.Dock = DockStyle.Fill;
            _lblName.Font = Fonts.DefaultFont;
            _lblName.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(_lblName);
            Controls.Add(_lblCount);
            Controls.Add(_pictFolder);
            Controls.Add(_chkSelected);
            Height = 22;
            Name = "PictureFolderItem";
            ResumeLayout(false);
        }
    }
}
