/*
 * Makes a frameless window, when maximized, cover only its monitor's work area. Each window
 * message passes through the hook, which acts only on WM_GETMINMAXINFO for windows whose
 * WindowStyle is None. It finds the nearest monitor, reads its full and work rectangles, and
 * writes the maximized position and size into the structure the message points to.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// A maximized window without the standard frame fills the work area of its monitor instead of
    /// covering the taskbar.
    /// </summary>
    public class MaximizeWindowHelper : IWindowHook
    {
        public IntPtr WndProc(Window window, IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != NativeMethods.WM_GETMINMAXINFO || window.WindowStyle != WindowStyle.None)
            {
                return IntPtr.Zero;
            }

            var monitor = NativeMethods.MonitorFromWindow(hwnd, NativeMethods.MONITOR_DEFAULTTONEAREST);
            var monitorInfo = new NativeMethods.MONITORINFO { cbSize = Marshal.SizeOf(typeof(NativeMethods.MONITORINFO)) };
            // If there is no monitor handle or no monitor info, the structure keeps the values the
            // system filled in.
            if (monitor == IntPtr.Zero || !NativeMethods.GetMonitorInfo(monitor, ref monitorInfo))
            {
                return IntPtr.Zero;
            }

            var info = (NativeMethods.MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(NativeMethods.MINMAXINFO));
            var work = monitorInfo.rcWork;
            var area = monitorInfo.rcMonitor;
            // Position is relative to the monitor and size is the work area. For example, a
            // 1920x1080 monitor at 0,0 with a 40-pixel taskbar at the bottom gives position 0,0
            // and size 1920x1040.
            info.ptMaxPosition.x = work.left - area.left;
            info.ptMaxPosition.y = work.top - area.top;
            info.ptMaxSize.x = work.right - work.left;
            info.ptMaxSize.y = work.bottom - work.top;
            // Copies the edited structure back into the message's buffer, because the system reads
            // the answer from there.
            Marshal.StructureToPtr(info, lParam, true);
            return IntPtr.Zero;
        }
    }
}
