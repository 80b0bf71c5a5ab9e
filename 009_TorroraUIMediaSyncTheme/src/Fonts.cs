/*
 * Builds the app's font set once, when the type initialises, from the system message box font,
 * deriving larger, bold and smaller variants from its family and point size. Later system font
 * changes are not picked up, because each field keeps the Font made then.
 */
using System.Drawing;

namespace Torrora.UI.MediaSync.Theme
{
    public static class Fonts
    {
        public static Font DefaultFont = SystemFonts.MessageBoxFont;
        /// <summary>
        /// Sizes are in points: a 9 pt base gives 10 pt here, 15 pt for the bold Plus6 variant and
        /// 25 pt for HeaderFont.
        /// </summary>
        public static Font DefaultFontPlus1 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 1);
        public static Font DefaultFontPlus2 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 2);
        public static Font DefaultFontPlus3 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 3);
        public static Font DefaultFontPlus4 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 4);
        public static Font DefaultFontPlus5 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 5);
        public static Font DefaultFontPlus6 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 6);
        
        /// <summary>
        /// Copies DefaultFont with only the style changed, so it keeps the original size and unit
        /// exactly.
        /// </summary>
        public static Font DefaultFontBold = new Font(DefaultFont, FontStyle.Bold);
        public static Font DefaultFontBoldPlus1 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 1, FontStyle.Bold);
        public static Font DefaultFontBoldPlus2 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 2, FontStyle.Bold);
        public static Font DefaultFontBoldPlus3 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 3, FontStyle.Bold);
        public static Font DefaultFontBoldPlus4 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 4, FontStyle.Bold);
        public static Font DefaultFontBoldPlus5 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 5, FontStyle.Bold);
        public static Font DefaultFontBoldPlus6 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 6, FontStyle.Bold);
        
        /// <summary>
        /// The Font constructor rejects sizes of zero or less, so this needs a base font above 1
        /// pt.
        /// </summary>
        public static Font DefaultFontMinus1 = new Font(DefaultFont.Name, DefaultFont.SizeInPoints - 1);

        public static Font HeaderFont = new Font(DefaultFont.Name, DefaultFont.SizeInPoints + 16);
    }
}
