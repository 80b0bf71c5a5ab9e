/*
 * Holds two callbacks given by its creator and runs the first when the sync-complete view asks for
 * the primary action, and the second for the secondary one. It subscribes to nothing, so there is
 * nothing to release on disposal; Start only attaches the view.
 */
using System;
using System.Threading;
using Torrora.UI.MediaSync.Views;
using Torrora.Application.Utilities;

namespace Torrora.UI.MediaSync.Presenters
{
    public sealed class SyncCompletePresenter : DisposableBase, ISyncCompletePresenter
    {
        #region private members

        /// <summary>
        /// A reference to the screen showing the data.
        /// </summary>
        private readonly ISyncCompleteView _view;

        /// <summary>
        /// Action to invoke when the user clicks OK.
        /// </summary>
        private ThreadStart _action;

        /// <summary>
        /// Another action to invoke when the user clicks Cancel.
        /// </summary>
        private ThreadStart _secondAction;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of <see cref="SyncCompletePresenter"/>.
        /// </summary>
        /// <param name="view">The view this presenter is using.</param>
        /// <param name="action">The action to invoke when the user clicks OK.</param>
        /// <param name="secondAction">The action to invoke when the user clicks Cancel.</param>
        public SyncCompletePresenter(ISyncCompleteView view, ThreadStart action, ThreadStart secondAction)
        {
            _view = view;
            _action = action;
            // Both delegates are kept as given; each must be non-null if the view can trigger it,
            // since they are invoked without a check.
            _secondAction = secondAction;
        }

        #endregion

        #region Implementation of IPresenter

        /// <summary>
        /// Starts the presenter.
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }

        #endregion

        #region Implementation of ISyncCompletePresenter

        /// <summary>
        /// Called when the user asks to perform the primary action.
        /// </summary>
        public void ExecuteAction()
        {
            // ThreadStart is used only as a no-argument delegate type: the action runs
            // synchronously on the calling thread and no new thread is started.
            _action();
        }

        /// <summary>
        /// Called when the user asks to perform the secondary action.
        /// </summary>
        public void ExecuteSecondAction()
        {
            _secondAction();
        }

        #endregion
    }
}
