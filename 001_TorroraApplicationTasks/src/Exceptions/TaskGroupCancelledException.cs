/*
 * Thrown by TaskGroup.AddTask once the group has been cancelled.
 */
using System;

namespace Torrora.Application.Tasks.Exceptions
{
    public class TaskGroupCancelledException : Exception
    {
        public TaskGroupCancelledException(string reason):base(reason)
        {
        }
    }
}
