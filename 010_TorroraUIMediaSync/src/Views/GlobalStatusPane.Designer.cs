using Torrora.UI.Components;

namespace Torrora.UI.MediaSync.Views
{
	partial class GlobalStatusPane
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._horizontalTileBackgroundPanel = new CustomHorizontalTileBackground();
			this._tlpGlobalStatus = new System.Windows.Forms.TableLayoutPanel();
			this._tabDeviceStatus = new CustomTabControl();
			this._paneDevice = new DevicePane();
			this._tooltip = new System.Windows.Forms.ToolTip(this.components);
			this._horizontalTileBackgroundPanel.SuspendLayout();
			this._tlpGlobalStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// _horizontalTileBackgroundPanel
			// 
			this._horizontalTileBackgroundPanel.Controls.Add(this._tlpGlobalStatus);
			this._horizontalTileBackgroundPanel.CustomBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(46)))), ((int)(((byte)(46)))), ((int)(((byte)(46)))));
			this._horizontalTileBackgroundPanel.CustomBackgroundImage = global::Torrora.UI.MediaSync.Properties.Resources.main_panel_background;
			this._horizontalTileBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._horizontalTileBackgroundPanel.Location = new System.Drawing.Point(0, 0);
			this._horizontalTileBackgroundPanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this._horizontalTileBackgroundPanel.Name = "_horizontalTileBackgroundPanel";
			this._horizontalTileBackgroundPanel.Size = new System.Drawing.Size(323, 125);
			this._horizontalTileBackgroundPanel.TabIndex = 0;
			// 
			// _tlpGlobalStatus
			// 
			this._tlpGlobalStatus.AutoSize = true;
			this._tlpGlobalStatus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpGlobalStatus.ColumnCount = 2;
			this._tlpGlobalStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpGlobalStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpGlobalStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tlpGlobalStatus.Controls.Add(this._tabDeviceStatus, 1, 0);
			this._tlpGlobalStatus.Controls.Add(this._paneDevice, 0, 0);
			this._tlpGlobalStatus.Cursor = System.Windows.Forms.Cursors.Default;
			this._tlpGlobalStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpGlobalStatus.Location = new System.Drawing.Point(0, 0);
			this._tlpGlobalStatus.Margin = new System.Windows.Forms.Padding(0);
			this._tlpGlobalStatus.Name = "_tlpGlobalStatus";
			this._tlpGlobalStatus.RowCount = 1;
			this._tlpGlobalStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpGlobalStatus.Size = new System.Drawing.Size(323, 125);
			this._tlpGlobalStatus.TabIndex = 1;
			// 
			// _tabDeviceStatus
			// 
			this._tabDeviceStatus.Animation = null;
			this._tabDeviceStatus.BorderColor = System.Drawing.Color.Empty;
			this._tabDeviceStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabDeviceStatus.ImageList = null;
			this._tabDeviceStatus.Location = new System.Drawing.Point(98, 0);
			this._tabDeviceStatus.Margin = new System.Windows.Forms.Padding(0);
			this._tabDeviceStatus.Name = "_tabDeviceStatus";
			this._tabDeviceStatus.SelectedTabColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this._tabDeviceStatus.ShowTabs = false;
			this._tabDeviceStatus.Size = new System.Drawing.Size(225, 125);
			this._tabDeviceStatus.TabBackgroundImage = null;
			this._tabDeviceStatus.TabColor = System.Drawing.Color.Empty;
			this._tabDeviceStatus.TabFont = null;
			this._tabDeviceStatus.TabFontColor = System.Drawing.Color.Empty;
			this._tabDeviceStatus.TabHeight = 0;
			this._tabDeviceStatus.TabHoverFontColor = System.Drawing.Color.Empty;
			this._tabDeviceStatus.TabIndex = 0;
			this._tabDeviceStatus.TabLeft = null;
			this._tabDeviceStatus.TabMargin = new System.Windows.Forms.Padding(0);
			this._tabDeviceStatus.TabRight = null;
			this._tabDeviceStatus.TabSelectedFontColor = System.Drawing.Color.Empty;
			this._tabDeviceStatus.TabSelectedLeftImage = null;
			this._tabDeviceStatus.TabSelectedRightImage = null;
			this._tabDeviceStatus.TabSelectedTileImage = null;
			this._tabDeviceStatus.TabTile = null;
			// 
			// _paneDevice
			// 
			this._paneDevice.Animation = null;
			this._paneDevice.Dock = System.Windows.Forms.DockStyle.Fill;
			this._paneDevice.Image = null;
			this._paneDevice.Location = new System.Drawing.Point(4, 4);
			this._paneDevice.Margin = new System.Windows.Forms.Padding(4);
			this._paneDevice.Name = "_paneDevice";
			this._paneDevice.Size = new System.Drawing.Size(90, 117);
			this._paneDevice.TabIndex = 1;
			this._paneDevice.Visible = false;
			// 
			// GlobalStatusPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._horizontalTileBackgroundPanel);
			this.Name = "GlobalStatusPane";
			this.Size = new System.Drawing.Size(323, 125);
			this._horizontalTileBackgroundPanel.ResumeLayout(false);
			this._horizontalTileBackgroundPanel.PerformLayout();
			this._tlpGlobalStatus.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private CustomTabControl _tabDeviceStatus;
		private System.Windows.Forms.TableLayoutPanel _tlpGlobalStatus;
		private DevicePane _paneDevice;
		private CustomHorizontalTileBackground _horizontalTileBackgroundPanel;
		private System.Windows.Forms.ToolTip _tooltip;
	}
}
