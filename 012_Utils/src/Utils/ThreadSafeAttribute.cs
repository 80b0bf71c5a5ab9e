/*
 * A marker attribute with no members for types whose instances may be used from several threads.
 */
using System;

namespace Torrora.Application.Utilities
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ThreadSafeAttribute : Attribute
    {
    }
}
