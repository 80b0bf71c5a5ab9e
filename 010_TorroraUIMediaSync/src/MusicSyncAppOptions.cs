/*
 * Holds the start-up options: language id, parent window handle, device PIN and token, plus a flag
 * for a failed connection. Zero values mean not requested, so IsLanguageRequested,
 * IsParentWindowRequested and IsDeviceRequested just test for a non-zero value. Once Freeze is
 * called, every setter guarded by ValidateNotFrozen throws InvalidOperationException. All values
 * must therefore be set before freezing, and there is no way to unfreeze.
 */
namespace Torrora.UI.MediaSync
{
    using System;

    public class MusicSyncAppOptions
    {
        private bool _isFrozen;
        private int _languageId;
        private bool _allowDebugMessages;
        private IntPtr _parentHandle = IntPtr.Zero;
        private uint _devicePin;
        private string _deviceToken;
        /// <summary>
        /// Set only by ReportDeviceNotConnected, which has no freeze check and so still works after
        /// Freeze.
        /// </summary>
        private bool _connectFailed;

        public int LanguageId
        {
            get { return _languageId; }

            set
            {
                ValidateNotFrozen();

                this._languageId = value;
            }
        }

        public IntPtr ParentHandle
        {
            get { return _parentHandle; }

            set
            {
                ValidateNotFrozen();

                this._parentHandle = value;
            }
        }

        public uint DevicePin
        {
            get { return _devicePin; }

            set
            {
                ValidateNotFrozen();

                this._devicePin = value;
            }
        }

        public string DeviceToken
        {
            get { return _deviceToken; }

            set
            {
                ValidateNotFrozen();

                this._deviceToken = value;
            }
        }

        public bool IsFrozen
        {
            get { return _isFrozen; }
        }

        public bool IsLanguageRequested
        {
            // Example: a LanguageId of 0 reports false, which sends MediaSyncApplicationContext to
            // the registry for a language.
            get { return _languageId != 0; }
        }

        public bool IsParentWindowRequested
        {
            // IntPtr.Zero is the starting value, so a handle that was never set reports false.
            get { return _parentHandle != IntPtr.Zero; }
        }

        public bool IsDeviceRequested
        {
            get { return _devicePin != 0; }
        }

        public bool AllowDebugMessages
        {
            get
            {
                return false; // For now, always return false
            }

            set { _allowDebugMessages = value; }
        }

        public bool DidConnectionFail
        {
            get
            {
                return this._connectFailed;
            }
        }

        /// <summary>
        /// Prevents the object from being changeable
        /// </summary>
        /// <remarks>
        /// Must be called first thing in the code paths that will extract the appropriate optioned settings
        /// </remarks>
        public void Freeze()
        {
            this._isFrozen = true;
        }

        /// <summary>
        /// Reports to us that the device never got connected at any point in time. This should
        /// be used after the application has exited because it hit a time-out for trying to
        /// connect the device.
        /// </summary>
        public void ReportDeviceNotConnected()
        {
            this._connectFailed = true;
        }

        #region Private methods

        private void ValidateNotFrozen()
        {
            // Guards every setter except AllowDebugMessages, which stays writable after Freeze.
            if (_isFrozen)
                throw new InvalidOperationException();
        }

        #endregion
    }
}
