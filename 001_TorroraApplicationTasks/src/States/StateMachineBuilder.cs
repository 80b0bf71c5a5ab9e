/*
 * Builds a state graph by name, then freezes it into the definition it hands out. States are added
 * by name and edges only between existing names. The first state added becomes the initial state
 * unless SetInitialState picks another. Construct freezes the builder and every state, after which
 * all mutating calls throw InvalidOperationException. It returns this same object rather than a
 * copy.
 */
using System;
using System.Collections.Generic;

namespace Torrora.Application.Tasks.States
{
    public class StateMachineBuilder : StateMachineDefinition
    {
        private bool _frozen;
        private readonly List<State> _states;
        
        private State _initialState;

        public StateMachineBuilder()
        {
            _states = new List<State>();
        }

        public override State InitialState
        {
            get
            {
                return _initialState;
            }
        }

        private bool ContainsState(string name)
        {
            State state;
            return TryGetState(name, out state);
        }

        public override State StateByName(string name)
        {
            State state;
            if (!TryGetState(name, out state))
                throw new ArgumentOutOfRangeException("name");

            return state;
        }

        private bool TryGetState(string name, out State state)
        {
            foreach (State existingState in _states)
            {
                // Names match ordinally ignoring case, so "pending" finds "Pending", and AddState
                // rejects "pending" as a duplicate of it.
                if (string.Compare(name, existingState.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    state = existingState;
                    return true;
                }
            }

            state = null;
            return false;
        }

        /// <summary>
        /// Puts the caller's parameter name into the ArgumentOutOfRangeException, so fromName and
        /// toName failures can be told apart.
        /// </summary>
        private State ValidateStateExists(string name, string paramName)
        {
            State state;
            if (!TryGetState(name, out state))
                throw new ArgumentOutOfRangeException(paramName);
            return state;
        }

        public StateMachineDefinition Construct()
        {
            Freeze();
            return this;
        }

        public void Freeze()
        {
            // States are frozen too, because State.AddTransitionTo could otherwise still add edges
            // to a state reached through StateByName.
            _frozen = true;
            foreach (State state in _states)
                state.Freeze();
        }

        public void ValidateNotFrozen()
        {
            if (_frozen)
                throw new InvalidOperationException();
        }

        public void AddState(string name)
        {
            ValidateNotFrozen();

            if (ContainsState(name))
                throw new ArgumentException(name);

            var state = new State(name);
            _states.Add(state);

            // Only the first added state becomes the default initial state; later additions leave
            // it unchanged.
            if (_initialState == null)
            {
                _initialState = state;
            }
        }

        public void AddTransitionFromTo(string fromName, string toName)
        {
            ValidateNotFrozen();

            State from = ValidateStateExists(fromName, "fromName");
            State to = ValidateStateExists(toName, "toName");
            from.AddTransitionTo(to);
        }

        public void SetInitialState(string name)
        {
            ValidateNotFrozen();

            _initialState = ValidateStateExists(name, "name");
        }
    }
}
