namespace Torrora.UI.MediaSync.Views
{
    partial class PictureFileErrorPane
    {
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._tblOuter = new System.Windows.Forms.TableLayoutPanel();
            this._lblMainHeading = new System.Windows.Forms.Label();
            this._lblSubHeading = new System.Windows.Forms.Label();
            this._lblDescription = new System.Windows.Forms.Label();
            this._tblOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.ColumnCount = 1;
            this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._lblMainHeading, 0, 0);
            this._tblOuter.Controls.Add(this._lblSubHeading, 0, 1);
            this._tblOuter.Controls.Add(this._lblDescription, 0, 2);
            this._tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblOuter.Location = new System.Drawing.Point(0, 0);
            this._tblOuter.Margin = new System.Windows.Forms.Padding(0);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.Padding = new System.Windows.Forms.Padding(22, 26, 3, 3);
            this._tblOuter.RowCount = 3;
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.Size = new System.Drawing.Size(584, 392);
            this._tblOuter.TabIndex = 0;
            // 
            // _lblMainHeading
            // 
            this._lblMainHeading.AutoSize = true;
            this._lblMainHeading.Location = new System.Drawing.Point(22, 26);
            this._lblMainHeading.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._lblMainHeading.Name = "_lblMainHeading";
            this._lblMainHeading.Size = new System.Drawing.Size(226, 18);
            this._lblMainHeading.TabIndex = 0;
            this._lblMainHeading.Text = "This folder is currently unavailable";
            // 
            // _lblSubHeading
            // 
            this._lblSubHeading.AutoSize = true;
            this._lblSubHeading.Location = new System.Drawing.Point(22, 52);
            this._lblSubHeading.Margin = new System.Windows.Forms.Padding(0, 0, 0, 24);
            this._lblSubHeading.Name = "_lblSubHeading";
            this._lblSubHeading.Size = new System.Drawing.Size(358, 18);
            this._lblSubHeading.TabIndex = 1;
            this._lblSubHeading.Text = "C:\\Users\\Documents and Settings\\Alex\\My Pictures";
            // 
            // _lblDescription
            // 
            this._lblDescription.AutoSize = true;
            this._lblDescription.Location = new System.Drawing.Point(22, 94);
            this._lblDescription.Margin = new System.Windows.Forms.Padding(0);
            this._lblDescription.Name = "_lblDescription";
            this._lblDescription.Size = new System.Drawing.Size(543, 18);
            this._lblDescription.TabIndex = 2;
            this._lblDescription.Text = "It may have been deleted, moved or exist on a drive that is currently unavailable" +
                ".";
            // 
            // PictureFileErrorPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._tblOuter);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PictureFileErrorPane";
            this.Size = new System.Drawing.Size(584, 392);
            this._tblOuter.ResumeLayout(false);
            this._tblOuter.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Fields (5)

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tblOuter;
        private System.Windows.Forms.Label _lblMainHeading;
        private System.Windows.Forms.Label _lblSubHeading;
        private System.Windows.Forms.Label _lblDescription;

        #endregion Fields 
    }
}
