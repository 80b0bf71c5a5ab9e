/*
 * Memory bar presenter contract: a single call returns the bar title and also adjusts the bar's
 * colors, and DetailView can be set but not read.
 */
using System;
using Torrora.UI.MediaSync.Views;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// Memory Bar Presenter.
    /// </summary>
    public interface IMemoryBarPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Get Memory Title and Adjust Colors.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		string GetMemoryTitleAndAdjustColors();

        /// <summary>
        /// Detail View.
        /// </summary>
        bool DetailView
        {
            set;
        }

    }
}
