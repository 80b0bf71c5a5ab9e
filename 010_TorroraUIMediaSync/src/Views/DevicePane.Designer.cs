namespace Torrora.UI.MediaSync.Views
{
	partial class DevicePane
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			this._pictDevice = new System.Windows.Forms.PictureBox();
			this._tblLayout = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this._pictDevice)).BeginInit();
			this._tblLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pictDevice
			// 
			this._pictDevice.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pictDevice.ErrorImage = null;
			this._pictDevice.InitialImage = null;
			this._pictDevice.Location = new System.Drawing.Point(10, 7);
			this._pictDevice.Margin = new System.Windows.Forms.Padding(10, 7, 10, 10);
			this._pictDevice.Name = "_pictDevice";
			this._pictDevice.Size = new System.Drawing.Size(227, 149);
			this._pictDevice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._pictDevice.TabIndex = 0;
			this._pictDevice.TabStop = false;
			// 
			// _tblLayout
			// 
			this._tblLayout.ColumnCount = 1;
			this._tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblLayout.Controls.Add(this._pictDevice, 0, 0);
			this._tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tblLayout.Location = new System.Drawing.Point(0, 0);
			this._tblLayout.Name = "_tblLayout";
			this._tblLayout.RowCount = 1;
			this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tblLayout.Size = new System.Drawing.Size(247, 166);
			this._tblLayout.TabIndex = 1;
			// 
			// DevicePane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tblLayout);
			this.Name = "DevicePane";
			this.Size = new System.Drawing.Size(247, 166);
			((System.ComponentModel.ISupportInitialize)(this._pictDevice)).EndInit();
			this._tblLayout.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.PictureBox _pictDevice;
		private System.Windows.Forms.TableLayoutPanel _tblLayout;
	}
}
