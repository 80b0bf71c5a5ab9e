using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Resources;
using Language = Torrora.UI.MediaSync.Resources.Language;

namespace Torrora.UI.MediaSync.Views
{
    public class AboutDialog : CustomForm, IAboutView
    {
        #region Private Member Variables

        /// <summary>
        /// Source of ProductVersion, AssemblyCopyright and Autoupdater. It is set only through
        /// AttachPresenter.
        /// </summary>
        IAboutPresenter _presenter;
        private IContainer components;
        private Button _cmdUpdate;
        private Button _cmdOk;
        private Label _lblProductVersion;
        private Label _lblCopyright;
        private Button _cmdHelp;
        private Label _lblTrademark1;
        private TableLayoutPanel _tblOuter;
        private Label _lblTrademark2;
        private Label _lblTrademark3;
        private PictureBox _picMediaSyncLogo;
        private Label _lblProductName;
        private TableLayoutPanel _tblButtons;
        #endregion //Private Member Variables

        #region Constructors
        public AboutDialog()
        {
            InitializeComponent();
        }
        #endregion //Constructors

        #region Public Instance Methods

        public void AttachPresenter(IAboutPresenter presenter)
        {
            _presenter = presenter;
        }
        #endregion //Public Instance Methods

        #region Overridden Methods

