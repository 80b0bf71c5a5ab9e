/*
 * A marker attribute with no members, allowed once on a class or method. Nothing in it enforces
 * that the marked code doesn't throw.
 */
using System;

namespace Torrora.Application.Utilities
{
    //This attribute is placed on methods or classes that should never throw exceptions. 
    //For example, methods that call back into native code, or take handles that are invalid etc.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class NoThrowAttribute : Attribute
    {
        public NoThrowAttribute()
        {
        }
    }
}
