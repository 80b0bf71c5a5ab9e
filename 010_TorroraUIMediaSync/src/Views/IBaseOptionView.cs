using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Base Option View.
    /// </summary>
    public interface IBaseOptionView<T> where T : IBaseOptionPresenter
    {
        /// <summary>
        /// Attach.
        /// </summary>
        /// <param name="presenter">Options Presenter.</param>
        void Attach(T presenter);
    }
}
