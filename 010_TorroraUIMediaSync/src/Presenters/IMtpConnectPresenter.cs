/*
 * MTP connect presenter contract: OverrideOk holds the override choice as a read-write flag, and
 * WaitForOverrideDecision is the call tied to that decision.
 */
using System;

namespace Torrora.UI.MediaSync.Presenters
{
    /// <summary>
    /// MTP Connect Presenter.
    /// </summary>
    public interface IMtpConnectPresenter : IPresenter, IDisposable
    {
        /// <summary>
        /// Override Ok.
        /// </summary>
        bool OverrideOk
        {
            get;
            set;
        }

        /// <summary>
        /// Wait For Override Decision.
        /// </summary>
        void WaitForOverrideDecision();
    }
}
