/*
 * Runs a named job through a fixed lifecycle: Pending, Starting, Progressing, Finishing, then
 * Completed, or else Canceled or Failed from any of the three middle states. Work is queued as
 * operations on transitions: AddOperation on Progressing to Finishing, WhenComplete on Finishing
 * to Completed. Run repeatedly opens the next transition, runs its operations one by one, and
 * closes it once its queue is empty. A cancel request or a stored failure reason steers the choice
 * of the next state. Reaching a terminal state sets a wait handle that IsEndedWait and Stop block
 * on. Run can be called directly, on the thread pool, after a polled delay, or on a new thread.
 */
using System;
using System.Threading;
using System.Timers;
using Torrora.Application.Logging;
using Torrora.Application.Tasks.States;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;

namespace Torrora.Application.Tasks
{
    public delegate void Operation();
    public delegate void TaskExceptionDelegate(Exception exception);
    public delegate void TaskCancelDelegate();

    public class Task : CancelToken
    {
        private readonly StateMachine<Operation> _machine;
        private readonly EventWaitHandle _endedWaitHandle;

        private Exception _failureReason;

        private TaskExceptionDelegate _exceptionDelegate;
        private TaskCancelDelegate _cancelDelegate;
        private readonly System.Timers.Timer _delayTimer;
        private readonly string _name;
        private object _result;
        private TimeSpan _currentMaxDelay;
        private bool _cancelInvoked;
        private int _delayRunQueued;

        public TaskExceptionDelegate ExceptionDelegate
        {
            set { _exceptionDelegate = value; }
        }

        public TaskCancelDelegate CancelDelegate
        {
            set { _cancelDelegate = value; }
        }

        public static class States
        {
            /// <summary>
            /// Declared before the State fields because static fields initialize in textual order,
            /// and the StateByName lookups below need the definition to exist.
            /// </summary>
            public static readonly StateMachineDefinition MachineDefinition = DefineTaskStateMachine();

            private const string PendingName = "Pending";
            private const string StartingName = "Starting";
            private const string ProgressingName = "Progressing";
            private const string FinishingName = "Finishing";
            private const string CompletedName = "Completed";
            private const string CanceledName = "Canceled";
            private const string FailedName = "Failed";

            public static readonly State Pending = MachineDefinition.StateByName(PendingName);
            public static readonly State Starting = MachineDefinition.StateByName(StartingName);
            public static readonly State Progressing = MachineDefinition.StateByName(ProgressingName);
            public static readonly State Finishing = MachineDefinition.StateByName(FinishingName);
            public static readonly State Completed = MachineDefinition.StateByName(CompletedName);
            public static readonly State Canceled = MachineDefinition.StateByName(CanceledName);
            public static readonly State Failed = MachineDefinition.StateByName(FailedName);

            /// <summary>
            /// Each middle state gets its natural successor first, then Canceled, then Failed;
            /// GetNext scans edges in exactly this order, so the order of these calls decides which
            /// outcome wins.
            /// </summary>
            public static StateMachineDefinition DefineTaskStateMachine()
            {
                var builder = new StateMachineBuilder();

                //startup states
                builder.AddState(PendingName);
                builder.SetInitialState(PendingName);

                builder.AddState(StartingName);
                builder.AddTransitionFromTo(PendingName, StartingName);

                builder.AddState(ProgressingName);
                builder.AddTransitionFromTo(StartingName, ProgressingName);

                //shutdown states
                builder.AddState(FinishingName);
                builder.AddTransitionFromTo(ProgressingName, FinishingName);

                builder.AddState(CompletedName);
                builder.AddTransitionFromTo(FinishingName, CompletedName);

                builder.AddState(CanceledName);
                builder.AddTransitionFromTo(StartingName, CanceledName);
                builder.AddTransitionFromTo(ProgressingName, CanceledName);
                builder.AddTransitionFromTo(FinishingName, CanceledName);


                builder.AddState(FailedName);
                builder.AddTransitionFromTo(StartingName, FailedName);
                builder.AddTransitionFromTo(ProgressingName, FailedName);
                builder.AddTransitionFromTo(FinishingName, FailedName);

                return builder.Construct();
            }

            /// <summary>
            /// The cool thing about state transitions is that they are also states so we can 
            /// define the one going to canceled or the one to failed.  The "normal" transitions
            /// we will throw an exception if they return two good ones.
            /// </summary>
            public static State GetNext(State current, bool isCancelRequested, bool isFailed)
            {
                if (current.TransitionCount == 0)
                    throw new ArgumentOutOfRangeException("current");

                // The first Failed or Canceled edge whose flag is set wins and stops the scan;
                // otherwise the single plain edge is kept. Example: from Progressing with both a
                // cancel request and a failure, the scan keeps Finishing, then Canceled matches
                // and breaks, so cancel beats failure because Canceled was added before Failed.
                State state = null;
                foreach (State transition in current.Transitions)
                {
                    if (RequiresFailureReason(transition))
                    {
                        if (!isFailed)
                            continue;

                        state = transition;
                        break;
                    }

                    if (RequiresCancel(transition))
                    {
                        if (!isCancelRequested)
                            continue;

                        state = transition;
                        break;
                    }

                    //this means we are going  to the next natural state but there can only be one
                    if (state != null)
                        throw new NotSupportedException();

                    state = transition;
                }

                // Reached when every edge is Canceled or Failed and neither flag is set.
                if (state == null)
                    throw new NotSupportedException();

                return state;
            }

