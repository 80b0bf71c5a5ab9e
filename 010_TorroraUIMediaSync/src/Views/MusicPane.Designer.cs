namespace Torrora.UI.MediaSync.Views {
	partial class MusicPane {
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MusicPane));
			this._sptContainer = new System.Windows.Forms.SplitContainer();
			this._panePlaylists = new PlaylistPane();
			this._paneTracks = new TrackPane();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this._pnlBottom = new Torrora.UI.Components.BottomPanel();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this._chkAutofill = new Torrora.UI.Components.CustomCheckBox();
			this._lnkAlbumArtImport = new System.Windows.Forms.LinkLabel();
			this._btnSync = new Torrora.UI.Components.CustomButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._sptContainer.Panel1.SuspendLayout();
			this._sptContainer.Panel2.SuspendLayout();
			this._sptContainer.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this._pnlBottom.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// _sptContainer
			// 
			this._sptContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._sptContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._sptContainer.Location = new System.Drawing.Point(0, 0);
			this._sptContainer.Margin = new System.Windows.Forms.Padding(0);
			this._sptContainer.Name = "_sptContainer";
			// 
			// _sptContainer.Panel1
			// 
			this._sptContainer.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this._sptContainer.Panel1.Controls.Add(this._panePlaylists);
			this._sptContainer.Panel1MinSize = 100;
			// 
			// _sptContainer.Panel2
			// 
			this._sptContainer.Panel2.BackColor = System.Drawing.Color.White;
			this._sptContainer.Panel2.Controls.Add(this._paneTracks);
			this._sptContainer.Panel2.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._sptContainer.Size = new System.Drawing.Size(720, 367);
			this._sptContainer.SplitterDistance = 320;
			this._sptContainer.SplitterWidth = 1;
			this._sptContainer.TabIndex = 0;
			// 
			// _panePlaylists
			// 
			this._panePlaylists.Animation = null;
			this._panePlaylists.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(236)))));
			this._panePlaylists.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panePlaylists.Location = new System.Drawing.Point(0, 0);
			this._panePlaylists.Margin = new System.Windows.Forms.Padding(2);
			this._panePlaylists.Name = "_panePlaylists";
			this._panePlaylists.Size = new System.Drawing.Size(320, 367);
			this._panePlaylists.TabIndex = 1;
			this._panePlaylists.WaitAnimationVisible = true;
			// 
			// _paneTracks
			// 
			this._paneTracks.Animation = null;
			this._paneTracks.BackColor = System.Drawing.SystemColors.Control;
			this._paneTracks.Dock = System.Windows.Forms.DockStyle.Fill;
			this._paneTracks.Location = new System.Drawing.Point(1, 0);
			this._paneTracks.Margin = new System.Windows.Forms.Padding(0);
			this._paneTracks.Name = "_paneTracks";
			this._paneTracks.Size = new System.Drawing.Size(398, 367);
			this._paneTracks.TabIndex = 3;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 1;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this._sptContainer, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this._pnlBottom, 0, 1);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Font = new System.Drawing.Font("Tahoma", 8.400001F);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 2;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(720, 437);
			this.tableLayoutPanel3.TabIndex = 1;
			// 
			// _pnlBottom
			// 
			this._pnlBottom.BackColor = System.Drawing.Color.Transparent;
			this._pnlBottom.Controls.Add(this.tableLayoutPanel4);
			this._pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pnlBottom.ForeColor = System.Drawing.Color.Black;
			this._pnlBottom.Location = new System.Drawing.Point(0, 367);
			this._pnlBottom.Margin = new System.Windows.Forms.Padding(0);
			this._pnlBottom.Name = "_pnlBottom";
			this._pnlBottom.Size = new System.Drawing.Size(720, 70);
			this._pnlBottom.TabIndex = 1;
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.ColumnCount = 4;
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel4.Controls.Add(this._chkAutofill, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this._lnkAlbumArtImport, 2, 0);
			this.tableLayoutPanel4.Controls.Add(this._btnSync, 3, 0);
			this.tableLayoutPanel4.Controls.Add(this.pictureBox1, 0, 0);
			this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 1;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.Size = new System.Drawing.Size(720, 70);
			this.tableLayoutPanel4.TabIndex = 2;
			// 
			// _chkAutofill
			// 
			this._chkAutofill.AutoSize = true;
			this._chkAutofill.Dock = System.Windows.Forms.DockStyle.Left;
			this._chkAutofill.Location = new System.Drawing.Point(66, 4);
			this._chkAutofill.Margin = new System.Windows.Forms.Padding(12, 4, 4, 4);
			this._chkAutofill.Name = "_chkAutofill";
			this._chkAutofill.Size = new System.Drawing.Size(15, 62);
			this._chkAutofill.TabIndex = 4;
			this._chkAutofill.UseVisualStyleBackColor = true;
			this._chkAutofill.CheckedChanged += new System.EventHandler(this.OnAutofillSelectionChanged);
			// 
			// _lnkAlbumArtImport
			// 
			this._lnkAlbumArtImport.ActiveLinkColor = System.Drawing.Color.Red;
			this._lnkAlbumArtImport.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._lnkAlbumArtImport.AutoSize = true;
			this._lnkAlbumArtImport.LinkColor = System.Drawing.Color.Black;
			this._lnkAlbumArtImport.Location = new System.Drawing.Point(519, 28);
			this._lnkAlbumArtImport.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this._lnkAlbumArtImport.Name = "_lnkAlbumArtImport";
			this._lnkAlbumArtImport.Size = new System.Drawing.Size(59, 14);
			this._lnkAlbumArtImport.TabIndex = 5;
			this._lnkAlbumArtImport.TabStop = true;
			this._lnkAlbumArtImport.Text = "linkLabel1";
			this._lnkAlbumArtImport.Visible = false;
			this._lnkAlbumArtImport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnImportClick);
			// 
			// _btnSync
			// 
			this._btnSync.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._btnSync.AutoSize = true;
			this._btnSync.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnSync.BackgroundImage")));
			this._btnSync.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnSync.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnSync.Image = global::Torrora.UI.MediaSync.Properties.Resources.MediaSync_syncStart_32x32;
			this._btnSync.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._btnSync.Location = new System.Drawing.Point(585, 16);
			this._btnSync.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
			this._btnSync.MinimumSize = new System.Drawing.Size(130, 38);
			this._btnSync.Name = "_btnSync";
			this._btnSync.Size = new System.Drawing.Size(130, 38);
			this._btnSync.TabIndex = 2;
			this._btnSync.Text = "Sync Music";
			this._btnSync.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._btnSync.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._btnSync.Click += new System.EventHandler(this.OnSyncClick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pictureBox1.Image = global::Torrora.UI.MediaSync.Properties.Resources.MediaSync_music_48x48;
			this.pictureBox1.Location = new System.Drawing.Point(3, 11);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 48);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// 
			// MusicPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel3);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "MusicPane";
			this.Size = new System.Drawing.Size(720, 437);
			this._sptContainer.Panel1.ResumeLayout(false);
			this._sptContainer.Panel2.ResumeLayout(false);
			this._sptContainer.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this._pnlBottom.ResumeLayout(false);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.SplitContainer _sptContainer;
		private PlaylistPane _panePlaylists;
		private TrackPane _paneTracks;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private Torrora.UI.Components.BottomPanel _pnlBottom;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private Torrora.UI.Components.CustomCheckBox _chkAutofill;
		private Torrora.UI.Components.CustomButton _btnSync;
		private System.Windows.Forms.LinkLabel _lnkAlbumArtImport;
		private System.Windows.Forms.PictureBox pictureBox1;
	}
}
