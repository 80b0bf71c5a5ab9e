/*
 * Builds the album-art cache behind a modal progress window and shows the result. On Load the form
 * subscribes to the sync API's progress and completion events and starts the work. DoWork only
 * asks the API to begin loading. The worker's own completion and progress overrides are empty, so
 * every display change comes from the API events. Those handlers store the latest arguments or
 * result in fields and queue UI updates with BeginInvoke. Closing the window in any way
 * unsubscribes from the events and cancels loading.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Torrora.Application.Utilities;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Resources;
using Torrora.Media.Sync;
using locStrings = Torrora.UI.MediaSync.Resources.Language;
namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// This is a standard form intended to be shown modally.
    /// </summary>
    public class AlbumProgressPane : CustomProgressForm
    {
        #region Private Member Variables
        /// <summary>
        /// Sync API that does the cache loading and raises the progress and completion events
        /// handled below.
        /// </summary>
        readonly IBBMusicSyncAPI mApi;
        /// <summary>
        /// Most recent progress arguments. The event handler writes them and UpdateProgress reads
        /// them on the UI thread.
        /// </summary>
        CacheProgressUpdateArgs mArgs;
        private Button mOkCancelButton;
        /// <summary>
        /// Outcome from the completion event. It is assigned before UpdateStatusString is queued,
        /// so the queued call sees the new value.
        /// </summary>
        private CacheStatus mResult;
        private IContainer components;
        #endregion //Private Member Variables

        #region Constructors

        public AlbumProgressPane(IBBMusicSyncAPI api)
        {
            InitializeComponent();
            // The one button is built in code and added to the base class's button layout. It
            // reads Cancel while work runs and OK once it completes, and either way it closes the
            // form, which cancels loading through FormClosing.
            mOkCancelButton = new Button {AutoSize = true};
            mOkCancelButton.Click += mOkCancelButton_Click;
            _layoutButtons.Controls.Add(mOkCancelButton);
            mApi = api;
            mTitleLabel.Text = Language.AlbumStatusTitle;
        }

        void mOkCancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion //Constructors

        #region Overriden Methods

        /// <summary>
        /// Inheriting classes should override this method
        /// to set window, button, and labels with language appropriate
        /// strings.
        /// </summary>
        protected override void InitializeStrings()
        {
            mTitleLabel.Text = Language.AlbumStatusTitle;
            Text = Language.AlbumStatusTitle;
            mOkCancelButton.Text = Language.Cancel;
            // The status line starts empty until the first progress update fills it in.
            _lblStatus.Text = "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion //Overriden Methods

        #region Work Control

        protected override void DoWork(object sender, DoWorkEventArgs e)
        {
            // Only asks the API to begin loading. Progress and completion come back through the
            // events subscribed in AlbumProgressPane_Load.
            mApi.AlbumArtCacheBeginLoading();
        }

        void mApi_CacheCompleted(object sender, CacheWorkerEventArgs e)
        {
            if (InvokeRequired)
            {
                // When the event is raised off the UI thread, this queues the button's change from
                // Cancel to OK.
                BeginInvoke(new MethodInvoker(UpdateButtonText));
            }
            mResult = e.Result;
            BeginInvoke(new MethodInvoker(UpdateStatusString));
            // Status text and animation stop are always queued with BeginInvoke, after mResult has
            // been stored.
            BeginInvoke(new MethodInvoker(mProgressIndicator.StopAnimation));
        }

        private void UpdateStatusString()
        {
            switch (mResult)
            {
                case CacheStatus.Complete:
                    mTitleLabel.Text = Language.AlbumProgressCompleteLabel;
                    _lblStatus.Text = string.Empty;
                    break;

                // Busy keeps the failed title and adds the busy message as the explanation.
                case CacheStatus.Busy:
                    mTitleLabel.Text = Language.AlbumProgressFailedLabel;
                    _lblStatus.Text = Language.AlbumProgressBusyLabel;
                    _barProgress.Visible = false;
                    break;

                default:
                    mTitleLabel.Text = Language.AlbumProgressFailedLabel;
                    _lblStatus.Text = string.Empty;
                    break;
            }
            // The bar is hidden for every outcome, including Complete.
            _barProgress.Visible = false;
        }

        private void UpdateButtonText()
        {
            mOkCancelButton.Text = Language.OK;
        }

        void mApi_CacheProgress(object sender, CacheProgressUpdateArgs e)
        {
            // Only the newest arguments are kept. If several updates are queued before the UI
            // thread runs, each one shows the latest counts.
            mArgs = e;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateProgress));
            }
        }

        private void UpdateProgress()
        {
            // Copied once into a local so the checks and display use one snapshot even if a newer
            // event replaces mArgs in the meantime. Null means no progress has arrived yet.
            CacheProgressUpdateArgs args = mArgs;
            if (args == null)
                return;
            // Maximum is set before Value so Value stays in range. For example, 40 of 100 gives
            // Maximum 100 and Value 40. A count of 120 of 100 is skipped, because Value may not
            // exceed Maximum.
            if (args.CurrentFileCount <= args.TotalFileCount)
            {
                _barProgress.Maximum = args.TotalFileCount;
                _barProgress.Value = args.CurrentFileCount;
                _lblStatus.Text = string.Format(Language.AlbumStatusMessage, args.CurrentFileCount, args.TotalFileCount, args.TotalFilesWithAlbumArt);
            }
        }

        /// <summary>
        /// Empty so that nothing runs when the worker finishes. The result is shown from the API's
        /// completion event instead.
        /// </summary>
        protected override void EventBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        protected override void WorkComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        protected override void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
        }
        #endregion Work Control

        private void AlbumProgressPane_Load(object sender, EventArgs e)
        {
            // Handlers are attached before StartWork so that no early progress or completion event
            // is missed.
            mApi.AlbumArtImportProgress += mApi_CacheProgress;
            mApi.AlbumArtImportCompleted += mApi_CacheCompleted;
            StartWork();
        }

        private void AlbumProgressPane_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Handlers are detached before loading is cancelled, so any event raised by the
            // cancellation does not reach this closing form.
            mApi.AlbumArtImportCompleted -= mApi_CacheCompleted;
            mApi.AlbumArtImportProgress -= mApi_CacheProgress;
            mApi.AlbumArtCacheCancelLoading();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // AlbumProgressPane
            // 
            Name = "AlbumProgressPane";
            Text = "AlbumProgressPane";
            Load += AlbumProgressPane_Load;
            FormClosing += AlbumProgressPane_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion //Windows Form Designer generated code
    }
}
