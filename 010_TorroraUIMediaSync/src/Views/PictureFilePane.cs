/*
 * Shows pictures as thumbnails grouped by folder under a heading with the picture count, or shows
 * an error pane in their place when a folder error is set. RenderPictures is the entry point. It
 * first disposes the thumbnail provider held by the current items, then uses FolderError to choose
 * between BuildErrorView and BuildSummaryView. The summary build clears the stack panel, adds one
 * summary item per group and sums their thumbnail counts into _thumbnailCount. InitializeStrings
 * then writes that count into the heading label. A thumbnail click is forwarded to the attached
 * presenter, so AttachPresenter must run before the user can click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torrora.Media.Pictures;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Models;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;
using BBColors = Torrora.UI.MediaSync.Theme.Colors;
using BBResources = Torrora.UI.MediaSync.Theme.Resources;
using System.Windows.Forms;
using System.Drawing;
using Torrora.UI.MediaSync.Properties;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Works as the view half of a presenter pair, and all control changes go through
    /// InvokeHandler.
    /// </summary>
    public class PictureFilePane : CustomControl, IPictureFileView
    {
        private readonly Bitmap _genericImage;
        private readonly PictureFileErrorPane _pictureFileErrorPane;
        private IPictureFilePresenter _presenter;
        /// <summary>
        /// Holds the total thumbnail count across all groups from the last summary build; for
        /// example, groups with 3 and 5 thumbnails give 8.
        /// </summary>
        private int _thumbnailCount;

        private IContainer components;
        private TableLayoutPanel _tblOuter;
        private StackPanel _stackPanel;
        private TableLayoutPanel _tblHeading;
        private Label _lblItemCount;

        public PictureFilePane()
        {
            // This one bitmap is given to every summary item as its DefaultImage.
            _genericImage = Properties.Resources.MediaSync_genericPicture;
            _pictureFileErrorPane = new PictureFileErrorPane();

            InitializeComponent();
            // Re-runs InitializeStrings on a locale change so the count text is re-formatted in
            // the new language.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;

            // The error pane starts hidden and sits beside _tblOuter; BuildErrorView shows it and
            // brings it to the front to cover the summary.
            _pictureFileErrorPane.Visible = false;
            Controls.Add(_pictureFileErrorPane);
        }

        /// <summary>
        /// A non-null value makes RenderPictures show the error view, so it must be set before
        /// RenderPictures is called.
        /// </summary>
        public PictureFolderError FolderError { get; set; }

        #region IPictureFileView Members

        public void AttachPresenter(IPictureFilePresenter presenter)
        {
            _presenter = presenter;
        }

        public void RenderPictures(IEnumerable<ThumbnailGroup> thumbnailGroups)
        {
            // Done before either branch so an error view does not keep the previous thumbnails'
            // provider alive.
            DisposeOldThumbnailProvider();

            if (ErrorsDetected())
            {
                BuildErrorView();
                return;
            }

            BuildSummaryView(thumbnailGroups);
        }

        public void Clear()
        {
            InvokeHandler(delegate
                              {
                                  // Both this and BuildSummaryView take the lock on _stackPanel
                                  // around changes to its controls.
                                  lock (_stackPanel)
                                  {
                                      _stackPanel.SuspendLayout();
                                      DisposeOldThumbnailProvider();
                                      Control[] oldItems = new Control[_stackPanel.Controls.Count];
                                      _stackPanel.Controls.CopyTo(oldItems, 0);
                                      _stackPanel.Controls.Clear();
                                      foreach (Control oldItem in oldItems)
                                      {
                                          oldItem.Dispose();
                                      }
                                      _stackPanel.ResumeLayout();
                                      // Blanks the count so a cleared pane shows no stale total.
                                      _lblItemCount.Text = string.Empty;
                                  }
                              });
        }

        public T GetPresenter<T>() where T : class, IPictureFilePresenter
        {
            // Returns null when a presenter is attached but is not of type T.
            return _presenter as T;
        }

        #endregion

        protected override void InitializeStrings()
        {
            base.InitializeStrings();

            InvokeHandler(delegate
                              {
                                  // only initialize strings for summary view, error pane will handle itself.
                                  if (ErrorsDetected())
                                  {
                                      _lblItemCount.Text = string.Empty;
                                      return;
                                  }

                                  // Only reached with no folder error, so the label shows the
                                  // count from the last summary build.
                                  _lblItemCount.Text = string.Format(Language.PictureCount, _thumbnailCount);
                              });
        }

        protected override void InitializeTheme()
        {
            base.InitializeTheme();

            InvokeHandler(delegate
                              {
                                  _stackPanel.BackColor = BBColors.PicturePaneBackground;
                                  // Filling the whole pane lets the error pane cover the heading
                                  // and thumbnails once it is brought to the front.
                                  _pictureFileErrorPane.Dock = DockStyle.Fill;

                                  _tblHeading.BackgroundImage = Torrora.UI.MediaSync.Theme.Resources.headerbackground;
                                  _lblItemCount.Font = Fonts.DefaultFont;
                                  _lblItemCount.ForeColor = BBColors.ButtonTextColor;
                              });
        }

        private bool ErrorsDetected()
        {
            return FolderError != null;
        }

        #region CLEAN UP

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Builds summary view grouped by directory.
        /// </summary>
        private void BuildSummaryView(IEnumerable<ThumbnailGroup> thumbnailGroups)
        {
            lock (_stackPanel)
            {
                InvokeHandler(delegate
                                  {
                                      _pictureFileErrorPane.Visible = false;
                                      // The wait cursor stays until the layout has resumed after
                                      // all items are added.
                                      Cursor.Current = Cursors.WaitCursor;
                                      Clear();
                                      _stackPanel.SuspendLayout();
                                      List<PictureGroupSummaryItem> groupSummaryItems = new List<PictureGroupSummaryItem>();
                                      // Reset before summing so a rebuild does not add onto the
                                      // previous total.
                                      _thumbnailCount = 0;

                                      foreach (ThumbnailGroup group in thumbnailGroups)
                                      {
                                          PictureGroupSummaryItem pictureSummaryItem = CreatePictureSummaryItem(group);
                                          _stackPanel.Controls.Add(pictureSummaryItem);
                                          groupSummaryItems.Add(pictureSummaryItem);
                                          _thumbnailCount += group.ThumbnailProvider.Count;
                                      }

                                      // Every non-ListView nested control moves focus to the stack
                                      // panel on mouse enter or click, while ListView controls
                                      // keep their own focus behaviour.
                                      EventHandler focusStackPanel = delegate { _stackPanel.Focus(); };

                                      _stackPanel.SetDoubleBuffering();

                                      // GetNestedControls covers the controls inside each summary
                                      // item, so these handlers and double buffering reach every
                                      // level.
                                      foreach (Control control in _stackPanel.GetNestedControls())
                                      {
                                          if (!(control is ListView))
                                          {
                                              control.MouseEnter += focusStackPanel;
                                              control.Click += focusStackPanel;
                                          }

                                          control.SetDoubleBuffering();
                                      }

                                      _stackPanel.ResumeLayout();
                                      Cursor.Current = Cursors.Default;
                                      // Called last so the heading shows the freshly summed
                                      // _thumbnailCount.
                                      InitializeStrings();
                                  });
            }
        }

        private void BuildErrorView()
        {
            InvokeHandler(delegate
                              {
                                  // FolderError is read again inside the delegate; if it has
                                  // become null by the time the delegate runs, nothing is changed.
                                  PictureFolderError error = FolderError;

                                  if (error == null)
                                  {
                                      return;
                                  }

                                  _pictureFileErrorPane.HeadingText = error.ErrorHeadingText;
                                  _pictureFileErrorPane.SubHeadingText = error.ErrorSubHeadingText;
                                  _pictureFileErrorPane.DescriptionText = error.ErrorDescriptionText;
                                  _pictureFileErrorPane.Visible = true;
                                  // Required because the error pane was added after _tblOuter and
                                  // would otherwise stay behind it.
                                  _pictureFileErrorPane.BringToFront();

                                  // With an error set, this blanks the count label.
                                  InitializeStrings();
                              });
        }

        private void DisposeOldThumbnailProvider()
        {
            // we know controls contained in the items collection are only of type PictureGroupSummaryItem
            // and will all share the same same image data, so we only need to grab the reference to the 
            // disposal hook from the first control for disposal (if it exists).
            IThumbnailProvider oldThumbnailProvider = null;

            // With an empty panel there is nothing to dispose.
            if (_stackPanel.Controls.Count > 0)
            {
                // The cast assumes the first child is a PictureGroupSummaryItem, which holds as
                // long as only CreatePictureSummaryItem adds to _stackPanel.
                oldThumbnailProvider = ((PictureGroupSummaryItem) _stackPanel.Controls[0]).ThumbnailProvider;
            }

            if (oldThumbnailProvider != null)
            {
                oldThumbnailProvider.Dispose();
            }
        }

        private PictureGroupSummaryItem CreatePictureSummaryItem(ThumbnailGroup group)
        {
            PictureGroupSummaryItem summaryItem = new PictureGroupSummaryItem
                                                      {
                                                          Dock = DockStyle.Fill,
                                                          DefaultImage = _genericImage
                                                      };

            summaryItem.Bind(group);
            // Each thumbnail's Tag must hold an IPicture, and the presenter receives that picture
            // to display.
            summaryItem.ThumbnailClicked += (thumbnail => _presenter.DisplayPicture((IPicture) thumbnail.Tag));

            return summaryItem;
        }

        /// <summary>
        /// Lays out two rows: a fixed 28-pixel heading row with the count label, then the scrolling
        /// stack panel filling the rest. The label's design-time text is replaced as soon as
        /// InitializeStrings runs.
        /// </summary>
        private void InitializeComponent()
        {
            _tblOuter = new TableLayoutPanel();
            _stackPanel = new StackPanel();
            _tblHeading = new TableLayoutPanel();
            _lblItemCount = new Label();
            _tblOuter.SuspendLayout();
            _tblHeading.SuspendLayout();
            SuspendLayout();
            // 
            // _tblOuter
            // 
            _tblOuter.BackColor = Color.Transparent;
            _tblOuter.ColumnCount = 1;
            _tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblOuter.Controls.Add(_stackPanel, 0, 1);
            _tblOuter.Controls.Add(_tblHeading, 0, 0);
            _tblOuter.Dock = DockStyle.Fill;
            _tblOuter.Font = new Font("Tahoma", 8.400001F);
            _tblOuter.Location = new Point(0, 0);
            _tblOuter.Margin = new Padding(0);
            _tblOuter.Name = "_tblOuter";
            _tblOuter.RowCount = 2;
            _tblOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            _tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblOuter.Size = new Size(531, 539);
            _tblOuter.TabIndex = 2;
            // 
            // _stackPanel
            // 
            _stackPanel.AutoScroll = true;
            _stackPanel.ColumnCount = 1;
            _stackPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _stackPanel.Dock = DockStyle.Fill;
            _stackPanel.Location = new Point(0, 28);
            _stackPanel.Margin = new Padding(0);
            _stackPanel.Name = "_stackPanel";
            _stackPanel.RowCount = 1;
            _stackPanel.RowStyles.Add(new RowStyle());
            _stackPanel.Size = new Size(531, 511);
            _stackPanel.TabIndex = 5;
            // 
            // _tblHeading
            // 
            _tblHeading.ColumnCount = 1;
            _tblHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblHeading.Controls.Add(_lblItemCount, 0, 0);
            _tblHeading.Dock = DockStyle.Fill;
            _tblHeading.Location = new Point(0, 0);
            _tblHeading.Margin = new Padding(0);
            _tblHeading.Name = "_tblHeading";
            _tblHeading.RowCount = 1;
            _tblHeading.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblHeading.Size = new Size(531, 28);
            _tblHeading.TabIndex = 6;
            // 
            // _lblItemCount
            // 
            _lblItemCount.Anchor = AnchorStyles.Left;
            _lblItemCount.AutoSize = true;
            _lblItemCount.Location = new Point(3, 5);
            _lblItemCount.Name = "_lblItemCount";
            _lblItemCount.Size = new Size(228, 18);
            _lblItemCount.TabIndex = 0;
            _lblItemCount.Text = "427 Pictures (including subfolders)";
            // 
            // PictureFilePane
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tblOuter);
            Margin = new Padding(0);
            Name = "PictureFilePane";
            Size = new Size(531, 539);
            _tblOuter.ResumeLayout(false);
            _tblHeading.ResumeLayout(false);
            _tblHeading.PerformLayout();
            ResumeLayout(false);
        }
    }
}
