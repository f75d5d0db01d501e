/*
 * Win32 constants for window ordering, GetWindowLong indices, extended window styles, list-view
 * messages and DuplicateHandle options. Also declares a callback shape for window enumeration and
 * a SetForegroundWindow wrapper that reports false instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32Ex
{
    #region WIN32 API For New Execute Process
    public static class HWnd
    {
        /// <summary>
        /// Special insert-after values for SetWindowPos. The call takes a handle, so a value such
        /// as -1 is passed as new IntPtr(-1).
        /// </summary>
        public const int HWND_TOPMOST = -1;
        public const int HWND_TOP = 0;
        public const int HWND_BOTTOM = 1;
        public const int HWND_NOTOPMOST = -2;
    }

    public static class GWLIndex
    {
        public const int GWL_EXSTYLE = -20;
        public const int GWL_HINSTANCE = -6;
        public const int GWL_ID = -12;
        public const int GWL_STYLE = -16;
        public const int GWL_USERDATA = -21;
        public const int GWL_WNDPROC = -4;
    }

    /// <summary>
    /// Bit flags combined with OR. WS_EX_OVERLAPPEDWINDOW 768 is 256 | 512, and WS_EX_PALETTEWINDOW
    /// 392 is 256 | 128 | 8. The zero entries are the defaults and cannot be tested with a mask.
    /// </summary>
    public static class ExtendedWindowStyle
    {
        public const int WS_EX_DLGMODALFRAME = 1;
        public const int WS_EX_NOPARENTNOTIFY = 4;
        public const int WS_EX_TOPMOST = 8;
        public const int WS_EX_ACCEPTFILES = 16;
        public const int WS_EX_TRANSPARENT = 32;
        public const int WS_EX_MDICHILD = 64;
        public const int WS_EX_TOOLWINDOW = 128;
        public const int WS_EX_WINDOWEDGE = 256;
        public const int WS_EX_CLIENTEDGE = 512;
        public const int WS_EX_CONTEXTHELP = 1024;
        public const int WS_EX_RIGHT = 4096;
        public const int WS_EX_LEFT = 0;
        public const int WS_EX_RTLREADING = 8192;
        public const int WS_EX_LTRREADING = 0;
        public const int WS_EX_LEFTSCROLLBAR = 16384;
        public const int WS_EX_RIGHTSCROLLBAR = 0;
        public const int WS_EX_CONTROLPARENT = 65536;
        public const int WS_EX_STATICEDGE = 131072;
        public const int WS_EX_APPWINDOW = 262144;
        public const int WS_EX_OVERLAPPEDWINDOW = 768;
        public const int WS_EX_PALETTEWINDOW = 392;
        public const int WS_EX_LAYERED = 524288;
        public const int WS_EX_NOINHERITLAYOUT = 1048576;
        public const int WS_EX_NOREDIRECTIONBITMAP = 2097152;
        public const int WS_EX_LAYOUTRTL = 4194304;
        public const int WS_EX_COMPOSITED = 33554432;
        public const int WS_EX_NOACTIVATE = 134217728;
    }

    public static class ListViewMessage
    {
        /// <summary>
        /// Later list-view messages are offsets from First; for example, SetExtendedStyle is 4096 +
        /// 54 = 4150.
        /// </summary>
        public const int First = 4096;
        public const int SetExtendedStyle = (First + 54);
        public const int GetExtendedStyle = (First + 55);
    }

    public static class DuplicateOptions
    {
        public const int DUPLICATE_CLOSE_SOURCE = 0x00000001;
        public const int DUPLICATE_SAME_ACCESS = 0x00000002;
    }

    /// <summary>
    /// Under EnumWindows, returning false from this callback stops the enumeration.
    /// </summary>
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    #endregion

    public static class WindowAPI
    {
        /// <summary>
        /// EntryPoint binds the private method to the native export, so the public wrapper can use
        /// the plain name.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool NativeSetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Brings the window to the front; false where user32 does not exist (Mono on Linux).
        /// </summary>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            // Any exception from the call gives false, not only a missing library, so callers
            // cannot tell a failed call from a refused one.
            try
            {
                return NativeSetForegroundWindow(hWnd);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
