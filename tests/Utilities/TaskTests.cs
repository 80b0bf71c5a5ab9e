/*
 * Runs Task through its end states. Operations run in the order they were added, then the
 * completion step runs. A throwing operation fails the task and skips the rest. A cancel ends the
 * task cancelled even when an exception follows it. A delayed run goes onto the thread pool and is
 * waited on with IsEndedWait.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;
using Task = Torrora.Application.Tasks.Task;

namespace Tests.Utilities
{
    public class TaskTests
    {
        [Fact]
        public void RunsOperationsThenCompletionAndEndsCompleted()
        {
            var order = new List<string>();
            var task = new Task("ordered");
            // The completion step is registered before the operations yet runs last.
            task.WhenComplete(() => order.Add("complete"));
            task.AddOperation(() => order.Add("first"));
            // A Result set inside an operation is read back after Run.
            task.AddOperation(() => { order.Add("second"); task.Result = 42; });

            Assert.False(task.IsEnded);
            task.Run();

            Assert.Equal(new[] { "first", "second", "complete" }, order);
            Assert.True(task.IsSuccessful);
            Assert.True(task.IsEnded);
            Assert.Equal(42, task.Result);
        }

        [Fact]
        public void ThrowingOperationEndsFailedAndSkipsTheRest()
        {
            var error = new InvalidOperationException("boom");
            Exception reported = null;
            bool laterRan = false;
            var task = new Task("failing");
            task.ExceptionDelegate = e => reported = e;
            // Both the later operation and the completion set laterRan, so a false value proves
            // that both were skipped.
            task.AddOperation(() => { throw error; });
            task.AddOperation(() => laterRan = true);
            task.WhenComplete(() => laterRan = true);

            task.Run();

            Assert.True(task.IsFailed);
            Assert.Same(error, task.FailureReason);
            Assert.Same(error, reported);
            Assert.False(laterRan);
            // Reading Result on a failed task rethrows the very exception that failed it.
            Assert.Same(error, Assert.Throws<InvalidOperationException>(() => task.Result));
        }

        [Fact]
        public void CancelEndsCanceledAndWinsOverFailure()
        {
            // A cancel is seen when the next transition is chosen, so the completion step is
            // skipped.
            bool completed = false;
            bool cancelNotified = false;
            var task = new Task("cancelled");
            task.CancelDelegate = () => cancelNotified = true;
            // The cancel is issued from inside a running operation.
            task.AddOperation(() => task.Cancel());
            task.WhenComplete(() => completed = true);
            task.Run();

            Assert.True(task.IsCancelled);
            Assert.True(cancelNotified);
            Assert.False(completed);

            var both = new Task("cancelled and failed");
            // A cancel followed by a throw in the same operation still ends the task cancelled,
            // not failed.
            both.AddOperation(() => { both.Cancel(); throw new InvalidOperationException(); });
            both.Run();

            Assert.True(both.IsCancelled);
            Assert.False(both.IsFailed);
        }

        [Fact]
        public void DelayedRunWaitsThenRunsOnThePool()
        {
            bool ran = false;
            var task = new Task("delayed");
            task.AddOperation(() => ran = true);

            // The run waits 1 s, so ran is still false right after the call returns.
            task.RunOnThreadPoolAfter(TimeSpan.FromSeconds(1));
            Assert.False(ran);

            // IsEndedWait runs on its own thread so that Join can bound the wait at 15 s.
            var waiter = new Thread(task.IsEndedWait);
            waiter.Start();
            Assert.True(waiter.Join(TimeSpan.FromSeconds(15)));
            Assert.True(ran);
            Assert.True(task.IsSuccessful);
        }
    }
}
