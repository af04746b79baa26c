// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    /// <summary>
    /// Which dependency property of an element a same-named view model property binds to.
    /// </summary>
    public class ElementConvention
    {
        public Func<DependencyObject, DependencyProperty> GetBindableProperty { get; set; }
    }

    public static class ConventionManager
    {
        private static readonly Dictionary<Type, ElementConvention> Conventions = new Dictionary<Type, ElementConvention>();

        static ConventionManager()
        {
            AddConvention<FrameworkElement>(UIElement.VisibilityProperty);
            AddConvention<ContentControl>(ContentControl.ContentProperty);
            AddConvention<TextBlock>(TextBlock.TextProperty);
            AddConvention<TextBox>(TextBox.TextProperty);
            AddConvention<PasswordBox>(null);
            AddConvention<ToggleButton>(ToggleButton.IsCheckedProperty);
            AddConvention<ItemsControl>(ItemsControl.ItemsSourceProperty);
            AddConvention<Image>(Image.SourceProperty);
            AddConvention<RangeBase>(RangeBase.ValueProperty);
            AddConvention<DatePicker>(DatePicker.SelectedDateProperty);
        }

        private static void AddConvention<T>(DependencyProperty property)
        {
            Conventions[typeof(T)] = new ElementConvention { GetBindableProperty = element => property };
        }

        /// <summary>
        /// The property of that name, the exact spelling first, then any casing; or null.
        /// </summary>
        public static PropertyInfo GetPropertyCaseInsensitive(Type type, string propertyName)
        {
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            return properties.FirstOrDefault(p => p.Name == propertyName)
                   ?? properties.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The convention of the element type or of its nearest base type.
        /// </summary>
        public static ElementConvention GetElementConvention(Type elementType)
        {
            for (var type = elementType; type != null; type = type.BaseType)
            {
                ElementConvention convention;
                if (Conventions.TryGetValue(type, out convention))
                    return convention;
            }

            return null;
        }

        /// <summary>
        /// Binds the element's property to path unless it is bound already. Bool to Visibility is
        /// converted; a Content bound to a model shows the model's view.
        /// </summary>
        public static bool SetBindingWithoutBindingOverwrite(Type viewModelType, string path, PropertyInfo property,
            FrameworkElement element, ElementConvention convention, DependencyProperty bindableProperty)
        {
            if (bindableProperty == null || BindingOperations.GetBindingBase(element, bindableProperty) != null)
                return false;

            var binding = new Binding(path);
            if (property.GetSetMethod() == null)
                binding.Mode = BindingMode.OneWay;
            if (bindableProperty == TextBox.TextProperty)
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            if (bindableProperty == UIElement.VisibilityProperty && property.PropertyType == typeof(bool))
                binding.Converter = new BooleanToVisibilityConverter();
            if (bindableProperty == ContentControl.ContentProperty && !IsPlainValue(property.PropertyType))
            {
                binding.Converter = new ModelToViewConverter();
                binding.ConverterParameter = element;
            }

            BindingOperations.SetBinding(element, bindableProperty, binding);
            return true;
        }

        /// <summary>
        /// Binds a selector's SelectedItem to Active/Selected/Current + the singular of its items
        /// property, when the view model has one.
        /// </summary>
        internal static void BindSelectedItem(Type viewModelType, string path, Selector selector)
        {
            var singular = path.EndsWith("ies") ? path.Substring(0, path.Length - 3) + "y"
                : path.EndsWith("s") ? path.Substring(0, path.Length - 1) : path;
            foreach (var prefix in new[] { "Active", "Selected", "Current" })
            {
                var property = GetPropertyCaseInsensitive(viewModelType, prefix + singular);
                if (property == null)
                    continue;

                SetBindingWithoutBindingOverwrite(viewModelType, property.Name, property, selector, null, Selector.SelectedItemProperty);
                return;
            }
        }

        private static bool IsPlainValue(Type type)
        {
            return type == typeof(string) || type.IsValueType || typeof(UIElement).IsAssignableFrom(type);
        }

        /// <summary>
        /// Turns a model into its located and bound view (the parameter is the element showing it);
        /// plain values and models with no view pass through.
        /// </summary>
        private class ModelToViewConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null || IsPlainValue(value.GetType()))
                    return value;
                if (!(value is Screen) && ViewLocator.LocateTypeForModelType(value.GetType(), null, null) == null)
                    return value;

                var view = ViewLocator.LocateForModel(value, parameter as DependencyObject, null);
                ViewModelBinder.Bind(value, view, null);
                return view;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