            private static bool RequiresCancel(State state)
            {
                bool isCancelled = false;
                // Matching is by state name, so only the state named Canceled counts here.
                switch (state.Name)
                {
                    case CanceledName:
                        isCancelled = true;
                        break;
                }
                return isCancelled;
            }

            private static bool RequiresFailureReason(State state)
            {
                bool isFailed = false;
                switch (state.Name)
                {
                    case FailedName:
                        isFailed = true;
                        break;
                }
                return isFailed;
            }

        }

        /// <summary>
        /// Setting rejects null, so a recorded failure cannot be cleared, and NextState keeps
        /// treating the task as failed.
        /// </summary>
        public Exception FailureReason
        {
            get { return _failureReason; }
            set
            {
                Validate.ParamNotNull(value, "value");
                _failureReason = value;
            }
        }

        public bool IsFailed
        {
            get
            {
                // The State objects are shared statics from one definition, so reference equality
                // identifies the state.
                return States.Failed == _machine.CurrentState;
            }
        }

        public bool IsSuccessful
        {
            get
            {
                return States.Completed == _machine.CurrentState;
            }
        }

        public bool IsCancelled
        {
            get
            {
                return States.Canceled == _machine.CurrentState;
            }
        }

        public bool IsEnded
        {
            get
            {
                return _machine.HasEnded;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public object Result
        {
            get
            {
                // Result is returned only after Completed. A failed task throws its stored
                // exception object. A task that is pending, still running or cancelled gets
                // TaskResultStateException.
                if (IsEnded && IsSuccessful)
                    return _result;

                if (IsFailed)
                    throw FailureReason;

                throw new Exceptions.TaskResultStateException(
                    "Result cannot be accessed because the task has not completed successfully.");
            }
            set
            {
                _result = value;
            }
        }

        private State NextState()
        {
            if (_machine.HasEnded)
                throw new InvalidOperationException();

            // The cancel flag and failure reason are each read once, so both feed a single GetNext
            // decision.
            var isCancelRequested = IsCancelRequested;
            bool isFailed = FailureReason != null;
            var nextState = States.GetNext(_machine.CurrentState, isCancelRequested, isFailed);
            if (nextState == null)
                throw new NotSupportedException();
            return nextState;
        }

        public Task(string name)
        {
            _name = name;
            // A manual-reset handle stays set once signalled, so every IsEndedWait returns at once
            // after the end, including calls made later.
            _endedWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            _machine = new StateMachine<Operation>(States.MachineDefinition, name);
            _exceptionDelegate = null;
            _delayTimer = new System.Timers.Timer();
            _currentMaxDelay = TimeSpan.FromSeconds(0);

            _delayTimer.Elapsed += OnDelayTimerElapsed;
        }

        public override void Cancel()
        {
            // The early return keeps the cancel delegate from firing on a repeat call. base.Cancel
            // then sets the flag and cancels the children before the delegate runs.
            lock (_cancellingLock)
            {
                if (_isCancelRequested || _cancelInvoked)
                    return;
                _cancelInvoked = true;
            }

            base.Cancel();

            if (_cancelDelegate != null)
                _cancelDelegate();
        }

        private void WhenTransitioning(State fromState, State toState, Operation operation)
        {
            Validate.ParamNotNull(fromState, "fromState");
            Validate.ParamNotNull(toState, "toState");
            Validate.ParamNotNull(operation, "operation");

            _machine.AddTransitionItem(fromState, toState, operation);
        }

        public void AddOperation(Operation operation)
        {
            // Operations added here run while moving from Progressing to Finishing, in the order
            // they were added.
            WhenTransitioning(States.Progressing, States.Finishing, operation);
        }

        private string TruncateDescription(string description)
        {
            // Caps the logged operation text at 50 characters; e.g. an 80-character method
            // description keeps only its first 50.
            return description.Length > 50 ? description.Substring(0, 50) : description;
        }

        private void LogCurrentStatus(Operation operation, Exception e)
        {
            var logger = LogManager.BBMSLogger;
            var logId = LogConstants.LOG_ID_TASK;
            // One log line per status: task name, state, open transition or "none", operation or
            // "none", and the error text only when an exception is passed.
            logger.WriteToLog(logId, new string[]
                {
                    "TASK: ",
                    _name,
                    ", STATE: ",
                    _machine.CurrentState.Name,
                    ", TRANSITION: ",
                    _machine.IsInTransition ? _machine.CurrentTransition : "none",
                    ", OPERATION: ",
                    operation != null ? TruncateDescription(operation.Method.ToString()) : "none",
                    e != null ? ", ERROR: " + e : ""
                });
        }

        private void LogCurrentStatus(Operation operation)
        {
            LogCurrentStatus(operation, null);
        }

        private void LogCurrentStatus()
        {
            LogCurrentStatus(null, null);
        }

        private void LogDuration(long milliseconds)
        {
            var logger = LogManager.BBMSLogger;
            var logId = LogConstants.LOG_ID_TASK;
            logger.WriteToLog(logId, new string[]
                {
                    "TASK: ",
                    _name,
                    ", Duration: ",
                    milliseconds.ToString()
                });
        }

        public void Run()
        {
            LogCurrentStatus();

            // Timing covers only the operation loop, not the two status log writes.
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            // Each pass runs at most one operation; the loop stops once RunOneOperation reports
            // that the machine has reached a terminal state.
            while (RunOneOperation())
            {
            }
            sw.Stop();

            LogCurrentStatus();
            LogDuration(sw.ElapsedMilliseconds);
        }

        public bool RunOneOperation()
        {
            Operation nextOperation;
            if (TryGetNextOperation(out nextOperation))
            {
                try
                {
                    nextOperation();
                }
                catch (Exception e)
                {
                    // A throwing operation records the failure, notifies the exception delegate,
                    // and abandons the open transition without changing state. The next call then
                    // chooses Failed, or Canceled if a cancel was also requested, so the rest of
                    // that transition's queue never runs.
                    FailureReason = e;
                    if (_exceptionDelegate != null)
                        _exceptionDelegate(e);
                    _machine.FailedTransition();
                }
                finally
                {
                    // Runs whether or not the operation threw; FailureReason is null unless some
                    // operation has failed.
                    LogCurrentStatus(nextOperation, FailureReason);
                }
            }

            // This is the only place the handle is set, which releases IsEndedWait and Stop; once
            // the machine is terminal, it is set again on every call.
            if (_machine.HasEnded)
                _endedWaitHandle.Set();

            return !_machine.HasEnded;
        }

        public void RunOnThreadPool()
        {
            ThreadPool.QueueUserWorkItem((unused) =>
            {
                Run();
            });
        }

        public void RunOnThreadPoolAfter(TimeSpan delay)
        {
            // Does not run now: the timer ticks every Constants.TaskDelayInterval milliseconds and
            // counts this delay down, and the tick handler queues Run once nothing is left or a
            // cancel is requested.
            _currentMaxDelay = delay;
            _delayTimer.Interval = Constants.TaskDelayInterval;
            _delayTimer.AutoReset = true;
            Interlocked.Exchange(ref _delayRunQueued, 0);
            _delayTimer.Start();
        }

        private void OnDelayTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Example: a delay of four intervals counts down over four ticks, and the fifth tick
            // queues Run. A cancel request ends the wait early, and Run then passes from Starting
            // to Canceled.
            if (IsCancelRequested || _currentMaxDelay.TotalSeconds <= 0)
            {
                _currentMaxDelay = TimeSpan.FromSeconds(0);
                // The timer is stopped and a flag guards the queueing, so an auto-resetting timer
                // queues Run only once.
                _delayTimer.Stop();
                if (Interlocked.Exchange(ref _delayRunQueued, 1) == 0)
                    ThreadPool.QueueUserWorkItem((unused) =>
                    {
                        Run();
                    });
            }
            else
            {
                _currentMaxDelay -= TimeSpan.FromMilliseconds(Constants.TaskDelayInterval);
            }
        }

        public void RunOnNewThread()
        {
            RunOnNewThread(ApartmentState.MTA);
        }

        public void RunOnNewThread(ApartmentState state)
        {
            var thread = new Thread(Run);
            // Apartment state can only be set before Start, hence its place between creating and
            // starting the thread.
            thread.SetApartmentState(state);
            thread.Start();
        }

        /// <summary>
        /// Opens transitions as needed and closes any whose queue is empty, so transitions without
        /// operations pass straight through. Example: a fresh task with one AddOperation step opens
        /// and closes Pending to Starting and then Starting to Progressing, then opens Progressing
        /// to Finishing and returns that step. The method returns false only once the machine has
        /// ended.
        /// </summary>
        private bool TryGetNextOperation(out Operation operation)
        {
            operation = null;

            //eat transitions without operations
            while (!_machine.HasEnded && operation == null)
            {
                if (!_machine.IsInTransition)
                {
                    State desiredState = NextState();
                    _machine.StartTransitionTo(desiredState);
                }

                if (!_machine.TryGetNextOperation(out operation))
                    _machine.DoneTransition();
            }

            return operation != null;
        }

        public void WhenComplete(Operation operation)
        {
            // Runs during Finishing to Completed, after every AddOperation step, and only on the
            // path that ends in Completed; a cancel or failure before then skips it.
            WhenTransitioning(States.Finishing, States.Completed, operation);
        }

        public void IsEndedWait()
        {
            // Blocks until the task reaches a terminal state, which only happens while something
            // is running the task.
            _endedWaitHandle.WaitOne();
        }

        public static void Stop(Task task)
        {
            // Null is ignored. Otherwise this cancels, then waits for a run already in progress or
            // about to start to carry the task to Canceled or to its end.
            if (task != null)
            {
                task.Cancel();
                task.IsEndedWait();
            }
        }
    }
}
