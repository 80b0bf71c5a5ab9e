/*
 * Declares ProgressCancelDelegate, a parameterless callback type for cancellation, and the
 * progress presenter contract. The presenter's setters take the maximum and the current value as
 * ints, mirroring IProgressView, and OnProgressCancel is its cancel entry point.
 */
using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Progress Cancel Delegate.
    /// </summary>
    public delegate void ProgressCancelDelegate();

    /// <summary>
    /// Progress Presenter.
    /// </summary>
    public interface IProgressPresenter : IPresenter, IDisposable
    {
        /// <summary>
        ///  On Progress Cancel.
        /// </summary>
        void OnProgressCancel();

        /// <summary>
        /// Instruction Label Text.
        /// </summary>
        /// <param name="instruction">Instruction Label.</param>
        void SetInstructionLabelText(string instruction);

        /// <summary>
        /// Progress Label Text.
        /// </summary>
        /// <param name="progressLabel">Progress Label.</param>
        void SetProgressLabelText(string progressLabel);

        /// <summary>
        /// Progress MaxValue.
        /// </summary>
        /// <param name="maxProgressValue">Max Progress Value.</param>
        void SetProgressMaxValue(int maxProgressValue);

        /// <summary>
        /// Progress Value.
        /// </summary>
        /// <param name="currentProgressValue">Current Progress Value.</param>
        void SetProgressValue(int currentProgressValue);

        /// <summary>
        /// Cancel Visible.
        /// </summary>
        bool CancelVisible
        {
            // Read-write on both this presenter and IProgressView.
            get;
            set;
        }

    }
}
