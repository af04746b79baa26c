using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Honeywell.Style.Converters
{
    /// <summary>
    /// Value converter for hiding and showing steps within the progress control
    /// </summary>
    public class ProgressConverter : IValueConverter
    {
        /// <summary>
        /// Converts Active ID into boolean visibility
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The step number comes from ConverterParameter. Without a bound value or a parameter,
            // the step is hidden.
            if(value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }

            // An unparsable parameter leaves num at 0, so every non-negative value then shows the
            // step.
            double.TryParse(parameter.ToString(), out double num);

            // The bound value must be a boxed double. An int throws InvalidCastException. For
            // example, value 2 with parameter "3" gives Collapsed, and value 3 gives Visible.
            return (double)value >= num ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// N/A
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
