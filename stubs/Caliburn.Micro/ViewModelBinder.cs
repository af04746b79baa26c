// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    /// <summary>
    /// Binds a view to its view model by name: a named element whose name is a method of the view
    /// model calls it (guarded by a Can&lt;Name&gt; property), one whose name is a property binds
    /// to it through the element's conventional property.
    /// </summary>
    public static class ViewModelBinder
    {
        private static readonly ConditionalWeakTable<FrameworkElement, object> BoundModels = new ConditionalWeakTable<FrameworkElement, object>();

        /// <summary>
        /// Hooks the named elements to same-named methods; returns the elements left unbound.
        /// </summary>
        public static Func<IEnumerable<FrameworkElement>, Type, IEnumerable<FrameworkElement>> BindActions = (namedElements, viewModelType) =>
        {
            var unmatched = new List<FrameworkElement>();
            foreach (var element in namedElements)
            {
                var method = viewModelType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == element.Name && !m.IsSpecialName && !m.ContainsGenericParameters)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (method == null)
                {
                    unmatched.Add(element);
                    continue;
                }

                AttachAction(element, method);
                var guard = ConventionManager.GetPropertyCaseInsensitive(viewModelType, "Can" + element.Name);
                if (guard != null && BindingOperations.GetBindingBase(element, UIElement.IsEnabledProperty) == null)
                    element.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name) { Mode = BindingMode.OneWay });
            }

            return unmatched;
        };

        /// <summary>
        /// Sets the view's DataContext, binds its named elements, attaches the view to the screen
        /// and raises OnViewLoaded each time the view is loaded, then OnViewReady.
        /// </summary>
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            var element = view as FrameworkElement;
            if (element == null)
                return;

            object bound;
            if (BoundModels.TryGetValue(element, out bound) && ReferenceEquals(bound, viewModel))
                return;
            BoundModels.Remove(element);
            BoundModels.Add(element, viewModel);

            element.DataContext = viewModel;
            var viewModelType = viewModel.GetType();
            BindProperties(BindActions(FindNamedElements(element), viewModelType), viewModelType);

            var screen = viewModel as Screen;
            if (screen == null)
                return;

            screen.AttachView(element, context);
            if (element.IsLoaded)
                RaiseLoaded(screen, element);

            // Each time the view is shown again (loaded into a window anew), the screen hears of it
            // again, while the view stays bound to it.
            element.Loaded += (sender, e) =>
            {
                object current;
                if (BoundModels.TryGetValue(element, out current) && ReferenceEquals(current, screen))
                    RaiseLoaded(screen, element);
            };
        }

        private static void RaiseLoaded(Screen screen, FrameworkElement element)
        {
            screen.RaiseViewLoaded(element);
            element.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => screen.RaiseViewReady(element)));
        }

        private static void BindProperties(IEnumerable<FrameworkElement> elements, Type viewModelType)
        {
            foreach (var element in elements)
            {
                var property = ConventionManager.GetPropertyCaseInsensitive(viewModelType, element.Name);
                var convention = ConventionManager.GetElementConvention(element.GetType());
                if (property == null || convention == null)
                    continue;

                var bindableProperty = convention.GetBindableProperty(element);
                if (ConventionManager.SetBindingWithoutBindingOverwrite(viewModelType, property.Name, property, element, convention, bindableProperty)
                    && element is Selector selector && bindableProperty == ItemsControl.ItemsSourceProperty)
                {
                    ConventionManager.BindSelectedItem(viewModelType, property.Name, selector);
                }
            }
        }

        /// <summary>
        /// The named elements of the view's logical tree; a nested view (UserControl, Window) is
        /// listed but not entered.
        /// </summary>
        private static List<FrameworkElement> FindNamedElements(FrameworkElement root)
        {
            var result = new List<FrameworkElement>();
            var pending = new Queue<DependencyObject>();
            pending.Enqueue(root);
            while (pending.Count > 0)
            {
                var current = pending.Dequeue();
                if (current != root)
                {
                    var element = current as FrameworkElement;
                    if (element != null && !string.IsNullOrEmpty(element.Name))
                        result.Add(element);
                    if (current is UserControl || current is Window)
                        continue;
                }

                foreach (var child in LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>())
                    pending.Enqueue(child);
            }

            return result;
        }

        /// <summary>
        /// The view model bound to the nearest view around the element, as an action bubbles up to
        /// its view's model whatever DataContext the element has.
        /// </summary>
        private static object FindBoundModel(DependencyObject element, Type modelType)
        {
            for (var current = element; current != null; current = (current is Visual ? VisualTreeHelper.GetParent(current) : null) ?? LogicalTreeHelper.GetParent(current))
            {
                object model;
                if (current is FrameworkElement view && BoundModels.TryGetValue(view, out model) && modelType.IsInstanceOfType(model))
                    return model;
            }

            return null;
        }

        /// <summary>
        /// Buttons and menu items call the method on Click, selectors on SelectionChanged, other
        /// elements on a left mouse click. Parameters take the event arguments, the element or its
        /// DataContext by type.
        /// </summary>
        private static void AttachAction(FrameworkElement element, MethodInfo method)
        {
            Action<object> invoke = args =>
            {
                var target = FindBoundModel(element, method.DeclaringType) ?? element.DataContext;
                if (!method.DeclaringType.IsInstanceOfType(target))
                    return;

                var values = method.GetParameters().Select(p =>
                    p.ParameterType == typeof(object) ? element
                    : p.ParameterType.IsInstanceOfType(args) ? args
                    : p.ParameterType.IsInstanceOfType(element) ? element
                    : p.ParameterType.IsInstanceOfType(target) ? target
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                try
                {
                    method.Invoke(target, values);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            };

            if (element is ButtonBase button)
                button.Click += (sender, e) => invoke(e);
            else if (element is MenuItem menuItem)
                menuItem.Click += (sender, e) => invoke(e);
            else if (element is Selector selector)
                selector.SelectionChanged += (sender, e) => invoke(e);
            else
                element.MouseLeftButtonUp += (sender, e) => invoke(e);
        }
    }
}
