/*
 * Base class that gives subclasses the standard dispose pattern. Public Dispose calls the virtual
 * Dispose(true) and then suppresses finalization, and IsDisposed reports whether disposal has
 * happened. The class declares no finalizer, so Dispose(false) is reached only if a subclass adds
 * one. Subclasses put cleanup in an override of Dispose(bool) and must call the base version so
 * that the flag gets set.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace Torrora.Application.Utilities
{
    /// <summary>
    /// Represents the base class to inherit from if your class:
    /// 1) has unmanaged resources to be disposed on the explicit client-level dispose() call
    /// 2) has managed disposable objects requiring disposal
    /// 3) wishes to subclass
    /// 
    /// This class is marked NoThrow because it is used for two purposes:
    /// 1) To release unmanged resources.  If something goes wrong, we just let it leak.  It isn't 
    /// gauranteed to be called anyway, and the process might be exiting in some cases.
    /// 2) To escort client-level Dispose() call with proper dispose pattern and to nicely bubble
    /// exceptions up to the user.  An external dependency that doesn't need to be thrown causes a 
    /// better user experience...HOWEVER, sometimes this isn't true.  In important cases such as
    /// closing a Database or Account connection, we do want to inform the user.  In such cases, we
    /// will reevaluate this NoThrow.
    /// </summary>
    [NoThrow]
    public abstract class DisposableBase : IDisposable
    {
        #region IDisposable Members
        // This code added to correctly implement the disposable pattern.
        private bool _disposed;
       
        /// <summary>
        /// Disposes the instance.  Subclasses put their cleanup code in Dispose(bool disposing).
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);
            //Don't call finilzer becuase cleanup actual occured.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Gets whether the instance has been disposed.
        /// </summary>
        public bool IsDisposed { get { return _disposed; } }

        /// <summary>
        /// This is where we dispose our private variables (if not invoked by the finalizer since using other members in finalizer can result in deadlock/finializing in random order?)
        /// </summary>
        /// <param name="disposing">True when called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set on every call, with disposing true or false. Repeated Dispose calls
            // reach overrides each time, so an override whose cleanup must run once should check
            // IsDisposed before calling base.
            _disposed = true;
        }

        #endregion

    }
}
