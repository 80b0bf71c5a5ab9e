using System;
using Torrora.Media.Pictures;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Picture File Presenter.
    /// </summary>
    public interface IPictureFilePresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Show Picture Image.
        /// </summary>
        /// <param name="picture">Picture.</param>
        void DisplayPicture(IPicture picture);

        /// <summary>
        /// Attach Selector.
        /// </summary>
        /// <param name="selector"></param>
        void AttachSelector(IPictureListSelector selector);
    }
}
