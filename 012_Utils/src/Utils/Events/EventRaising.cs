/*
 * Raising an EventHandler from the object that owns it: Raise calls the handler on this thread,
 * BeginRaiseInvoke queues it on a pool thread (a delegate's BeginInvoke, so the handler must have
 * exactly one subscriber). A handler with no subscriber (null) raises nothing.
 */
using System;

namespace Torrora.Application.Utilities.Events
{
    public static class EventRaising
    {
        public static void Raise(this object sender, EventHandler handler)
        {
            Raise(sender, handler, EventArgs.Empty);
        }

        public static void Raise(this object sender, EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public static IAsyncResult BeginRaiseInvoke(this object sender, EventHandler handler, EventArgs e, AsyncCallback callback, object state)
        {
            if (handler == null)
            {
                return null;
            }
            return handler.BeginInvoke(sender, e, callback, state);
        }
    }
}
