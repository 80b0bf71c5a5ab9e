using System.Drawing;

namespace Torrora.UI.Components.ImageDecoration
{
    /// <summary>
    /// Implementors shall apply image transformations before image gets showed.
    /// </summary>
    public interface IImageStyler
    {
        /// <summary>
        /// Applies styling on the input image before showing it.
        /// </summary>
        /// <param name="inputImage">The input image.</param>
        /// <returns>Output image</returns>
        Image StyleImage(Image inputImage);
    }
}
