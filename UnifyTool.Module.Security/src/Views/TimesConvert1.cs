/*
 * Binding converter that shows the time since a Device's ProgressStart as minutes and seconds, or
 * "0m0s" when ProgressStatus is not "Running". TimeSpan.Minutes drops whole hours, so a start 1 h
 * 5 min 7 s ago shows "5m7s".
 */
using System;
using System.Windows;
using System.Windows.Data;
namespace UnifyTool.Module.Security.Views
{
    public class TimesConvert1 : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter,
        System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;
            DateTime starttime = ((UnifyTool.Module.BasicSetting.Device)value).ProgressStart;
            // DateTime.Now is read only when the converter runs, so the label changes only when
            // the binding is evaluated again.
            TimeSpan et = DateTime.Now.Subtract(starttime);
            string calendartime = et.Minutes + "m" + et.Seconds + "s";
            if (!((UnifyTool.Module.BasicSetting.Device)value).ProgressStatus.Equals("Running"))
            {
                calendartime = "0m0s";
            }
            return calendartime;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
