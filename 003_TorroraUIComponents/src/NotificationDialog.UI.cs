/*
 * Lays out the dialog as a full-width table with a 12-pixel grip band, a 6-pixel gap, and a
 * content row. The content row holds the icon, a 100% middle column for hosted content, and the
 * close button, whose click closes the form. The form is borderless, absent from the taskbar, and
 * placed by its Location rather than centred.
 */
namespace Torrora.UI.Components
{
    partial class NotificationDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tblOuter;
        private System.Windows.Forms.TableLayoutPanel _tblGrip;
        private System.Windows.Forms.PictureBox _picGrip;
        private System.Windows.Forms.TableLayoutPanel _tblContent;
        private System.Windows.Forms.PictureBox _picIcon;
        private System.Windows.Forms.PictureBox _picClose;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tblOuter = new System.Windows.Forms.TableLayoutPanel();
            this._tblGrip = new System.Windows.Forms.TableLayoutPanel();
            this._picGrip = new System.Windows.Forms.PictureBox();
            this._tblContent = new System.Windows.Forms.TableLayoutPanel();
            this._picIcon = new System.Windows.Forms.PictureBox();
            this._picClose = new System.Windows.Forms.PictureBox();
            this._tblOuter.SuspendLayout();
            this._tblGrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picGrip)).BeginInit();
            this._tblContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.AutoSize = true;
            this._tblOuter.BackColor = System.Drawing.Color.Transparent;
            this._tblOuter.ColumnCount = 1;
            this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._tblGrip, 0, 0);
            this._tblOuter.Controls.Add(this._tblContent, 0, 2);
            this._tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblOuter.Location = new System.Drawing.Point(0, 0);
            this._tblOuter.Margin = new System.Windows.Forms.Padding(0);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.RowCount = 3;
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this._tblOuter.Size = new System.Drawing.Size(400, 123);
            this._tblOuter.TabIndex = 0;
            // 
            // _tblGrip
            // 
            this._tblGrip.AutoSize = true;
            this._tblGrip.BackColor = System.Drawing.Color.DimGray;
            this._tblGrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._tblGrip.ColumnCount = 3;
            this._tblGrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tblGrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblGrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tblGrip.Controls.Add(this._picGrip, 1, 0);
            this._tblGrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblGrip.Location = new System.Drawing.Point(0, 0);
            this._tblGrip.Margin = new System.Windows.Forms.Padding(0);
            this._tblGrip.Name = "_tblGrip";
            this._tblGrip.RowCount = 1;
            this._tblGrip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblGrip.Size = new System.Drawing.Size(400, 12);
            this._tblGrip.TabIndex = 0;
            // 
            // _picGrip
            // 
            this._picGrip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._picGrip.BackgroundImage = global::Torrora.UI.Components.Properties.Resources.grip;
            this._picGrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._picGrip.Location = new System.Drawing.Point(181, 0);
            this._picGrip.Margin = new System.Windows.Forms.Padding(0);
            this._picGrip.Name = "_picGrip";
            this._picGrip.Size = new System.Drawing.Size(37, 12);
            this._picGrip.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._picGrip.TabIndex = 0;
            this._picGrip.TabStop = false;
            // 
            // _tblContent
            // 
            this._tblContent.AutoSize = true;
            this._tblContent.BackColor = System.Drawing.Color.Transparent;
            this._tblContent.ColumnCount = 3;
            this._tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblContent.Controls.Add(this._picIcon, 0, 0);
            this._tblContent.Controls.Add(this._picClose, 2, 0);
            this._tblContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblContent.Location = new System.Drawing.Point(3, 18);
            this._tblContent.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._tblContent.Name = "_tblContent";
            this._tblContent.RowCount = 1;
            this._tblContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblContent.Size = new System.Drawing.Size(394, 105);
            this._tblContent.TabIndex = 1;
            // 
            // _picIcon
            // 
            this._picIcon.Location = new System.Drawing.Point(2, 2);
            this._picIcon.Margin = new System.Windows.Forms.Padding(2);
            this._picIcon.Name = "_picIcon";
            this._picIcon.Size = new System.Drawing.Size(43, 48);
            this._picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._picIcon.TabIndex = 0;
            this._picIcon.TabStop = false;
            // 
            // _picClose
            // 
            this._picClose.Image = global::Torrora.UI.Components.Properties.Resources.close;
            this._picClose.Location = new System.Drawing.Point(373, 4);
            this._picClose.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._picClose.Name = "_picClose";
            this._picClose.Size = new System.Drawing.Size(17, 16);
            this._picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._picClose.TabIndex = 1;
            this._picClose.TabStop = false;
            this._picClose.Click += new System.EventHandler(this.OnCloseClicked);
            // 
            // NotificationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(400, 123);
            this.Controls.Add(this._tblOuter);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 123);
            this.Name = "NotificationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this._tblOuter.ResumeLayout(false);
            this._tblOuter.PerformLayout();
            this._tblGrip.ResumeLayout(false);
            this._tblGrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picGrip)).EndInit();
            this._tblContent.ResumeLayout(false);
            this._tblContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
