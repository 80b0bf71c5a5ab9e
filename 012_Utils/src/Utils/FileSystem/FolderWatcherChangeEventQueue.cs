/*
 * Batches file-system change events on a dedicated worker thread and passes them to a subclass
 * only once the folder has gone quiet. Watcher callbacks add events to a queue under a lock and
 * signal an auto-reset event. The worker wakes, sleeps in down-time steps until the queue count
 * stops changing, then moves the queued events into a list and calls the subclass's
 * FilterThenSendNotifications. The subclass reads the list through the peek and get helpers and
 * raises NotifyOfChange via SendNotification. Disposing signals the event, so the worker wakes,
 * sees the flag and leaves its loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace Torrora.Application.Utilities.FileSystem
{
    /// <summary>
    /// This class serves as the base class to watch directories with the 
    /// <see cref="System.IO.FileSystemWatcher"/> class. It adapts the original events raised 
    /// by <see cref="System.IO.FileSystemWatcher"/> to provides folder change filtering (on 
    /// Created/Deleted/Renamed). Events other than Created/Deleted/Renamed of 
    /// <see cref="System.IO.FileSystemWatcher"/> are not tracked. The subclass will 
    /// provide a EventHandler of type EventHandler which gets raised upon changes on the 
    /// target folder taking place.</summary> <remarks>It is to the subclasses who wish only to
    /// receive events from different change types to the implement such filtering.</remarks>
    public abstract class FolderWatcherChangeEventQueue<T> : DisposableBase where T : EventArgs
    {
        #region Private Members

        protected readonly IFolderOwner _folderOwner;
        /// <summary>
        /// When false, each SendNotification discards everything still pending, so a burst of
        /// events produces one notification.
        /// </summary>
        protected readonly bool _processAllEvents;
        private readonly object _queueLocker;
        /// <summary>
        /// The length of each stability check. The constructors that don't take it use 2000 ms.
        /// </summary>
        private readonly int _requiredDownTimeMillis;
        private readonly Thread _qWorkerThread;
        /// <summary>
        /// Auto-reset and created signalled, so the worker's first wait returns at once and runs
        /// one pass over an empty queue.
        /// </summary>
        private readonly EventWaitHandle _waitHandleWork;

        protected readonly Queue<FileSystemEventArgs> _workQueue;
        /// <summary>
        /// A snapshot of the queue count for the stability check, written and read only by the
        /// worker thread.
        /// </summary>
        private int _queueCounter;
        /// <summary>
        /// Not guarded by _queueLocker. SendNotification replaces this list rather than clearing
        /// it.
        /// </summary>
        protected IList<FileSystemEventArgs> _workQueueAsList;

        /// <summary>
        /// Runs on the worker thread after each move into _workQueueAsList. Implementations read
        /// items with the peek and get helpers and call SendNotification for what they keep.
        /// </summary>
        protected abstract void FilterThenSendNotifications();

        #endregion

        #region .ctor

        protected FolderWatcherChangeEventQueue(IFolderOwner folderOwner)
            : this(folderOwner, false, 2000)
        {
        }

        protected FolderWatcherChangeEventQueue(IFolderOwner folderOwner, bool processAllEvents)
            : this(folderOwner, processAllEvents, 2000)
        {
        }

        /// <summary>
        /// The worker starts at the end of this constructor, before any subclass constructor body
        /// runs. Because the event starts signalled, FilterThenSendNotifications can run before the
        /// subclass has finished initialising.
        /// </summary>
        protected FolderWatcherChangeEventQueue(IFolderOwner folderOwner, bool processAllEvents, int requiredDownTimeMillis)
        {
            //The folder we wish to monitor
            _folderOwner = folderOwner;

            //the quiet time the queue must stay unchanged, in milliseconds
            //if you set these values too low, you risk notifying for partial/incomplete operations
            _requiredDownTimeMillis = requiredDownTimeMillis;

            //Should we process all events on the queue on seeing a queue item?
            _processAllEvents = processAllEvents;

            _queueCounter = 0;

            //Holds file information
            _workQueue = new Queue<FileSystemEventArgs>();
            _workQueueAsList = new List<FileSystemEventArgs>();

            //Event wait handle for looping control
            _waitHandleWork = new AutoResetEvent(true);

            _queueLocker = new object();

            //Create the thread
            _qWorkerThread = new Thread(WorkerThread);

            //start the thread
            _qWorkerThread.Start();
        }

        #endregion

        #region Public Event

        /// <summary>
        /// A single notification event for device folder changes.
        /// </summary>
        /// <param name="sender">The queue that is sending the notification</param>
        /// <param name="args">The just-occured folder-change event to notify as </param>
        public event EventHandler<T> NotifyOfChange;

        /// <summary>
        /// Called right before FolderWatcher notifies of termination, use this event to handle
        /// termination tasks
        /// </summary>
        /// <param name="sender">The queue that is sending the notification.  (sender==null, and args doesn't contain anything)</param>
        internal event EventHandler QueueIsClosed;

        #endregion

        #region Event Handlers

        /// <summary>
        /// The signature matches the watcher's Created, Deleted and Changed handlers, and the
        /// method throws once the instance is disposed. Several events that arrive before the
        /// worker wakes collapse into one signal, but every event stays in the queue.
        /// </summary>
        public void QueueChangeDeleteCreate(object sender, FileSystemEventArgs args)
        {
            Validate.NotDisposed(this);

            //Add latest item to queue
            lock (_queueLocker)
                _workQueue.Enqueue(args);

            //Set Wait Behavior to work
            _waitHandleWork.Set();
        }

        public void QueueRename(object sender, RenamedEventArgs args)
        {
            Validate.NotDisposed(this);

            // RenamedEventArgs derives from FileSystemEventArgs, so renames go into the same queue
            // as the other events.
            QueueChangeDeleteCreate(sender, args);
        }

        #endregion

        #region Protected Methods

        protected void SendNotification(T fseArgs)
        {
            //Fire Event
            var handler = NotifyOfChange;
            // Handlers run on the calling thread, normally the worker, so a slow subscriber delays
            // later batches.
            if (handler != null)
                handler(this, fseArgs);

            //This queue will track a single notification, ignoring past/future events triggered
            //since the chance that duplicate operations can produce multiple actual notifications
            if (!_processAllEvents)
            {
                //Great way to clear a queue
                lock (_queueLocker)
                    _workQueue.Clear();
                // The list is replaced rather than cleared, so a list reference taken earlier
                // keeps its items.
                _workQueueAsList = new List<FileSystemEventArgs>();
            }
        }

        /// <summary>
        /// Get the next item in the workQueue as a list, removing it from the list/queue
        /// </summary>
        protected FileSystemEventArgs GetNextQueueAsArrayItem()
        {
            //Pick most recent queue item in the array
            FileSystemEventArgs item = PeekNextQueueAsArrayItem();

            //Remove item...if we peeked an item
            if (item != null)
                _workQueueAsList.RemoveAt(0);

            return item;
        }

        /// <summary>
        /// Index 0 holds the earliest event moved in, because MoveQueueToList appends in queue
        /// order. Returns null when the list is empty.
        /// </summary>
        protected FileSystemEventArgs PeekNextQueueAsArrayItem()
        {
            //Pick most recent queue item in the array
            return _workQueueAsList.Count > 0 ? _workQueueAsList[0] : null;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // This only wakes the worker and doesn't wait for it. The worker still runs one
            // stability check, one down time, before it sees the flag and leaves.
            if (disposing)
            {
                //Cancel Thread Operation
                _waitHandleWork.Set();
            }
        }

        /// <summary>
        /// This will process a queue when it is set...works best as thread function
        /// </summary>
        private void WorkerThread()
        {
            //Loop until disposed
            while (!IsDisposed)
            {
                //Wait for an event, then for the folder to go quiet
                _waitHandleWork.WaitOne();
                WaitForQueueToStabilize();

                // Checked again after waking because Dispose signals this same event to release
                // the wait.
                if (!IsDisposed)
                {
                    //Move the queue to a list for subsequent processing
                    MoveQueueToList();
                    FilterThenSendNotifications();

                    // Events that arrive while filtering stay queued, and their Set calls leave
                    // the event signalled. The next WaitOne therefore returns at once and
                    // processes them.
                }
            }


            //Notify subscribers that we are closing down and can't filter anymore
            var closed = QueueIsClosed;
            if (closed != null)
                closed(this, null);

            // The loop ends only once the queue is disposed, which is a normal end, not a fault.
            if (!IsDisposed)
            throw new FolderWatcherEventQueueException(
                String.Format("{0}{1}{2}",
                "The queue counter variable cannot be incremented.  Too many events to be processed.",
                "No more change events can be processed for folder: .",
                _folderOwner.FolderPath.DotNetPath));

        }


        /// <summary>
        /// Each pass costs one full down time. With 2000 ms and an event every second, the loop
        /// keeps going until a whole 2000 ms window passes with no change in the count.
        /// </summary>
        private void WaitForQueueToStabilize()
        {
            //This loop with break if the queue is stable
            while (!QueueIsStable()) { }	
        }

        /// <summary>
        /// Compares the count before and after one sleep, so 3 before and 3 after counts as stable.
        /// The count is read without taking _queueLocker.
        /// </summary>
        private bool QueueIsStable()
        {
            //Update queue counter
            _queueCounter = _workQueue.Count;

            //Sleep for the required down time
            Thread.Sleep(_requiredDownTimeMillis);

            //if queue counter same
            return _queueCounter == _workQueue.Count;            
        }

        /// <summary>
        /// Copies and clears the queue inside the lock so that enqueues from watcher threads can't
        /// slip in between. The items are then appended to the list outside the lock, so the list
        /// grows across passes if the subclass leaves items in it.
        /// </summary>
        private void MoveQueueToList()
        {
            FileSystemEventArgs[] args;
	        lock (_queueLocker)
	        {
                args = _workQueue.ToArray();
                _workQueue.Clear();
	        }

            foreach (FileSystemEventArgs arg in args)
            {
                _workQueueAsList.Add(arg);
            }
        }
    }
}
