/*
 * Shows a titled strip of picture thumbnails taken from an IThumbnailProvider, and raises
 * ThumbnailClicked with the Thumbnail under a left click. Bind sets the title and the provider
 * together through InvokeHandler. The ThumbnailProvider setter swaps providers through
 * InvokeSyncHandler, disposes the previous provider and hands the new one to the ThumbnailView.
 * The control owns whichever provider it holds and disposes it in Dispose. Both mouse handlers
 * hit-test the list view: one picks the cursor, the other turns a click position into an item
 * index that is looked up in the provider.
 */
using System;
using System.Windows.Forms;
using Torrora.UI.Components.Properties;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components {
    public partial class PictureGroupSummaryItem : CustomControl {
        /// <summary>
        /// Used only by ThumbnailCount. The provider itself may hold more items than this.
        /// </summary>
        private const int MaxThumbnailCount = 8;

        /// <summary>
        /// Null until a provider is first assigned. It is disposed when it is replaced and when the
        /// control is disposed.
        /// </summary>
        private IThumbnailProvider _provider;
        /// <summary>
        /// Held here and copied to the list view only when ThumbnailProvider is next assigned, so
        /// set it before binding.
        /// </summary>
        private System.Drawing.Image _defaultImage;
        public event ThumbnailClicked ThumbnailClicked;

        public PictureGroupSummaryItem() {
            InitializeComponent();
            this.SetDoubleBuffering();
        }

        public void Bind(ThumbnailGroup group) {
            InvokeHandler(delegate
                              {
                                  Text = group.Title;
                                  ThumbnailProvider = group.ThumbnailProvider;
                              });
        }

        public override string Text {
            get {
                return _lblTitle.Text;
            }

            set {
                _lblTitle.Text = value;
            }
        }

        public System.Drawing.Image DefaultImage {
            get {
                return _defaultImage;
            }

            set {
                _defaultImage = value;
            }
        }

        public IThumbnailProvider ThumbnailProvider {
            get {
                return _provider;
            }

            set {
                InvokeSyncHandler(delegate
                                      {
                                          if (_provider != null && !ReferenceEquals(_provider, value)) {
                                              _provider.Dispose();
                                          }

                                          _provider = value;
                                          _lvwThumbnails.DefaultImage = _defaultImage;
                                          // Removing the handlers before adding them keeps exactly
                                          // one MouseMove and one MouseClick subscription, however
                                          // often a provider is assigned. Without the removal,
                                          // each assignment would add another handler and one
                                          // click would raise ThumbnailClicked several times.
                                          _lvwThumbnails.MouseMove -= OnMouseMove;
                                          _lvwThumbnails.MouseClick -= OnThumbnailClicked;
                                          _lvwThumbnails.MouseMove += OnMouseMove;
                                          _lvwThumbnails.MouseClick += OnThumbnailClicked;
                                          _lvwThumbnails.Show(_provider);
                                      });
            }
        }

        public int ThumbnailCount {
            get {
                // Throws if no provider has been assigned yet. For example, a provider count of 12
                // gives 8, and a count of 3 gives 3.
                return Math.Min(_provider.Count, MaxThumbnailCount);
            }
        }

        public override bool AutoSize {
            get {
                // The getter always reports false and the setter ignores its value, so designer or
                // layout code cannot switch auto-sizing on.
                return false;
            }

            set {
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e) {
            var listView = (ListView)sender;
            ListViewItem selected = listView.GetItemAt(e.X, e.Y);
            if ((selected != null) && (selected.Index >= 0)) {
                // The hand cursor appears only while the pointer is over an item; empty space in
                // the list resets it to the default.
                Cursor.Current = Cursors.Hand;
            } else {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnThumbnailClicked(object sender, MouseEventArgs e) {
            // Right and middle clicks are ignored.
            if (e.Button != MouseButtons.Left) {
                return;
            }

            var listView = (ListView)sender;
            ListViewItem selected = listView.GetItemAt(e.X, e.Y);
            if ((selected != null) && (selected.Index >= 0)) {
                RaiseThumbnailClickEvent(selected.Index);
            }
        }

        private void RaiseThumbnailClickEvent(int index) {
            Thumbnail thumb;
            // The boolean result is not checked. The event fires only when thumb comes back
            // non-null and carries a Tag.
            _provider.TryGetThumbnail(index, out thumb);
            if ((thumb != null) && (thumb.Tag != null)) {
                // Copying the delegate to a local first means a subscriber removed between the
                // null check and the call cannot cause a call on null.
                var handler = ThumbnailClicked;
                if (handler != null) {
                    handler(thumb);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

                if (_provider != null) {
                    _provider.Dispose();
                }
            }

            base.Dispose(disposing);
        }

    }
}
