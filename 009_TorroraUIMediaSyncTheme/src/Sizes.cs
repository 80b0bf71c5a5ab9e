/*
 * Supplies fixed layout numbers for the feature tabs and global status area; as consts they are
 * compiled into calling code.
 */
namespace Torrora.UI.MediaSync.Theme
{
    public static class Sizes
    {
        public const int FeatureTabHeight = 24;
        public const int FeatureTabMarginTop = 0;
        public const int FeatureTabMarginBottom = 0;
        public const int FeatureTabMarginLeft = 30;
        public const int FeatureTabMarginRight = 30;

        public const int GlobalStatusHeight = 151;
    }
}
