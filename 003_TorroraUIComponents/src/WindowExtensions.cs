/*
 * Flashes a form's caption and/or taskbar button through the Win32 FlashWindowEx call. FlashWindow
 * fills the native FLASHWINFO layout from the form's handle and the chosen options, then passes it
 * by reference. WindowFlashOptions mirrors the native flag values, so members can be combined with
 * bitwise OR.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    /// <summary>
    /// Form extensions.
    /// </summary>
    public static class WindowExtensions
    {
        [DllImport("user32.dll")]
        private static extern Int32 FlashWindowEx(ref FlashInfo pwfi);

        [DllImport("user32.dll")]
        public static extern Int32 GetForegroundWindow();

        /// <summary>
        /// The field order and sizes must match the native FLASHWINFO structure, because the struct
        /// is passed by reference to FlashWindowEx.
        /// </summary>
        private struct FlashInfo
        {
            public uint Size;
            public IntPtr Handle;
            public WindowFlashOptions FlashOptions;
            public uint Count;
            public uint Timeout;
        }

        public static void FlashWindow(Form window, WindowFlashOptions options)
        {
            // Size must hold the structure's byte size. Count asks for the largest possible number
            // of flashes, and the zero Timeout selects the system cursor blink rate.
            var info = new FlashInfo
            {
                Size = (uint)Marshal.SizeOf(typeof(FlashInfo)),
                Handle = window.Handle,
                FlashOptions = options,
                Count = uint.MaxValue,
            };
            FlashWindowEx(ref info);
        }
    }

    /// <summary>
    /// Options for flashing a Win32 window.
    /// </summary>
    [Flags]
    public enum WindowFlashOptions : uint
    {
        /// <summary>
        /// Stop flashing. The window is restored to its original state.
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Flash the window caption.
        /// </summary>
        FlashCaption = 1,

        /// <summary>
        /// Flash the taskbar button.
        /// </summary>
        FlashTray = 2,

        /// <summary>
        /// Flash both the window caption and the taskbar button.
        /// </summary>
        FlashAll = FlashCaption | FlashTray,

        /// <summary>
        /// Flashes continuously until the call is repeated with Stop.
        /// </summary>
        UntilStopped = 4,

        [EditorBrowsable(EditorBrowsableState.Never)]
        UnusedForeground = 8,

        /// <summary>
        /// Flash continuously, until the window comes to the foreground.
        /// </summary>
        UntilFocus = 12,

        /// <summary>
        /// Flash both the window caption and the taskbar button, 
        /// until the window comes to the foreground.
        /// </summary>
        FlashAllUntilFocus = FlashAll | UntilFocus
    }
}
