/*
 * A presenter with no behaviour of its own: it keeps its view and attaches itself to it when Start
 * is called.
 */
using Torrora.Application.Logging;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    public sealed class DoNotRemindPresenter : DisposableBase, IPresenter
    {
        private readonly IDoNotRemindView _view;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">The view.</param>
        public DoNotRemindPresenter(IDoNotRemindView view)
		{
            _view = view;
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }
    }
}
