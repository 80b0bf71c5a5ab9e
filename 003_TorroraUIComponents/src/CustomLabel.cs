/*
 * Word-wraps its text and sets its height to fit, keeping whatever width it was given. Text, font
 * and size changes all lead to ResizeLabel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    /// <summary>
    /// A CustomLabel provides a means for rendering text in a certain part of a Form.
    /// Its height follows the word-wrapped text.
    /// </summary>
    public class CustomLabel : Label
    {
        public CustomLabel()
            : base()
        {
            // AutoSize is turned off so the label keeps its width, and ResizeLabel alone decides
            // the height.
            base.AutoSize = false;

            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            
            ResizeLabel();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            
            ResizeLabel();
        }
        
        protected override void OnSizeChanged(EventArgs e)
        {
            // ResizeLabel runs before the event is raised, so SizeChanged subscribers see the
            // fitted height. Setting the height triggers this method again, but the second
            // measurement gives the same height, so the cycle stops.
            ResizeLabel();
            
            base.OnSizeChanged(e);
        }
        
        private void ResizeLabel()
        {
            // Only the width limits the measurement; an unlimited height lets MeasureText wrap at
            // word breaks and report the full height.
            var maxSize = new Size(Width, Int32.MaxValue);
            
            maxSize = TextRenderer.MeasureText(Text, Font, maxSize, TextFormatFlags.WordBreak);
            
            Height = maxSize.Height;
        }
    }
}
