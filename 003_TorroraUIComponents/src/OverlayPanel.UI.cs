/*
 * Builds the overlay panel from two panels docked to fill it: the content panel and Overlay.
 * Overlay carries the centred picture box and stretches its background image to the control's
 * size. It is added first, so it sits in front of the content whenever both are visible.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    partial class OverlayPanel
    {
        private System.ComponentModel.IContainer components;
        private Panel _pnlContent;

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

        #region Component Designer generated code  
        /// <summary>  
        /// Required method for Designer support - do not modify  
        /// the contents of this method with the code editor.  
        /// </summary>  
        private void InitializeComponent()
        {
            this._pnlContent = new Panel();
            this.Overlay = new Panel();
            this._pictureBox = new PictureBox();
            this.Overlay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _pnlContent
            // 
            this._pnlContent.Dock = DockStyle.Fill;
            this._pnlContent.Location = new Point(0, 0);
            this._pnlContent.Margin = new Padding(0);
            this._pnlContent.Name = "_pnlContent";
            this._pnlContent.Size = new Size(200, 200);
            this._pnlContent.TabIndex = 1;
            // 
            // Overlay
            // 
            this.Overlay.BackgroundImageLayout = ImageLayout.Stretch;
            this.Overlay.Controls.Add(this._pictureBox);
            this.Overlay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Overlay.Location = new System.Drawing.Point(0, 0);
            this.Overlay.Margin = new System.Windows.Forms.Padding(0);
            this.Overlay.Name = "Overlay";
            this.Overlay.Size = new System.Drawing.Size(200, 200);
            this.Overlay.TabIndex = 0;
            // 
            // _pictureBox
            // 
            this._pictureBox.BackColor = System.Drawing.Color.Transparent;
            this._pictureBox.Location = new System.Drawing.Point(0, 0);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(100, 50);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pictureBox.TabIndex = 0;
            this._pictureBox.TabStop = false;
            this._pictureBox.Visible = false;
            // 
            // OverlayPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Overlay);
            this.Controls.Add(this._pnlContent);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "OverlayPanel";
            this.Size = new System.Drawing.Size(200, 200);
            this.Overlay.ResumeLayout(false);
            this.Overlay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
