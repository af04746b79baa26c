/*
 * Converts a bound bool to Visibility: true gives Visible and false gives Collapsed. ConvertBack
 * always returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace UnifyTool.Module.Report.Views
{
    public class BoolConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null value returns UnsetValue, so the binding falls back to the property's
                // default or fallback value.
                return DependencyProperty.UnsetValue;
            }

            Visibility ret = Visibility.Visible;
            // Any non-null value that is not a bool throws here on the cast.
            bool boolvalue = (bool)value;
            if (boolvalue)
            {
                ret = Visibility.Visible;
            }
            else
            {
                ret = Visibility.Collapsed;
            }
            return ret;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
                return null;           
        }

    
    }
}
