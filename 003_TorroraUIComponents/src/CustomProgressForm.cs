/*
 * Runs a derived dialog's work on a BackgroundWorker and keeps the progress indicator animating
 * while it runs. The worker's three events are forwarded to empty virtual hooks. A derived form
 * overrides DoWork, ProgressChanged and WorkComplete, then calls StartWork and StopWork.
 */
using System.ComponentModel;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public partial class CustomProgressForm : CustomForm
    {
        public CustomProgressForm()
        {
            InitializeComponent();

            mEventBackgroundWorker.DoWork += new DoWorkEventHandler(EventBackgroundWorkerDoWork);
            mEventBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(EventBackgroundWorkerProgressChanged);
            mEventBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(EventBackgroundWorkerRunWorkerCompleted);
            // Cancellation is only a request, so DoWork must poll the worker's CancellationPending
            // and stop on its own.
            mEventBackgroundWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        ///     Method to enable another method to handle WorkComplete code
        ///     See : http://www.dotnetperls.com/backgroundworker
        ///     See : http://msdn.microsoft.com/en-us/library/system.componentmodel.backgroundworker.runworkercompleted.aspx
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void EventBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Stopping here covers normal completion, errors and cancellation alike, before the
            // derived handler sees the result.
            mProgressIndicator.StopAnimation();
            WorkComplete(sender, e);
        }

        /// <summary>
        ///     Method to enable another method to handle ProgressChanged code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the synchronization context captured when the work
            // started, such as this form's UI thread.
            ProgressChanged(sender, e);
        }

        /// <summary>
        ///     Method to enable another method to handle DoWork code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread, so overrides must not touch controls directly.
            DoWork(sender, e);
        }

        /// <summary>
        ///     Method to allow derived class to handle DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        ///     Method to allow derived class to handle ProgressChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        ///     Method to allow derived class to handle WorkComplete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void WorkComplete(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        ///     Method to start work thru background worker
        /// </summary>
        protected void StartWork()
        {
            mProgressIndicator.StartAnimation();

            // The animation restarts even while the worker is busy, but no second run starts,
            // because RunWorkerAsync throws while busy.
            if(!mEventBackgroundWorker.IsBusy)
                mEventBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        ///     Method to stop work thru background worker
        /// </summary>
        protected void StopWork()
        {
            mProgressIndicator.StopAnimation();
            // The animation stops at once while the worker may keep running. RunWorkerCompleted
            // still follows and calls StopAnimation again.
            mEventBackgroundWorker.CancelAsync();
        }
    }
}
