/*
 * Shows a list of tracks, each with its device-support status, plus total and supported counts. On
 * Load, a background thread runs LoadTracks. For each track it hands a row-building delegate to
 * InvokeHandler and bumps the counters kept in fields; once the loop ends, one more delegate
 * writes the summary labels. Column clicks re-sort through a ListViewColumnSorter, and resizing
 * keeps the three columns at fixed proportions. Closing the form aborts the loader thread and
 * waits for it to end. A locale change re-applies the header and label texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Torrora.Media.Music;

namespace Torrora.UI.MediaSync
{
    public class BBMusicSyncTrackForm : Torrora.UI.Components.CustomForm
    {
        /// <summary>
        /// trackCount counts rows handed to InvokeHandler, and supportedCount counts rows whose
        /// status was Supported. Both start at zero for each form instance and never reset.
        /// </summary>
        private int trackCount;
        private int supportedCount;
        private Torrora.UI.MediaSync.Controls.ListViewColumnSorter lvColumnSorter;
        private IList<IMusicTrack> _tracks;
        private Thread _load;

        private IContainer components;
        private Button mOKButton;
        private Label mPlaylistNameLabel;
        private Label mTotalSongsLabel;
        private Label mSupportedTracksLabel;
        private ListView mSongListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// The incoming sequence is copied into a List, so LoadTracks can index it by position. The
        /// LocaleChanged subscription made here is removed in Dispose.
        /// </summary>
        public BBMusicSyncTrackForm(IEnumerable<IMusicTrack> tracks)
        {
            InitializeComponent();

            _tracks = new List<IMusicTrack>(tracks);

            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        /// <summary>
        /// Sets the column headers and puts the summary labels back in their zero-count form. The
        /// first column header is blank because that column holds row numbers.
        /// </summary>
        protected override void InitializeStrings()
        {
            InvokeHandler(() =>
            {
                this.mSongListView.Columns[0].Text = "";
                this.mSongListView.Columns[1].Text = Torrora.UI.MediaSync.Resources.Language.TrackName;
                this.mSongListView.Columns[2].Text = Torrora.UI.MediaSync.Resources.Language.Status;
                this.mTotalSongsLabel.Text = string.Format(Torrora.UI.MediaSync.Resources.Language.TotalItemsLabel, 0);
                this.mSupportedTracksLabel.Text = Torrora.UI.MediaSync.Resources.Language.SupportedLabel;
            });
        }

        /// <summary>
        /// Runs on the _load thread. After a 50 ms pause, it walks _tracks in order, so rows arrive
        /// in playlist order. Example: statuses Supported, NotFound, Supported give rows "1", "2"
        /// and "3", a total of 3 and a supported count of 2.
        /// </summary>
        private void LoadTracks()
        {
            Thread.Sleep(50);
            MethodInvoker method = null;
            
            for (int i = 0; i < _tracks.Count; i++)
            {
                // The delegate is built only on the first pass and reused for every track. It
                // reads the loop variable i at the moment it runs, not when it was created.
                if (method == null)
                {
                    method = delegate
                    {
                        string statusString = _tracks[i].LastKnownStatus.ToString();
                        string statusLabel;
                        // UnsupportedExtension and UnsupportedContent share one label. Any status
                        // not listed falls back to the enum's own name.
                        switch (_tracks[i].LastKnownStatus)
                        {
                            case Torrora.Media.MediaItemStatus.Supported:
                                statusLabel = Torrora.UI.MediaSync.Resources.Language.SupportedLabel;
                                // The supported count grows inside the delegate, so it counts only
                                // rows that were actually built.
                                this.supportedCount++;
                                break;

                            case Torrora.Media.MediaItemStatus.DRMProtected:
                                statusLabel = Torrora.UI.MediaSync.Resources.Language.DRMLabel;
                                break;

                            case Torrora.Media.MediaItemStatus.UnsupportedExtension:
                            case Torrora.Media.MediaItemStatus.UnsupportedContent:
                                statusLabel = Torrora.UI.MediaSync.Resources.Language.UnsupportedTypeLabel;
                                break;

                            case Torrora.Media.MediaItemStatus.NotFound:
                                statusLabel = Torrora.UI.MediaSync.Resources.Language.NotFoundLabel;
                                break;

                            case Torrora.Media.MediaItemStatus.UNCPath:
                                statusLabel = Torrora.UI.MediaSync.Resources.Language.UNCPathLabel;
                                break;

                            default:
                                statusLabel = statusString;
                                break;
                        }

                        var lvi = new ListViewItem();
                        // The row number is 1-based, so i = 0 is shown as "1".
                        lvi.Text = (i + 1).ToString();
                        lvi.SubItems.Add(_tracks[i].Title);
                        lvi.SubItems.Add(statusLabel);

                        this.mSongListView.Items.Add(lvi);
                    };
                }

                this.InvokeHandler(method);
                this.trackCount++;
            }

            // Runs once after every row has been handed off, so the labels show the final counts.
            InvokeHandler(() =>
            {
                mTotalSongsLabel.Text = string.Format(Torrora.UI.MediaSync.Resources.Language.TotalItemsLabel, trackCount);
                mSupportedTracksLabel.Text = string.Format(Torrora.UI.MediaSync.Resources.Language.SupportedTracksLabel, supportedCount);
            });
        }

        private void mOKButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The playlist name is taken from the form's Text, so the caller must set Text before
        /// showing the form.
        /// </summary>
        private void BBMusicSyncTrackForm_Shown(object sender, EventArgs e)
        {
            this.mPlaylistNameLabel.Text = this.Text;
        }

        /// <summary>
        /// Clicking the current sort column flips its order; clicking any other column makes it the
        /// sort column, ascending. Sort() then reorders the rows through the comparer installed in
        /// Load.
        /// </summary>
        private void mSongListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == this.lvColumnSorter.SortColumn)
            {
                if (this.lvColumnSorter.Order == SortOrder.Ascending)
                {
                    this.mSongListView.Sorting = SortOrder.Descending;
                    this.lvColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    this.mSongListView.Sorting = SortOrder.Ascending;
                    this.lvColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                this.lvColumnSorter.SortColumn = e.Column;
                this.lvColumnSorter.Order = SortOrder.Ascending;
            }

            this.mSongListView.Sort();
        }

        private void mSongListView_Resize(object sender, EventArgs e)
        {
            this.SetListViewColumnWidth();
        }

        /// <summary>
        /// 10% + 58% + 32% = 100%. Truncation can leave a few pixels unused: a width of 393 gives
        /// 39, 227 and 125, which is 391 in total.
        /// </summary>
        private void SetListViewColumnWidth()
        {
            this.mSongListView.Columns[0].Width = (int)(this.mSongListView.Width * 0.1);
            this.mSongListView.Columns[1].Width = (int)(this.mSongListView.Width * 0.58);
            this.mSongListView.Columns[2].Width = (int)(this.mSongListView.Width * 0.32);
        }

        /// <summary>
        /// The sorter is installed before the loader thread starts, so rows added later are placed
        /// by it. View switches to Details here, so the three columns show; the designer sets List.
        /// </summary>
        private void BBMusicSyncTrackForm_Load(object sender, EventArgs e)
        {
            this.lvColumnSorter = new Torrora.UI.MediaSync.Controls.ListViewColumnSorter();
            this.mSongListView.ListViewItemSorter = lvColumnSorter;

            this.SetListViewColumnWidth();

            _load = new Thread(delegate()
            {
                LoadTracks();
            });

            _load.Start();

            this.mSongListView.View = View.Details;
        }

        /// <summary>
        /// Aborts the loader and then blocks until it has ended, before the form closes.
        /// </summary>
        private void BBMusicSyncTrackForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _load.Abort();
            _load.Join();
        }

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

        private void InitializeComponent()
        {
            this.mOKButton = new Button();
            this.mPlaylistNameLabel = new Label();
            this.mTotalSongsLabel = new Label();
            this.mSupportedTracksLabel = new Label();
            this.mSongListView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mOKButton.DialogResult = DialogResult.Cancel;
            this.mOKButton.Location = new Point(330, 396);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new Size(75, 23);
            this.mOKButton.TabIndex = 1;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new EventHandler(this.mOKButton_Click);
            // 
            // mPlaylistNameLabel
            // 
            this.mPlaylistNameLabel.AutoSize = true;
            this.mPlaylistNameLabel.Location = new Point(15, 16);
            this.mPlaylistNameLabel.Name = "mPlaylistNameLabel";
            this.mPlaylistNameLabel.Size = new Size(109, 19);
            this.mPlaylistNameLabel.TabIndex = 3;
            this.mPlaylistNameLabel.Text = "Lorem ipsum";
            // 
            // mTotalSongsLabel
            // 
            this.mTotalSongsLabel.AutoSize = true;
            this.mTotalSongsLabel.Location = new Point(18, 39);
            this.mTotalSongsLabel.Name = "mTotalSongsLabel";
            this.mTotalSongsLabel.Size = new Size(68, 14);
            this.mTotalSongsLabel.TabIndex = 4;
            this.mTotalSongsLabel.Text = "Lorem ipsum";
            // 
            // mSupportedTracksLabel
            // 
            this.mSupportedTracksLabel.AutoSize = true;
            this.mSupportedTracksLabel.Location = new Point(18, 57);
            this.mSupportedTracksLabel.Name = "mSupportedTracksLabel";
            this.mSupportedTracksLabel.Size = new Size(68, 14);
            this.mSupportedTracksLabel.TabIndex = 5;
            this.mSupportedTracksLabel.Text = "Lorem Ipsum";
            // 
            // mSongListView
            // 
            this.mSongListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mSongListView.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
            this.mSongListView.FullRowSelect = true;
            this.mSongListView.Location = new Point(12, 87);
            this.mSongListView.Name = "mSongListView";
            this.mSongListView.Size = new Size(393, 303);
            this.mSongListView.TabIndex = 6;
            this.mSongListView.UseCompatibleStateImageBehavior = false;
            this.mSongListView.View = View.List;
            this.mSongListView.Resize += new EventHandler(this.mSongListView_Resize);
            this.mSongListView.ColumnClick += new ColumnClickEventHandler(this.mSongListView_ColumnClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 20;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 267;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 126;
            // 
            // BBMusicSyncTrackForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.mOKButton;
            this.ClientSize = new Size(417, 431);
            this.Controls.Add(this.mSongListView);
            this.Controls.Add(this.mSupportedTracksLabel);
            this.Controls.Add(this.mTotalSongsLabel);
            this.Controls.Add(this.mPlaylistNameLabel);
            this.Controls.Add(this.mOKButton);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BBMusicSyncTrackForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.BBMusicSyncTrackForm_Load);
            this.Shown += new EventHandler(this.BBMusicSyncTrackForm_Shown);
            this.FormClosing += new FormClosingEventHandler(this.BBMusicSyncTrackForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
