// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>
    /// Runs work on the dispatcher of the running WPF application. Without one (PresentationFramework
    /// not loaded, or no Application), the work runs on the calling thread.
    /// </summary>
    internal static class UiThread
    {
        private static bool _wpfLoaded;

        public static void Invoke(Action action)
        {
            if (WpfLoaded())
                ApplicationDispatcher.Invoke(action);
            else
                action();
        }

        public static void BeginInvoke(Action action)
        {
            if (WpfLoaded())
                ApplicationDispatcher.BeginInvoke(action);
            else
                action();
        }

        private static bool WpfLoaded()
        {
            return _wpfLoaded
                   || (_wpfLoaded = AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework"));
        }
    }

    /// <summary>
    /// Kept apart from UiThread: its bodies name WPF types, so they only run when WPF is loaded.
    /// </summary>
    internal static class ApplicationDispatcher
    {
        public static void Invoke(Action action)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        public static void BeginInvoke(Action action)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher == null)
                action();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
