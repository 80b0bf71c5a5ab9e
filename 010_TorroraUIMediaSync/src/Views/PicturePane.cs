/*
 * The Pictures tab. A choice at the top picks the picture source: the computer's picture folders
 * (folder list beside the chosen folder's thumbnails, synced to the device) or the device camera's
 * pictures (all or only new ones, imported to the computer). The bottom bar holds the button that
 * starts the sync or the import. Every change of source or of the all/new choice goes to the
 * attached presenter; the presenter drives the button and the controls back through SyncEnabled
 * and PictureControlsEnabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.Media;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Holds three picture views, exposed as properties for the presenter to fill, and reports the
    /// chosen source through PictureSource, which is read straight from the source radio button.
    /// User choices reach the presenter only through the radio-button and click handlers. The
    /// presenter pushes state back through AttachPresenter, SyncEnabled and PictureControlsEnabled.
    /// The _updating flag wraps the pane's own writes to the all/new buttons so they are not echoed
    /// back. InitializeStrings runs on each locale change and each source change, because the
    /// button text depends on the source.
    /// </summary>
    public class PicturePane : CustomControl, IPictureView
    {
        /// <summary>
        /// Set by AttachPresenter and null until then; while null, a source change still switches
        /// the layout but tells no one.
        /// </summary>
        private IPicturePresenter _presenter;
        /// <summary>
        /// True while the pane sets its own choices, so those changes are not sent to the presenter.
        /// </summary>
        private bool _updating;

        public PicturePane()
        {
            InitializeComponent();
            // The static event keeps a reference to this pane, so Dispose must unsubscribe.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        #region IPictureView Members

        public MediaSource PictureSource
        {
            // With two sources, every state where import is unchecked reads as Desktop, including
            // startup, since the designer checks the computer button.
            get { return _rbImport.Checked ? MediaSource.DevicePicturesForImport : MediaSource.Desktop; }
        }

        public IPictureFileView DesktopPictureFileView
        {
            get { return _paneDesktopFiles; }
        }

        public IPictureFolderView DesktopPictureFolderView
        {
            get { return _paneFolders; }
        }

        public IPictureFileView DevicePictureView
        {
            get { return _paneDeviceFiles; }
        }

        public void AttachPresenter(IPicturePresenter presenter)
        {
            _presenter = presenter;
            InvokeSyncHandler(() =>
            {
                // Setting Checked raises OnImportChoiceChanged for each button; the flag stops
                // those events from writing the presenter's own value back to it.
                _updating = true;
                _rbAllPictures.Checked = presenter.IsAllPicturesImport;
                // Both buttons are set explicitly because the designer starts with New checked;
                // for example, IsAllPicturesImport true checks All and unchecks New.
                _rbNewPictures.Checked = !presenter.IsAllPicturesImport;
                _updating = false;
            });
        }

        public bool SyncEnabled
        {
            get { return _btnSync.Enabled; }
            // The write goes through InvokeHandler, as do the other changes the presenter makes to
            // this pane.
            set { InvokeHandler(() => { _btnSync.Enabled = value; }); }
        }

        public bool PictureControlsEnabled
        {
            set
            {
                InvokeHandler(() =>
                {
                    _tblSource.Enabled = value;
                    _paneFolders.Enabled = value;
                    // In import mode the button is left alone, so its enabled state there comes
                    // only from SyncEnabled.
                    if (_rbComputer.Checked)
                    {
                        _btnSync.Enabled = value;
                    }
                });
            }
        }

        #endregion

        protected override void InitializeStrings()
        {
            InvokeHandler(() =>
            {
                _rbComputer.Text = Language.ComputerPictures;
                _rbImport.Text = Language.ImportPicturesFromDevice;
                _ttImport.SetToolTip(_rbImport, Language.ImportPicturesToolTip);
                _rbAllPictures.Text = Language.ImportAllPictures;
                _rbNewPictures.Text = Language.NewPicturesFoundForImport;
                // The text follows the current source, which is why OnSourceChanged calls this
                // method as well.
                _btnSync.Text = _rbImport.Checked ? Language.ImportButton : Language.SyncPicturesButton;
                _btnSync.Invalidate();
            });
        }

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            _sptDesktop.BackColor = Colors.SplitterColor;
            _tblSource.BackColor = Colors.PicturePaneBackground;
            _tblImport.BackColor = Colors.PicturePaneBackground;
            _rbComputer.Font = Fonts.DefaultFontBold;
            _rbImport.Font = Fonts.DefaultFontBold;
        }

        /// <summary>
        /// Shows the part of the pane that belongs to the chosen source and tells the presenter.
        /// </summary>
        private void OnSourceChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            // CheckedChanged fires on both the button losing the check and the one gaining it;
            // returning early for the first keeps the rest to once per change.
            if (!button.Checked)
            {
                return;
            }

            bool import = _rbImport.Checked;
            // The split and the import table both fill _pnlBody, so exactly one of them is shown
            // at a time.
            _sptDesktop.Visible = !import;
            _tblImport.Visible = import;
            _btnSync.Image = import ? Properties.Resources.MediaSync_importToComputer_32x32 : Properties.Resources.MediaSync_syncStart_32x32;
            // Refreshes the button text for the new source.
            InitializeStrings();

            if (_presenter != null)
            {
                // PictureSource already reflects the new choice when this call is made.
                _presenter.UpdatePictureSource();
            }
        }

        private void OnImportChoiceChanged(object sender, EventArgs e)
        {
            // Only the newly checked sender passes, so each change sends one value: true when All
            // was picked, false when New was.
            if (!_updating && _presenter != null && ((RadioButton)sender).Checked)
            {
                _presenter.IsAllPicturesImport = _rbAllPictures.Checked;
            }
        }

        private void OnSyncClick(object sender, EventArgs e)
        {
            _presenter.SyncPictures();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
                // The tooltip is not in Controls, so it is disposed here by hand.
                _ttImport.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// A three-row table: the source choice sized to its content, the body taking the remaining
        /// height and a 70-pixel bottom bar. The import table starts hidden and the computer button
        /// starts checked, so the desktop split is what shows first.
        /// </summary>
        private void InitializeComponent()
        {
            _tblOuter = new TableLayoutPanel();
            _tblSource = new TableLayoutPanel();
            _rbComputer = new RadioButton();
            _rbImport = new RadioButton();
            _pnlBody = new Panel();
            _sptDesktop = new SplitContainer();
            _paneFolders = new PictureFolderPane();
            _paneDesktopFiles = new PictureFilePane();
            _tblImport = new TableLayoutPanel();
            _rbAllPictures = new RadioButton();
            _rbNewPictures = new RadioButton();
            _paneDeviceFiles = new PictureFilePane();
            _pnlBottom = new BottomPanel();
            _tblBottom = new TableLayoutPanel();
            _pictPictures = new PictureBox();
            _btnSync = new CustomButton();
            _ttImport = new ToolTip();
            _tblOuter.SuspendLayout();
            _tblSource.SuspendLayout();
            _pnlBody.SuspendLayout();
            _sptDesktop.Panel1.SuspendLayout();
            _sptDesktop.Panel2.SuspendLayout();
            _sptDesktop.SuspendLayout();
            _tblImport.SuspendLayout();
            _pnlBottom.SuspendLayout();
            _tblBottom.SuspendLayout();
            SuspendLayout();
            // 
            // _tblSource
            // 
            _tblSource.AutoSize = true;
            _tblSource.ColumnCount = 2;
            _tblSource.ColumnStyles.Add(new ColumnStyle());
            _tblSource.ColumnStyles.Add(new ColumnStyle());
            _tblSource.Controls.Add(_rbComputer, 0, 0);
            _tblSource.Controls.Add(_rbImport, 1, 0);
            _tblSource.Dock = DockStyle.Fill;
            _tblSource.Margin = new Padding(0);
            _tblSource.Name = "_tblSource";
            _tblSource.RowCount = 1;
            _tblSource.RowStyles.Add(new RowStyle());
            // 
            // _rbComputer
            // 
            _rbComputer.AutoSize = true;
            _rbComputer.Checked = true;
            _rbComputer.Margin = new Padding(12, 6, 12, 6);
            _rbComputer.Name = "_rbComputer";
            _rbComputer.TabIndex = 0;
            _rbComputer.CheckedChanged += OnSourceChanged;
            // 
            // _rbImport
            // 
            _rbImport.AutoSize = true;
            _rbImport.Margin = new Padding(12, 6, 12, 6);
            _rbImport.Name = "_rbImport";
            _rbImport.TabIndex = 1;
            _rbImport.CheckedChanged += OnSourceChanged;
            // 
            // _sptDesktop
            // 
            _sptDesktop.Dock = DockStyle.Fill;
            _sptDesktop.FixedPanel = FixedPanel.Panel1;
            _sptDesktop.Margin = new Padding(0);
            _sptDesktop.Name = "_sptDesktop";
            _sptDesktop.Panel1.Controls.Add(_paneFolders);
            _sptDesktop.Panel1MinSize = 100;
            _sptDesktop.Panel2.Controls.Add(_paneDesktopFiles);
            _sptDesktop.Panel2.Padding = new Padding(1, 0, 0, 0);
            _sptDesktop.Size = new Size(720, 299);
            _sptDesktop.SplitterDistance = 320;
            _sptDesktop.SplitterWidth = 1;
            _sptDesktop.TabIndex = 0;
            // 
            // _paneFolders
            // 
            _paneFolders.Dock = DockStyle.Fill;
            _paneFolders.Margin = new Padding(0);
            _paneFolders.Name = "_paneFolders";
            // 
            // _paneDesktopFiles
            // 
            _paneDesktopFiles.Dock = DockStyle.Fill;
            _paneDesktopFiles.Margin = new Padding(0);
            _paneDesktopFiles.Name = "_paneDesktopFiles";
            // 
            // _tblImport
            // 
            _tblImport.ColumnCount = 2;
            _tblImport.ColumnStyles.Add(new ColumnStyle());
            _tblImport.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblImport.Controls.Add(_rbAllPictures, 0, 0);
            _tblImport.Controls.Add(_rbNewPictures, 1, 0);
            _tblImport.Controls.Add(_paneDeviceFiles, 0, 1);
            _tblImport.SetColumnSpan(_paneDeviceFiles, 2);
            _tblImport.Dock = DockStyle.Fill;
            _tblImport.Margin = new Padding(0);
            _tblImport.Name = "_tblImport";
            _tblImport.RowCount = 2;
            _tblImport.RowStyles.Add(new RowStyle());
            _tblImport.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblImport.Visible = false;
            // 
            // _rbAllPictures
            // 
            _rbAllPictures.AutoSize = true;
            _rbAllPictures.Margin = new Padding(12, 4, 12, 4);
            _rbAllPictures.Name = "_rbAllPictures";
            _rbAllPictures.CheckedChanged += OnImportChoiceChanged;
            // 
            // _rbNewPictures
            // 
            _rbNewPictures.AutoSize = true;
            _rbNewPictures.Checked = true;
            _rbNewPictures.Margin = new Padding(12, 4, 12, 4);
            _rbNewPictures.Name = "_rbNewPictures";
            _rbNewPictures.CheckedChanged += OnImportChoiceChanged;
            // 
            // _paneDeviceFiles
            // 
            _paneDeviceFiles.Dock = DockStyle.Fill;
            _paneDeviceFiles.Margin = new Padding(0);
            _paneDeviceFiles.Name = "_paneDeviceFiles";
            // 
            // _pnlBody
            // 
            _pnlBody.Controls.Add(_sptDesktop);
            _pnlBody.Controls.Add(_tblImport);
            _pnlBody.Dock = DockStyle.Fill;
            _pnlBody.Margin = new Padding(0);
            _pnlBody.Name = "_pnlBody";
            // 
            // _pictPictures
            // 
            _pictPictures.Anchor = AnchorStyles.Left;
            _pictPictures.Image = Properties.Resources.MediaSync_pictures_48x48;
            _pictPictures.Name = "_pictPictures";
            _pictPictures.SizeMode = PictureBoxSizeMode.AutoSize;
            _pictPictures.TabStop = false;
            // 
            // _btnSync
            // 
            _btnSync.Anchor = AnchorStyles.Right;
            _btnSync.AutoSize = true;
            _btnSync.FlatStyle = FlatStyle.Popup;
            _btnSync.Image = Properties.Resources.MediaSync_syncStart_32x32;
            _btnSync.ImageAlign = ContentAlignment.MiddleLeft;
            _btnSync.Margin = new Padding(3, 3, 5, 3);
            _btnSync.MinimumSize = new Size(130, 38);
            _btnSync.Name = "_btnSync";
            _btnSync.TabIndex = 2;
            _btnSync.TextAlign = ContentAlignment.MiddleRight;
            _btnSync.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnSync.Click += OnSyncClick;
            // 
            // _tblBottom
            // 
            _tblBottom.ColumnCount = 2;
            _tblBottom.ColumnStyles.Add(new ColumnStyle());
            _tblBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblBottom.Controls.Add(_pictPictures, 0, 0);
            _tblBottom.Controls.Add(_btnSync, 1, 0);
            _tblBottom.Dock = DockStyle.Fill;
            _tblBottom.Margin = new Padding(0);
            _tblBottom.Name = "_tblBottom";
            _tblBottom.RowCount = 1;
            _tblBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            // 
            // _pnlBottom
            // 
            _pnlBottom.BackColor = Color.Transparent;
            _pnlBottom.Controls.Add(_tblBottom);
            _pnlBottom.Dock = DockStyle.Fill;
            _pnlBottom.ForeColor = Color.Black;
            _pnlBottom.Margin = new Padding(0);
            _pnlBottom.Name = "_pnlBottom";
            _pnlBottom.Size = new Size(720, 70);
            // 
            // _tblOuter
            // 
            _tblOuter.ColumnCount = 1;
            _tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblOuter.Controls.Add(_tblSource, 0, 0);
            _tblOuter.Controls.Add(_pnlBody, 0, 1);
            _tblOuter.Controls.Add(_pnlBottom, 0, 2);
            _tblOuter.Dock = DockStyle.Fill;
            _tblOuter.Margin = new Padding(0);
            _tblOuter.Name = "_tblOuter";
            _tblOuter.RowCount = 3;
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            // 
            // PicturePane
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tblOuter);
            Margin = new Padding(0);
            Name = "PicturePane";
            Size = new Size(720, 437);
            _tblBottom.ResumeLayout(false);
            _tblBottom.PerformLayout();
            _pnlBottom.ResumeLayout(false);
            _tblImport.ResumeLayout(false);
            _tblImport.PerformLayout();
            _sptDesktop.Panel1.ResumeLayout(false);
            _sptDesktop.Panel2.ResumeLayout(false);
            _sptDesktop.ResumeLayout(false);
            _pnlBody.ResumeLayout(false);
            _tblSource.ResumeLayout(false);
            _tblSource.PerformLayout();
            _tblOuter.ResumeLayout(false);
            _tblOuter.PerformLayout();
            ResumeLayout(false);
        }

        private TableLayoutPanel _tblOuter;
        private TableLayoutPanel _tblSource;
        private RadioButton _rbComputer;
        private RadioButton _rbImport;
        private Panel _pnlBody;
        private SplitContainer _sptDesktop;
        private PictureFolderPane _paneFolders;
        private PictureFilePane _paneDesktopFiles;
        private TableLayoutPanel _tblImport;
        private RadioButton _rbAllPictures;
        private RadioButton _rbNewPictures;
        private PictureFilePane _paneDeviceFiles;
        private BottomPanel _pnlBottom;
        private TableLayoutPanel _tblBottom;
        private PictureBox _pictPictures;
        private CustomButton _btnSync;
        private ToolTip _ttImport;

        #endregion
    }
}
