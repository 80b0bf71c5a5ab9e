/*
 * Base for a state graph. Subclasses supply the initial state and lookup by name. The shared
 * checks ask whether a state has a direct edge to another state, or reaches it through a chain of
 * edges, skipping edges that point back to the same state.
 */
using System.Collections.Generic;

namespace Torrora.Application.Tasks.States
{
    public abstract class StateMachineDefinition
    {
        public abstract State InitialState { get; }

        public abstract State StateByName(string name);

        public bool CanTransitionFromTo(State current, State desiredState)
        {
            if (current.CanTransitionTo(desiredState))
                return true;

            return false;
        }

        public bool CanEventuallyTransitionFromTo(State current, State desiredState)
        {
            return CanEventuallyTransitionFromTo(current, desiredState, new HashSet<State>());
        }

        private bool CanEventuallyTransitionFromTo(State current, State desiredState, HashSet<State> visited)
        {
            if (!visited.Add(current))
                return false;

            foreach (var transition in current.Transitions)
            {
                if (transition == desiredState)
                    return true;

                if (transition != current && CanEventuallyTransitionFromTo(transition, desiredState, visited))
                    return true;
            }

            return false;
        }
    }
}
