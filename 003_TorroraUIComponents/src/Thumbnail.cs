/*
 * An immutable image-and-tooltip pair with a settable Tag. ThumbnailView turns each one into a
 * list item, copying Tooltip and Tag across and adding Image to its image list.
 */
using System.Drawing;

namespace Torrora.UI.Components
{
    /// <summary>
    /// Represents a <see cref="System.Drawing.Image"/> thumbnail.
    /// </summary>
    public class Thumbnail
    {
        private readonly System.Drawing.Image _thumbnail;
        private readonly string _tooltip;
        /// <summary>
        /// Tag is the only mutable member. ThumbnailView caches a built item only once both Tag and
        /// Image are non-null, so a thumbnail without a tag is rebuilt on every request.
        /// </summary>
        private object _tag;

        /// <summary>
        /// Initializes a new instance of the Thumbnail class.
        /// </summary>
        /// <param name="thumbnail">The thumbnail image.</param>
        /// <param name="tooltip">The tooltip.</param>
        public Thumbnail(Image thumbnail, string tooltip)
        {
            _thumbnail = thumbnail;
            _tooltip = tooltip;
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public System.Drawing.Image Image
        {
            get { return _thumbnail; }
        }

        /// <summary>
        /// Gets the tooltip to be shown when the image is hovered over.
        /// </summary>
        /// <value>
        /// The tooltip.
        /// </value>
        public string Tooltip
        {
            get { return _tooltip; }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
