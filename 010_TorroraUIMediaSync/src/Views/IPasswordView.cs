/*
 * Password pane contract: it attaches the concrete PasswordPresenter, holds the entered password
 * read-write, and shows attempt counts. SetAttempts takes ints, while
 * IPasswordPresenter.HandlePasswordRequired receives ushort counts, which widen to int without
 * loss.
 */
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Password View.
    /// </summary>
    public interface IPasswordView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">PasswordPresenter.</param>
        void AttachPresenter(PasswordPresenter presenter);

        /// <summary>
        /// Password.
        /// </summary>
        string Password
        {
            // Read-write, so the entered text can be read back as well as set.
            set;
            get;
        }

        /// <summary>
        /// Set the number of attempts a user is allowed to try to enter password.
        /// </summary>
        /// <param name="attempt">Attempt count.</param>
        /// <param name="maxAttempts">Max attempts allowed.</param>
        void SetAttempts(int attempt, int maxAttempts);
    }
}
