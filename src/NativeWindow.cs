using System;
using System.Windows;
using System.Windows.Interop;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The native window (HWND) of a WPF window, whose caption buttons and system menu can be
    /// switched on and off through its window style.
    /// </summary>
    public class NativeWindow : System.Windows.Forms.IWin32Window
    {
        private const int GwlStyle = -16;
        private const int WsMaximizeBox = 0x00010000;
        private const int WsMinimizeBox = 0x00020000;
        private const int WsSysMenu = 0x00080000;

        private NativeWindow(IntPtr handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// The window handle.
        /// </summary>
        public IntPtr Handle { get; private set; }

        /// <summary>
        /// Wraps the native window of a WPF window; the window must already have its handle
        /// (SourceInitialized or later).
        /// </summary>
        public static NativeWindow GetWindowFromWpf(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            return new NativeWindow(new WindowInteropHelper(window).Handle);
        }

        /// <summary>
        /// Whether the window shows a minimize button.
        /// </summary>
        public bool MinimizeBox
        {
            get { return HasStyle(WsMinimizeBox); }
            set { SetStyle(WsMinimizeBox, value); }
        }

        /// <summary>
        /// Whether the window shows a maximize button.
        /// </summary>
        public bool MaximizeBox
        {
            get { return HasStyle(WsMaximizeBox); }
            set { SetStyle(WsMaximizeBox, value); }
        }

        /// <summary>
        /// Whether the window has a system menu, and with it the close box.
        /// </summary>
        public bool SysMenu
        {
            get { return HasStyle(WsSysMenu); }
            set { SetStyle(WsSysMenu, value); }
        }

        private bool HasStyle(int style)
        {
            return (NativeMethods.GetWindowLong(Handle, GwlStyle) & style) != 0;
        }

        private void SetStyle(int style, bool on)
        {
            var current = NativeMethods.GetWindowLong(Handle, GwlStyle);
            NativeMethods.SetWindowLong(Handle, GwlStyle, on ? current | style : current & ~style);
        }
    }
}
