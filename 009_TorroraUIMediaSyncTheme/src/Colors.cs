/*
 * Holds the app's shared palette as public static Color fields that screens, the memory bar and
 * lists read directly. Most are fixed RGB values; a few reuse a system colour or another field
 * here with a new alpha. The fields are writable, so assigning one restyles later readers, but
 * since Color is a struct, code that already copied a value keeps the old one.
 */
using System.Drawing;

namespace Torrora.UI.MediaSync.Theme
{
    public static class Colors
    {
        public static Color DisabledTextColor = Color.FromArgb(0x99, 0x99, 0x99);

        public static Color MainApplicationColor = Color.Black;
        public static Color FeatureTabBackgroundColor = MainApplicationColor;
        public static Color FeatureTabForegroundColor = Color.FromArgb(0xDB, 0xDD, 0xE4);
        public static Color FeatureTabTextColor = Color.Black;
        public static Color FeatureTabTextHoverColor = Color.Black;
        public static Color FeatureTabTextSelectedColor = Color.Black;

        /// <summary>
        /// Alpha 10 of 255 keeps the system Highlight hue at about 4% opacity, so a hovered row
        /// gets only a faint tint of the selection colour.
        /// </summary>
        public static Color ListViewMouseOverColor = Color.FromArgb(10, SystemColors.Highlight);
        /// <summary>
        /// Uses the system highlight pair so selected rows match the user's Windows theme.
        /// </summary>
        public static Color ListViewSelectedBackground = SystemColors.Highlight;
        public static Color ListViewSelectedForeground = SystemColors.HighlightText;

        public static Color MediaListItemMainText = Color.Black;
        public static Color MediaListItemSubText = Color.Gray;

        public static Color MemoryBarBorderColor = Color.FromArgb(0xCC, 0xCC, 0xCC);
        public static Color MemoryBarPlaylistColorStart = Color.FromArgb(0x00, 0x98, 0xD8);
        /// <summary>
        /// Keeps the start colour's RGB but sets alpha to 100 of 255, about 39% opacity, so the
        /// playlist gradient fades toward translucent rather than shifting hue.
        /// </summary>
        public static Color MemoryBarPlaylistColorEnd = Color.FromArgb(100, MemoryBarPlaylistColorStart);
        public static Color MemoryBarPictureListColorStart = Color.FromArgb(105, 190, 40);
        public static Color MemoryBarPictureListColorEnd = Color.FromArgb(64, 116, 24);
        public static Color MemoryBarFreeSpaceColorStart = Color.FromArgb(0x12, 0x12, 0x12);
        public static Color MemoryBarFreeSpaceColorEnd = Color.FromArgb(0x48, 0x48, 0x48);
        public static Color MemoryBarTickColor = Color.White;

        public static Color PicturePaneBackground = Color.FromArgb(0xF8, 0xF8, 0xF8);
        public static Color MusicPaneBackground = Color.FromArgb(0xF8, 0xF8, 0xF8);

        public static Color ProgressIndicatorStaticColor = Color.FromArgb(70, 70, 70);
        public static Color ProgressIndicatorFadeColor = Color.Blue;
    
        public static Color ButtonTextColor = Color.Black;
        public static Color MemoryBarUsedColorStart = Color.FromArgb(0xD9, 0xD9, 0xD9);
        public static Color MemoryBarUsedColorEnd = Color.FromArgb(129, 129, 129);
        public static Color MemoryBarLabelColor = Color.FromArgb(145, 145, 147);
        public static Color MemoryBarDetailsLinkColor = Color.White;

        public static Color ConnectingScreensBackgroundColor = Color.Black;

        public static Color LinkColor = Color.White;
        public static Color DialogLinkColor = Color.FromArgb(0,102,204);
        public static Color DialogLinkHoverColor = Color.FromArgb(51, 153, 255); 

        public static Color SplitterColor = Color.FromArgb(155, 156, 161);
        public static Color OptionsHeadingColor = Color.FromArgb(29, 66, 154);

        public static Color ForeColorForBlackBackground = Color.FromArgb(204, 204, 204);

        public static Color OverflowColor = Color.FromArgb(0xFF, 0xCC, 0x00);
        public static Color SyncCompleteTitleColor = Color.FromArgb(0x00, 0x33, 0x99);

        public static Color InactiveLinkColor = Color.FromArgb(0x00, 0x33, 0x99);
        public static Color HoverLinkColor = Color.FromArgb(0x33, 0x66, 0xFF);

        public static Color PictureFileErrorHeadingColor = Color.FromArgb(0x00, 0x33, 0x99);
        public static Color PictureFileTextColor = Color.FromArgb(0x99, 0x99, 0x99);
    }
}
