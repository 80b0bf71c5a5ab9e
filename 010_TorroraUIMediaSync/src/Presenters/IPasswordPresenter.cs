using System;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Password Presenter.
    /// </summary>
    public interface IPasswordPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Dismiss Password.
        /// </summary>
        void DismissPassword();

        /// <summary>
        /// Handle Password Required.
        /// </summary>
        /// <param name="pin">Media Pin.</param>
        /// <param name="maxAttempts">MaxAttempts.</param>
        /// <param name="attempt">Attempt count of password.</param>
        /// <param name="password">Password to be checked.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
		void HandlePasswordRequired(uint pin, ushort maxAttempts, ushort attempt, out string password);
    }
}
