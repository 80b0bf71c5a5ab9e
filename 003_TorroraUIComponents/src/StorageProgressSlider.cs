/*
 * Draws a horizontal storage bar in three steps. The base item fills the background. Each progress
 * item then becomes a segment whose width is its Value over the base Value, with segments laid end
 * to end and clipped at the right edge. The border and the tick marks are drawn last. _rect and a
 * rounded clipping region are set in OnResize, and painting relies on that cached rectangle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components {
    public class StorageProgressSlider : CustomControl {
        private IStorageProgressItem _baseItem;
        /// <summary>
        /// Assigned only in OnResize, and empty until the first resize.
        /// </summary>
        private Rectangle _rect;
        /// <summary>
        /// The constructor stores these lists by reference, so changes callers make through Items
        /// and Ticks show up on the next paint.
        /// </summary>
        private readonly List<IStorageProgressItem> _progressItems;
        private readonly List<IStorageTickItem> _tickItems;
        private Color _overflowColor;
        private int _overflowDistance;

        // contructors
        public StorageProgressSlider() : this(new List<IStorageProgressItem>(), new List<IStorageTickItem>()) {
        }

        public StorageProgressSlider(List<IStorageProgressItem> progressItems, List<IStorageTickItem> tickItems) {
            _progressItems = progressItems;
            _tickItems = tickItems;

            // A fresh base item has Value 0, so no segments are drawn until BaseItem is replaced
            // or its value is set.
            _baseItem = new StorageProgressItem();
        }

        public IStorageProgressItem BaseItem {
            get {
                return _baseItem;
            }

            set {
                _baseItem = value;
            }
        }

        public List<IStorageProgressItem> Items {
            get {
                return _progressItems;
            }
        }

        public List<IStorageTickItem> Ticks {
            get {
                return _tickItems;
            }
        }

        public Color OverflowColor {
            get {
                return _overflowColor;
            }

            set {
                _overflowColor = value;
            }
        }

        public int OverflowDistance {
            get {
                return _overflowDistance;
            }

            set {
                _overflowDistance = value;
            }
        }

        #region Paint Control

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);

            // Clips the control to a rectangle with 3-pixel rounded corners, and rebuilds the
            // region on every resize to match the new size.
            ControlHelper.SetRegion(this, ControlHelper.CreateRoundRectRgn(0, 0, this.ClientRectangle.Width,
                                                                           this.ClientRectangle.Height, 3, 3));

            _rect = this.ClientRectangle;
            // Refresh repaints the control immediately with the new rectangle.
            this.Refresh();
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);
            var graph = e.Graphics;

            GraphicHelper.DrawItem(graph, _baseItem, _rect, 0);
        }

        protected override void OnPaint(PaintEventArgs pe) {
            Graphics graph = pe.Graphics;
            var innerRect = new Rectangle(_rect.X, _rect.Y, _rect.Width, _rect.Height);
            int x = innerRect.X;
            int y = innerRect.Y;
            // Segment widths scale against the control's Width, while the height comes from the
            // cached rectangle.
            int controlWidth = Width;
            int controlHeight = innerRect.Height;

            // draw percentage
            if (_baseItem.Value > 0) {
                // draw progress items
                foreach (StorageProgressItem item in _progressItems) {
                    // For example, with a width of 200, a base value of 1000 and an item value of
                    // 250, the segment is 50 pixels wide.
                    int width = (int)System.Math.Round(controlWidth * (item.Value / (float)_baseItem.Value));
                    Rectangle rectangle;

                    // see if item overflows
                    if ((x + width) > controlWidth) {
                        rectangle = new Rectangle(x, y, controlWidth - x, controlHeight);
                    } else {
                        rectangle = new Rectangle(x, y, width, controlHeight);
                    }

                    GraphicHelper.DrawItem(graph, item, rectangle, 0);
                    x = x + width;
                }
            }
            // The border is drawn after the segments so it stays on top of them.
            GraphicHelper.DrawBorder(graph, innerRect, 1, Colors.MemoryBarBorderColor);

            // draw ticks (also drawn on top of progress items)
            foreach (IStorageTickItem item in _tickItems) {
                // Each tick is given the control width, the base value and the cached rectangle so
                // it can position itself on the same scale as the segments.
                GraphicHelper.DrawTick(graph, item, controlWidth, _baseItem.Value, _rect);
            }
        }

        #endregion
    }
}
