/*
 * A marker attribute with no members for code that code-coverage figures leave out.
 */
using System;

namespace Torrora.Application.Utilities
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class CoverageExcludeAttribute : Attribute
    {
    }
}
