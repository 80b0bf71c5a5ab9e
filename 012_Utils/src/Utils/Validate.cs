/*
 * Argument and state checks shared by the libraries. Each check throws the exception its name
 * implies and does nothing when the value passes.
 */
using System;

namespace Torrora.Application.Utilities
{
    public static class Validate
    {
        public static void ParamNotNull(object param, string paramName)
        {
            if (param == null)
                throw new ArgumentNullException(paramName);
        }

        public static void ParamNotNullOrEmpty(string param, string paramName)
        {
            ParamNotNull(param, paramName);
            if (param.Length == 0)
                throw new ArgumentException("The value cannot be empty.", paramName);
        }

        public static void ParamNonNegative(int param, string paramName)
        {
            if (param < 0)
                throw new ArgumentOutOfRangeException(paramName);
        }

        /// <summary>
        /// An internal consistency check rather than an argument check.
        /// </summary>
        public static void AssertNotNull(object value)
        {
            if (value == null)
                throw new InvalidOperationException("A value that must be set is null.");
        }

        public static void AssertIsTrue<TException>(bool condition) where TException : Exception, new()
        {
            if (!condition)
                throw new TException();
        }

        public static void NotDisposed(DisposableBase instance)
        {
            if (instance.IsDisposed)
                throw new ObjectDisposedException(instance.GetType().FullName);
        }
    }
}
