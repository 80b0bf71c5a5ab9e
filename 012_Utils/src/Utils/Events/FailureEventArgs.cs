/*
 * Event data that carries why an operation failed.
 */
using System;

namespace Torrora.Application.Utilities.Events
{
    public class FailureEventArgs<T> : EventArgs
    {
        private readonly T _failureReason;

        public FailureEventArgs(T failureReason)
        {
            _failureReason = failureReason;
        }

        public T FailureReason
        {
            get { return _failureReason; }
        }
    }
}
