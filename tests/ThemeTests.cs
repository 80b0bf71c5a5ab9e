/*
 * Checks that theme bitmaps load through the Resources class and that palette colours hold their
 * set, opaque values.
 */
using Torrora.UI.MediaSync.Theme;
using Xunit;

namespace Tests
{
    public class ThemeTests
    {
        [Fact]
        public void ResourcesLoadThroughTheDesignerClass()
        {
            Assert.NotNull(Resources.bluegloss);
            Assert.NotNull(Resources.tab_selected_tile);
        }

        [Fact]
        public void PaletteColoursAreOpaqueAndSet()
        {
            // ARGB integers are compared because Color equality also compares the colour's name,
            // not just its channels.
            Assert.Equal(System.Drawing.Color.Black.ToArgb(), Colors.FeatureTabBackgroundColor.ToArgb());
            // Alpha of 255 means fully opaque.
            Assert.Equal(255, Colors.InactiveLinkColor.A);
            Assert.Equal(255, Colors.PictureFileErrorHeadingColor.A);
        }
    }
}
