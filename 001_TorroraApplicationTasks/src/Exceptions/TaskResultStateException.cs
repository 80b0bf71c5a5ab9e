/*
 * Thrown by Task.Result when the task neither completed nor failed.
 */
using System;

namespace Torrora.Application.Tasks.Exceptions
{
    public class TaskResultStateException : Exception
    {
        public TaskResultStateException(string reason)
            : base(reason)
        {
        }
    }
}
