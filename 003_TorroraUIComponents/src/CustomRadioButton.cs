/*
 * Lets an auto-sized radio button grow in height when its text must wrap to a width narrower than
 * one line needs. The one-line text size is measured again on each text or font change. That also
 * clears a cache of wrapped sizes keyed by the space left for the text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Torrora.UI.Components
{
    /// <summary>
    /// A <see cref="RadioButton"/> that provides the appropriate hit testing
    /// behavior for handling potentially wrapped text.
    /// </summary>
    public class CustomRadioButton : RadioButton
    {
        private readonly Dictionary<Size, Size> _preferredSizeHash = new Dictionary<Size, Size>(3);

        private Size _cachedSizeOfOneLineOfText = Size.Empty;

        public CustomRadioButton()
        {
            AutoSize = true;
        }

        /// <summary>
        /// Sealed, so the constructor's assignment cannot reach an override in a further derived
        /// class.
        /// </summary>
        public override sealed bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            CacheTextSize();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            CacheTextSize();
        }

        /// <summary>
        /// Cache the size of one line of text, assuming that text will wrap.
        /// Caching the value saves calling TextRenderer.MeasureText frequently.
        /// </summary>
        private void CacheTextSize()
        {
            _preferredSizeHash.Clear();
            if (string.IsNullOrEmpty(Text))
            {
                _cachedSizeOfOneLineOfText = Size.Empty;
            }
            else
            {
                _cachedSizeOfOneLineOfText = TextRenderer.MeasureText(Text, Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.WordBreak);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var superSize = base.GetPreferredSize(proposedSize);

            if (superSize.Width > proposedSize.Width)
            {
                // width is constrained and the text will wrap
                // if the text isn't empty, calculate the overhead
                // and cache the results...
                if ((!string.IsNullOrEmpty(Text) && !proposedSize.Width.Equals(int.MaxValue))
                    || !proposedSize.Height.Equals(int.MaxValue))
                {
                    // The base size minus the one-line text size gives the overhead of the glyph
                    // and padding. A base of 200x17 with text of 180x13 leaves 20x4.
                    var elementSize = superSize - _cachedSizeOfOneLineOfText;

                    // The text gets the proposed size less that overhead and a further 3 px. A
                    // proposed width of 120 leaves 97, and wrapped text of 95x26 then gives
                    // 115x30.
                    var textArea = proposedSize - elementSize - new Size(3, 0);

                    if (!_preferredSizeHash.ContainsKey(textArea))
                    {
                        superSize = elementSize + TextRenderer.MeasureText(Text, Font, textArea, TextFormatFlags.WordBreak);
                        _preferredSizeHash[textArea] = superSize;
                    }
                    else
                    {
                        superSize = _preferredSizeHash[textArea];
                    }
                }
            }

            // if the calulations weren't possible,
            // just let the base size hang out...

            return superSize;
        }
  }
}
