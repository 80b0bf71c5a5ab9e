/*
 * Hosts MediaListItems in a single-column, auto-scrolling StackPanel and keeps at most one
 * selected item. Hover, selection and deselection recolour items directly. A click on a new item
 * selects it and raises ItemClicked, and an item's CheckChanged is relayed as SelectionChanged.
 * AddMediaItem and RemoveMediaItem attach and detach the same four handlers, and Clear uses
 * RemoveMediaItem for every item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Torrora.Application.Utilities.Events;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Controls
{
    /// <summary>
    /// Renders a table of MediaListItems and handles mouse interaction with them.
    /// </summary>
    public class MediaView : Torrora.UI.Components.CustomControl
    {
        /// <summary>
        /// Null until the first click. It is not cleared when an item is removed; UpdateSelection
        /// clears it if the item has left the panel.
        /// </summary>
        MediaListItem selectedItem;
        private EventHandler selectionChanged;
        private EventHandler itemClicked;
        private IContainer components;
        private StackPanel _stackPanel;

        public MediaView()
        {
            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Adds the MediaListItem to the MediaView. 
        /// </summary>
        /// <param name="item"></param>
        public void AddMediaItem(MediaListItem item)
        {
            // Adding the same item twice attaches its handlers twice.
            this._stackPanel.Controls.Add(item);
            item.Click += OnMediaListItemClicked;
            item.CheckChanged += OnSelectionChanged;
            item.MouseEnter += OnMediaListItemMouseEnter;
            item.MouseLeave += OnMediaListItemMouseLeave;
        }

        /// <summary>
        /// Removes the MediaListItem from the MediaView.
        /// </summary>
        public void RemoveMediaItem(MediaListItem item)
        {
            // Handlers are detached before removal, so a removed item no longer drives colouring
            // or events.
            item.Click -= OnMediaListItemClicked;
            item.CheckChanged -= OnSelectionChanged;
            item.MouseEnter -= OnMediaListItemMouseEnter;
            item.MouseLeave -= OnMediaListItemMouseLeave;
            this._stackPanel.Controls.Remove(item);
        }
        #endregion
        //Colors the item which background has been left by the mouse
        private void OnMediaListItemMouseLeave(object sender, EventArgs e)
        {
            // Ignores senders that are not MediaListItems.
            MediaListItem item = sender as MediaListItem;

            if (item == null)
            {
                return;
            }

            item.Cursor = Cursors.Default;

            // The selected item keeps its selection colours when the mouse leaves.
            if (item == this.selectedItem)
            {
                this.SetSelectionBackground(item);
                return;
            }

            // Reassigning Enabled re-runs its setter, which restores the normal or disabled text
            // colour after selection colouring changed it.
            item.Enabled = item.Enabled;
            item.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Matches by reference, so it returns the same instance when that item is in the panel and
        /// null otherwise.
        /// </summary>
        public MediaListItem FindMediaItem(MediaListItem searchItem)
        {
            foreach (Control control in _stackPanel.Controls)
            {
                MediaListItem item = control as MediaListItem;

                if (item != null)
                {
                    if (item == searchItem)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        //Colors the item in which background the mouse has entered
        private void OnMediaListItemMouseEnter(object sender, EventArgs e)
        {
            MediaListItem item = sender as MediaListItem;

            if (item == null)
            {
                return;
            }

            // Only unselected items take the hover colour, so the selection stays visible.
            if (item != selectedItem)
                item.BackColor = Colors.ListViewMouseOverColor;
            this._stackPanel.Focus();
        }

        /// <summary>
        /// Clears all the MediaListItems from the MediaView.
        /// </summary>
        public void Clear()
        {
            // RemoveMediaItem takes out the control at index i and the next one shifts down, so i
            // advances only past other controls. Example: [item A, other X, item B] becomes [X,
            // B], then X is skipped at i = 1 and B is removed. The final Clear removes X without
            // disposing it.
            int i = 0;

            while (this._stackPanel.Controls.Count > i)
            {
                MediaListItem item = this._stackPanel.Controls[i] as MediaListItem;

                if (item != null)
                {
                    this.RemoveMediaItem(item);

                    item.Dispose();
                }
                else
                {
                    i++;
                }
            }

            this._stackPanel.Controls.Clear();
        }

        /// <summary>
        /// Suspends the MediaView from rendering the added or removed MediaListItems.
        /// </summary>
        public void SuspendLayout()
        {
            // Hides the base method, so it takes effect only when called through a MediaView
            // reference. Auto-scroll stays off until the matching ResumeLayout.
            base.SuspendLayout();

            this._stackPanel.AutoScroll = false;
        }

        /// <summary>
        /// Resumes the MediaView so that it can render the added or removed MediaListItems.
        /// </summary>
        public void ResumeLayout()
        {
            base.ResumeLayout();

            this._stackPanel.AutoScroll = true;
        }

        private void OnMediaListItemClicked(object sender, EventArgs e)
        {
            MediaListItem item = sender as MediaListItem;

            // Clicking the item that is already selected does nothing and raises no ItemClicked.
            if ((item == null) || (item == this.selectedItem))
            {
                return;
            }

            this.SelectItem(item);
            // ItemClicked is raised with the newly selected item as sender.
            this.selectedItem.Raise(this.itemClicked);
        }

        //Selects an item in the MediaListView
        private void SelectItem(MediaListItem item)
        {
            // Order matters: SetDeselectionBackground reads the old selectedItem, so the field
            // must change only after it runs. Otherwise the new item would be decoloured.
            this._stackPanel.Focus();
            this.SetDeselectionBackground();
            this.SetSelectionBackground(item);
            this.Refresh();
            this.selectedItem = item;
        }

        //Colors the item which had been selected earlier
        private void SetDeselectionBackground()
        {
            if (this.selectedItem != null)
            {
                // Reassigning Enabled restores the text colour that SetSelectionBackground had
                // overwritten.
                this.selectedItem.Enabled = this.selectedItem.Enabled;
                this.selectedItem.BackColor = System.Drawing.Color.Transparent;
            }
        }

        //Colors the item currently selected
        private void SetSelectionBackground(MediaListItem item)
        {
            item.BackColor = Colors.ListViewSelectedBackground;
            item.ForeColor = Colors.ListViewSelectedForeground;
        }

        /// <summary>
        /// Repaints first, then passes the sender on, so SelectionChanged handlers receive the item
        /// whose check changed.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            this.Refresh();

            this.RaiseSelectionChanged(sender, e);
        }

        private void RaiseSelectionChanged(object sender, EventArgs e)
        {
            sender.BeginRaiseInvoke(selectionChanged, e, null, null);
        }

        /// <summary>
        /// Used to re-position the scroll at the selected item.
        /// </summary>
        public void UpdateSelection()
        {
            // If the selected item is still in the panel, it is re-coloured and scrolled into
            // view. If it is gone, the selection is cleared.
            if (this.selectedItem != null)
            {
                foreach (Control control in this._stackPanel.Controls)
                {
                    MediaListItem item = control as MediaListItem;

                    if (item != null)
                    {
                        if (item.Equals(this.selectedItem))
                        {
                            this.SelectItem(item);
                            this._stackPanel.ScrollControlIntoView(item);
                            return;
                        }
                    }
                }

                this.selectedItem = null;
            }
        }

        IEnumerator GetEnumeratorInternal()
        {
            foreach (Control control in this._stackPanel.Controls)
            {
                MediaListItem item = control as MediaListItem;

                if (item != null)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Evaluated lazily on each enumeration; controls that are not MediaListItems are skipped.
        /// </summary>
        public IEnumerable GetMediaItems()
        {
            foreach (Control control in this._stackPanel.Controls)
            {
                MediaListItem item = control as MediaListItem;

                if (item != null)
                {
                    yield return item;
                }
            }
        }

        public MediaListItem SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
        }

        public event EventHandler SelectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { selectionChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { selectionChanged -= value; }
        }

        public event EventHandler ItemClicked
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { itemClicked += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { itemClicked -= value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._stackPanel = new StackPanel();
            this.SuspendLayout();
            // 
            // _stackPanel
            // 
            this._stackPanel.AutoScroll = true;
            this._stackPanel.ColumnCount = 1;
            this._stackPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._stackPanel.Dock = DockStyle.Fill;
            this._stackPanel.Location = new Point(0, 0);
            this._stackPanel.Name = "_stackPanel";
            this._stackPanel.Padding = new Padding(0, 0, 20, 0);
            this._stackPanel.RowCount = 1;
            this._stackPanel.RowStyles.Add(new RowStyle());
            this._stackPanel.Size = new Size(150, 150);
            this._stackPanel.TabIndex = 0;
            // 
            // MediaView
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._stackPanel);
            this.Name = "PlaylistView";
            base.ResumeLayout(false);
        }
    }
}
