/*
 * Turns a bound value into a star-sized grid length, so grid columns or rows act as proportional
 * bars; DashboardValue input gets a minimum bar width.
 */
using Honeywell.Application.UiModels;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace Honeywell.Application.Converters
{
    public class DashboardBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double star = 0;
            if (value is DashboardValue dashboardValue)
            {
                // A zero value gives no bar, and any other value is raised to at least a tenth of
                // the total: Value 3 with Total 100 gives 10 stars, while Value 40 gives 40 stars.
                star = dashboardValue.Value == 0 ? 0 : Math.Max(dashboardValue.Value, dashboardValue.Total / 10d);
            }
            else
            {
                // Input that cannot be turned into a double leaves star at 0, so a bad value
                // yields an empty bar rather than an exception.
                try
                {
                    star = System.Convert.ToDouble(value);
                }
                catch (Exception)
                {

                }
            }

            return new GridLength(star, GridUnitType.Star);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
