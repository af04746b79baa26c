using System;
using System.Runtime.InteropServices;
using System.Windows;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// A window cannot be sized below its MinWidth and MinHeight, also where it has no standard
    /// frame.
    /// </summary>
    public class MinimumSizeHelper : IWindowHook
    {
        public IntPtr WndProc(Window window, IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != NativeMethods.WM_GETMINMAXINFO)
            {
                return IntPtr.Zero;
            }
            var source = PresentationSource.FromVisual(window);
            if (source?.CompositionTarget == null)
            {
                return IntPtr.Zero;
            }

            // MinWidth and MinHeight are in device-independent units; the message wants pixels.
            var minimum = source.CompositionTarget.TransformToDevice.Transform(new Point(window.MinWidth, window.MinHeight));
            var info = (NativeMethods.MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(NativeMethods.MINMAXINFO));
            info.ptMinTrackSize.x = Math.Max(info.ptMinTrackSize.x, (int)Math.Ceiling(minimum.X));
            info.ptMinTrackSize.y = Math.Max(info.ptMinTrackSize.y, (int)Math.Ceiling(minimum.Y));
            Marshal.StructureToPtr(info, lParam, true);
            return IntPtr.Zero;
        }
    }
}
