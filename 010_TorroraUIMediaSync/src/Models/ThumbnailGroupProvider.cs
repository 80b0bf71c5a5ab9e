/*
 * Shows one group's slice of a shared ThumbnailProvider: index 0 of the group is index `start` of
 * the parent. Loads and load reports are passed through with the index shifted; reports outside
 * the slice are dropped. Disposing the group releases its hold on the parent.
 */
using System;
using Torrora.UI.Components;

namespace Torrora.UI.MediaSync.Models
{
    internal class ThumbnailGroupProvider : IThumbnailProvider
    {
        private readonly ThumbnailProvider _parent;
        private readonly int _start;
        private readonly int _count;
        private bool _disposed;

        public event ThumbnailLoaded ThumbnailLoaded;
        public event EventHandler ThumbnailsCleared;

        public ThumbnailGroupProvider(ThumbnailProvider parent, int start, int count)
        {
            _parent = parent;
            _start = start;
            _count = count;
            _parent.AddUser();
            _parent.ThumbnailLoaded += OnParentThumbnailLoaded;
        }

        public int Count
        {
            get { return _count; }
        }

        public void Start(int lowIndex, int highIndex)
        {
            _parent.Start(_start + lowIndex, _start + Math.Min(highIndex, _count - 1));
        }

        public Thumbnail this[int index]
        {
            get { return _parent[_start + index]; }
        }

        public bool TryGetThumbnail(int index, out Thumbnail thumbnail)
        {
            return _parent.TryGetThumbnail(_start + index, out thumbnail);
        }

        public bool IsThumbnailLoaded(int index)
        {
            return _parent.IsThumbnailLoaded(_start + index);
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _parent.ThumbnailLoaded -= OnParentThumbnailLoaded;
            _parent.RemoveUser();
        }

        private void OnParentThumbnailLoaded(int index)
        {
            ThumbnailLoaded loaded = ThumbnailLoaded;
            if (loaded != null && index >= _start && index < _start + _count)
            {
                loaded(index - _start);
            }
        }
    }
}
