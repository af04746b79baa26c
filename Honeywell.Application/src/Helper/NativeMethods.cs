/*
 * Declares the user32 calls, constants and sequential structures that the maximize hook uses to
 * answer WM_GETMINMAXINFO from the monitor's rectangles.
 */
using System;
using System.Runtime.InteropServices;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// The Win32 calls and structures the window hooks use.
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_GETMINMAXINFO = 0x0024;
        /// <summary>
        /// Makes MonitorFromWindow return the closest monitor instead of a null handle when the
        /// window lies on none.
        /// </summary>
        public const int MONITOR_DEFAULTTONEAREST = 2;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// Field order must match the native layout, because the structure is copied to and from
        /// unmanaged memory by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MONITORINFO
        {
            /// <summary>
            /// Must hold the structure's byte size before GetMonitorInfo is called, or the call
            /// fails.
            /// </summary>
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);

        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);
    }
}
