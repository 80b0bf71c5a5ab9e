/*
 * Signals a requested state change that the current state does not allow.
 */
using System;
using Torrora.Application.Tasks.States;

namespace Torrora.Application.Tasks.Exceptions
{
    class InvalidTransitionException : Exception
    {

        public InvalidTransitionException(string name, State current, State desired)
        {
        }
    }
}
