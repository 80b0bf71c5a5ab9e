using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Do Not Remind View.
    /// </summary>
    public interface IDoNotRemindView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Do Not Remind Presenter.</param>
        void AttachPresenter(DoNotRemindPresenter presenter);
    }
}
