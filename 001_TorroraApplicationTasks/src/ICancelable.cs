/*
 * Cancellation that can be requested, checked, thrown on, and passed to child cancelables.
 */
using Torrora.Application.Utilities;
namespace Torrora.Application.Tasks
{
    public interface ICancelable
    {
        void Cancel();
        void AddChild(ICancelable child);
        bool IsCancelRequested {get;}
        void ThrowIfCancelRequested();
    }
}
