namespace Torrora.UI.Components
{
    partial class CustomIconicLabel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.mImage = new System.Windows.Forms.PictureBox();
            this.mLabel = new System.Windows.Forms.Label();
            this._tableLayoutControl = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.mImage)).BeginInit();
            this._tableLayoutControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // mImage
            // 
            this.mImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mImage.Location = new System.Drawing.Point(3, 3);
            this.mImage.Name = "mImage";
            this.mImage.Size = new System.Drawing.Size(15, 15);
            this.mImage.TabIndex = 0;
            this.mImage.TabStop = false;
            // 
            // mLabel
            // 
            this.mLabel.AutoSize = true;
            this.mLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLabel.Location = new System.Drawing.Point(24, 0);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(35, 21);
            this.mLabel.TabIndex = 1;
            this.mLabel.Text = "label1";
            // 
            // UniteIconicLabel
            // 
            this._tableLayoutControl.AutoSize = true;
            this._tableLayoutControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutControl.ColumnCount = 2;
            this._tableLayoutControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutControl.Controls.Add(this.mImage, 0, 0);
            this._tableLayoutControl.Controls.Add(this.mLabel, 1, 0);
            this._tableLayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutControl.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutControl.Name = "_tableLayoutControl";
            this._tableLayoutControl.RowCount = 1;
            this._tableLayoutControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutControl.Size = new System.Drawing.Size(62, 21);
            this._tableLayoutControl.TabIndex = 2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._tableLayoutControl);
            this.Name = "UniteIconicLabel";
            this.Size = new System.Drawing.Size(62, 21);
            ((System.ComponentModel.ISupportInitialize)(this.mImage)).EndInit();
            this._tableLayoutControl.ResumeLayout(false);
            this._tableLayoutControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.PictureBox mImage;
        private System.Windows.Forms.Label mLabel;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutControl;
    }
}
