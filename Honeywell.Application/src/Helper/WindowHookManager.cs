using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// Hooks the message loop of every window of the application once it is loaded and hands each
    /// message to the registered hooks in registration order, until one marks it handled.
    /// </summary>
    public class WindowHookManager : IWindowHookService
    {
        private readonly List<IWindowHook> _hooks = new List<IWindowHook>();

        public WindowHookManager()
        {
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(OnWindowLoaded));
        }

        public void RegisterHook(IWindowHook hook)
        {
            _hooks.Add(hook);
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            var window = (Window)sender;
            var source = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
            source?.AddHook((IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
                WndProc(window, hwnd, msg, wParam, lParam, ref handled));
        }

        private IntPtr WndProc(Window window, IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            var result = IntPtr.Zero;
            foreach (var hook in _hooks)
            {
                result = hook.WndProc(window, hwnd, msg, wParam, lParam, ref handled);
                if (handled)
                {
                    break;
                }
            }
            return result;
        }
    }
}
