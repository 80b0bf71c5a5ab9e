/*
 * Cancels Windows AutoPlay while a form of this application has focus. The constructor registers
 * the shell's "QueryCancelAutoPlay" window message once and keeps its id. The host form must pass
 * every message from its own WndProc override to WndProc here. When that message arrives, the
 * cancel value is written both to the window's dialog-result slot and to the message result.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Torrora.UI.MediaSync
{
    internal class AutoplayInterceptor
    {
        private const int DialogResultIndex = 0;
        private const string NameOfAutoPlayMessage = "QueryCancelAutoPlay";
        public static readonly IntPtr CancelAutoPlayResult = new IntPtr(1);
        public static readonly IntPtr DoAutoPlayResult = new IntPtr(0);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Int32 RegisterWindowMessage(string messageName);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern Int32 SetWindowLong(IntPtr windowHandle, Int32 index, Int32 newValue);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr(IntPtr windowHandle, Int32 index, IntPtr newValue);

        /// <summary>
        /// Session-wide id that RegisterWindowMessage returns for the AutoPlay query; it is
        /// compared against every message passed to WndProc.
        /// </summary>
        private readonly Int32 _autoplayMessageId;

        public AutoplayInterceptor()
        {
            _autoplayMessageId = RegisterWindowMessage(NameOfAutoPlayMessage);
        }

        /// <summary>
        /// The 32-bit user32 exports only SetWindowLong, so the pointer-sized SetWindowLongPtr is
        /// called only when IntPtr is 8 bytes.
        /// </summary>
        private static void SetDialogResult(IntPtr windowHandle, IntPtr newValue)
        {
            if (IntPtr.Size == 4)
            {
                SetWindowLong(windowHandle, DialogResultIndex, newValue.ToInt32());
            }
            else
            {
                SetWindowLongPtr(windowHandle, DialogResultIndex, newValue);
            }
        }

        /// <summary>
        /// Other messages pass through untouched, and the caller still handles them itself.
        /// </summary>
        public void WndProc(Form form, ref Message m)
        {
            if (m.Msg == _autoplayMessageId)
            {
                SetDialogResult(form.Handle, CancelAutoPlayResult);
                m.Result = CancelAutoPlayResult;
            }
        }
    }
}
