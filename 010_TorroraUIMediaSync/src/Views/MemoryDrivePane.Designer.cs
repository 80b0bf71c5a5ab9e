using Torrora.UI.Components;
using Torrora.UI.Components.Animation;
namespace Torrora.UI.MediaSync.Views
{
	partial class MemoryDrivePane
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
			if (disposing)
			{
				MediaSyncApplicationContext.LocaleChanged -= this.InitializeStrings;
				if (components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemoryDrivePane));
		    this._tblLayout = new System.Windows.Forms.TableLayoutPanel();
		    this._ccbDrive = new Torrora.UI.Components.CustomComboBox();
		    this._memoryTabControl = new Torrora.UI.Components.CustomTabControl();
		    this._tblLayout.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // _tblLayout
		    // 
            this._tblLayout.ColumnCount = 1;
		    this._tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
		    this._tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 17F));
		    this._tblLayout.Controls.Add(this._ccbDrive, 0, 0);
		    this._tblLayout.Controls.Add(this._memoryTabControl, 0, 1);
		    this._tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
		    this._tblLayout.Font = new System.Drawing.Font("Segoe UI", 9F);
		    this._tblLayout.Location = new System.Drawing.Point(0, 0);
		    this._tblLayout.Name = "_tblLayout";
		    this._tblLayout.RowCount = 2;
		    this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
		    this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
		    this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
		    this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
		    this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
		    this._tblLayout.Size = new System.Drawing.Size(537, 357);
		    this._tblLayout.TabIndex = 0;
		    // 
            // _ccbDrive
            // 
		    this._ccbDrive.Animation = null;
		    this._ccbDrive.AutoSize = true;
            this._ccbDrive.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		    this._ccbDrive.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_ccbDrive.BackgroundImage")));
		    this._ccbDrive.Location = new System.Drawing.Point(3, 12);
		    this._ccbDrive.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
		    this._ccbDrive.Name = "_ccbDrive";
		    this._ccbDrive.Size = new System.Drawing.Size(40, 22);
		    this._ccbDrive.TabIndex = 4;
		    this._ccbDrive.SelectionChanged += this.OnDriveChanged;
		    // 
		    // _memoryTabControl
		    // 
		    this._memoryTabControl.Animation = null;
		    this._memoryTabControl.BorderColor = System.Drawing.Color.Empty;
		    this._memoryTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
		    this._memoryTabControl.ImageList = null;
		    this._memoryTabControl.Location = new System.Drawing.Point(3, 40);
		    this._memoryTabControl.Name = "_memoryTabControl";
		    this._memoryTabControl.SelectedTabColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		    this._memoryTabControl.ShowTabs = false;
		    this._memoryTabControl.Size = new System.Drawing.Size(531, 314);
		    this._memoryTabControl.TabBackgroundImage = null;
		    this._memoryTabControl.TabColor = System.Drawing.Color.Empty;
		    this._memoryTabControl.TabFont = null;
		    this._memoryTabControl.TabFontColor = System.Drawing.Color.Empty;
		    this._memoryTabControl.TabHeight = 0;
		    this._memoryTabControl.TabHoverFontColor = System.Drawing.Color.Empty;
		    this._memoryTabControl.TabIndex = 0;
		    this._memoryTabControl.TabLeft = null;
		    this._memoryTabControl.TabMargin = new System.Windows.Forms.Padding(0);
		    this._memoryTabControl.TabRight = null;
		    this._memoryTabControl.TabSelectedFontColor = System.Drawing.Color.Empty;
		    this._memoryTabControl.TabSelectedLeftImage = null;
		    this._memoryTabControl.TabSelectedRightImage = null;
		    this._memoryTabControl.TabSelectedTileImage = null;
		    this._memoryTabControl.TabTile = null;
		    // 
		    // MemoryDrivePane
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this._tblLayout);
		    this.Name = "MemoryDrivePane";
		    this.Size = new System.Drawing.Size(537, 357);
		    this._tblLayout.ResumeLayout(false);
		    this._tblLayout.PerformLayout();
		    this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel _tblLayout;
		private CustomComboBox _ccbDrive;
		private CustomTabControl _memoryTabControl;
	}
}
