/*
 * Binding converter that turns a whole Device into a percent label. A ProgressValue of 45 gives
 * "45%", and any ProgressStatus other than exactly "Running" gives "0%".
 */
using System;
using System.Windows;
using System.Windows.Data;
namespace UnifyTool.Module.Security.Views
{
    public class PercentConvert1 : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter,
        System.Globalization.CultureInfo culture)
        {
            // UnsetValue makes the binding use its fallback. A null ProgressStatus would throw at
            // the Equals call below.
            if (value == null)
                return DependencyProperty.UnsetValue;
            int progVal = ((UnifyTool.Module.BasicSetting.Device)value).ProgressValue;
            string percentcontrol = progVal.ToString() + "%";
            if (!((UnifyTool.Module.BasicSetting.Device)value).ProgressStatus.Equals("Running"))
            {
                percentcontrol = "0%";
            }
            return percentcontrol;
        }
        /// <summary>
        /// The binding is one-way, so ConvertBack just returns null.
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
