// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Caliburn.Micro
{
    /// <summary>
    /// Finds the view of a view model by name: X.ViewModels.FooViewModel is shown by X.Views.FooView
    /// (or FooView in the view model's own namespace), searched in AssemblySource and the view
    /// model's assembly.
    /// </summary>
    public static class ViewLocator
    {
        /// <summary>
        /// Creates the view of a view type.
        /// </summary>
        public static Func<Type, UIElement> GetOrCreateViewType = viewType =>
        {
            if (viewType.IsInterface || viewType.IsAbstract || !typeof(UIElement).IsAssignableFrom(viewType))
                return new TextBlock { Text = "Cannot create " + viewType.FullName + "." };

            try
            {
                return (UIElement)Activator.CreateInstance(viewType);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        };

        /// <summary>
        /// Gives the view type of a view model type (model type, display location, context), or null.
        /// </summary>
        public static Func<Type, DependencyObject, object, Type> LocateTypeForModelType = (modelType, displayLocation, context) =>
        {
            var name = modelType.Name;
            var tick = name.IndexOf('`');
            if (tick >= 0)
                name = name.Substring(0, tick);
            if (!name.EndsWith("ViewModel"))
                return null;

            var viewName = name.Substring(0, name.Length - "Model".Length);
            var space = modelType.Namespace ?? string.Empty;
            var viewSpace = string.Join(".", space.Split('.').Select(part => part == "ViewModels" ? "Views" : part));
            var candidates = new[] { viewSpace + "." + viewName, space + "." + viewName };
            var assemblies = AssemblySource.Instance.Concat(new[] { modelType.Assembly }).Distinct().ToList();

            return candidates
                .SelectMany(candidate => assemblies.Select(assembly => assembly.GetType(candidate, false)))
                .FirstOrDefault(type => type != null && typeof(UIElement).IsAssignableFrom(type));
        };

        /// <summary>
        /// The view for a model: the view the screen already has under this context when it is
        /// not a window and is placed nowhere or at displayLocation, else a new one.
        /// </summary>
        internal static UIElement LocateForModel(object model, DependencyObject displayLocation, object context)
        {
            if ((model as Screen)?.GetView(context) is UIElement cached && IsFree(cached, displayLocation))
                return cached;

            var viewType = LocateTypeForModelType(model.GetType(), displayLocation, context);
            return viewType == null
                ? new TextBlock { Text = "Cannot find view for " + model.GetType().FullName + "." }
                : GetOrCreateViewType(viewType);
        }

        private static bool IsFree(UIElement view, DependencyObject displayLocation)
        {
            var parent = (view as FrameworkElement)?.Parent;
            return !(view is Window)
                   && (parent == null ? VisualTreeHelper.GetParent(view) == null : parent == displayLocation);
        }
    }
}
