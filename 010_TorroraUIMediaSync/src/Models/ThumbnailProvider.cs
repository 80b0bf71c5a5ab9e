/*
 * Supplies the thumbnails of a list of pictures to a ThumbnailView. Start queues the requested
 * index range for loading on a pool thread: each picture file is read, scaled to fit the view's
 * thumbnail size, run through the decorator and stored, and ThumbnailLoaded reports its index.
 * Until then a picture's thumbnail has no image but already carries the picture as its Tag, so a
 * click on it still opens the picture. Groups of one sorted list share one provider through
 * ThumbnailGroupProvider; the provider is disposed with its last group or its view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using Torrora.Media.Pictures;
using Torrora.UI.Components;
using Torrora.UI.Components.ImageDecoration;

namespace Torrora.UI.MediaSync.Models
{
    internal class ThumbnailProvider : IThumbnailProvider
    {
        private readonly ImageDecorator _decorator;
        private readonly IList<IPicture> _pictures;
        private readonly Thumbnail[] _thumbnails;
        private readonly object _lock = new object();
        private int _users;
        private bool _disposed;

        public event ThumbnailLoaded ThumbnailLoaded;
        public event EventHandler ThumbnailsCleared;

        public ThumbnailProvider(ImageDecorator decorator, IList<IPicture> pictures)
        {
            _decorator = decorator;
            _pictures = pictures;
            _thumbnails = new Thumbnail[pictures.Count];
        }

        public int Count
        {
            get { return _pictures.Count; }
        }

        public void Start(int lowIndex, int highIndex)
        {
            ThreadPool.QueueUserWorkItem(delegate { Load(Math.Max(lowIndex, 0), Math.Min(highIndex, Count - 1)); });
        }

        public Thumbnail this[int index]
        {
            get
            {
                Thumbnail thumbnail;
                TryGetThumbnail(index, out thumbnail);
                return thumbnail;
            }
        }

        public bool TryGetThumbnail(int index, out Thumbnail thumbnail)
        {
            lock (_lock)
            {
                thumbnail = _thumbnails[index];
            }
            if (thumbnail != null)
            {
                return true;
            }
            thumbnail = new Thumbnail(null, ToolTipOf(_pictures[index])) { Tag = _pictures[index] };
            return false;
        }

        public bool IsThumbnailLoaded(int index)
        {
            lock (_lock)
            {
                return _thumbnails[index] != null;
            }
        }

        /// <summary>
        /// Counts one more group showing part of this provider.
        /// </summary>
        internal void AddUser()
        {
            lock (_lock)
            {
                _users++;
            }
        }

        /// <summary>
        /// A group stops using this provider; the last one disposes it.
        /// </summary>
        internal void RemoveUser()
        {
            bool last;
            lock (_lock)
            {
                last = --_users <= 0;
            }
            if (last)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                for (int i = 0; i < _thumbnails.Length; i++)
                {
                    if (_thumbnails[i] != null && _thumbnails[i].Image != null)
                    {
                        _thumbnails[i].Image.Dispose();
                    }
                    _thumbnails[i] = null;
                }
            }
        }

        private void Load(int lowIndex, int highIndex)
        {
            for (int index = lowIndex; index <= highIndex; index++)
            {
                lock (_lock)
                {
                    if (_disposed)
                    {
                        return;
                    }
                    if (_thumbnails[index] != null)
                    {
                        continue;
                    }
                }

                IPicture picture = _pictures[index];
                Thumbnail thumbnail = new Thumbnail(CreateImage(picture.FilePath.ShellPath), ToolTipOf(picture)) { Tag = picture };

                lock (_lock)
                {
                    if (_disposed)
                    {
                        if (thumbnail.Image != null)
                        {
                            thumbnail.Image.Dispose();
                        }
                        return;
                    }
                    _thumbnails[index] = thumbnail;
                }

                ThumbnailLoaded loaded = ThumbnailLoaded;
                if (loaded != null)
                {
                    loaded(index);
                }
            }
        }

        /// <summary>
        /// Reads the picture and draws it, aspect kept, centred on a transparent canvas of the
        /// view's thumbnail size. A file that cannot be read as an image gives null, so the view
        /// keeps its placeholder for it.
        /// </summary>
        private Image CreateImage(string path)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image source = Image.FromStream(stream))
                {
                    int width = ThumbnailView.DefaultThumbnailWidth;
                    int height = ThumbnailView.DefaultThumbnailHeight;
                    float scale = Math.Min((float)width / source.Width, (float)height / source.Height);
                    int scaledWidth = Math.Max(1, (int)(source.Width * scale));
                    int scaledHeight = Math.Max(1, (int)(source.Height * scale));

                    Bitmap thumbnail = new Bitmap(width, height);
                    using (Graphics graphics = Graphics.FromImage(thumbnail))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(source, (width - scaledWidth) / 2, (height - scaledHeight) / 2, scaledWidth, scaledHeight);
                    }
                    return _decorator == null ? thumbnail : _decorator.Decorate(thumbnail);
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static string ToolTipOf(IPicture picture)
        {
            return Path.GetFileName(picture.FilePath.ShellPath);
        }
    }
}
