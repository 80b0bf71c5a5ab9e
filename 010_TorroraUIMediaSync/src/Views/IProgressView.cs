/*
 * Progress pane contract. Progress is an integer value against an integer maximum, set separately
 * or filled through SetProgressToMax and SetProgressComplete, and UpdateProgressInfo sets the
 * value together with an item name and a count string in one call. Instruction, progress and item
 * labels are set as text, and the pane can switch to indeterminate mode and show or hide its
 * cancel control.
 */
using System;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Progress View.
    /// </summary>
    public interface IProgressView
    {
        /// <summary>
        /// Cancel Visible.
        /// </summary>
        bool CancelVisible
        {
            // Matches IProgressPresenter.CancelVisible; both are read-write.
            get;
            set;
        }

        /// <summary>
        /// Indeterminate Mode.
        /// </summary>
        bool IndeterminateMode
        {
            // A read-write flag, kept separate from the progress value and maximum.
            get;
            set;
        }

        /// <summary>
        /// Attach Presenter.
        /// </summary>
        /// <param name="presenter">Progress Presenter.</param>
        void AttachPresenter(Presenters.IProgressPresenter presenter);

        /// <summary>
        /// Progress Label Text.
        /// </summary>
        /// <param name="text">Label Text.</param>
        void SetProgressLabelText(String text);

        /// <summary>
        /// Progress MaxValue.
        /// </summary>
        /// <param name="maxValue">Progress Max Value.</param>
        void SetProgressMaxValue(int maxValue);

        /// <summary>
        /// Progress Value.
        /// </summary>
        /// <param name="value">Progress Value.</param>
        void SetProgressValue(int value);

        /// <summary>
        /// Set Progress To Max.
        /// </summary>
        void SetProgressToMax();

        /// <summary>
        /// Instruction Label Text.
        /// </summary>
        /// <param name="labelText">Instruction Label Text.</param>
        void SetInstructionLabelText(String labelText);

        /// <summary>
        /// Item Label Text.
        /// </summary>
        /// <param name="text">Item Label Text.</param>
        void SetItemLabelText(String text);

        /// <summary>
        /// Update Progress Info.
        /// </summary>
        /// <param name="currentProgressValue">Current Progress Value.</param>
        /// <param name="itemName">Item Name.</param>
        /// <param name="progressCount">Progress Count.</param>
        void UpdateProgressInfo(int currentProgressValue, String itemName, String progressCount);

        /// <summary>
        /// Set Progress Complete.
        /// </summary>
        void SetProgressComplete();
    }
}
