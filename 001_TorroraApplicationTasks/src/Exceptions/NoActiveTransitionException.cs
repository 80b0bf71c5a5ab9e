/*
 * Signals finishing or failing a transition when none is open, keeping the machine name and
 * current state.
 */
using System;
using Torrora.Application.Tasks.States;

namespace Torrora.Application.Tasks.Exceptions
{
    class NoActiveTransitionException : ApplicationException
    {
        private readonly string _name;
        private readonly State _state;


        public NoActiveTransitionException(string name, State state)
        {
            _name = name;
            _state = state;
        }
    }
}
