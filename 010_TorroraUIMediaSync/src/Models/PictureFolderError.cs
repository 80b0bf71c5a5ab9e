/*
 * The error a picture file view shows instead of thumbnails: a heading, a sub-heading (usually the
 * folder's path) and a description. Each text is a provider, so the view reads it again in the
 * current language after a locale change.
 */
namespace Torrora.UI.MediaSync.Models
{
    public class PictureFolderError
    {
        public LocalizedStringProvider ErrorHeadingText { get; set; }

        public LocalizedStringProvider ErrorSubHeadingText { get; set; }

        public LocalizedStringProvider ErrorDescriptionText { get; set; }
    }
}
