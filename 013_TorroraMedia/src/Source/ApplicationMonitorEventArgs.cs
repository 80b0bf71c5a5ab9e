/*
 * Tells that a music source's player program started or ended.
 */
namespace Torrora.Media.Source
{
    using System;

    public class ApplicationMonitorEventArgs : EventArgs
    {
        public ApplicationMonitorEventArgs(MediaSource mediaSource)
        {
            MediaSource = mediaSource;
        }

        public MediaSource MediaSource { get; private set; }
    }
}
