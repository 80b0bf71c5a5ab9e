/*
 * Draws the phone's memory after sync as a three-part legend: other, music and free. Each part is
 * a StorageProgressItem whose value and percentage the presenter pushes in through the Update
 * methods. The items are built once in the constructor and given to the legend in the order other,
 * music, free. Updates go through InvokeSyncHandler, and RefreshMemoryView then asks for a redraw.
 * The warning label follows the presenter's overflow flag, and the link hands control back to the
 * presenter.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

#endregion

namespace Torrora.UI.MediaSync.Views {
	public class MemoryDetailsPane : CustomControl, IMemoryView {
		#region [ Fields ]

		/// <summary>
		/// Readonly, so the legend keeps the same three item instances for the life of the pane.
		/// </summary>
		private readonly StorageProgressItem _free;
		private readonly StorageProgressItem _media;
		private readonly StorageProgressItem _other;
		private IMemoryBarPresenter _presenter;
		/// <summary>
		/// Formatted with four arguments: the name with a colon, the value, the unit and the
		/// percentage.
		/// </summary>
		private string _progressItemFormat;
		private IContainer components;
		private StorageProgressLegend _storageProgressLegend;
		private TableLayoutPanel tableLayoutPanel1;
		private Label _lblMemoryUseAfterSync;
		private LinkLabel _lnkBar;
		private CustomIconicLabel _lblExceedSpace;

		#endregion

		#region [ Constructors ]

		public MemoryDetailsPane() {
			InitializeComponent();

			// Each segment gets its own gradient from Colors: other uses the used-space pair,
			// music the playlist pair and free the free-space pair.
			_other = new StorageProgressItem();
			_other.ItemGradientStartColor = Colors.MemoryBarUsedColorStart;
			_other.ItemGradientEndColor = Colors.MemoryBarUsedColorEnd;
			_media = new StorageProgressItem();
			_media.ItemGradientStartColor = Colors.MemoryBarPlaylistColorStart;
			_media.ItemGradientEndColor = Colors.MemoryBarPlaylistColorEnd;
			_free = new StorageProgressItem();
			_free.ItemGradientStartColor = Colors.MemoryBarFreeSpaceColorStart;
			_free.ItemGradientEndColor = Colors.MemoryBarFreeSpaceColorEnd;

			_storageProgressLegend.AddItem( _other );
			_storageProgressLegend.AddItem( _media );
			_storageProgressLegend.AddItem( _free );
			_progressItemFormat = Language.MemoryLegendFormat;
		}
		#endregion

		#region [ Methods ]

		/// <summary>
		/// Both numbers are stored on the item as given, with no scaling or clamping.
		/// </summary>
		public void UpdateFreeSpace( double value, double percentage ) {
			InvokeSyncHandler( () => {
				_free.Value = value;
				_free.PercentUsed = percentage;
			} );
		}

		/// <summary>
		/// Used space maps to the other segment.
		/// </summary>
		public void UpdateUsedSpace( double value, double percentage ) {
			InvokeSyncHandler( () => {
				_other.Value = value;
				_other.PercentUsed = percentage;
			} );
		}

		public void UpdateActualSpace( double value ) {
		}

		/// <summary>
		/// Sync space maps to the music segment.
		/// </summary>
		public void UpdateSyncSpace( double value, double percentage ) {
			InvokeSyncHandler( () =>  {
				_media.Value = value;
				_media.PercentUsed = percentage;
			} );
		}

		public void UpdateCapacity( double capacity ) {
			
		}

		/// <summary>
		/// The warning text is set on every call, not in InitializeStrings. Whether it is shown
		/// depends only on isOverflow.
		/// </summary>
		public void UpdateStatus( bool isOverflow, bool isUpdating ) {
			InvokeSyncHandler( () =>  {
				_lblExceedSpace.Text = Language.ExceededMemoryWarning;
				_lblExceedSpace.Visible = isOverflow;
			} );
		}

		/// <summary>
		/// Invalidate only queues a repaint, so call this after the Update methods to draw their
		/// new values.
		/// </summary>
		public void RefreshMemoryView() {
			_storageProgressLegend.Invalidate();
		}

		/// <summary>
		/// Only Value is reset on each item; PercentUsed keeps its last value.
		/// </summary>
		public void Clear() {
			InvokeSyncHandler( () => {
				_other.Value = 0;
				_media.Value = 0;
				_free.Value = 0;
			} );
		}

		public void AttachPresenter( IMemoryBarPresenter presenter ) {
			_presenter = presenter;
		}

		public bool DetailsVisible {
			set {
			}
		}

		public Color SyncColorStart {
			set {
			}
		}

		public Color SyncColorEnd {
			set {
			}
		}

		#endregion

		#region [ Helpers ]

		protected override void InitializeStrings() {
			_progressItemFormat = Language.MemoryLegendFormat;
			_lblMemoryUseAfterSync.Text = Language.MemoryUseAfterSync;
		}

		protected override void InitializeTheme() {
			base.InitializeTheme();
			ForeColor = Colors.MemoryBarLabelColor;
			_lnkBar.LinkColor = Colors.MemoryBarDetailsLinkColor;
			_lnkBar.ActiveLinkColor = Colors.MemoryBarDetailsLinkColor;
		}

		/// <summary>
		/// Values above 999 are shown in GB to one decimal: 2560 becomes 2.5 GB, and 1000 becomes
		/// 0.977, which rounds to 1.0 GB. Values of 999 or less round to whole MB, so 512.6 shows
		/// as 513 MB. The percentage is passed to the format string unchanged.
		/// </summary>
		private string GenerateProgressItemString( string name, double value, double percentage ) {
			string unit;
			if ( value > 999 ) {
				value /= 1024;
				value = Math.Round( value, 1 );
				unit = Language.GB;
			}
			else {
				value = Math.Round( value, 0 );
				unit = Language.MB;
			}

			return string.Format( _progressItemFormat, name + ":", value, unit, percentage );
		}

		/// <summary>
		/// With no presenter attached, the resource label PlaylistStorageLabel is used instead.
		/// </summary>
		private string GetSyncSpaceName() {
			return _presenter != null ? _presenter.GetMemoryTitleAndAdjustColors() : Language.PlaylistStorageLabel;
		}

		/// <summary>
		/// Sets DetailView on the presenter to false, so a presenter must be attached before the
		/// link can be clicked.
		/// </summary>
		private void BarLinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
			_presenter.DetailView = false;
		}

		protected override void Dispose( bool disposing ) {
			if ( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#endregion

		#region [ Designer ]

		/// <summary>
		/// The legend spans both rows of the middle column. The heading and the link stack in the
		/// left column, and the warning sits at the right of the 35-pixel top row.
		/// </summary>
		private void InitializeComponent() {
			_storageProgressLegend = new StorageProgressLegend();
			tableLayoutPanel1 = new TableLayoutPanel();
			_lblMemoryUseAfterSync = new Label();
			_lnkBar = new LinkLabel();
			_lblExceedSpace = new CustomIconicLabel();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// _storageProgressLegend
			// 
			_storageProgressLegend.Animation = null;
			_storageProgressLegend.Dock = DockStyle.Fill;
			_storageProgressLegend.Font = new Font( "Segoe UI", 9f );
			_storageProgressLegend.Location = new Point( 147, 3 );
			_storageProgressLegend.Margin = new Padding( 10, 3, 3, 3 );
			_storageProgressLegend.Name = "_storageProgressLegend";
			tableLayoutPanel1.SetRowSpan( _storageProgressLegend, 2 );
			_storageProgressLegend.Size = new Size( 215, 144 );
			_storageProgressLegend.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 3;
			tableLayoutPanel1.ColumnStyles.Add( new ColumnStyle() );
			tableLayoutPanel1.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100f ) );
			tableLayoutPanel1.ColumnStyles.Add( new ColumnStyle() );
			tableLayoutPanel1.Controls.Add( _storageProgressLegend, 1, 0 );
			tableLayoutPanel1.Controls.Add( _lblMemoryUseAfterSync, 0, 0 );
			tableLayoutPanel1.Controls.Add( _lnkBar, 0, 1 );
			tableLayoutPanel1.Controls.Add( _lblExceedSpace, 2, 0 );
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point( 0, 0 );
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 2;
			tableLayoutPanel1.RowStyles.Add( new RowStyle( SizeType.Absolute, 35f ) );
			tableLayoutPanel1.RowStyles.Add( new RowStyle() );
			tableLayoutPanel1.Size = new Size( 438, 150 );
			tableLayoutPanel1.TabIndex = 1;
			// 
			// _lblMemoryUseAfterSync
			// 
			_lblMemoryUseAfterSync.AutoSize = true;
			_lblMemoryUseAfterSync.Location = new Point( 3, 3 );
			_lblMemoryUseAfterSync.Margin = new Padding( 3, 3, 3, 0 );
			_lblMemoryUseAfterSync.Name = "_lblMemoryUseAfterSync";
			_lblMemoryUseAfterSync.Size = new Size( 131, 15 );
			_lblMemoryUseAfterSync.TabIndex = 1;
			_lblMemoryUseAfterSync.Text = "Memory Use After Sync";
			// 
			// _lnkBar
			// 
			_lnkBar.AutoSize = true;
			_lnkBar.Dock = DockStyle.Right;
			_lnkBar.Location = new Point( 77, 35 );
			_lnkBar.Name = "_lnkBar";
			_lnkBar.Size = new Size( 57, 115 );
			_lnkBar.TabIndex = 2;
			_lnkBar.TabStop = true;
			_lnkBar.Text = "<< Meter";
			_lnkBar.LinkClicked += BarLinkClicked;
			// 
			// _lblExceedSpace
			// 
			_lblExceedSpace.AutoSize = true;
			_lblExceedSpace.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_lblExceedSpace.Dock = DockStyle.Right;
			_lblExceedSpace.Image = Properties.Resources.alerttiny;
			_lblExceedSpace.Location = new Point( 368, 3 );
			_lblExceedSpace.Name = "_lblExceedSpace";
			_lblExceedSpace.Size = new Size( 67, 29 );
			_lblExceedSpace.TabIndex = 3;
			// 
			// MemoryDetailsPane
			// 
			AutoScaleDimensions = new SizeF( 7f, 15f );
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add( tableLayoutPanel1 );
			Font = new Font( "Segoe UI", 9f );
			Name = "MemoryDetailsPane";
			Size = new Size( 438, 150 );
			tableLayoutPanel1.ResumeLayout( false );
			tableLayoutPanel1.PerformLayout();
			ResumeLayout( false );
		}

		#endregion
	}
}
