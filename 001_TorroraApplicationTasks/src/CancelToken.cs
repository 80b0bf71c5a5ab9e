/*
 * A cancellation flag that fans out to child cancelables. Cancel sets the flag once and cancels
 * every registered child. A child added after that is cancelled at once. The flag and the child
 * list share one lock, but children are cancelled after the lock is released, so a child's Cancel
 * never runs while this token's lock is held.
 */
using System.Collections.Generic;
using Torrora.Application.Utilities;

namespace Torrora.Application.Tasks
{
    public class CancelToken: ICancelable
    {
        protected bool _isCancelRequested;

        public bool IsCancelRequested
        {
            get
            {
                lock (_cancellingLock)
                {
                    return _isCancelRequested;
                }
            }
        }

        public void ThrowIfCancelRequested()
        {
            lock (_cancellingLock)
            {
                if (_isCancelRequested)
                    throw new ThreadCancelledException();
            }
        }

        readonly IList<ICancelable> _children = new List<ICancelable>();
        protected readonly object _cancellingLock = new object();

        public void AddChild(ICancelable child)
        {
            Validate.ParamNotNull(child, "child");

            // The decision is made under the lock, but the call happens after leaving it, so a
            // child added during a concurrent Cancel is still cancelled exactly by one path.
            var cancelChild = false;

            lock (_cancellingLock)
            {
                _children.Add(child);
                if (_isCancelRequested)
                    cancelChild = true;
            }

            if (cancelChild)
                child.Cancel();
        }

        public virtual void Cancel()
        {
            IList<ICancelable> copyOfChildren;
            lock (_cancellingLock)
            {
                // Second and later calls return here, so this token cancels its children at most
                // once.
                if (_isCancelRequested)
                    return;

                _isCancelRequested = true;
                if (_children != null)
                    copyOfChildren = new List<ICancelable>(_children);
                else
                    copyOfChildren = new List<ICancelable>();
            }

            foreach (var child in copyOfChildren)
            {
                child.Cancel();
            }
        }
    }

}
