using System;
using System.Windows;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Handler of the window messages of one window; set handled to stop the message there.
    /// </summary>
    public interface IWindowHook
    {
        IntPtr WndProc(Window window, IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled);
    }
}
