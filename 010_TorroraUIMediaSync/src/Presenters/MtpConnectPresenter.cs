/*
 * Lets a worker thread wait on the read-only connection prompt until the user decides whether to
 * override it or to cancel. WaitForOverrideDecision clears the event and then blocks on it.
 * Setting OverrideOk stores the choice and releases the waiting thread, which then reads
 * OverrideOk. The setter must therefore run after the wait has begun.
 */
using System.Threading;
using Torrora.Media.Sync;
using Torrora.UI.MediaSync.Views;
using Torrora.Application.Logging;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Mtp connect presenter.
    /// </summary>
    public sealed class MtpConnectPresenter : DisposableBase, IMtpConnectPresenter
    {
        private readonly AutoResetEvent _blockingEvent;

        private readonly IMtpConnectView _view;
        
        /// <summary>
        /// Starts as false, so a reader that has not waited sees no override.
        /// </summary>
        private bool _overrideOk;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">The view.</param>
        public MtpConnectPresenter(IMtpConnectView view)
        {
            _view = view;
            _overrideOk = false;
            _blockingEvent = new AutoResetEvent(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Close releases the wait handle, so the setter cannot signal it after the
                // presenter is disposed.
                _blockingEvent.Close();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [override ok].
        /// </summary>
        /// <value><c>true</c> if [override ok]; otherwise, <c>false</c>.</value>
        public bool OverrideOk
        {
            get
            {
                return _overrideOk;
            }
            set
            {
                _overrideOk = value;
                // Either answer, true or false, releases the waiting thread, and only the stored
                // value tells the two apart.
                _blockingEvent.Set();
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _view.AttachPresenter(this);
        }

        /// <summary>
        /// Call this to wait until the user opts to either override or cancel the Read Only error prompt.
        /// </summary>
        public void WaitForOverrideDecision()
        {
            // Resetting first discards any signal from an earlier decision. It also drops a
            // decision that was made before this call started.
            _blockingEvent.Reset();
            _blockingEvent.WaitOne();
        }
    }
}
