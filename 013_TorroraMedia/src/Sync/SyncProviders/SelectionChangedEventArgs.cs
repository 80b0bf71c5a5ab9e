/*
 * Tells which items a selection change added, removed or updated.
 */
namespace Torrora.Media.Sync.SyncProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SelectionChangedEventArgs : EventArgs
    {
        private readonly IList<object> _added;
        private readonly IList<object> _removed;
        private readonly IList<object> _updated;

        public SelectionChangedEventArgs(IEnumerable<object> added, IEnumerable<object> removed, IEnumerable<object> updated)
        {
            _added = new List<object>(added ?? new object[0]);
            _removed = new List<object>(removed ?? new object[0]);
            _updated = new List<object>(updated ?? new object[0]);
        }

        public IEnumerable<T> AddedItems<T>()
        {
            return _added.OfType<T>();
        }

        public IEnumerable<T> RemovedItems<T>()
        {
            return _removed.OfType<T>();
        }

        public IEnumerable<T> UpdatedItems<T>()
        {
            return _updated.OfType<T>();
        }
    }
}
