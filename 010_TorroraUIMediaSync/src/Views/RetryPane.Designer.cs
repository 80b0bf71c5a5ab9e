namespace Torrora.UI.MediaSync.Views
{
    public partial class RetryPane
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetryPane));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._lblRetry = new System.Windows.Forms.Label();
            this._btnReconnect = new Torrora.UI.Components.CustomButton();
            this._horizontalTileBackground = new Torrora.UI.Components.CustomHorizontalTileBackground();
            this._topBannerPicture = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            this._horizontalTileBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._topBannerPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._lblRetry, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._btnReconnect, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(18, 33);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(96, 51);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _lblRetry
            // 
            this._lblRetry.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._lblRetry.AutoSize = true;
            this._lblRetry.ForeColor = System.Drawing.Color.White;
            this._lblRetry.Location = new System.Drawing.Point(3, 0);
            this._lblRetry.Name = "_lblRetry";
            this._lblRetry.Size = new System.Drawing.Size(60, 15);
            this._lblRetry.TabIndex = 0;
            this._lblRetry.Text = "reconnect";
            // 
            // _btnReconnect
            // 
            this._btnReconnect.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnReconnect.AutoSize = true;
            this._btnReconnect.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._btnReconnect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnReconnect.BackgroundImage")));
            this._btnReconnect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._btnReconnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnReconnect.Image = null;
            this._btnReconnect.Location = new System.Drawing.Point(3, 25);
            this._btnReconnect.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._btnReconnect.MinimumSize = new System.Drawing.Size(90, 23);
            this._btnReconnect.Name = "_btnReconnect";
            this._btnReconnect.OptionalImage = null;
            this._btnReconnect.Size = new System.Drawing.Size(90, 23);
            this._btnReconnect.TabIndex = 1;
            this._btnReconnect.Text = "Retry";
            this._btnReconnect.Click += new System.EventHandler(this.OnReconnectClicked);
            // 
            // _horizontalTileBackground
            // 
            this._horizontalTileBackground.Controls.Add(this.tableLayoutPanel1);
            this._horizontalTileBackground.Controls.Add(this._topBannerPicture);
            this._horizontalTileBackground.CustomBackgroundColor = System.Drawing.Color.Black;
            this._horizontalTileBackground.CustomBackgroundImage = Torrora.UI.MediaSync.Properties.Resources.status_screen_background;
            this._horizontalTileBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this._horizontalTileBackground.Location = new System.Drawing.Point(0, 0);
            this._horizontalTileBackground.Name = "_horizontalTileBackground";
            this._horizontalTileBackground.Size = new System.Drawing.Size(150, 150);
            this._horizontalTileBackground.TabIndex = 1;
            // 
            // _topBannerPicture
            // 
            this._topBannerPicture.Image = Torrora.UI.MediaSync.Properties.Resources.topheader;
            this._topBannerPicture.Location = new System.Drawing.Point(24, 3);
            this._topBannerPicture.Margin = new System.Windows.Forms.Padding(0);
            this._topBannerPicture.Name = "_topBannerPicture";
            this._topBannerPicture.Size = new System.Drawing.Size(808, 42);
            this._topBannerPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._topBannerPicture.TabIndex = 2;
            this._topBannerPicture.TabStop = false;
            // 
            // RetryPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._horizontalTileBackground);
            this.Name = "RetryPane";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._horizontalTileBackground.ResumeLayout(false);
            this._horizontalTileBackground.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._topBannerPicture)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label _lblRetry;
        private Torrora.UI.Components.CustomButton _btnReconnect;
        private Torrora.UI.Components.CustomHorizontalTileBackground _horizontalTileBackground;
        private System.Windows.Forms.PictureBox _topBannerPicture;
    }
}
