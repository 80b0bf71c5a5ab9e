/*
 * Shows a provider's thumbnails as a large-icon list in virtual mode. The list asks for rows by
 * index, and CacheVirtualItems tells the provider which range to load ahead. When the provider
 * raises ThumbnailLoaded, the row is rebuilt and the cached item is replaced. Slot 0 of the image
 * list holds the placeholder image, and loaded thumbnails are appended after it. Provider
 * callbacks may come from other threads, so changes to the image list are marshalled to the UI
 * thread and guarded by _controlLock, while the item cache is locked on itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.Application.Utilities;

namespace Torrora.UI.Components
{
    public sealed class ThumbnailView : ListView
    {
        /// <summary>
        /// The image list is created at 152 wide by 104 high by default, and every image added to
        /// it is scaled to that size.
        /// </summary>
        public const int DefaultThumbnailHeight = 104;
        public const int DefaultThumbnailWidth = 152;
        /// <summary>
        /// A packed spacing value, passed unchanged as the lParam of the icon-spacing message in
        /// Show.
        /// </summary>
        private const int IconSpacing = 7864490;
        private const int LVM_FIRST = 4096;
        /// <summary>
        /// LVM_FIRST (0x1000) plus 53 is the list-view message that sets the spacing between large
        /// icons.
        /// </summary>
        private const int LVM_SETICONSPACING = LVM_FIRST + 53;

        /// <summary>
        /// Serializes changes to the image list, the list size and the provider between the UI
        /// thread and provider callbacks.
        /// </summary>
        private readonly object _controlLock = new object();
        /// <summary>
        /// Maps a row index to its built item, so repeated requests for the same row reuse one
        /// ListViewItem and one image-list slot.
        /// </summary>
        private readonly Dictionary<int, ListViewItem> _itemsCache = new Dictionary<int, ListViewItem>();

        private Image _defaultImage;
        private int _thumbHeight = DefaultThumbnailHeight;
        private IThumbnailProvider _thumbProvider;
        private int _thumbWidth = DefaultThumbnailWidth;

        public ThumbnailView()
        {
            View = View.LargeIcon;
            CreateImageList();
            ShowItemToolTips = true;
            this.SetDoubleBuffering();
            // In virtual mode the list holds no items of its own. Every row is requested through
            // RetrieveVirtualItem, and CacheVirtualItems reports the range about to be shown.
            VirtualMode = true;
            RetrieveVirtualItem += OnRetrieveVirtualItem;
            CacheVirtualItems += OnCacheVirtualItems;
            // Repaints the whole control on resize, not just the newly exposed area.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }


        /// <summary>
        /// Gets or sets the height of the thumbnails.
        /// </summary>
        /// <value>
        /// The height of the thumbnails.
        /// </value>
        [Browsable(true)]
        [DefaultValue(DefaultThumbnailHeight)]
        public int ThumbnailHeight
        {
            get { return _thumbHeight; }
            set
            {
                Validate.ParamNonNegative(value, "ThumbnailHeight");
                _thumbHeight = value;
                ResizeThumbnail();
            }
        }


        /// <summary>
        /// Gets or sets the width of the thumbnails.
        /// </summary>
        /// <value>
        /// The width of the thumbnails.
        /// </value>
        [DefaultValue(DefaultThumbnailWidth)]
        [Browsable(true)]
        public int ThumbnailWidth
        {
            get { return _thumbWidth; }
            set
            {
                Validate.ParamNonNegative(value, "ThumbnailWidth");
                _thumbWidth = value;
                ResizeThumbnail();
            }
        }

        /// <summary>
        /// Gets or sets the default image to show in the group while loading is happening.
        /// </summary>
        /// <value>
        /// The default image.
        /// </value>
        /// <remarks>
        /// May be null.
        /// </remarks>
        [Browsable(true)]
        public Image DefaultImage
        {
            get { return _defaultImage; }
            set
            {
                // A null value is ignored and keeps the previous image. Items whose thumbnail has
                // no image use ImageIndex 0, so replacing slot 0 updates all of them at once.
                if (value == null) return;
                _defaultImage = value;
                if (LargeImageList.Images.Count > 0)
                {
                    LargeImageList.Images[0] = _defaultImage;
                }
                else
                {
                    LargeImageList.Images.Add(_defaultImage);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Takes focus on hover, so input that goes to the focused control reaches the list
            // without a click first.
            Focus();
        }

        /// <summary>
        /// Shows thumbnails from the specified thumbnail provider.
        /// </summary>
        public void Show(IThumbnailProvider provider)
        {
            lock (_controlLock)
            {
                // Passing null only detaches the handlers from the current provider; the list
                // size, cache and images stay as they are.
                if (provider == null)
                {
                    if (_thumbProvider != null)
                    {
                        _thumbProvider.ThumbnailLoaded -= UpdateImage;
                        _thumbProvider.ThumbnailsCleared -= ThumbnailsCleared;
                    }
                    return;
                }
                // Clears the view, subscribes to the new provider's events and sizes the virtual
                // list to its Count.
                if (_thumbProvider != null)
                {
                    _thumbProvider.ThumbnailLoaded -= UpdateImage;
                    _thumbProvider.ThumbnailsCleared -= ThumbnailsCleared;
                }
                Reset();
                _thumbProvider = provider;
                _thumbProvider.ThumbnailLoaded += UpdateImage;
                _thumbProvider.ThumbnailsCleared += ThumbnailsCleared;
                VirtualListSize = _thumbProvider.Count;
                // the item height cannot be set through Windows Forms, so set the icon spacing instead
                ControlExtensions.SendMessage(Handle, LVM_SETICONSPACING, 0, IconSpacing);
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Clears rows, cache and images but keeps the provider and its subscriptions, so later
            // loads still arrive through UpdateImage.
            Reset();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The view owns its provider: disposing the view detaches UpdateImage and disposes the
            // provider under the control lock.
            if (disposing)
            {
                lock (_controlLock)
                {
                    DisposeThumbnailProvider();
                }
            }
        }

        private void DisposeThumbnailProvider()
        {
            IThumbnailProvider provider = _thumbProvider;
            if (provider == null) return;
            _thumbProvider.ThumbnailLoaded -= UpdateImage;
            provider.Dispose();
        }

        private void ResizeThumbnail()
        {
            // Runs on the UI thread, and is queued without waiting when the caller is on another
            // thread.
            InvokeHandler(
                () =>
                {
                    lock (_controlLock)
                    {
                        LargeImageList.ImageSize = new Size(ThumbnailWidth, ThumbnailHeight);
                    }
                });
        }

        private void Reset()
        {
            InvokeHandler(
                () =>
                {
                    lock (_controlLock)
                    {
                        // The size drops to 0 first, so the list stops requesting rows before the
                        // cache and images they refer to are cleared. Re-assigning DefaultImage
                        // then puts the placeholder back at slot 0, because the setter adds it to
                        // the now empty list. If no default image was ever set, nothing is added.
                        VirtualListSize = 0;
                        lock (_itemsCache) { _itemsCache.Clear(); }
                        LargeImageList.Images.Clear();
                        DefaultImage = _defaultImage;
                    }
                });
        }

        private void OnRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            int index = e.ItemIndex;
            ListViewItem cachedItem;
            bool cached;
            lock (_itemsCache)
            {
                cached = _itemsCache.TryGetValue(index, out cachedItem);
            }
            // On a cache miss, the item is built from whatever the provider currently has for this
            // index.
            if (!cached)
            {
                Thumbnail thumb;
                _thumbProvider.TryGetThumbnail(index, out thumb);
                try
                {
                    cachedItem = CreateListViewItem(thumb);
                }
                catch (InvalidOperationException)                // vertical scrolling while still creating a thumbnail.
                {
                    // An empty item is returned and nothing is cached, so the same row is
                    // requested again later.
                    e.Item = new ListViewItem();
                    return;
                }
                // Only complete thumbnails are cached. A placeholder row is rebuilt on each
                // request until UpdateImage stores the loaded item.
                if (thumb.Image != null && thumb.Tag != null)
                {
                    lock (_itemsCache)
                    {
                        _itemsCache[index] = cachedItem;
                    }
                }
            }
            e.Item = cachedItem;
        }

        private void OnCacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            // Asks the provider to load the visible range plus three screens ahead, capped at the
            // last row. For example, rows 10 to 19 give a delta of 10 and a high index of min(19 +
            // 30, size - 1), which is 39 when the list has 40 rows.
            int visibleDelta = e.EndIndex - e.StartIndex + 1;
            _thumbProvider.Start(e.StartIndex, Math.Min(e.EndIndex + 3*visibleDelta, VirtualListSize - 1));
        }

        /// <summary>
        /// Returns without change while the provider still has nothing for this index. Otherwise it
        /// overwrites any placeholder in the cache and invalidates the view, so the list asks for
        /// the row again and gets the new item.
        /// </summary>
        private void UpdateImage(int index)
        {
            Thumbnail thumb;
            if (!_thumbProvider.TryGetThumbnail(index, out thumb))
            {
                return;
            }
            ListViewItem item = CreateListViewItem(thumb);
            lock (_itemsCache)
            {
                _itemsCache[index] = item;
            }
            InvokeHandler(() => Invalidate(invalidateChildren: true));
        }

        private ListViewItem CreateListViewItem(Thumbnail thumbnail)
        {
            ListViewItem item = null;
            // Runs synchronously because the item built inside the delegate is returned to the
            // caller.
            InvokeSyncHandler(
                () =>
                {
                    lock (_controlLock)
                    {
                        bool addThumb = thumbnail.Image != null;
                        // Index 0 is the placeholder. A new image takes the index equal to the
                        // current count, which is the slot Add fills: with the placeholder and 5
                        // thumbnails, the count is 6 and the new image lands at 6.
                        int imageIndex = _defaultImage != null ? 0 : -1;
                        if (addThumb)
                        {
                            imageIndex = LargeImageList.Images.Count;
                            try
                            {
                                LargeImageList.Images.Add(thumbnail.Image);
                            }
                            catch (AccessViolationException) // a virtual thumbnail may be released while being added.
                            {
                                // An ImageIndex of -1 shows the item with no image at all.
                                imageIndex = -1;
                            }
                        }
                        item = new ListViewItem {ImageIndex = imageIndex, ToolTipText = thumbnail.Tooltip, Tag = thumbnail.Tag};
                    }
                });
            return item;
        }

        private void ThumbnailsCleared(object sender, EventArgs e)
        {
            InvokeHandler(() =>
            {
                // Builds a fresh image list with the placeholder at slot 0, disposing the old
                // list, and drops all cached items. The virtual list size is left as it was.
                CreateImageList();
                DefaultImage = _defaultImage;
                lock (_itemsCache) { _itemsCache.Clear(); }
            });
        }

        private void InvokeHandler(MethodInvoker method)
        {
            // Fire-and-forget: off the UI thread the delegate is queued and the caller continues
            // before it runs.
            if (InvokeRequired)
            {
                BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        private void InvokeSyncHandler(MethodInvoker method)
        {
            // Blocking variant: off the UI thread the caller waits until the delegate has run on
            // the UI thread.
            if (InvokeRequired)
            {
                Invoke(method);
            }
            else
            {
                method();
            }
        }

        private void CreateImageList()
        {
            // The previous list is disposed before it is replaced. 32-bit depth keeps the alpha
            // channel of the thumbnails.
            if (LargeImageList != null) LargeImageList.Dispose();
            LargeImageList = new ImageList {ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(_thumbWidth, _thumbHeight)};
        }
    }
}
