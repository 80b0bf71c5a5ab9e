/*
 * Shows a title and an optional description beside an info icon, with a "do not remind me"
 * checkbox and a Close button, and exposes the checkbox through IDoNotRemindView for the caller to
 * read. Fonts, colours and texts are applied in the InitializeTheme and InitializeStrings
 * overrides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views
{
    public class DoNotRemindDialog : CustomForm, IDoNotRemindView
    {
        private DoNotRemindPresenter _presenter;

        public DoNotRemindDialog(string titleMessage, string descriptionMessage)
        {
            InitializeComponent();

            // A null or empty description hides its label, so its auto-sized row takes no height
            // and the checkbox moves up under the title.
            if (string.IsNullOrEmpty(descriptionMessage))
            {
                _lblDescription.Visible = false;
            }

            _lblTitle.Text = titleMessage;
            _lblDescription.Text = descriptionMessage;
        }

        #region IDoNotRemindView Implementation

        public bool DoNotRemind
        {
            // Reads the checkbox each time, so the value reflects the box at the moment it is
            // read.
            get { return _chkDoNotRemind.Checked; }
        }

        public void AttachPresenter(DoNotRemindPresenter presenter)
        {
            _presenter = presenter;
        }

        #endregion

        #region Theme Methods

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            _lblTitle.Font = Fonts.DefaultFontPlus3;
            _lblTitle.ForeColor = Colors.SyncCompleteTitleColor;
            _lblDescription.Font = Fonts.DefaultFont;
            _lblDescription.ForeColor = Color.Black;

            // Gives the Close button the initial focus instead of the checkbox.
            _btnClose.Focus();
        }

        #endregion

        #region Localization Methods

        protected override void InitializeStrings()
        {
            Text = Language.MediaSyncTitle;
            _btnClose.Text = Language.Close;
            _chkDoNotRemind.Text = Language.DoNotRemindLabel;
        }

        #endregion

        #region Form Events

        private void CloseButtonClicked(object sender, EventArgs e)
        {
            // Esc also ends here, because _btnClose is the form's CancelButton; its DialogResult
            // of Cancel is what ShowDialog returns.
            Close();
        }

        #endregion

        #region Windows Forms Designer generated code

        private readonly System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanel1;
        private PictureBox _pictInfo;
        private Label _lblDescription;
        private Button _btnClose;
        private Label _lblTitle;
        private CheckBox _chkDoNotRemind;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _tableLayoutPanel1 = new TableLayoutPanel();
            _pictInfo = new PictureBox();
            _lblTitle = new Label();
            _lblDescription = new Label();
            _chkDoNotRemind = new CheckBox();
            _btnClose = new Button();
            _tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_pictInfo)).BeginInit();
            SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.AutoSize = true;
            _tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel1.ColumnCount = 2;
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel1.Controls.Add(_pictInfo, 0, 0);
            _tableLayoutPanel1.Controls.Add(_lblTitle, 1, 0);
            _tableLayoutPanel1.Controls.Add(_lblDescription, 1, 1);
            _tableLayoutPanel1.Controls.Add(_btnClose, 0, 7);
            _tableLayoutPanel1.Controls.Add(_chkDoNotRemind, 1, 5);
            _tableLayoutPanel1.Dock = DockStyle.Fill;
            _tableLayoutPanel1.Location = new Point(14, 14);
            _tableLayoutPanel1.Margin = new Padding(0);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.RowCount = 6;
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.Size = new Size(376, 139);
            _tableLayoutPanel1.TabIndex = 3;
            // 
            // _pictInfo
            // 
            _pictInfo.Image = Properties.Resources.InfoIcon;
            _pictInfo.Location = new Point(0, 0);
            _pictInfo.Margin = new Padding(0, 0, 10, 0);
            _pictInfo.Name = "_pictInfo";
            _pictInfo.Size = new Size(32, 32);
            _pictInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            _pictInfo.TabIndex = 4;
            _pictInfo.TabStop = false;
            // 
            // _lblTitle
            // 
            _lblTitle.AutoSize = true;
            _lblTitle.Location = new Point(42, 0);
            _lblTitle.Margin = new Padding(0, 0, 3, 5);
            _lblTitle.Name = "_lblTitle";
            _lblTitle.Size = new Size(43, 13);
            _lblTitle.TabIndex = 5;
            _lblTitle.Text = "_lblTitle";
            // 
            // _lblDescription
            // 
            _lblDescription.AutoSize = true;
            _lblDescription.Location = new Point(42, 32);
            _lblDescription.Margin = new Padding(0, 0, 0, 5);
            _lblDescription.Name = "_lblDescription";
            _lblDescription.Size = new Size(76, 13);
            _lblDescription.TabIndex = 2;
            _lblDescription.Text = "_lblDescription";
            // 
            // _chkDoNotRemind
            // 
            _chkDoNotRemind.AutoSize = true;
            _chkDoNotRemind.Location = new Point(42, 50);
            _chkDoNotRemind.Margin = new Padding(0, 0, 0, 5);
            _chkDoNotRemind.Name = "_chkDoNotRemind";
            _chkDoNotRemind.Size = new Size(113, 15);
            _chkDoNotRemind.TabIndex = 1;
            _chkDoNotRemind.Text = "_chkDoNotRemind";
            // 
            // _btnClose
            // 
            _btnClose.Anchor = AnchorStyles.None;
            _btnClose.AutoSize = true;
            _tableLayoutPanel1.SetColumnSpan(_btnClose, 2);
            _btnClose.DialogResult = DialogResult.Cancel;
            _btnClose.Location = new Point(158, 103);
            _btnClose.Margin = new Padding(0);
            _btnClose.Name = "_btnClose";
            _btnClose.Size = new Size(59, 23);
            _btnClose.TabIndex = 0;
            _btnClose.Text = "button1";
            _btnClose.UseVisualStyleBackColor = true;
            _btnClose.Click += CloseButtonClicked;
            // 
            // DoNotRemindDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = _btnClose;
            ClientSize = new Size(404, 164);
            Controls.Add(_tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(410, 115);
            Name = "DoNotRemindDialog";
            Padding = new Padding(14, 14, 14, 11);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DoNotRemindDialog";
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_pictInfo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
