/*
 * Applies a chain of image stylers to an image, each styler working on the previous one's output.
 */
using System.Drawing;

namespace Torrora.UI.Components.ImageDecoration
{
    public class ImageDecorator
    {
        private readonly IImageStyler[] _stylers;

        public ImageDecorator(params IImageStyler[] stylers)
        {
            _stylers = stylers;
        }

        public Image Decorate(Image image)
        {
            foreach (IImageStyler styler in _stylers)
            {
                image = styler.StyleImage(image);
            }
            return image;
        }
    }
}
