/*
 * Tracks one machine's current state and at most one open transition, and keeps queues of items to
 * hand out for each pair of states. StartTransitionTo opens a transition. TryGetNextOperation then
 * hands out its queued items one at a time, using an index that restarts at zero for every
 * transition. DoneTransition closes the transition by moving to its end state, while
 * FailedTransition closes it and leaves the state unchanged. Queues are keyed by the transition
 * name built from the two state names, so every pass over the same pair sees the same items.
 */
using System.Collections.Generic;
using Torrora.Application.Tasks.Exceptions;
using Torrora.Application.Utilities;

namespace Torrora.Application.Tasks.States
{
    [ThreadSafe]
    public class StateMachine<TTransitionQueueItem>
    {
        /// <summary>
        /// Joins state names into transition keys, e.g. Progressing and Finishing give "Progressing
        /// -&gt; Finishing".
        /// </summary>
        public const string TransitionNameStateSeparator = " -> ";

        private readonly StateMachineDefinition _definition;
        private readonly string _name;
        private State _current;
        private string _currentTransition;
        private State _currentTransitionEndState;
        /// <summary>
        /// Position of the next item to hand out from the open transition's queue; reset to 0
        /// whenever the transition closes.
        /// </summary>
        private int _currentTransitionItemIndex;
        
        /// <summary>
        /// Item queues keyed by transition name; a pair with no items added has no entry at all.
        /// </summary>
        private readonly Dictionary<string, List<TTransitionQueueItem>> _transitions;
        private readonly object _transitionLock = new object();

        public StateMachine(StateMachineDefinition definition, string name)
        {
            Validate.ParamNotNull(definition, "definition");

            _name = name;
            _definition = definition;
            _current = definition.InitialState;
            _transitions = new Dictionary<string, List<TTransitionQueueItem>>();
        }

        public void DoneTransition()
        {
            lock (_transitionLock)
            {
                if (!IsInTransition)
                    throw new NoActiveTransitionException(_name, _current);

                // The end state is read before ClearCurrentTransition, because clearing nulls it.
                _current = _currentTransitionEndState;
                ClearCurrentTransition();
            }
        }

        private void ClearCurrentTransition()
        {
            lock (_transitionLock)
            {
                _currentTransition = null;
                _currentTransitionEndState = null;
                _currentTransitionItemIndex = 0;
            }
        }

        public State CurrentState
        {
            get
            {
                return _current;
            }
        }

        public string CurrentTransition
        {
            get
            {
                return IsInTransition ? _currentTransition : "";
            }
        }

       public void StartTransitionTo(State desiredState)
        {
            lock (_transitionLock)
            {
                // The allowed-move check comes first, so a disallowed move reports
                // InvalidTransitionException even when a transition is already open.
                if (!_definition.CanTransitionFromTo(_current, desiredState))
                    throw new InvalidTransitionException(_name, _current, desiredState);

                if (IsInTransition)
                    throw new AlreadyHaveActiveTransitionException(_name, _current, desiredState);

                // A non-null transition name is what IsInTransition tests, so setting it marks the
                // transition as open.
                _currentTransition = GetTransitionName(_current, desiredState);
                _currentTransitionEndState = desiredState;
            }
        }

        private string GetTransitionName(State from, State to)
        {
            return from.Name + TransitionNameStateSeparator + to.Name;
        }

        public bool IsInTransition
        {
            get
            {
                lock (_transitionLock)
                {
                    return _currentTransition != null;
                }
            }
        }

        public bool HasEnded
        {
            get
            {
                lock (_transitionLock)
                {
                    // A state with no outgoing transitions is terminal, e.g. Completed, Canceled
                    // or Failed in the task definition; an open transition does not affect the
                    // answer.
                    if (_current.TransitionCount == 0)
                        return true;
                }

                return false;
            }
        }

        public void FailedTransition()
        {
            lock(_transitionLock)
            {
                if (!IsInTransition)
                    throw new NoActiveTransitionException(_name, _current);

                // Unlike DoneTransition, the current state is kept, so the next transition is
                // chosen again from the same state.
                ClearCurrentTransition();
            }
        }

        //how do they get to the StateMachine
        public void AddTransitionItem(State from, State to, TTransitionQueueItem item)
        {
            lock (_transitionLock)
            {
                List<TTransitionQueueItem> list;
                // Queues are created on the first item for a pair, so later items for the same
                // pair append in the order added.
                if (!TryGetTransitionList(from, to, out list))
                {
                    string name = GetTransitionName(from, to);
                    list = new List<TTransitionQueueItem>();
                    _transitions[name] = list;
                }

                list.Add(item);
            }
        }

        public bool TryGetTransitionList(State from, State to, out List<TTransitionQueueItem> list)
        {
            // Callers inside this class call this with _transitionLock already held.
            string name = GetTransitionName(from, to);
            return _transitions.TryGetValue(name, out list);
        }



        //how do they get from machine
        internal bool TryGetNextOperation(out TTransitionQueueItem item)
        {
            bool found = false;
            item = default(TTransitionQueueItem);

            lock (_transitionLock)
            {
                List<TTransitionQueueItem> items;
                // The key comes from the current state and the open transition's end state, so
                // callers open a transition first.
                if (TryGetTransitionList(_current, _currentTransitionEndState, out items))
                {
                    if (_currentTransitionItemIndex < items.Count)
                    {
                        item = items[_currentTransitionItemIndex];
                        // Advancing the index hands out each queued item once per pass through
                        // this transition; when the index reaches the count, false tells the
                        // caller the transition has no work left.
                        _currentTransitionItemIndex++;
                        found = true;
                    }
                }
            }

            return found;
        }
    }
}
