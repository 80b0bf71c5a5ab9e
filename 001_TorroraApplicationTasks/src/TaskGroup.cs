/*
 * Holds a named set of tasks for cancelling them together. Cancel marks the group and, under the
 * group lock, cancels every member that has not ended. From then on, AddTask throws
 * TaskGroupCancelledException. Removal still works after cancellation, and the group never runs or
 * waits on its tasks.
 */
using System.Collections.Generic;
using Torrora.Application.Tasks.Exceptions;

namespace Torrora.Application.Tasks
{
    public class TaskGroup
    {
        private readonly IList<Task> _tasks;
        private readonly string _name;
        private bool _cancelled;

        private readonly object _groupLock = new object();

        public TaskGroup(string name)
        {
            _name = name;
            _cancelled = false;
            _tasks = new List<Task>();
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public int Count	
        {
            get 
            {
                int count;
                lock(_groupLock)
                {
                    count = _tasks.Count;
                }
                
                return count;
            }
        }

        public void AddTask(Task task)
        {
            lock (_groupLock)
            {
                if (_cancelled)
                    throw new TaskGroupCancelledException("Add failed beacuse the Task Group has been cancelled.");

                _tasks.Add(task);
            }
        }

        public void RemoveTask(Task task)
        {
            // Removing a task that is not in the group does nothing.
            lock (_groupLock)
                _tasks.Remove(task);
        }

        public void Cancel()
        {
            lock (_groupLock)
            {
                _cancelled = true;
                foreach (Task task in _tasks)
                {
                    // Ended tasks are skipped, since cancelling one would only set its flag and
                    // fire its cancel delegate.
                    if (!task.IsEnded)
                        task.Cancel();
                }
            }
        }
    }
}
