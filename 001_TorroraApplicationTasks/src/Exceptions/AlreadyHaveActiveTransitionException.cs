/*
 * Signals starting a transition while another is still open; handlers of
 * InvalidTransitionException also catch it.
 */
using Torrora.Application.Tasks.States;

namespace Torrora.Application.Tasks.Exceptions
{
    class AlreadyHaveActiveTransitionException : InvalidTransitionException
    {
        public AlreadyHaveActiveTransitionException(string name, State current, State desired) 
            : base(name, current, desired)
        {
            
        }
    }
}
