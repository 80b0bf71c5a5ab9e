namespace Torrora.UI.Components {
    public partial class PictureGroupSummaryItem {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _tblOuter;
        private System.Windows.Forms.TableLayoutPanel _tblHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label _lblTitle;
        private ThumbnailView _lvwThumbnails;
        private System.Windows.Forms.TableLayoutPanel _tblSaparator;
        private System.Windows.Forms.PictureBox pictureBox2;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this._tblOuter = new System.Windows.Forms.TableLayoutPanel();
            this._tblHeader = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._lblTitle = new System.Windows.Forms.Label();
            this._tblSaparator = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this._lvwThumbnails = new Torrora.UI.Components.ThumbnailView();
            this._tblOuter.SuspendLayout();
            this._tblHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this._tblSaparator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.AutoSize = true;
            this._tblOuter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tblOuter.ColumnCount = 1;
            this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._tblHeader, 0, 0);
            this._tblOuter.Controls.Add(this._lvwThumbnails, 0, 1);
            this._tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblOuter.Location = new System.Drawing.Point(0, 0);
            this._tblOuter.Margin = new System.Windows.Forms.Padding(0);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.RowCount = 2;
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Size = new System.Drawing.Size(391, 191);
            this._tblOuter.TabIndex = 0;
            // 
            // _tblHeader
            // 
            this._tblHeader.AutoSize = true;
            this._tblHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tblHeader.ColumnCount = 3;
            this._tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblHeader.Controls.Add(this.pictureBox1, 0, 0);
            this._tblHeader.Controls.Add(this._lblTitle, 1, 0);
            this._tblHeader.Controls.Add(this._tblSaparator, 2, 0);
            this._tblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblHeader.Location = new System.Drawing.Point(0, 0);
            this._tblHeader.Margin = new System.Windows.Forms.Padding(0);
            this._tblHeader.Name = "_tblHeader";
            this._tblHeader.RowCount = 1;
            this._tblHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblHeader.Size = new System.Drawing.Size(391, 44);
            this._tblHeader.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Torrora.UI.Components.Properties.Resources.folder;
            this.pictureBox1.Location = new System.Drawing.Point(20, 10);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(20, 10, 11, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // _lblTitle
            // 
            this._lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._lblTitle.AutoSize = true;
            this._lblTitle.ForeColor = System.Drawing.Color.Black;
            this._lblTitle.Location = new System.Drawing.Point(58, 13);
            this._lblTitle.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.Size = new System.Drawing.Size(91, 18);
            this._lblTitle.TabIndex = 1;
            this._lblTitle.Text = "New Pictures";
            // 
            // _tblSaparator
            // 
            this._tblSaparator.AutoSize = true;
            this._tblSaparator.ColumnCount = 1;
            this._tblSaparator.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblSaparator.Controls.Add(this.pictureBox2, 0, 1);
            this._tblSaparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblSaparator.Location = new System.Drawing.Point(153, 0);
            this._tblSaparator.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._tblSaparator.Name = "_tblSaparator";
            this._tblSaparator.RowCount = 3;
            this._tblSaparator.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tblSaparator.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this._tblSaparator.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tblSaparator.Size = new System.Drawing.Size(238, 44);
            this._tblSaparator.TabIndex = 4;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = Torrora.UI.Components.Properties.Resources.horizontalgrayline;
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox2.Location = new System.Drawing.Point(0, 21);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(238, 1);
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // _lvwThumbnails
            // 
            this._lvwThumbnails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._lvwThumbnails.DefaultImage = null;
            this._lvwThumbnails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lvwThumbnails.Location = new System.Drawing.Point(4, 48);
            this._lvwThumbnails.Margin = new System.Windows.Forms.Padding(4);
            this._lvwThumbnails.Name = "_lvwThumbnails";
            this._lvwThumbnails.ShowItemToolTips = true;
            this._lvwThumbnails.Size = new System.Drawing.Size(383, 139);
            this._lvwThumbnails.TabIndex = 2;
            this._lvwThumbnails.UseCompatibleStateImageBehavior = false;
            this._lvwThumbnails.VirtualMode = true;
            // 
            // PictureGroupSummaryItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._tblOuter);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 0, 2);
            this.Name = "PictureGroupSummaryItem";
            this.Size = new System.Drawing.Size(391, 191);
            this._tblOuter.ResumeLayout(false);
            this._tblOuter.PerformLayout();
            this._tblHeader.ResumeLayout(false);
            this._tblHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this._tblSaparator.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
