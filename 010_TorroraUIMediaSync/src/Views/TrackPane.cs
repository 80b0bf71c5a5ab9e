/*
 * Shows the tracks chosen for syncing in a virtual ListView, and draws its own header row of
 * buttons above the list. BuildTrackView turns the tracks into list items held in _trackItems,
 * under _arrayLock, and then sets the list's virtual size on the UI thread. The list then pulls
 * each row through OnRetrieveVirtualItem. A header button click sorts _trackItems in place and
 * moves the arrow image to that button. The nested split containers between the buttons drive the
 * column widths, and ResetSplitterWidth moves the splitters back to the column widths after any
 * programmatic change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using static Torrora.Application.Logging.LogManager;
using Torrora.Application.Utilities.Constants;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Controls;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Resources;
using Torrora.Media;
using Torrora.Media.Music;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Main view containing all the tracks to be sync'd
    /// </summary>
    public class TrackPane : CustomControl, ITrackView
    {
        #region Nested Types
        /// <summary>
        /// A class representing a Music track within the CustomListView
        /// </summary>
        private class TrackListViewItem : ListViewItem
        {
            /// <summary>
            /// Music track to be displayed in the showcase
            /// </summary>
            public IMusicTrack Track;

            /// <summary>
            /// Ctor
            /// </summary>
            /// <param name="track">Music track</param>
            public TrackListViewItem(IMusicTrack track)
            {
                // The track must be set before InitializeStrings runs, because that method reads
                // every display cell from it.
                Track = track;
                InitializeStrings();
            }

            /// <summary>
            /// Initialize the localized strings for music track
            /// </summary>
            public void InitializeStrings()
            {
                // The enum name is the fallback text, so any status not named below shows its raw
                // name instead of a localized label.
                string status = Track.LastKnownStatus.ToString();

                switch (Track.LastKnownStatus)
                {
                    case MediaItemStatus.Supported:
                        status = Language.SupportedLabel;
                        break;

                    case MediaItemStatus.DRM:
                        status = Language.DRMLabel;
                        break;

                    case MediaItemStatus.NotSupported:
                    // Both of these statuses share the unsupported-type label, so the user cannot
                    // tell them apart in this column.
                    case MediaItemStatus.ExceededLimit:
                        status = Language.UnsupportedTypeLabel;
                        break;

                    case MediaItemStatus.NotFound:
                        status = Language.NotFoundLabel;
                        break;

                    case MediaItemStatus.UNC:
                        status = Language.UNCPathLabel;
                        break;
                }

                // The cells are rebuilt from the track on every call, so a locale change can
                // refresh an existing item in place.
                SubItems.Clear();
                SubItems.Add(Track.Title);
                SubItems.Add(Track.Artist.ArtistName);
                SubItems.Add(Track.Album.AlbumName);
                SubItems.Add(status);
            }
        }

        /// <summary>
        /// Flags for the ShowScrollBar native method
        /// </summary>
        public enum ScrollBarFlags
        {
            /// <summary>
            /// These values are the bar selectors that user32 ShowScrollBar takes in its wBar
            /// argument.
            /// </summary>
            Horizontal = 0,
            Vertical = 1,
            Control = 2,
            Both = 3
        }
        #endregion

        #region Member Variables
        private const int SplitterWidth = 1;
        /// <summary>
        /// Guards _trackItems, which is replaced by BuildListViewItemArray, read by
        /// OnRetrieveVirtualItem and reordered by SortByColumn.
        /// </summary>
        private readonly object _arrayLock;
        private readonly ListViewColumnSorter _lvwColumnSorter;
        private ITrackPresenter _presenter;
        /// <summary>
        /// Number of tracks with Supported status in the most recent build; it is reset to zero at
        /// the start of each build.
        /// </summary>
        private int _supportedCount;
        /// <summary>
        /// Backing store for the virtual list: row n of the list is always _trackItems[n].
        /// </summary>
        private List<ListViewItem> _trackItems;
        private readonly Bitmap _downArrow;
        private readonly Bitmap _upArrow;

        private IContainer components;
        private TableLayoutPanel _tblOuter;
        private ListView _lstTracks;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ImageList _emptyImageList;
        private Panel _pnlHeaders;
        private SplitContainer _spltFirst;
        private CustomButton _hdrTrackNumber;
        private SplitContainer _spltSecond;
        private CustomButton _hdrTrackName;
        private SplitContainer _spltThird;
        private CustomButton _hdrArtist;
        private SplitContainer _spltFourth;
        private CustomButton _hdrAlbum;
        private CustomButton _hdrTrackStatus;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        #endregion

        #region Native Methods
        [DllImport("user32")]
        public static extern int ShowScrollBar(IntPtr handle, ScrollBarFlags wBar, bool bShow);
        #endregion

        #region Ctors
        /// <summary>
        /// Constructor
        /// </summary>
        public TrackPane()
        {
            // Must run first, because every later step uses the designer-created controls.
            InitializeComponent();

            // Set up the column sorter. It only holds the current sort column and order; the
            // rows are reordered by SortByColumn on _trackItems, since a virtual list takes no
            // item sorter.
            _lvwColumnSorter = new ListViewColumnSorter();

            // Set the column widths
            SetListViewColumnWidth();

            // Initialize tracks collection
            _trackItems = new List<ListViewItem>();

            // Initialize lock object
            _arrayLock = new object();

            // Register event handler for when locale changes
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;

            // Bind the column splitters to the header buttons
            BindColumnHeaders(_spltFirst, _spltSecond, _spltThird, _spltFourth);

            // Bind the list view headers to button actions
            BindHeaderButtons(_hdrTrackNumber, _hdrTrackName, _hdrArtist, _hdrAlbum, _hdrTrackStatus);

            // Load the images
            _downArrow = Properties.Resources.downarrow;
            // Unsubscribed in Dispose. The static LocaleChanged event would otherwise keep a
            // delegate that references this pane.
            _upArrow = Properties.Resources.uparrow;
        }

        public void AttachPresenter(TrackPresenter presenter)
        {
            // Stores the presenter; nothing else in this pane reads it.
            _presenter = presenter;
        }
        #endregion

        #region ITrackView Members

        /// <summary>
        /// Build the track view with a list of tracks to be shown
        /// </summary>
        /// <param name="tracks">Music tracks to display</param>
        /// <param name="playlistName">The playlist name, used for displaying</param>
        public void BuildTrackView(IList<IMusicTrack> tracks, string playlistName)
        {
            // The items are built on the calling thread under the lock, so the UI thread only has
            // to set the size and repaint.
            BuildListViewItemArray(tracks);

            InvokeSyncHandler(delegate
            {
                try
                {
                    // Setting the virtual size makes the list ask OnRetrieveVirtualItem for rows 0
                    // to Count-1. If this throws, the exception is logged and the layout steps
                    // below still run.
                    _lstTracks.VirtualListSize = tracks.Count;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    BBMSLogger.WriteExceptionToLog(e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION);
                }
                catch (NullReferenceException e)
                {
                    BBMSLogger.WriteExceptionToLog(e, LogConstants.LOG_ID_UNHANDLED_EXCEPTION);
                }
                
                ResetSplitterWidth();
                // A fresh build is in playlist order, so the arrow goes back to ascending on the
                // number column.
                ResetSortIndicator();
                Refresh();
            });
        }

        /// <summary>
        /// Clear the track view
        /// </summary>
        public void ClearTrackView()
        {
            InvokeSyncHandler(delegate
            {
                // Only the displayed count changes; _trackItems keeps the old items until the next
                // build replaces it.
                _lstTracks.VirtualListSize = 0;
            });
        }
        #endregion

        #region Protected 

        /// <summary>
        /// Set the column with as the headers are resized
        /// </summary>
        public void SetListViewColumnWidth()
        {
            InvokeSyncHandler(delegate
            {
                // The first four columns are one pixel wider than their header button to cover the
                // 1-pixel splitter after it. For example, the 44-pixel number button gives a
                // 45-pixel column. The status column has no splitter after it, so it matches its
                // button exactly.
                _lstTracks.Columns[0].Width = _hdrTrackNumber.Width + 1;
                _lstTracks.Columns[1].Width = _hdrTrackName.Width + 1;
                _lstTracks.Columns[2].Width = _hdrArtist.Width + 1;
                _lstTracks.Columns[3].Width = _hdrAlbum.Width + 1;
                _lstTracks.Columns[4].Width = _hdrTrackStatus.Width;
            });
        }

        /// <summary>
        /// Overridden to ensure the columns track with the sizing of this control
        /// </summary>
        /// <param name="e"> Arguments</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Header buttons resize with the control, so the columns are recomputed to stay
            // aligned with them.
            SetListViewColumnWidth();
        }
   

        /// <summary>
        /// Initialize locale specific strings
        /// </summary>
        protected override void InitializeStrings()
        {
            InvokeHandler(delegate
            {
                _hdrTrackNumber.Text = string.Empty;
                _hdrTrackName.Text = Language.TrackName;
                _hdrArtist.Text = Language.Artist;
                _hdrAlbum.Text = Language.Album;
                _hdrTrackStatus.Text = Language.Status;

                // The native list header is hidden (HeaderStyle None), so these column texts are
                // not what the user sees; the header buttons above carry the visible labels.
                _lstTracks.Columns[0].Text = string.Empty;
                _lstTracks.Columns[1].Text = Language.TrackName;
                _lstTracks.Columns[2].Text = Language.Status;
                _lstTracks.Columns[3].Text = string.Empty;
                _lstTracks.Columns[4].Text = string.Empty;

                // Rows keep their playlist number across a locale change, so sorting by number
                // still restores playlist order.
                for (int index = 0; index < _lstTracks.Items.Count; index++)
                {
                    TrackListViewItem item = _lstTracks.Items[index] as TrackListViewItem;

                    string number = item.Text;
                    item.InitializeStrings();
                    item.Text = number;
                }

                // New label text can change the header button sizes, so the splitters are
                // realigned with the columns.
                ResetSplitterWidth();
            });
        }

        /// <summary>
        /// Initialize theme specific visuals
        /// </summary>
        protected override void InitializeTheme()
        {
            // The base theme is applied first; the header images and list colour here then
            // override it.
            base.InitializeTheme();

            // reset the header button images
            InvokeHandler(delegate
            {
                _hdrTrackNumber.NormalBackgroundImage = Theme.Resources.borderlesswhitegloss;
                _hdrTrackName.NormalBackgroundImage = Theme.Resources.borderlesswhitegloss;
                _hdrArtist.NormalBackgroundImage = Theme.Resources.borderlesswhitegloss;
                _hdrAlbum.NormalBackgroundImage = Theme.Resources.borderlesswhitegloss;
                _hdrTrackStatus.NormalBackgroundImage = Theme.Resources.borderlesswhitegloss;

                _lstTracks.BackColor = Theme.Colors.MusicPaneBackground;
            });
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when a listview column header is clicked
        /// </summary>
        /// <param name="sender">Column header</param>
        /// <param name="args">Arguments containing which column was clicked</param>
        private void OnColumnClicked(object sender, ColumnClickEventArgs args)
        {
            // Clicking the current sort column flips its order; any other column starts ascending.
            // Clicking Artist twice gives ascending and then descending, and then clicking Album
            // gives ascending by album.
            if (args.Column == _lvwColumnSorter.SortColumn)
            {
                _lvwColumnSorter.Order = (_lvwColumnSorter.Order == SortOrder.Ascending)
                                              ? SortOrder.Descending
                                              : SortOrder.Ascending;
            }
            else
            {
                _lvwColumnSorter.SortColumn = args.Column;
                _lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // remove all displayed images
            _hdrTrackNumber.OptionalImage = null;
            // All arrows are cleared first, so at most one header shows an indicator.
            _hdrTrackName.OptionalImage = null;
            _hdrArtist.OptionalImage = null;
            _hdrAlbum.OptionalImage = null;
            _hdrTrackStatus.OptionalImage = null;

            // set the image to be used
            Image img = (_lvwColumnSorter.Order == SortOrder.Ascending)
                             ? _upArrow
                             : _downArrow;
            // Column indexes 0 to 4 match the order in which BindHeaderButtons received the
            // buttons.
            switch (args.Column)
            {
                case 0:
                    _hdrTrackNumber.OptionalImage = img;
                    break;

                case 1:
                    _hdrTrackName.OptionalImage = img;
                    break;

                case 2:
                    _hdrArtist.OptionalImage = img;
                    break;

                case 3:
                    _hdrAlbum.OptionalImage = img;
                    break;

                case 4:
                    _hdrTrackStatus.OptionalImage = img;
                    break;
            }

            // The order is read back from the sorter after the toggle above, so the sort and the
            // arrow always agree.
            SortByColumn(args.Column, _lvwColumnSorter.Order);
        }

        /// <summary>
        /// Ensure the column headers stay visible on resizes
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLayout(object sender, LayoutEventArgs e)
        {
            // The header row is a separate panel that does not scroll sideways. Hiding the list's
            // horizontal scroll bar on every layout keeps the columns lined up under their
            // buttons.
            ShowScrollBar(_lstTracks.Handle, ScrollBarFlags.Horizontal, false);
        }

        /// <summary>
        /// Called when a list item is requested from the virtual list
        /// </summary>
        /// <param name="sender">List</param>
        /// <param name="e">Arguments</param>
        private void OnRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Lock the array while the item is retrieved to ensure no conflicts happen
            lock (_arrayLock)
            {
                // Holding the lock means a rebuild or sort cannot swap or reorder the list while a
                // row is being read. An index at or past the built count throws instead of
                // returning an item.
                if (e.ItemIndex < _trackItems.Count)
                {
                    e.Item = _trackItems[e.ItemIndex];
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Build the track array for display
        /// </summary>
        /// <param name="tracks">Music tracks</param>
        private void BuildListViewItemArray(IList<IMusicTrack> tracks)
        {
            // The count is rebuilt from scratch for each track list, as BuildListViewItem counts
            // one at a time.
            _supportedCount = 0;

            // Lock the array while the items are copied
            lock (_arrayLock)
            {
                // The new list is assigned inside the lock, so a waiting retriever only ever sees
                // it fully filled.
                _trackItems = new List<ListViewItem>();

                for (int index = 0; index < tracks.Count; index++)
                {
                    // Inserting at index on a list that already holds index items is the same as
                    // appending, so the items keep the playlist order.
                    _trackItems.Insert(index, BuildListViewItem(tracks[index], index));
                }
            }
        }

        /// <summary>
        /// Build a list view item for from an IMusicTrack
        /// </summary>
        /// <param name="track">Track</param>
        /// <param name="currentIndex">Current index used for display</param>
        /// <returns></returns>
        private TrackListViewItem BuildListViewItem(IMusicTrack track, int currentIndex)
        {
            if (track.LastKnownStatus == MediaItemStatus.Supported)
            {
                // Supported tracks are counted here as a side effect of building each item.
                _supportedCount++;
            }

            // The number is one-based and formatted for the current culture, so track index 0
            // shows as "1".
            return new TrackListViewItem(track) {Text = (currentIndex + 1).ToString(CultureInfo.CurrentCulture)};
        }

        /// <summary>
        /// Sort the track items by column and order
        /// </summary>
        /// <param name="column">Sort column</param>
        /// <param name="order">Sort order</param>
        private void SortByColumn(int column, SortOrder order)
        {
            // Lock the array while sorting is performed
            lock (_arrayLock)
            {
                // List.Sort is not stable, so rows that compare equal, such as tracks by the same
                // artist, may come out in any relative order.
                _trackItems.Sort
                    (
                    delegate(ListViewItem item1, ListViewItem item2)
                        {
                            return CompareTrackListItems(item1, item2, column, order);
                        }
                    );
            }

            // The list reads rows from _trackItems on demand, so a repaint is enough to show the
            // new order.
            Refresh();
        }

        /// <summary>
        /// Compare two track list items
        /// </summary>
        /// <param name="item1">Item to compare</param>
        /// <param name="item2">Item to compare</param>
        /// <param name="columnToSort">Column to use for the comparison</param>
        /// <param name="order">Sort order </param>
        /// <returns></returns>
        private int CompareTrackListItems(ListViewItem item1, ListViewItem item2, int columnToSort, SortOrder order)
        {
            int compareResult;

            // we track item numbers as integers
            if (columnToSort == 0)
            {
                // The number cell is compared as an integer. "10" against "9" gives 10 > 9,
                // whereas a string comparison would put "10" first. Numbers stay with their items
                // when sorted, so sorting column 0 ascending restores playlist order.
                compareResult = int.Parse(item1.SubItems[columnToSort].Text).CompareTo(int.Parse(item2.SubItems[columnToSort].Text));
            }
            else
            {
                // Text columns use string.CompareTo, which compares with the current culture's
                // rules.
                compareResult = item1.SubItems[columnToSort].Text.CompareTo(item2.SubItems[columnToSort].Text);
            }

            // Descending order is produced by negating the ascending result, so 1 becomes -1 and 0
            // stays 0.
            return (order == SortOrder.Descending) ? -compareResult : compareResult;
        }

        /// <summary>
        /// binds the header buttons to be sortable
        /// </summary>
        /// <param name="headerButtons">array of header buttons</param>
        private void BindHeaderButtons(params CustomButton[] headerButtons)
        {
            var colHeaderIndex = 0;
            foreach (var headerButton in headerButtons)
            {
                // Each handler needs its own copy of the index. Capturing colHeaderIndex directly
                // would make every button report 5, its value after the loop.
                int cachedIndex = colHeaderIndex;
                var button = headerButton;
                headerButton.Click += (e, m) =>
                                             {
                                                 OnColumnClicked(button, new ColumnClickEventArgs(cachedIndex));
                                                 // Focus goes back to the list, so the clicked header
                                                 // button does not keep it.
                                                 _lstTracks.Focus();
                                             };

                colHeaderIndex++;
            }
        }


        /// <summary>
        /// Binds the list view column headers to the splitting control to be resizable and dynamically adjustable
        /// </summary>
        /// <param name="splitters">array of splitters</param>
        private void BindColumnHeaders(params SplitContainer[] splitters)
        {
            var splitterIndex = 0;

            foreach (var splitter in splitters)
            {
                int cachedIndex = splitterIndex;
                // Splitter i is paired with column i. With four splitters, columns 0 to 3 follow
                // them and the status column takes only its width from its button.
                var header = _lstTracks.Columns[cachedIndex];

                // Dragging a splitter sets the column to the left part's width, SplitX.
                splitter.SplitterMoved += (sender, e) => header.Width = e.SplitX;
                splitter.DoubleClick += (e, m) =>
                                                {
                                                    header.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);                                                    
                                                    // After a column is auto-fitted, the splitters are
                                                    // moved to match the new width so the header buttons
                                                    // line up again.
                                                    ResetSplitterWidth();
                                                };

                splitterIndex++;
            }
        }

        /// <summary>
        /// Removes the sorting indicator (image) in the header buttons and resets the sorter on the list view
        /// </summary>
        private void ResetSortIndicator()
        {
            // initialize the header indicators
            _hdrTrackNumber.OptionalImage = Properties.Resources.uparrow;
            // Only the number column gets the up arrow. The sorter's SortColumn goes back to the
            // number column, so the next header click is judged against it.
            _lstTracks.Sorting = SortOrder.Ascending;
            _lvwColumnSorter.SortColumn = 0;

            // set all the indicator images
            _lvwColumnSorter.Order = SortOrder.Ascending;
            _hdrTrackName.OptionalImage = null;
            _hdrArtist.OptionalImage = null;
            _hdrAlbum.OptionalImage = null;
            _hdrTrackStatus.OptionalImage = null;
        }

        /// <summary>
        /// Resets list view headers to match the splitter locations
        /// </summary>
        private void ResetSplitterWidth()
        {
            try
            {
                // SplitterDistance follows each column width less the splitter. All four
                // assignments share one try, so if the split container rejects a value with
                // InvalidOperationException, the splitters after it keep their old positions.
                _spltFirst.SplitterDistance = _lstTracks.Columns[0].Width - SplitterWidth;
                _spltSecond.SplitterDistance = _lstTracks.Columns[1].Width - SplitterWidth;
                _spltThird.SplitterDistance = _lstTracks.Columns[2].Width - SplitterWidth;
                _spltFourth.SplitterDistance = _lstTracks.Columns[3].Width - SplitterWidth;
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion

        /// <summary>
        /// Event Handler for setting the focus to the track pane when mouse enters pane
        /// </summary>
        /// <param name="sender">Must be a Control</param>
        /// <param name="e">event args</param>
        private void TrackPane_MouseEnter(object sender, EventArgs e)
        {
            // Focus moves to the list whenever the pointer enters the pane; TrackListMouseEnter
            // does the same when the pointer enters the list itself.
            _lstTracks.Focus();
        }
        private void TrackListMouseEnter(object sender, EventArgs e)
        {
            _lstTracks.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The locale handler is detached only when components exist, together with the
                // designer components.
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out a one-column table: the header panel is in row 0 and the list fills row 1. The
        /// header panel nests four split containers, and each holds one header button on the left
        /// and the next container on the right; the last holds the album and status buttons. The
        /// list is a virtual details view with its native header hidden. Its image list of 1×21
        /// images sets the row height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TrackPane));
            this._tblOuter = new TableLayoutPanel();
            this._lstTracks = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this._emptyImageList = new ImageList(this.components);
            this._pnlHeaders = new Panel();
            this._spltFirst = new SplitContainer();
            this._hdrTrackNumber = new CustomButton();
            this._spltSecond = new SplitContainer();
            this._hdrTrackName = new CustomButton();
            this._spltThird = new SplitContainer();
            this._hdrArtist = new CustomButton();
            this._spltFourth = new SplitContainer();
            this._hdrAlbum = new CustomButton();
            this._hdrTrackStatus = new CustomButton();
            this._tblOuter.SuspendLayout();
            this._pnlHeaders.SuspendLayout();
            this._spltFirst.Panel1.SuspendLayout();
            this._spltFirst.Panel2.SuspendLayout();
            this._spltFirst.SuspendLayout();
            this._spltSecond.Panel1.SuspendLayout();
            this._spltSecond.Panel2.SuspendLayout();
            this._spltSecond.SuspendLayout();
            this._spltThird.Panel1.SuspendLayout();
            this._spltThird.Panel2.SuspendLayout();
            this._spltThird.SuspendLayout();
            this._spltFourth.Panel1.SuspendLayout();
            this._spltFourth.Panel2.SuspendLayout();
            this._spltFourth.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.BackColor = Color.White;
            this._tblOuter.ColumnCount = 1;
            this._tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._lstTracks, 0, 1);
            this._tblOuter.Controls.Add(this._pnlHeaders, 0, 0);
            this._tblOuter.Dock = DockStyle.Fill;
            this._tblOuter.Location = new Point(0, 0);
            this._tblOuter.Margin = new Padding(4);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.RowCount = 2;
            this._tblOuter.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._tblOuter.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._tblOuter.Size = new Size(382, 443);
            this._tblOuter.TabIndex = 0;
            // 
            // _lstTracks
            // 
            this._lstTracks.BorderStyle = BorderStyle.None;
            this._lstTracks.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3,
                this.columnHeader4,
                this.columnHeader5});
            this._lstTracks.Dock = DockStyle.Fill;
            this._lstTracks.FullRowSelect = true;
            this._lstTracks.HeaderStyle = ColumnHeaderStyle.None;
            this._lstTracks.Location = new Point(0, 24);
            this._lstTracks.Margin = new Padding(0);
            this._lstTracks.Name = "_lstTracks";
            this._lstTracks.Size = new Size(382, 419);
            this._lstTracks.SmallImageList = this._emptyImageList;
            this._lstTracks.TabIndex = 0;
            this._lstTracks.UseCompatibleStateImageBehavior = false;
            this._lstTracks.View = View.Details;
            this._lstTracks.VirtualMode = true;
            this._lstTracks.ColumnClick += new ColumnClickEventHandler(this.OnColumnClicked);
            this._lstTracks.Layout += new LayoutEventHandler(this.OnLayout);
            this._lstTracks.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.OnRetrieveVirtualItem);
            this._lstTracks.MouseEnter += new EventHandler(this.TrackListMouseEnter);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 61;
            // 
            // _emptyImageList
            // 
            this._emptyImageList.ColorDepth = ColorDepth.Depth8Bit;
            this._emptyImageList.ImageSize = new Size(1, 21);
            this._emptyImageList.TransparentColor = Color.Transparent;
            // 
            // _pnlHeaders
            // 
            this._pnlHeaders.BackColor = Color.Gainsboro;
            this._pnlHeaders.Controls.Add(this._spltFirst);
            this._pnlHeaders.Dock = DockStyle.Fill;
            this._pnlHeaders.Location = new Point(1, 1);
            this._pnlHeaders.Margin = new Padding(1);
            this._pnlHeaders.Name = "_pnlHeaders";
            this._pnlHeaders.Size = new Size(380, 19);
            this._pnlHeaders.TabIndex = 1;
            this._pnlHeaders.AutoSize = true;
            // 
            // _spltFirst
            // 
            this._spltFirst.Dock = DockStyle.Fill;
            this._spltFirst.AutoSize = true;
            this._spltFirst.Location = new Point(0, 0);
            this._spltFirst.Name = "_spltFirst";
            this._spltFirst.Panel1.Controls.Add(this._hdrTrackNumber);
            this._spltFirst.Panel1.AutoSize = true;
            this._spltFirst.Panel2.Controls.Add(this._spltSecond);
            this._spltFirst.Panel2.AutoSize = true;
            this._spltFirst.Size = new Size(380, 22);
            this._spltFirst.SplitterDistance = 44;
            this._spltFirst.TabIndex = 1;
            this._spltFirst.SplitterWidth = 1;
            // 
            // _hdrTrackNumber
            // 
            this._hdrTrackNumber.AutoEllipsis = true;
            this._hdrTrackNumber.AutoSize = true;
            this._hdrTrackNumber.Dock = DockStyle.Fill;
            this._hdrTrackNumber.FlatAppearance.BorderSize = 0;
            this._hdrTrackNumber.FlatStyle = FlatStyle.Flat;
            this._hdrTrackNumber.Font = new Font("Microsoft Sans Serif", 7.8F);
            this._hdrTrackNumber.ImageAlign = ContentAlignment.MiddleRight;
            this._hdrTrackNumber.Location = new Point(0, 0);
            this._hdrTrackNumber.Margin = new Padding(0);
            this._hdrTrackNumber.Name = "_hdrTrackNumber";
            this._hdrTrackNumber.Size = new Size(44, 22);
            this._hdrTrackNumber.TabIndex = 0;
            this._hdrTrackNumber.TabStop = false;
            this._hdrTrackNumber.Text = "customButton1";
            this._hdrTrackNumber.UseVisualStyleBackColor = true;
            // 
            // _spltSecond
            // 
            this._spltSecond.Dock = DockStyle.Fill;
            this._spltSecond.AutoSize = true;
            this._spltSecond.Panel1.AutoSize = true;
            this._spltSecond.Panel2.AutoSize = true;
            this._spltSecond.SplitterWidth = 1;
            this._spltSecond.Location = new Point(0, 0);
            this._spltSecond.Name = "_spltSecond";
            this._spltSecond.Panel1.Controls.Add(this._hdrTrackName);
            this._spltSecond.Panel2.Controls.Add(this._spltThird);
            this._spltSecond.Size = new Size(334, 22);
            this._spltSecond.SplitterDistance = 110;
            this._spltSecond.TabIndex = 0;
            // 
            // _hdrTrackName
            // 
            this._hdrTrackName.AutoEllipsis = true;
            this._hdrTrackName.AutoSize = true;
            this._hdrTrackName.Dock = DockStyle.Fill;
            this._hdrTrackName.FlatAppearance.BorderSize = 0;
            this._hdrTrackName.FlatStyle = FlatStyle.Flat;
            this._hdrTrackName.Font = new Font("Microsoft Sans Serif", 7.8F);
            this._hdrTrackName.ImageAlign = ContentAlignment.MiddleRight;
            this._hdrTrackName.Location = new Point(0, 0);
            this._hdrTrackName.Margin = new Padding(0);
            this._hdrTrackName.Name = "_hdrTrackName";
            this._hdrTrackName.Size = new Size(110, 22);
            this._hdrTrackName.TabIndex = 0;
            this._hdrTrackName.TabStop = false;
            this._hdrTrackName.Text = "customButton2";
            this._hdrTrackName.UseVisualStyleBackColor = true;
            this._hdrTrackName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _spltThird
            // 
            this._spltThird.Dock = DockStyle.Fill;
            this._spltThird.AutoSize = true;
            this._spltThird.Location = new Point(0, 0);
            this._spltThird.Name = "_spltThird";
            this._spltThird.Panel1.Controls.Add(this._hdrArtist);
            this._spltThird.Panel2.Controls.Add(this._spltFourth);
            this._spltThird.Size = new Size(222, 22);
            this._spltThird.SplitterDistance = 74;
            this._spltThird.TabIndex = 0;
            this._spltThird.SplitterWidth = 1;
            this._spltThird.Panel1.AutoSize = true;
            this._spltThird.Panel2.AutoSize = true;
            // 
            // _hdrArtist
            // 
            this._hdrArtist.AutoEllipsis = true;
            this._hdrArtist.AutoSize = true;
            this._hdrArtist.Dock = DockStyle.Fill;
            this._hdrArtist.FlatAppearance.BorderSize = 0;
            this._hdrArtist.FlatStyle = FlatStyle.Flat;
            this._hdrArtist.Font = new Font("Microsoft Sans Serif", 7.8F);
            this._hdrArtist.ImageAlign = ContentAlignment.MiddleRight;
            this._hdrArtist.Location = new Point(0, 0);
            this._hdrArtist.Margin = new Padding(0);
            this._hdrArtist.Name = "_hdrArtist";
            this._hdrArtist.Size = new Size(74, 22);
            this._hdrArtist.TabIndex = 0;
            this._hdrArtist.TabStop = false;
            this._hdrArtist.Text = "customButton3";
            this._hdrArtist.UseVisualStyleBackColor = true;
            this._hdrArtist.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _spltFourth
            // 
            this._spltFourth.Dock = DockStyle.Fill;
            this._spltFourth.AutoSize = true;
            this._spltFourth.Location = new Point(0, 0);
            this._spltFourth.Name = "_spltFourth";
            this._spltFourth.Panel1.AutoSize = true;
            this._spltFourth.Panel2.AutoSize = true;
            this._spltFourth.SplitterWidth = 1;
            this._spltFourth.Panel1.Controls.Add(this._hdrAlbum);
            this._spltFourth.Panel2.Controls.Add(this._hdrTrackStatus);
            this._spltFourth.Size = new Size(146, 22);
            this._spltFourth.SplitterDistance = 54;
            this._spltFourth.TabIndex = 0;
            // 
            // _hdrAlbum
            // 
            this._hdrAlbum.AutoEllipsis = true;
            this._hdrAlbum.AutoSize = true;
            this._hdrAlbum.Dock = DockStyle.Fill;
            this._hdrAlbum.FlatAppearance.BorderSize = 0;
            this._hdrAlbum.FlatStyle = FlatStyle.Flat;
            this._hdrAlbum.Font = new Font("Microsoft Sans Serif", 7.8F);
            this._hdrAlbum.ImageAlign = ContentAlignment.MiddleRight;
            this._hdrAlbum.Location = new Point(0, 0);
            this._hdrAlbum.Margin = new Padding(0);
            this._hdrAlbum.Name = "_hdrAlbum";
            this._hdrAlbum.Size = new Size(54, 22);
            this._hdrAlbum.TabIndex = 0;
            this._hdrAlbum.TabStop = false;
            this._hdrAlbum.Text = "customButton4";
            this._hdrAlbum.UseVisualStyleBackColor = true;
            this._hdrAlbum.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _hdrTrackStatus
            // 
            this._hdrTrackStatus.AutoEllipsis = true;
            this._hdrTrackStatus.AutoSize = true;
            this._hdrTrackStatus.Dock = DockStyle.Fill;
            this._hdrTrackStatus.FlatAppearance.BorderSize = 0;
            this._hdrTrackStatus.FlatStyle = FlatStyle.Flat;
            this._hdrTrackStatus.Font = new Font("Microsoft Sans Serif", 7.8F);
            this._hdrTrackStatus.ImageAlign = ContentAlignment.MiddleRight;
            this._hdrTrackStatus.Location = new Point(0, 0);
            this._hdrTrackStatus.Margin = new Padding(0);
            this._hdrTrackStatus.TextAlign = ContentAlignment.MiddleLeft;
            this._hdrTrackStatus.Name = "_hdrTrackStatus";
            this._hdrTrackStatus.Size = new Size(90, 22);
            this._hdrTrackStatus.TabIndex = 0;
            this._hdrTrackStatus.TabStop = false;
            this._hdrTrackStatus.Text = "customButton5";
            this._hdrTrackStatus.UseVisualStyleBackColor = true;
            // 
            // TrackPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this._tblOuter);
            this.Name = "TrackPane";
            this.Size = new Size(382, 443);
            this._tblOuter.ResumeLayout(false);
            this._pnlHeaders.ResumeLayout(false);
            this._spltFirst.Panel1.ResumeLayout(false);
            this._spltFirst.Panel1.PerformLayout();
            this._spltFirst.Panel2.ResumeLayout(false);
            this._spltFirst.ResumeLayout(false);
            this._spltSecond.Panel1.ResumeLayout(false);
            this._spltSecond.Panel1.PerformLayout();
            this._spltSecond.Panel2.ResumeLayout(false);
            this._spltSecond.ResumeLayout(false);
            this._spltThird.Panel1.ResumeLayout(false);
            this._spltThird.Panel1.PerformLayout();
            this._spltThird.Panel2.ResumeLayout(false);
            this._spltThird.ResumeLayout(false);
            this._spltFourth.Panel1.ResumeLayout(false);
            this._spltFourth.Panel1.PerformLayout();
            this._spltFourth.Panel2.ResumeLayout(false);
            this._spltFourth.Panel2.PerformLayout();
            this._spltFourth.ResumeLayout(false);
            this.ResumeLayout(false);
            this.MouseEnter += new EventHandler(this.TrackPane_MouseEnter);
        }

        #endregion
    }
}
