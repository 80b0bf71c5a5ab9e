/*
 * Thrown on a worker when the work it runs was asked to cancel.
 */
using System;

namespace Torrora.Application.Utilities
{
    [Serializable]
    public class ThreadCancelledException : Exception
    {
        public ThreadCancelledException()
        {
        }
    }
}
