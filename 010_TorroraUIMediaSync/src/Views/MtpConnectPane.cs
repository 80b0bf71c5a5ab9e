/*
 * Shows a confirmation screen with a statement, a question and Yes and No buttons, and passes the
 * user's answer to an attached presenter by setting its OverrideOk flag. The labels take their
 * text from Language whenever the application locale changes. The constructor subscribes to that
 * change and Dispose removes the subscription. AttachPresenter must be called before either button
 * can be clicked, because both click handlers use the stored presenter. Resizing and visibility
 * changes recentre the banner and the button table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torrora.UI.Components;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Theme;
using Torrora.UI.MediaSync.Properties;


namespace Torrora.UI.MediaSync.Views
{
    public class MtpConnectPane : CustomControl, IMtpConnectView
    {
        #region Fields (1)

        /// <summary>
        /// Null until AttachPresenter runs; both click handlers read it.
        /// </summary>
        private IMtpConnectPresenter _presenter;

        #endregion Fields 
        #region Constructors (1)

        public MtpConnectPane()
            : base()
        {
            InitializeComponent();
            // The static event holds a reference to this pane, so Dispose removes the handler to
            // let the pane be collected.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        #endregion Constructors 

        #region Methods (8)

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            _lblStatement.Font = Fonts.DefaultFontPlus2;
            _lblQuestion.Font = Fonts.DefaultFontPlus2;
        }

        public void AttachPresenter (IMtpConnectPresenter presenter)
        {
            _presenter = presenter;
        }

        protected override void InitializeStrings()
        {
            this.InvokeHandler(delegate
            {
                _lblStatement.Text = Language.Mtp;
                _lblQuestion.Text = Language.Mtp2;
                _btnYes.Text = Language.Yes;
                _btnNo.Text = Language.No;
            }
            );
        }

        private void OnYesButtonClicked(Object sender, EventArgs e)
        {
            _presenter.OverrideOk = true;
        }

        private void OnNoButtonClicked(Object sender, EventArgs e)
        {
            _presenter.OverrideOk = false;
        }

        // Protected Methods (3) 

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Reruns the centring in OnResize so positions are recomputed when the pane is shown,
            // not only when its size changes.
            OnResize(EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Centres the banner horizontally at the top. With the designer width 271 and banner
            // width 808 this gives 135 - 404 = -269, so a banner wider than the pane overhangs
            // both edges equally.
            _pictTopBanner.Location = new Point(this.Width / 2 - _pictTopBanner.Width / 2, 0);
            // Centres the table horizontally and pins it to the bottom edge, e.g. height 122 minus
            // table height 64 gives y = 58.
            tableLayoutPanel1.Location = new Point(this.Width / 2 - tableLayoutPanel1.Width / 2, this.Height - tableLayoutPanel1.Height);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods 

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MtpConnectPane));
            this._lblStatement = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btnYes = new Torrora.UI.Components.CustomButton();
            this._btnNo = new Torrora.UI.Components.CustomButton();
            this._lblQuestion = new System.Windows.Forms.Label();
            this._horizontalTileBackground = new Torrora.UI.Components.CustomHorizontalTileBackground();
            this._pictTopBanner = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            this._horizontalTileBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictTopBanner)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblStatement
            // 
            this._lblStatement.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this._lblStatement, 3);
            this._lblStatement.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblStatement.ForeColor = System.Drawing.Color.White;
            this._lblStatement.Location = new System.Drawing.Point(3, 0);
            this._lblStatement.MaximumSize = new System.Drawing.Size(600, 50);
            this._lblStatement.Name = "_lblStatement";
            this._lblStatement.Size = new System.Drawing.Size(69, 15);
            this._lblStatement.TabIndex = 0;
            this._lblStatement.Text = "statement";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._btnYes, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._btnNo, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this._lblQuestion, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._lblStatement, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(56, 29);
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(600, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(75, 64);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // _btnYes
            // 
            this._btnYes.AutoSize = true;
            this._btnYes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._btnYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnYes.BackgroundImage")));
            this._btnYes.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._btnYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnYes.Image = null;
            this._btnYes.Location = new System.Drawing.Point(3, 38);
            this._btnYes.Name = "_btnYes";
            this._btnYes.OptionalImage = null;
            this._btnYes.Size = new System.Drawing.Size(32, 23);
            this._btnYes.TabIndex = 2;
            this._btnYes.Text = "OK";
            this._btnYes.Click += OnYesButtonClicked;
            // 
            // _btnNo
            // 
            this._btnNo.AutoSize = true;
            this._btnNo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._btnNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnNo.BackgroundImage")));
            this._btnNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnNo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._btnNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnNo.Image = null;
            this._btnNo.Location = new System.Drawing.Point(41, 38);
            this._btnNo.Name = "_btnNo";
            this._btnNo.OptionalImage = null;
            this._btnNo.Size = new System.Drawing.Size(31, 23);
            this._btnNo.TabIndex = 1;
            this._btnNo.Text = "No";
            this._btnNo.Click += OnNoButtonClicked;
            // 
            // _lblQuestion
            // 
            this._lblQuestion.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this._lblQuestion, 3);
            this._lblQuestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblQuestion.ForeColor = System.Drawing.Color.White;
            this._lblQuestion.Location = new System.Drawing.Point(3, 20);
            this._lblQuestion.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this._lblQuestion.Name = "_lblQuestion";
            this._lblQuestion.Size = new System.Drawing.Size(69, 15);
            this._lblQuestion.TabIndex = 3;
            this._lblQuestion.Text = "question";
            // 
            // _horizontalTileBackground
            // 
            this._horizontalTileBackground.Controls.Add(this._pictTopBanner);
            this._horizontalTileBackground.Controls.Add(this.tableLayoutPanel1);
            this._horizontalTileBackground.CustomBackgroundColor = System.Drawing.Color.Black;
            this._horizontalTileBackground.CustomBackgroundImage = global::Torrora.UI.MediaSync.Properties.Resources.status_screen_background;
            this._horizontalTileBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this._horizontalTileBackground.Location = new System.Drawing.Point(0, 0);
            this._horizontalTileBackground.Name = "_horizontalTileBackground";
            this._horizontalTileBackground.Size = new System.Drawing.Size(271, 122);
            this._horizontalTileBackground.TabIndex = 2;
            // 
            // _pictTopBanner
            // 
            this._pictTopBanner.Image = global::Torrora.UI.MediaSync.Properties.Resources.topheader;
            this._pictTopBanner.Location = new System.Drawing.Point(95, 32);
            this._pictTopBanner.Name = "_pictTopBanner";
            this._pictTopBanner.Size = new System.Drawing.Size(808, 42);
            this._pictTopBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pictTopBanner.TabIndex = 3;
            this._pictTopBanner.TabStop = false;
            // 
            // MtpConnectPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._horizontalTileBackground);
            this.Name = "MtpConnectPane";
            this.Size = new System.Drawing.Size(271, 122);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._horizontalTileBackground.ResumeLayout(false);
            this._horizontalTileBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictTopBanner)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private Label _lblStatement;
        private TableLayoutPanel tableLayoutPanel1;
        private CustomButton _btnNo;
        private CustomButton _btnYes;
        private Label _lblQuestion;
        private CustomHorizontalTileBackground _horizontalTileBackground;
        private PictureBox _pictTopBanner;
    }
}
