/*
 * Turns a bound value into a WPF Style by using the value's text as a resource key and looking it
 * up in the application's resources, returning null whenever no usable key or Style is found.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Honeywell.Style.Converters
{
    /// <summary>
    /// Generates Style instances from static resource keys
    /// </summary>
    public class HoneywellFontStyleConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value becomes a null string here, so the whitespace check below covers both
            // null and blank input.
            var child = value?.ToString();

            if (string.IsNullOrWhiteSpace(child))
            {
                return null;
            }

            try
            {
                // FindResource throws when the key is missing, and the catch turns that into null.
                // A resource that exists but is not a Style also yields null, through the 'as'
                // cast.
                return Application.Current.FindResource(child) as System.Windows.Style;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a binding that writes back receives null.
            return null;
        }
    }
}
