/*
 * Delete progress pane contract: a presenter attaches, and the title, icon and content are
 * write-only, so the view never reports them back.
 */
using System;
using Torrora.UI.MediaSync.Presenters;
using Torrora.Media.Device;
using System.Drawing;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Delete Progress View
    /// </summary>
    public interface IDeleteProgressView
    {
        /// <summary>
        /// Attach Presenter.
        /// </summary>
        void AttachPresenter(IDeleteProgressPresenter presenter);

        /// <summary>
        /// Title.
        /// </summary>
        String Title
        {
            set;
        }

        /// <summary>
        /// Icon.
        /// </summary>
        Image Icon
        {
            set;
        }

        /// <summary>
        /// Content
        /// </summary>
        String Content
        {
            set;
        }
    }
}
