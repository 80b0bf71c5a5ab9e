/*
 * One named node of a state graph, holding its outgoing edges in insertion order. Edges can be
 * added until Freeze, and each destination may appear only once. The order matters because
 * Task.States.GetNext walks Transitions in that order. StateMachine.HasEnded treats a state with
 * no edges as terminal.
 */
using System;
using System.Collections.Generic;
using Torrora.Application.Utilities;

namespace Torrora.Application.Tasks.States
{
    public class State
    {
        public bool _frozen = false;
        private readonly string _name;

        private readonly List<State> _transitions;

        public State(string name)
        {
            Validate.ParamNotNullOrEmpty(name, "name");

            _name = name;
            _transitions = new List<State>();
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public bool CanTransitionTo(State destination)
        {
            // Compares by reference, since State does not override equality, so only the same
            // instance counts as a destination.
            return _transitions.Contains(destination);
        }

        public int TransitionCount
        {
            get
            {
                return _transitions.Count;
            }
        }

        public void Freeze()
        {
            _frozen = true;
        }

        public void AddTransitionTo(State destination)
        {
            if (_frozen)
                throw new InvalidOperationException();

            // A duplicate edge throws instead of being ignored, which keeps every destination
            // unique in the list.
            if (_transitions.Contains(destination))
                throw new ArgumentOutOfRangeException("destination");

            _transitions.Add(destination);
        }

        public IEnumerable<State> Transitions
        {
            get 
            {
                // Yields items one by one, so callers get a sequence they cannot cast back to the
                // list and change.
                foreach (State state in _transitions)
                    yield return state;
            }
        }
    }
}