        /// <summary>
        /// The override in this class defines the string for all controls
        /// </summary>
        protected override void InitializeStrings()
        {
            Text = Language.MediaSyncTitle;
            _cmdUpdate.Text = Language.Update;
            _cmdOk.Text = Language.Close;
            _cmdHelp.Text = Language.HelpLabel;
            _lblProductName.Text = Language.MediaSyncTitle;
            _lblProductVersion.Text = string.Format(Language.Version, _presenter.ProductVersion);
            _lblCopyright.Text = _presenter.AssemblyCopyright + " " + Language.AllRightsReserved;
            _lblTrademark1.Text = Language.Trademark;
            _lblTrademark2.Text = Language.Trademark2;
            _lblTrademark3.Text = Language.Trademark3;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion //Overridden Methods

        #region Private Event Handlers

        // called when the ok button gets clicked.
        private void OnOkButtonClicked(object sender, EventArgs e)
        {
            Close();
        }

        private void OnUpdateButtonClicked(object sender, EventArgs e)
        {
            // Detaches the main presenter from auto-update events before this dialog starts its
            // own update check.
            Presenters.ApplicationPresenters.MainPresenter.UnsubscribeFromAutoUpdateEvents();
            // The dialog is hidden rather than closed so that it can still own the update dialog.
            // It is closed only after that dialog has returned and been disposed.
            Hide();
            using (AutoUpdateDialog updateDialog = new AutoUpdateDialog(_presenter.Autoupdater))
            {
                // The check is started before ShowDialog, so the update dialog opens with the
                // check already under way.
                updateDialog.Presenter.CheckForUpdates();
                updateDialog.ShowDialog(this);
            }
            Close();
        }

        private void OnHelpButtonClicked(object sender, EventArgs e)
        {
            // The help file is found in a folder named after the current culture's LCID; for
            // example, LCID 1033 gives Help\1033\GallaVia_Media_Sync_Help.chm.
            Help.ShowHelp(Parent, string.Format(@"Help\{0}\GallaVia_Media_Sync_Help.chm", CultureManager.GetInstance().Culture.LCID));
            Close();
        }
        #endregion //Private Event Handlers

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
            _cmdUpdate = new Button();
            _cmdOk = new Button();
            _lblProductVersion = new Label();
            _lblCopyright = new Label();
            _cmdHelp = new Button();
            _lblTrademark1 = new Label();
            _tblOuter = new TableLayoutPanel();
            _lblTrademark2 = new Label();
            _lblTrademark3 = new Label();
            _picMediaSyncLogo = new PictureBox();
            _lblProductName = new Label();
            _tblButtons = new TableLayoutPanel();
            _tblOuter.SuspendLayout();
            ((ISupportInitialize)_picMediaSyncLogo).BeginInit();
            _tblButtons.SuspendLayout();
            SuspendLayout();
            // 
            // _cmdUpdate
            // 
            _cmdUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cmdUpdate.AutoSize = true;
            _cmdUpdate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdUpdate.Location = new Point(43, 3);
            _cmdUpdate.Margin = new Padding(3, 3, 0, 3);
            _cmdUpdate.Name = "_cmdUpdate";
            _cmdUpdate.Size = new Size(147, 28);
            _cmdUpdate.TabIndex = 0;
            _cmdUpdate.Text = "Check for &Updates";
            _cmdUpdate.UseVisualStyleBackColor = true;
            _cmdUpdate.Click += OnUpdateButtonClicked;
            // 
            // _cmdOk
            // 
            _cmdOk.AutoSize = true;
            _cmdOk.DialogResult = DialogResult.Cancel;
            _cmdOk.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdOk.Location = new Point(271, 3);
            _cmdOk.Margin = new Padding(3, 3, 0, 3);
            _cmdOk.Name = "_cmdOk";
            _cmdOk.Size = new Size(75, 28);
            _cmdOk.TabIndex = 1;
            _cmdOk.Text = "&Close";
            _cmdOk.UseVisualStyleBackColor = true;
            _cmdOk.Click += OnOkButtonClicked;
            // 
            // _lblProductVersion
            // 
            _lblProductVersion.Anchor = AnchorStyles.Left;
            _lblProductVersion.AutoSize = true;
            _lblProductVersion.Location = new Point(14, 72);
            _lblProductVersion.Margin = new Padding(0, 0, 0, 4);
            _lblProductVersion.Name = "_lblProductVersion";
            _lblProductVersion.Size = new Size(51, 16);
            _lblProductVersion.TabIndex = 0;
            _lblProductVersion.Text = "Version";
            _lblProductVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _lblCopyright
            // 
            _lblCopyright.AutoSize = true;
            _lblCopyright.Dock = DockStyle.Fill;
            _lblCopyright.Location = new Point(14, 92);
            _lblCopyright.Margin = new Padding(0, 0, 0, 18);
            _lblCopyright.Name = "_lblCopyright";
            _lblCopyright.Size = new Size(346, 16);
            _lblCopyright.TabIndex = 21;
            _lblCopyright.Text = "Copyright";
            _lblCopyright.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _cmdHelp
            // 
            _cmdHelp.AutoSize = true;
            _cmdHelp.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _cmdHelp.Location = new Point(193, 3);
            _cmdHelp.Margin = new Padding(3, 3, 0, 3);
            _cmdHelp.Name = "_cmdHelp";
            _cmdHelp.Size = new Size(75, 28);
            _cmdHelp.TabIndex = 2;
            _cmdHelp.Text = "&Help";
            _cmdHelp.UseVisualStyleBackColor = true;
            _cmdHelp.Click += OnHelpButtonClicked;
            // 
            // _lblTrademark1
            // 
            _lblTrademark1.AutoSize = true;
            _lblTrademark1.Location = new Point(14, 126);
            _lblTrademark1.Margin = new Padding(0, 0, 0, 7);
            _lblTrademark1.MaximumSize = new Size(400, 0);
            _lblTrademark1.Name = "_lblTrademark1";
            _lblTrademark1.Size = new Size(82, 16);
            _lblTrademark1.TabIndex = 24;
            _lblTrademark1.Text = "Trademark 1";
            _lblTrademark1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _tblOuter
            // 
            _tblOuter.AutoSize = true;
            _tblOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tblOuter.ColumnCount = 1;
            _tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblOuter.Controls.Add(_lblProductVersion, 0, 2);
            _tblOuter.Controls.Add(_lblCopyright, 0, 3);
            _tblOuter.Controls.Add(_lblTrademark1, 0, 4);
            _tblOuter.Controls.Add(_lblTrademark2, 0, 5);
            _tblOuter.Controls.Add(_lblTrademark3, 0, 6);
            _tblOuter.Controls.Add(_picMediaSyncLogo, 0, 0);
            _tblOuter.Controls.Add(_lblProductName, 0, 1);
            _tblOuter.Controls.Add(_tblButtons, 0, 7);
            _tblOuter.Dock = DockStyle.Fill;
            _tblOuter.Location = new Point(0, 0);
            _tblOuter.Margin = new Padding(0);
            _tblOuter.Name = "_tblOuter";
            _tblOuter.Padding = new Padding(14, 14, 14, 11);
            _tblOuter.RowCount = 8;
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tblOuter.Size = new Size(374, 345);
            _tblOuter.TabIndex = 25;
            // 
            // _lblTrademark2
            // 
            _lblTrademark2.AutoSize = true;
            _lblTrademark2.Dock = DockStyle.Fill;
            _lblTrademark2.Location = new Point(14, 149);
            _lblTrademark2.Margin = new Padding(0, 0, 0, 7);
            _lblTrademark2.Name = "_lblTrademark2";
            _lblTrademark2.Size = new Size(346, 16);
            _lblTrademark2.TabIndex = 25;
            _lblTrademark2.Text = "Trademark 2";
            // 
            // _lblTrademark3
            // 
            _lblTrademark3.AutoSize = true;
            _lblTrademark3.Dock = DockStyle.Fill;
            _lblTrademark3.Location = new Point(14, 172);
            _lblTrademark3.Margin = new Padding(0, 0, 0, 16);
            _lblTrademark3.Name = "_lblTrademark3";
            _lblTrademark3.Size = new Size(346, 16);
            _lblTrademark3.TabIndex = 26;
            _lblTrademark3.Text = "Trademark 3";
            // 
            // _picMediaSyncLogo
            // 
            _picMediaSyncLogo.Image = Properties.Resources.BBMSAbout;
            _picMediaSyncLogo.Location = new Point(14, 14);
            _picMediaSyncLogo.Margin = new Padding(0, 0, 0, 14);
            _picMediaSyncLogo.Name = "_picMediaSyncLogo";
            _picMediaSyncLogo.Size = new Size(246, 24);
            _picMediaSyncLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            _picMediaSyncLogo.TabIndex = 27;
            _picMediaSyncLogo.TabStop = false;
            // 
            // _lblProductName
            // 
            _lblProductName.AutoSize = true;
            _lblProductName.Location = new Point(14, 52);
            _lblProductName.Margin = new Padding(0, 0, 0, 4);
            _lblProductName.Name = "_lblProductName";
            _lblProductName.Size = new Size(88, 16);
            _lblProductName.TabIndex = 28;
            _lblProductName.Text = "Product Name";
            // 
            // _tblButtons
            // 
            _tblButtons.AutoSize = true;
            _tblButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tblButtons.ColumnCount = 3;
            _tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblButtons.ColumnStyles.Add(new ColumnStyle());
            _tblButtons.ColumnStyles.Add(new ColumnStyle());
            _tblButtons.Controls.Add(_cmdOk, 2, 0);
            _tblButtons.Controls.Add(_cmdHelp, 1, 0);
            _tblButtons.Controls.Add(_cmdUpdate, 0, 0);
            _tblButtons.Dock = DockStyle.Fill;
            _tblButtons.Location = new Point(14, 204);
            _tblButtons.Margin = new Padding(0);
            _tblButtons.Name = "_tblButtons";
            _tblButtons.RowCount = 1;
            _tblButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblButtons.Size = new Size(346, 130);
            _tblButtons.TabIndex = 29;
            // 
            // AboutDialog
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = _cmdOk;
            ClientSize = new Size(374, 345);
            Controls.Add(_tblOuter);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About GallaVia Media Sync";
            _tblOuter.ResumeLayout(false);
            _tblOuter.PerformLayout();
            ((ISupportInitialize)_picMediaSyncLogo).EndInit();
            _tblButtons.ResumeLayout(false);
            _tblButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion //Windows Form Designer generated code
    }
}
