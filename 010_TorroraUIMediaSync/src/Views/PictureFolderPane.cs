/*
 * Acts as the view for a picture-folder presenter: it draws each picture folder as a checkable
 * item in a MediaView and passes the user's add, remove, tick and click actions to the presenter
 * given in AttachPresenter. The presenter calls back through UpdatePictureFolders,
 * ClearPictureFolders, ShowWaitCursor and the status-message methods to fill and switch the pane.
 * Most changes to controls run inside InvokeSyncHandler or InvokeHandler delegates from
 * CustomControl. A static LocaleChanged subscription re-runs InitializeStrings and is removed in
 * Dispose.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Torrora.Application.Logging;
using Torrora.Application.Utilities.FileSystem;
using Torrora.Media.Pictures;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Controls;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;
using Res = Torrora.UI.MediaSync.Properties.Resources;
using IOException = System.IO.IOException;
using System.Collections.Generic;

namespace Torrora.UI.MediaSync.Views
{
	public class PictureFolderPane : CustomControl, IPictureFolderView
	{
		#region Private Fields

		/// <summary>
		/// Set only by AttachPresenter, and every event handler uses it directly, so attach the
		/// presenter before the pane gets user input.
		/// </summary>
		private IPictureFolderPresenter _presenter;

		// define a default path for the add folder browse dialog. We'll use the
		// current path from MyPictures

		private string _browseDialogLastPath;
		/// <summary>
		/// Built in code rather than by the designer, and kept hidden except while
		/// ShowStatusMessageAndHideFolderView is showing a message in place of the folder view.
		/// </summary>
		readonly private Label _pictureStatusLabel;

		private System.ComponentModel.IContainer components;
		private MediaView _pvwPictureFolders;
		private System.Windows.Forms.Panel _pnlOuter;
		private System.Windows.Forms.TableLayoutPanel _tblOuter;
		private System.Windows.Forms.TableLayoutPanel _tblHeader;
		private CustomButton _btnAddFolder;
		private CustomButton _btnRemoveFolder;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label _lblPictures;
		private System.Windows.Forms.TableLayoutPanel _tblWait;
		private System.Windows.Forms.PictureBox _picWaitSpin;
		private System.Windows.Forms.Label _lblWait;
		private System.Windows.Forms.ToolTip _ttAddFolder;
		private System.Windows.Forms.ToolTip _ttRemoveFolder;
		#endregion

		#region Constructors

		public PictureFolderPane()
		{
			InitializeComponent();

			_pvwPictureFolders.ItemClicked += OnPictureFolderClicked;
			_pvwPictureFolders.SelectionChanged += OnPictureFolderSelectionChanged;

			// Subscribe to the MediaSyncApplication's LocaleChanged event to refresh UI when cultures are changed
			MediaSyncApplicationContext.LocaleChanged += InitializeStrings;

			// The first browse dialog opens at the Pictures special folder; OnAddFolderClicked
			// then moves this start path after each confirmed pick.
			_browseDialogLastPath = SpecialFolders.MyPictures.OriginalPath;

			// create non-select-able status label
			_pictureStatusLabel = CreatePictureStatusLabel();
			// Added with no row or column, so the table layout puts the label in its next free
			// cell.
			_tblOuter.Controls.Add(_pictureStatusLabel);
			_pictureStatusLabel.Hide();

			// The wait row stays hidden until the presenter sets ShowWaitCursor to true.
			_tblWait.Visible = false;
		}
		public void AttachPresenter(IPictureFolderPresenter presenter)
		{
			_presenter = presenter;
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// The selected list is copied into a hash set so that each folder's check is one lookup.
		/// Example: folders A, B, C with selected {B} give B checked and A, C unchecked, subject to
		/// the empty-folder rule. Nothing is removed here; ClearPictureFolders is the separate call
		/// that empties the view. UpdateSelection runs once after all items are added.
		/// </summary>
		public void UpdatePictureFolders( IList<IPictureList> pictureFolders,  IList<IPictureList> selectedPictureFolders)
		{
			var selectedItemsHashSet = new System.Collections.Generic.HashSet<IPictureList>(selectedPictureFolders);
            foreach (var item in pictureFolders)
            {
                UpdatePictureViewForItem(item, selectedItemsHashSet.Contains(item));
            }

			InvokeSyncHandler(delegate
				{
					// Probably better to batch 'count' change events since this gets called once per item
					_pvwPictureFolders.UpdateSelection();
				});
		}

		public void ClearPictureFolders()
		{
			InvokeSyncHandler(delegate
			{
				_pvwPictureFolders.Clear();
			});
		}

		/// <summary>
		/// Makes a new PictureFolderItem each call and appends it to the view.
		/// </summary>
		public void UpdatePictureViewForItem(IPictureList pictureList, bool selected)
		{
			InvokeSyncHandler(delegate
			{
				// Create an item for this picture folder
				PictureFolderItem item = new PictureFolderItem(pictureList);

				// Show selected status
				 // don't show a checkbox icon for empty folders
				if (pictureList.PictureCount > 0)
				{
					item.Checked = selected;
				}
				else if (pictureList.IsMissing)
                {
					item.Checked = selected;
                }
				else
				{
					item.Checked = false;
				}

				// A folder shows its selection only if it has pictures or is marked missing.
				// Example: PictureCount 0 and not missing gives false even when selected is true.
				item.Checked = (pictureList.PictureCount > 0 || pictureList.IsMissing) ? selected : false;

				// Checked and Enabled follow different rules. A missing folder with PictureCount 5
				// keeps Checked equal to selected but is disabled.
				SetFolderItemEnabled(item);

				// Dock the item to the top
				item.Dock = DockStyle.Top;

				// Add to the parentCollections for presentation
				// Note that an individual item has to be able to deal with being removed from the collection to decrement its ref count
				// and allow for disposal.
				_pvwPictureFolders.AddMediaItem(item);
			});
		}

		private void SetFolderItemEnabled(PictureFolderItem item)
		{
			// Enabled only when the folder holds at least one picture and is not missing.
			item.Enabled = item.PictureList.PictureCount > 0 && !item.PictureList.IsMissing;
		}

		/// <summary>
		/// Only a Yes answer sends the path again, with true as the second argument; the add-folder
		/// button sends false, so true marks the confirmed case. A No answer does nothing.
		/// </summary>
		public void ShowRemovableMediaWarningMessage(string path, string errorMessage)
		{
			DialogResult result = ApplicationPresenters.MainPresenter.View.ShowMessage(errorMessage,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if (result == DialogResult.Yes)
			{
				_presenter.AddFolderForSync(path, true);
			}
		}
		#endregion

		#region IPictureFolderView Members

		/// <summary>
		/// Write-only; it shows or hides the spinner and loading-text row.
		/// </summary>
		public bool ShowWaitCursor
		{
			set
			{
				InvokeSyncHandler(delegate
					{
						//Cursor to be shown while images are still loading
						_tblWait.Visible = value;
					});
			}
		}

		#endregion

		#region UI event handlers

		/// <summary>
		/// Invoke the user's preferred FolderBrowser
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnAddFolderClicked(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				// Set dialog text
				dialog.Description = Language.AddFolderDescription;

				// Set start path
				dialog.SelectedPath = _browseDialogLastPath;

				// Display dialog. 
				DialogResult result = dialog.ShowDialog(this);
				
				// If we have a valid result keep this as the new path for next time
				if (result == DialogResult.OK)
				{
					// The next dialog opens one level above the chosen folder, falling back to the
					// folder itself when it has no parent. Example: picking C:\Photos\Trips makes
					// C:\Photos the next start. The presenter gets the dialog's raw path. Cancel
					// leaves the start path unchanged.
					FolderPath path = new FolderPath(dialog.SelectedPath);
					_browseDialogLastPath = path.OriginalPath;

					// Try and set the "previous" path to either our current 1 level up or the selected path
					if(path.Parent != null)
						_browseDialogLastPath = path.Parent.OriginalPath;					

					// Add folder to grid if valid
					_presenter.AddFolderForSync(dialog.SelectedPath, false);
				}
			}
		}

		/// <summary>
		/// The selection state of a picture folder has changed and needs to be stored.
		/// </summary>
		private void OnPictureFolderSelectionChanged(object sender, EventArgs args)
		{
			// The sender is the folder item that raised the event, not the MediaView; any other
			// sender is ignored.
			PictureFolderItem item = sender as PictureFolderItem;
			if (item != null)
			{
				// Store the selection status in memory
				_presenter.OnPictureFolderSelectionChanged(item.PictureList, item.Checked);
			}
		}

		private void OnPictureFolderClicked(object sender, EventArgs args)
		{
			PictureFolderItem item = sender as PictureFolderItem;
			if (item != null)
			{
				// Ask the presenter to show the picture list for display
				_presenter.RenderPictureList(item.PictureList);
				// Checked again after rendering, so Enabled follows whatever PictureCount and
				// IsMissing report at that point.
				SetFolderItemEnabled(item); 
			}
		}
		#endregion

		#region Overrides of CustomControl

		protected override void InitializeStrings()
		{
			// Runs at setup and again on every LocaleChanged event, so all user-visible text has
			// to be set here to follow a culture change.
			InvokeHandler(delegate
			              	{
			              		_lblPictures.Text = Language.PictureFolders;
			              		_lblWait.Text = Language.LoadingPictures;
			              		_ttAddFolder.SetToolTip(_btnAddFolder, Language.AddFolderTooltip);
			              		_ttRemoveFolder.SetToolTip(_btnRemoveFolder, Language.RemoveFolderTooltip);
			              	});
		}
		/// <summary>
		/// Sets the same button images the designer assigned, and adds theme colours, margins and
		/// the header background.
		/// </summary>
		protected override void InitializeTheme()
		{
			base.InitializeTheme();

			_btnAddFolder.ForeColor = _btnRemoveFolder.ForeColor = Colors.ButtonTextColor;
			BackColor = Colors.PicturePaneBackground;
			_btnAddFolder.Image = Res.MediaSync_folderAdd_16x16;
			_btnRemoveFolder.Image = Res.MediaSync_folderRemove_16x16;
			_btnAddFolder.Margin = _btnRemoveFolder.Margin = new Padding(0, 0, 0, 1);
			_tblHeader.BackgroundImage = Theme.Resources.headerbackground;
		}
		#endregion

		#region UI Controls event handlers

		/// <summary>
		/// A request to remove a folder from the list has been made
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRemoveFolderClicked(object sender, EventArgs e)
		{
			// Acts on the view's SelectedItem, not on ticked items; nothing happens when no item
			// is selected.
			PictureFolderItem item = _pvwPictureFolders.SelectedItem as PictureFolderItem;
			if (item != null)
			{
				// Choose to ignore warning dialog for this user action
				// We ask for the presenter to remove this item
				_presenter.RemoveSelectedFolderFromSync(item.PictureList, true);
			}
		}
		#endregion
		#region IPictureFolderView Members

		/// <summary>
		/// Both header buttons always change together.
		/// </summary>
		public bool PictureFolderControlsEnabled
		{
			set
			{
				InvokeSyncHandler(delegate
				{
					_btnAddFolder.Enabled = value;
					_btnRemoveFolder.Enabled = value;
				});
			}
		}

		#endregion

		#region IPictureFolderView Members

		/// <summary>
		/// The status label takes the folder view's place. The wait row is hidden too, so a late
		/// loading state can't show over the message.
		/// </summary>
		public void ShowStatusMessageAndHideFolderView(string message)
		{
			InvokeHandler(delegate
			              	{
			              		// Hide grid and wait state in case we're still rendering them in the background
			              		_pvwPictureFolders.Hide();
			              		_tblWait.Visible = false;

			              		// Show suitable alert to the user
			              		_pictureStatusLabel.Text = message;
			              		_pictureStatusLabel.Show();
			              	});
		}

		/// <summary>
		/// Only the label is hidden; this method does not show again the folder view that
		/// ShowStatusMessageAndHideFolderView hid.
		/// </summary>
		public void HideStatusMessage()
		{
			InvokeHandler(delegate
			              	{
			              		// Hide label and let the grid reset itself
			              		_pictureStatusLabel.Hide();
			              	});
		}

		#endregion

		#region Status Label Helper

		/// <summary>
		/// Top and Width come from the pane's size when the constructor runs. The 15-pixel top and
		/// bottom padding spaces the message vertically.
		/// </summary>
		private Label CreatePictureStatusLabel()
		{
			Label retvalue = new Label();
			retvalue.Text = string.Empty;
			retvalue.AutoSize = true;
			retvalue.AutoEllipsis = true;
			retvalue.ForeColor = System.Drawing.Color.Black;
			retvalue.Top = Height - retvalue.Height;
			retvalue.Width = Width;
			retvalue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			retvalue.Padding = new Padding(0, 15, 0, 15);

			return retvalue;
		} 
		#endregion

		#region IDisposable Members

		/// <summary>
		/// The LocaleChanged handler is removed here; otherwise that static event would keep the
		/// pane alive and call InitializeStrings on a disposed control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Remove the event handler
				MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// The header row is a fixed 23 pixels. Its title column takes the remaining width, and the
		/// add and remove buttons each get a fixed 27-pixel column.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PictureFolderPane));
			this._pnlOuter = new System.Windows.Forms.Panel();
			this._tblOuter = new System.Windows.Forms.TableLayoutPanel();
			this._tblWait = new System.Windows.Forms.TableLayoutPanel();
			this._picWaitSpin = new System.Windows.Forms.PictureBox();
			this._lblWait = new System.Windows.Forms.Label();
			this._pvwPictureFolders = new MediaView();
			this._tblHeader = new System.Windows.Forms.TableLayoutPanel();
			this._btnAddFolder = new CustomButton();
			this._btnRemoveFolder = new CustomButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._lblPictures = new System.Windows.Forms.Label();
			this._ttAddFolder = new System.Windows.Forms.ToolTip(this.components);
			this._ttRemoveFolder = new System.Windows.Forms.ToolTip(this.components);
			this._pnlOuter.SuspendLayout();
			this._tblOuter.SuspendLayout();
			this._tblWait.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._picWaitSpin)).BeginInit();
			this._tblHeader.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pnlOuter
			// 
			this._pnlOuter.Controls.Add(this._tblOuter);
			this._pnlOuter.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pnlOuter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this._pnlOuter.Location = new System.Drawing.Point(0, 0);
			this._pnlOuter.Margin = new System.Windows.Forms.Padding(2);
			this._pnlOuter.Name = "_pnlOuter";
			this._pnlOuter.Size = new System.Drawing.Size(226, 297);
			this._pnlOuter.TabIndex = 1;
			// 
			// _tblOuter
			// 
			this._tblOuter.ColumnCount = 1;
			this._tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblOuter.Controls.Add(this._tblWait, 0, 1);
			this._tblOuter.Controls.Add(this._pvwPictureFolders, 0, 2);
			this._tblOuter.Controls.Add(this._tblHeader, 0, 0);
			this._tblOuter.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tblOuter.Location = new System.Drawing.Point(0, 0);
			this._tblOuter.Margin = new System.Windows.Forms.Padding(0);
			this._tblOuter.Name = "_tblOuter";
			this._tblOuter.RowCount = 2;
			this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tblOuter.Size = new System.Drawing.Size(226, 297);
			this._tblOuter.TabIndex = 0;
			// 
			// _tblWait
			// 
			this._tblWait.AutoSize = true;
			this._tblWait.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tblWait.ColumnCount = 2;
			this._tblWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tblWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblWait.Controls.Add(this._picWaitSpin, 0, 0);
			this._tblWait.Controls.Add(this._lblWait, 1, 0);
			this._tblWait.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tblWait.Location = new System.Drawing.Point(0, 23);
			this._tblWait.Margin = new System.Windows.Forms.Padding(0);
			this._tblWait.Name = "_tblWait";
			this._tblWait.RowCount = 1;
			this._tblWait.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblWait.Size = new System.Drawing.Size(226, 24);
			this._tblWait.TabIndex = 6;
			// 
			// _picWaitSpin
			// 
			this._picWaitSpin.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._picWaitSpin.BackColor = System.Drawing.Color.Transparent;
			this._picWaitSpin.Image = Res.CircularWaitSpin;
			this._picWaitSpin.Location = new System.Drawing.Point(8, 4);
			this._picWaitSpin.Margin = new System.Windows.Forms.Padding(8, 4, 8, 4);
			this._picWaitSpin.Name = "_picWaitSpin";
			this._picWaitSpin.Size = new System.Drawing.Size(16, 16);
			this._picWaitSpin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._picWaitSpin.TabIndex = 0;
			this._picWaitSpin.TabStop = false;
			// 
			// _lblWait
			// 
			this._lblWait.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._lblWait.AutoSize = true;
			this._lblWait.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblWait.Location = new System.Drawing.Point(32, 4);
			this._lblWait.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this._lblWait.Name = "_lblWait";
			this._lblWait.Size = new System.Drawing.Size(0, 15);
			this._lblWait.TabIndex = 1;
			// 
			// _pvwPictureFolders
			// 
			this._pvwPictureFolders.Animation = null;
			this._pvwPictureFolders.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pvwPictureFolders.Location = new System.Drawing.Point(0, 49);
			this._pvwPictureFolders.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this._pvwPictureFolders.Name = "_pvwPictureFolders";
			this._pvwPictureFolders.Size = new System.Drawing.Size(226, 248);
			this._pvwPictureFolders.TabIndex = 3;
			// 
			// _tblHeader
			// 
			this._tblHeader.BackColor = System.Drawing.SystemColors.Control;
			this._tblHeader.ColumnCount = 3;
			this._tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this._tblHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 27F));
			this._tblHeader.Controls.Add(this._btnAddFolder, 1, 0);
			this._tblHeader.Controls.Add(this._btnRemoveFolder, 2, 0);
			this._tblHeader.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this._tblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tblHeader.Location = new System.Drawing.Point(0, 0);
			this._tblHeader.Margin = new System.Windows.Forms.Padding(0);
			this._tblHeader.Name = "_tblHeader";
			this._tblHeader.RowCount = 1;
			this._tblHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tblHeader.Size = new System.Drawing.Size(226, 23);
			this._tblHeader.TabIndex = 5;
			// 
			// _btnAddFolder
			// 
			this._btnAddFolder.AutoSize = true;
			this._btnAddFolder.BackColor = System.Drawing.Color.Transparent;
			this._btnAddFolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnAddFolder.BackgroundImage")));
			this._btnAddFolder.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnAddFolder.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this._btnAddFolder.FlatAppearance.BorderSize = 0;
			this._btnAddFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnAddFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnAddFolder.Image = Res.MediaSync_folderAdd_16x16;
			this._btnAddFolder.Location = new System.Drawing.Point(172, 0);
			this._btnAddFolder.Margin = new System.Windows.Forms.Padding(0);
			this._btnAddFolder.Name = "_btnAddFolder";
			this._btnAddFolder.Size = new System.Drawing.Size(27, 23);
			this._btnAddFolder.TabIndex = 6;
			this._btnAddFolder.UseVisualStyleBackColor = false;
			this._btnAddFolder.Click += new System.EventHandler(this.OnAddFolderClicked);
			// 
			// _btnRemoveFolder
			// 
			this._btnRemoveFolder.AutoSize = true;
			this._btnRemoveFolder.BackColor = System.Drawing.Color.Transparent;
			this._btnRemoveFolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnRemoveFolder.BackgroundImage")));
			this._btnRemoveFolder.Dock = System.Windows.Forms.DockStyle.Fill;
			this._btnRemoveFolder.FlatAppearance.BorderSize = 0;
			this._btnRemoveFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._btnRemoveFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._btnRemoveFolder.Image = Res.MediaSync_folderRemove_16x16;
			this._btnRemoveFolder.Location = new System.Drawing.Point(199, 0);
			this._btnRemoveFolder.Margin = new System.Windows.Forms.Padding(0);
			this._btnRemoveFolder.Name = "_btnRemoveFolder";
			this._btnRemoveFolder.Size = new System.Drawing.Size(27, 23);
			this._btnRemoveFolder.TabIndex = 7;
			this._btnRemoveFolder.UseVisualStyleBackColor = false;
			this._btnRemoveFolder.Click += new System.EventHandler(this.OnRemoveFolderClicked);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this._lblPictures, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(172, 23);
			this.tableLayoutPanel1.TabIndex = 8;
			// 
			// _lblPictures
			// 
			this._lblPictures.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._lblPictures.AutoSize = true;
			this._lblPictures.BackColor = System.Drawing.Color.Transparent;
			this._lblPictures.ForeColor = System.Drawing.Color.Black;
			this._lblPictures.Location = new System.Drawing.Point(3, 4);
			this._lblPictures.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this._lblPictures.Name = "_lblPictures";
			this._lblPictures.Size = new System.Drawing.Size(108, 15);
			this._lblPictures.TabIndex = 9;
			this._lblPictures.Text = "Computer Pictures";
			// 
			// PictureFolderPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._pnlOuter);
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.Name = "PictureFolderPane";
			this.Size = new System.Drawing.Size(226, 297);
			this._pnlOuter.ResumeLayout(false);
			this._tblOuter.ResumeLayout(false);
			this._tblOuter.PerformLayout();
			this._tblWait.ResumeLayout(false);
			this._tblWait.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._picWaitSpin)).EndInit();
			this._tblHeader.ResumeLayout(false);
			this._tblHeader.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
