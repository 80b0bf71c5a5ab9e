/*
 * Frames a thumbnail: returns a copy of the image with a white border drawn along its edges.
 */
using System.Drawing;

namespace Torrora.UI.Components.ImageDecoration
{
    public class BorderImageStyler : IImageStyler
    {
        private const int BorderWidth = 2;

        public Image StyleImage(Image inputImage)
        {
            var output = new Bitmap(inputImage.Width, inputImage.Height);
            using (Graphics g = Graphics.FromImage(output))
            using (var pen = new Pen(Color.White, BorderWidth))
            {
                g.DrawImage(inputImage, 0, 0, inputImage.Width, inputImage.Height);
                pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                g.DrawRectangle(pen, 0, 0, inputImage.Width - 1, inputImage.Height - 1);
            }
            return output;
        }
    }
}
