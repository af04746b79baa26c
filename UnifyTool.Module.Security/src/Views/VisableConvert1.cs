/*
 * Binding converter that shows a Device's progress element while ProgressStatus is "Running" or
 * whenever ProgressFrom is non-empty, and collapses it otherwise. Collapsed frees the element's
 * layout space rather than just hiding it.
 */
using System;
using System.Windows;
using System.Windows.Data;
namespace UnifyTool.Module.Security.Views
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class VisableConvert1 : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter,
        System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            // The value is cast straight to Device, so any other type throws InvalidCastException.
            string progsts = ((UnifyTool.Module.BasicSetting.Device)value).ProgressStatus;
            string progressFrom = ((UnifyTool.Module.BasicSetting.Device)value).ProgressFrom;
            Visibility vis = Visibility.Collapsed;
            // A null ProgressStatus throws here before ProgressFrom is checked.
            if (progsts.Equals("Running"))
            {
                vis = Visibility.Visible;
            }
            else if (!string.IsNullOrEmpty(progressFrom))
            {
                vis = Visibility.Visible;
            }
            else
            {
                vis = Visibility.Collapsed;
            }
            return vis;
        }
        public Object ConvertBack(Object value, Type targetType, Object parameter,
        System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
