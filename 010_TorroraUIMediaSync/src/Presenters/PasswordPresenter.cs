/*
 * Asks for the device password: HandlePasswordRequired blocks the calling thread until the view
 * calls SubmitPassword, CancelPassword or DismissPassword, or the presenter is disposed, and then
 * returns the entered password or an empty string.
 */
namespace Torrora.UI.MediaSync.Presenters
{
    using System.Threading;
    using Torrora.Application.Utilities;
    using Torrora.UI.MediaSync.Views;

    public class PasswordPresenter : DisposableBase, IPasswordPresenter
    {
        private readonly AutoResetEvent _blockingEvent;
        
        private readonly IPasswordView _view;

        private bool _isDismissed;

        public PasswordPresenter(IPasswordView view)
        {
            this._view = view;
            this._blockingEvent = new AutoResetEvent(false);
            this._isDismissed = false;
        }

        public void Start()
        {
            _view.AttachPresenter(this);
        }
        
        public void DismissPassword()
        {
            _isDismissed = true;
            SubmitPassword();
        }

        public void HandlePasswordRequired(uint pin, ushort maxAttempts, ushort attempt, out string password)
        {
            _view.Password = "";
            _isDismissed = false;
            // Shows the attempts left; for example, a maximum of 5 with attempt 2 shows 4 of 5.
            _view.SetAttempts(maxAttempts - attempt + 1, maxAttempts);

            // wait for user input
            _blockingEvent.Reset();
            // Waits with no timeout until the event is set.
            _blockingEvent.WaitOne();

            // Dismiss returns an empty string; Cancel clears the view's password first, so it
            // returns an empty string as well.
            if (_isDismissed)
            {
                _isDismissed = false;
                password = string.Empty;
            }
            else
            {
                password = _view.Password;
            }
        }

        public void SubmitPassword()
        {
            _blockingEvent.Set();
        }

        public void CancelPassword()
        {
            _view.Password = "";
            _blockingEvent.Set();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases any thread still waiting in HandlePasswordRequired.
                _blockingEvent.Set();
            }

            base.Dispose(disposing);
        }
    }
}
