/*
 * A panel that draws the theme's bottom-bar gradients at its two ends, each at its own width and
 * stretched to the panel's height, over the panel's background.
 */
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public class BottomPanel : Panel
    {
        private readonly Image _left = Resources.BottomPanelLeftGradient;
        private readonly Image _right = Resources.BottomPanelRightGradient;

        public BottomPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.DrawImage(_left, new Rectangle(0, 0, _left.Width, Height));
            e.Graphics.DrawImage(_right, new Rectangle(Width - _right.Width, 0, _right.Width, Height));
        }
    }
}
