/*
 * A panel that fills itself with CustomBackgroundColor and tiles CustomBackgroundImage along its
 * top edge, repeated horizontally at the image's own height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public class CustomHorizontalTileBackground : Panel
    {
        private Color _customBackgroundColor;
        private Image _customBackgroundImage;

        public CustomHorizontalTileBackground()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Color CustomBackgroundColor
        {
            get { return _customBackgroundColor; }
            set
            {
                _customBackgroundColor = value;
                Invalidate();
            }
        }

        public Image CustomBackgroundImage
        {
            get { return _customBackgroundImage; }
            set
            {
                _customBackgroundImage = value;
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(_customBackgroundColor))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            if (_customBackgroundImage != null)
            {
                using (Brush tile = new TextureBrush(_customBackgroundImage, WrapMode.Tile))
                {
                    e.Graphics.FillRectangle(tile, 0, 0, Width, _customBackgroundImage.Height);
                }
            }
        }
    }
}
