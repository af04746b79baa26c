// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        /// <summary>
        /// Shows the view of the model as a modal window and returns its DialogResult.
        /// </summary>
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        /// <summary>
        /// Shows the view of the model in a window that is not modal.
        /// </summary>
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    /// <summary>
    /// Shows view models in windows: the view is located and bound, a view that is not a Window is
    /// wrapped in one, the screen is active while the window is open and closed with it.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        private static readonly ConditionalWeakTable<object, Window> HostWindows = new ConditionalWeakTable<object, Window>();
        private static readonly ConditionalWeakTable<Window, object> Dialogs = new ConditionalWeakTable<Window, object>();

        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = CreateWindow(rootModel, true, context, settings);
            Dialogs.Add(window, null);
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                Dialogs.Remove(window);
            }
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            CreateWindow(rootModel, false, context, settings).Show();
        }

        internal static Window GetHostWindow(object view)
        {
            Window window;
            return HostWindows.TryGetValue(view, out window) ? window : null;
        }

        internal static bool IsDialog(Window window)
        {
            object unused;
            return Dialogs.TryGetValue(window, out unused);
        }

        internal static Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            var view = ViewLocator.LocateForModel(rootModel, null, context);
            ViewModelBinder.Bind(rootModel, view, context);

            var window = view as Window;
            if (window == null)
            {
                window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
                if (rootModel is Screen)
                    window.SetBinding(Window.TitleProperty, new Binding("DisplayName") { Source = rootModel, Mode = BindingMode.OneWay });
                HostWindows.Remove(view);
                HostWindows.Add(view, window);
            }

            if (isDialog && window.Owner == null)
            {
                var application = System.Windows.Application.Current;
                var owner = application?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application?.MainWindow;
                if (owner != null && owner != window && owner.IsVisible)
                {
                    window.Owner = owner;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
            }

            ApplySettings(window, settings);
            Conduct(rootModel, window);
            return window;
        }

        /// <summary>
        /// The screen is activated now; the window's closing asks CanClose, its closing closes the
        /// screen.
        /// </summary>
        private static void Conduct(object rootModel, Window window)
        {
            var screen = rootModel as Screen;
            if (screen == null)
                return;

            screen.Activate();

            CancelEventHandler closing = (sender, e) =>
            {
                var canClose = true;
                screen.CanClose(result => canClose = result);
                if (!canClose)
                    e.Cancel = true;
            };
            EventHandler closed = null;
            closed = (sender, e) =>
            {
                window.Closing -= closing;
                window.Closed -= closed;
                screen.Deactivate(true);
            };
            window.Closing += closing;
            window.Closed += closed;
        }

        /// <summary>
        /// Sets each setting on the window property of the same name (WindowState, SizeToContent...).
        /// </summary>
        private static void ApplySettings(Window window, IDictionary<string, object> settings)
        {
            if (settings == null)
                return;

            foreach (var setting in settings)
            {
                var property = ConventionManager.GetPropertyCaseInsensitive(window.GetType(), setting.Key);
                if (property == null || !property.CanWrite)
                    continue;

                var type = property.PropertyType;
                var value = setting.Value;
                if (value != null && !type.IsInstanceOfType(value))
                {
                    value = value is string text
                        ? TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text)
                        : type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }

                property.SetValue(window, value, null);
            }
        }
    }
}
