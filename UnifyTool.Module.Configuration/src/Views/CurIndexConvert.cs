/*
 * Converts a bound index into a WPF Visibility so that only the page whose ConverterParameter
 * matches the current index is shown, while every other page collapses.
 */
using Honeywell.Application.Interfaces;
using System;
using System.Windows.Data;

namespace UnifyTool.Module.Configuration.Views
{
    #region Converters

    #region Visibility的内部转换
    /// <summary>
    /// 用于根据当前下载操作的指示,控制不同状态的页面是否显示
    /// </summary>
    [ValueConversion(typeof(int), typeof(System.Windows.Visibility))]
    public class CurIndexConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Visibility obj = System.Windows.Visibility.Collapsed;

            // The comparison is between strings, so the parameter should be a string: a value of 2
            // with the parameter "2" gives Visible, and any other value gives Collapsed.
            if (value.ToString().CompareTo(parameter) == 0)

                obj = System.Windows.Visibility.Visible;

            else
                obj = System.Windows.Visibility.Collapsed;

            return obj;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning Binding.DoNothing leaves the binding source unchanged when the value
            // equals the parameter.
            if (value != null && value.Equals(parameter))
            {
                return System.Windows.Data.Binding.DoNothing;
            }
            return parameter;
        }
    }
    #endregion
    #endregion
}
