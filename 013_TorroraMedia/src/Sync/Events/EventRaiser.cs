/*
 * Raises the engine's events on the calling thread; the views marshal to their own thread.
 */
namespace Torrora.Media.Sync.Events
{
    using System;

    internal static class EventRaiser
    {
        public static void Raise(EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        public static void Raise<T>(EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
