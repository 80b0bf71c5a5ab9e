namespace Torrora.UI.MediaSync.Views
{
    partial class MemoryBarPane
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemoryBarPane));
            Torrora.UI.Components.StorageProgressItem storageProgressItem1 = new Torrora.UI.Components.StorageProgressItem();
            this._tblOuter = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._lblAvailableMemory = new System.Windows.Forms.Label();
            this._lnkDetails = new System.Windows.Forms.LinkLabel();
            this._imgExpandContract = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this._lblValue = new System.Windows.Forms.Label();
            this._lblOverflow = new System.Windows.Forms.Label();
            this._lblUpdating = new System.Windows.Forms.Label();
            this._prgMemoryBar = new Torrora.UI.Components.StorageProgressSlider();
            this._lgdMemoryDetails = new Torrora.UI.Components.StorageProgressLegend();
            this._tblOuter.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imgExpandContract)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.ColumnCount = 2;
            this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._prgMemoryBar, 0, 0);
            this._tblOuter.Controls.Add(this._lgdMemoryDetails, 1, 1);
            this._tblOuter.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this._tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblOuter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this._tblOuter.Location = new System.Drawing.Point(0, 0);
            this._tblOuter.Margin = new System.Windows.Forms.Padding(0);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.RowCount = 2;
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblOuter.Size = new System.Drawing.Size(640, 222);
            this._tblOuter.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._lblAvailableMemory, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._lnkDetails, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._imgExpandContract, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 22);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(288, 197);
            this.tableLayoutPanel1.TabIndex = 13;
            // 
            // _lblAvailableMemory
            // 
            this._lblAvailableMemory.AutoSize = true;
            this._lblAvailableMemory.Location = new System.Drawing.Point(0, 0);
            this._lblAvailableMemory.Margin = new System.Windows.Forms.Padding(0);
            this._lblAvailableMemory.Name = "_lblAvailableMemory";
            this._lblAvailableMemory.Size = new System.Drawing.Size(55, 15);
            this._lblAvailableMemory.TabIndex = 8;
            this._lblAvailableMemory.Text = "Available";
            // 
            // _lnkDetails
            // 
            this._lnkDetails.AutoSize = true;
            this._lnkDetails.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this._lnkDetails.Location = new System.Drawing.Point(58, 18);
            this._lnkDetails.Margin = new System.Windows.Forms.Padding(3);
            this._lnkDetails.Name = "_lnkDetails";
            this._lnkDetails.Size = new System.Drawing.Size(0, 15);
            this._lnkDetails.TabIndex = 7;
            this._lnkDetails.TabStop = true;
            this._lnkDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.DetailsLinkClicked);
            // 
            // _imgExpandContract
            // 
            this._imgExpandContract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._imgExpandContract.Cursor = System.Windows.Forms.Cursors.Hand;
            this._imgExpandContract.InitialImage = ((System.Drawing.Image)(resources.GetObject("_imgExpandContract.InitialImage")));
            this._imgExpandContract.Location = new System.Drawing.Point(36, 18);
            this._imgExpandContract.Name = "_imgExpandContract";
            this._imgExpandContract.Size = new System.Drawing.Size(16, 16);
            this._imgExpandContract.TabIndex = 8;
            this._imgExpandContract.TabStop = false;
            this._imgExpandContract.MouseLeave += new System.EventHandler(this.MouseLeaveExpander);
            this._imgExpandContract.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DetailsImageClicked);
            this._imgExpandContract.MouseEnter += new System.EventHandler(this.MouseOverExpander);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this._lblValue);
            this.flowLayoutPanel2.Controls.Add(this._lblOverflow);
            this.flowLayoutPanel2.Controls.Add(this._lblUpdating);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(58, 0);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(230, 15);
            this.flowLayoutPanel2.TabIndex = 9;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // _lblValue
            // 
            this._lblValue.AutoSize = true;
            this._lblValue.Location = new System.Drawing.Point(0, 0);
            this._lblValue.Margin = new System.Windows.Forms.Padding(0);
            this._lblValue.Name = "_lblValue";
            this._lblValue.Size = new System.Drawing.Size(25, 15);
            this._lblValue.TabIndex = 9;
            this._lblValue.Text = "999";
            // 
            // _lblOverflow
            // 
            this._lblOverflow.AutoEllipsis = true;
            this._lblOverflow.AutoSize = true;
            this._lblOverflow.Location = new System.Drawing.Point(25, 0);
            this._lblOverflow.Margin = new System.Windows.Forms.Padding(0);
            this._lblOverflow.MaximumSize = new System.Drawing.Size(200, 0);
            this._lblOverflow.Name = "_lblOverflow";
            this._lblOverflow.Size = new System.Drawing.Size(55, 15);
            this._lblOverflow.TabIndex = 0;
            this._lblOverflow.Text = "Overflow";
            this._lblOverflow.Visible = false;
            // 
            // _lblUpdating
            // 
            this._lblUpdating.AutoEllipsis = true;
            this._lblUpdating.AutoSize = true;
            this._lblUpdating.Location = new System.Drawing.Point(80, 0);
            this._lblUpdating.Margin = new System.Windows.Forms.Padding(0);
            this._lblUpdating.MaximumSize = new System.Drawing.Size(200, 0);
            this._lblUpdating.Name = "_lblUpdating";
            this._lblUpdating.Size = new System.Drawing.Size(150, 15);
            this._lblUpdating.TabIndex = 8;
            this._lblUpdating.Text = "Updating Available Space...";
            // 
            // _prgMemoryBar
            // 
            this._prgMemoryBar.Animation = null;
            this._tblOuter.SetColumnSpan(this._prgMemoryBar, 2);
            this._prgMemoryBar.Dock = System.Windows.Forms.DockStyle.Fill;
            storageProgressItem1.DisplayPercent = "0%";
            storageProgressItem1.DisplayUnit = "";
            storageProgressItem1.DisplayValue = "";
            storageProgressItem1.ItemGradientEndColor = System.Drawing.Color.Black;
            storageProgressItem1.ItemGradientStartColor = System.Drawing.Color.White;
            storageProgressItem1.Name = null;
            storageProgressItem1.PercentUsed = 0D;
            storageProgressItem1.Value = 0D;
            this._prgMemoryBar.BaseItem = storageProgressItem1;
            this._prgMemoryBar.Location = new System.Drawing.Point(2, 0);
            this._prgMemoryBar.Margin = new System.Windows.Forms.Padding(2, 0, 0, 3);
            this._prgMemoryBar.Name = "_prgMemoryBar";
            this._prgMemoryBar.OverflowColor = System.Drawing.Color.Empty;
            this._prgMemoryBar.OverflowDistance = 0;
            this._prgMemoryBar.Size = new System.Drawing.Size(638, 16);
            this._prgMemoryBar.TabIndex = 0;
            // 
            // _lgdMemoryDetails
            // 
            this._lgdMemoryDetails.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._lgdMemoryDetails.Animation = null;
            this._lgdMemoryDetails.Location = new System.Drawing.Point(440, 22);
            this._lgdMemoryDetails.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._lgdMemoryDetails.Name = "_lgdMemoryDetails";
            this._lgdMemoryDetails.Size = new System.Drawing.Size(200, 197);
            this._lgdMemoryDetails.TabIndex = 12;
            this._lgdMemoryDetails.Visible = false;
            // 
            // MemoryBarPane
            // 
            this.Controls.Add(this._tblOuter);
            this.Name = "MemoryBarPane";
            this.Size = new System.Drawing.Size(640, 222);
            this._tblOuter.ResumeLayout(false);
            this._tblOuter.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imgExpandContract)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tblOuter;
        private Torrora.UI.Components.StorageProgressSlider _prgMemoryBar;
        private System.Windows.Forms.LinkLabel _lnkDetails;
        private System.Windows.Forms.Label _lblAvailableMemory;
        private Torrora.UI.Components.StorageProgressLegend _lgdMemoryDetails;
        private System.Windows.Forms.Label _lblOverflow;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label _lblValue;
        private System.Windows.Forms.Label _lblUpdating;
        private System.Windows.Forms.PictureBox _imgExpandContract;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
