/*
 * Draws a clickable label-like control in one of two looks, chosen by Toggle. With Toggle set, a
 * small rounded button holding a chevron is drawn at the left and the text sits beside it.
 * Otherwise only the text is drawn, and it turns bold, underlined and light blue while the mouse
 * is over it. A click on an enabled control flips Checked, which raises CheckedChanged and
 * repaints. The mouse enter and leave overrides keep the hover state in _isMouseOver, and only
 * OnPaint reads it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public sealed class CustomToggleButton : CustomControl
    {
        private bool _checked;
        private bool _isMouseOver;

        [ReadOnly(true)] [DefaultValue(TextFormatFlags.Default)] private TextFormatFlags _textAlign;

        private bool _toggle;

        public CustomToggleButton()
        {
            BackColor = Color.Transparent;
            Click += UniteToggleButtonClick;
            TextAlign = TextFormatFlags.Default;
        }

        public TextFormatFlags TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value; }
        }

        public bool Toggle
        {
            get { return _toggle; }
            set { _toggle = value; }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Every assignment raises CheckedChanged and repaints, even when the value does
                // not change, so handlers must cope with repeated notifications.
                _checked = value;
                if (CheckedChanged != null)
                {
                    CheckedChanged(this, new EventArgs());
                }
                Invalidate();
            }
        }

        public event EventHandler CheckedChanged;

        private void UniteToggleButtonClick(object sender, EventArgs e)
        {
            // Clicks on a disabled control are ignored here, so Checked then changes only from
            // code.
            if (Enabled)
            {
                Checked = !Checked;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics graphics = pe.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (Toggle)
            {
                Rectangle clientRectangle = ClientRectangle;
                // The button box is sized from the height alone. For Height 30 it is 20 wide and
                // 24 high, starting 3 pixels down. The chevron box inside is inset to 14 by 14 at
                // (X+3, Y+8), and the text starts 7 pixels right of the button, at X+27.
                var rectangle = new Rectangle(clientRectangle.X, ClientRectangle.Y + 3, ClientRectangle.Height - 10,
                    ClientRectangle.Height - 6);
                var rectangle2 = new Rectangle(rectangle.X + 3, rectangle.Y + 5, rectangle.Width - 6,
                    rectangle.Height - 10);
                if (_isMouseOver)
                {
                    GraphicHelper.DrawButton(graphics, rectangle, Color.FromArgb(190, 229, 245),
                        Color.FromArgb(38, 80, 99), 5, 0.3f);
                }
                else
                {
                    GraphicHelper.DrawButton(graphics, rectangle, Color.White, Color.FromArgb(108, 122, 129),
                        5, 0.3f);
                }
                // Checked points the chevron down; unchecked points it up.
                if (Checked)
                {
                    GraphicHelper.DrawChevronDown(graphics, rectangle2, Color.FromArgb(50, 50, 50));
                }
                else
                {
                    GraphicHelper.DrawChevronUp(graphics, rectangle2, Color.FromArgb(50, 50, 50));
                }
                var rectangle3 = new Rectangle(rectangle.X + rectangle.Width + 7, 0, Width, Height);
                // Disabled text is gray in both looks. TextAlign is OR-ed onto ellipsis and
                // vertical centering, so it can add flags but cannot remove those two.
                TextRenderer.DrawText(graphics, Text, Font, rectangle3, Enabled ? ForeColor : Color.Gray,
                    TextFormatFlags.PathEllipsis | TextFormatFlags.VerticalCenter | TextAlign);
                return;
            }
            if (_isMouseOver)
            {
                using (Font font = new Font(Font, FontStyle.Bold | FontStyle.Underline))
                {
                    TextRenderer.DrawText(graphics, Text, font, ClientRectangle,
                        Enabled ? Color.FromArgb(103, 195, 232) : Color.Gray,
                        TextFormatFlags.PathEllipsis | TextFormatFlags.VerticalCenter | TextAlign);
                }
                return;
            }
            TextRenderer.DrawText(graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : Color.Gray,
                TextFormatFlags.PathEllipsis | TextFormatFlags.VerticalCenter | TextAlign);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // When the control is disabled, the hover flag keeps its value and the base handler is
            // skipped, so MouseEnter subscribers are not notified. Leaving always clears the flag,
            // but skips the base handler the same way.
            if (Enabled)
            {
                _isMouseOver = true;
                base.OnMouseEnter(e);
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _isMouseOver = false;
            if (Enabled)
            {
                base.OnMouseLeave(e);
            }
            Invalidate();
        }
    }
}
