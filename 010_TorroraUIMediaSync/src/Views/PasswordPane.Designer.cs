namespace Torrora.UI.MediaSync.Views
{
    using Torrora.UI.MediaSync.Presenters;

    /// <summary>
    /// Contains the password entry layout.
    /// </summary>
    public partial class PasswordPane
    {
        /// <summary>
        /// The required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                MediaSyncApplicationContext.LocaleChanged -= this.InitializeStrings;
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(
                typeof(PasswordPane));
            _horizontalTileBackground = new Torrora.UI.Components.CustomHorizontalTileBackground();
            _topBannerImage = new System.Windows.Forms.PictureBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _lblEnterDevicePassword = new System.Windows.Forms.Label();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            _txtPassword = new System.Windows.Forms.TextBox();
            _btnSubmit = new Torrora.UI.Components.CustomButton();
            _imgHelp = new System.Windows.Forms.PictureBox();
            _horizontalTileBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_topBannerImage)).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_imgHelp)).BeginInit();
            SuspendLayout();
            //
            // _horizontalTileBackground
            //
            _horizontalTileBackground.Controls.Add(_topBannerImage);
            _horizontalTileBackground.Controls.Add(tableLayoutPanel1);
            _horizontalTileBackground.CustomBackgroundColor = System.Drawing.Color.Black;
            _horizontalTileBackground.CustomBackgroundImage = global::Torrora.UI.MediaSync.Properties.Resources.status_screen_background;
            _horizontalTileBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            _horizontalTileBackground.Location = new System.Drawing.Point(0, 0);
            _horizontalTileBackground.Name = "_horizontalTileBackground";
            _horizontalTileBackground.Size = new System.Drawing.Size(633, 150);
            _horizontalTileBackground.TabIndex = 6;
            //
            // topBannerImage
            //
            _topBannerImage.Image = global::Torrora.UI.MediaSync.Properties.Resources.topheader;
            _topBannerImage.Location = new System.Drawing.Point(23, 16);
            _topBannerImage.Margin = new System.Windows.Forms.Padding(0);
            _topBannerImage.Name = "_topBannerImage";
            _topBannerImage.Size = new System.Drawing.Size(808, 42);
            _topBannerImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _topBannerImage.TabIndex = 7;
            _topBannerImage.TabStop = false;
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(_lblEnterDevicePassword, 0, 0);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 1);
            tableLayoutPanel1.Location = new System.Drawing.Point(11, 83);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(340, 56);
            tableLayoutPanel1.TabIndex = 5;
            //
            // _lblEnterDevicePassword
            //
            _lblEnterDevicePassword.AutoSize = true;
            _lblEnterDevicePassword.Font = new System.Drawing.Font("Segoe UI", 13F);
            _lblEnterDevicePassword.ForeColor = System.Drawing.Color.Black;
            _lblEnterDevicePassword.Location = new System.Drawing.Point(0, 0);
            _lblEnterDevicePassword.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            _lblEnterDevicePassword.Name = "_lblEnterDevicePassword";
            _lblEnterDevicePassword.Size = new System.Drawing.Size(218, 25);
            _lblEnterDevicePassword.TabIndex = 0;
            _lblEnterDevicePassword.Text = "PleaseEnterPasswordLabel";
            //
            // flowLayoutPanel1
            //
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(_txtPassword);
            flowLayoutPanel1.Controls.Add(_btnSubmit);
            flowLayoutPanel1.Controls.Add(_imgHelp);
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 33);
            flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(340, 23);
            flowLayoutPanel1.TabIndex = 1;
            flowLayoutPanel1.WrapContents = false;
            //
            // _txtPassword
            //
            _txtPassword.Anchor = System.Windows.Forms.AnchorStyles.None;
            _txtPassword.Location = new System.Drawing.Point(5, 1);
            _txtPassword.Margin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            _txtPassword.Name = "_txtPassword";
            _txtPassword.PasswordChar = '•';
            _txtPassword.Size = new System.Drawing.Size(227, 20);
            _txtPassword.TabIndex = 1;
            _txtPassword.TextChanged += new System.EventHandler(this.PasswordTextChanged);
            _txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._txtPassword_KeyPress);
            //
            // _btnSubmit
            //
            _btnSubmit.AutoSize = true;
            _btnSubmit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnSubmit.BackgroundImage")));
            _btnSubmit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            _btnSubmit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _btnSubmit.Location = new System.Drawing.Point(239, 0);
            _btnSubmit.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            _btnSubmit.Name = "_btnSubmit";
            _btnSubmit.Size = new System.Drawing.Size(75, 23);
            _btnSubmit.TabIndex = 2;
            _btnSubmit.Text = "Login";
            _btnSubmit.Click += new System.EventHandler(this._btnSubmit_Click);
            //
            // _imgHelp
            //
            _imgHelp.Anchor = System.Windows.Forms.AnchorStyles.None;
            _imgHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            _imgHelp.Image = global::Torrora.UI.MediaSync.Properties.Resources.MediaSync_help_16x16;
            _imgHelp.Location = new System.Drawing.Point(321, 3);
            _imgHelp.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            _imgHelp.Name = "_imgHelp";
            _imgHelp.Size = new System.Drawing.Size(16, 16);
            _imgHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _imgHelp.TabIndex = 3;
            _imgHelp.TabStop = false;
            _imgHelp.Click += new System.EventHandler(this.HelpButtonClicked);
            //
            // PasswordPane
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(_horizontalTileBackground);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "PasswordPane";
            Size = new System.Drawing.Size(633, 150);
            _horizontalTileBackground.ResumeLayout(false);
            _horizontalTileBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_topBannerImage)).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_imgHelp)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TextBox _txtPassword;
        private System.Windows.Forms.Label _lblEnterDevicePassword;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Torrora.UI.Components.CustomButton _btnSubmit;
        private System.Windows.Forms.PictureBox _imgHelp;
        private Torrora.UI.Components.CustomHorizontalTileBackground _horizontalTileBackground;
        private System.Windows.Forms.PictureBox _topBannerImage;
    }
}
