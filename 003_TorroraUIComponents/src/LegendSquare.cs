/*
 * Paints a small rounded swatch filled with a progress item's gradient, with a one-pixel border in
 * the memory-bar border colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components {
    public class LegendSquare : CustomControl {
        private readonly IStorageProgressItem _item;
        public int DisplayWidth { set; get; }
        public int DisplayHeight { set; get; }

        public LegendSquare(IStorageProgressItem item) {
            _item = item;
        }

        protected override void OnPaint(PaintEventArgs e) {
            Graphics graph = e.Graphics;
            // The swatch is 3 pixels smaller than the display size, for example 18 gives 15 by 15.
            // The same radius of 3 is passed to the fill and to the outline path so they line up.
            var rect = new System.Drawing.Rectangle(0, 0, DisplayWidth - 3, DisplayHeight - 3);

            GraphicHelper.DrawItem(graph, _item, rect, 3);

            using (GraphicsPath graphicsPath = ControlHelper.GetRoundPath(rect, 3))
            using (var borderPen = new Pen(Colors.MemoryBarBorderColor, 1f)) {
                graph.DrawPath(borderPen, graphicsPath);
            }
        }
    }
}
