/*
 * View that shows picture thumbnails. A picture file presenter attaches, RenderPictures takes
 * ThumbnailGroup items, Clear empties the view, and FolderError holds a PictureFolderError state.
 * GetPresenter returns the attached presenter as the requested presenter type, and its doc comment
 * allows null.
 */
using Torrora.UI.MediaSync.Presenters;
using System.Collections.Generic;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Models;
using Torrora.Application.Utilities;
using Torrora.Media.Pictures;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Picture File View.
    /// </summary>
    public interface IPictureFileView
    {
        /// <summary>
        /// Folder Error.
        /// </summary>
        PictureFolderError FolderError
        {
            // Read-write, so the current error state can be both set and inspected.
            get;
            set;
        }

        /// <summary>
        /// Get Presenter.
        /// </summary>
        /// <typeparam name="T">Back port from .NET 2.0</typeparam>
        /// <returns>Presenter or Null</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        T GetPresenter<T>() where T : class, IPictureFilePresenter;

        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Picture File Presenter.</param>
        void AttachPresenter(IPictureFilePresenter presenter);

        /// <summary>
        /// Render Pictures.
        /// </summary>
        /// <param name="thumbnailGroups">Picture Group.</param>
        void RenderPictures(IEnumerable<ThumbnailGroup> thumbnailGroups);

        /// <summary>
        ///  Clear.
        /// </summary>
        void Clear();
    }
}
