/*
 * Disposable contract exposing a readable and writable Success flag.
 */
using System;

namespace Torrora.Application.Tasks
{
    public interface ITransition : IDisposable
    {
        bool Success { get; set; }
    }
}
