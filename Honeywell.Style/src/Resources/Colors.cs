using System.Windows;
using System.Windows.Media;

namespace Honeywell.Style.Resources
{
    /// <summary>
    /// Honeywell main Colors.
    /// Please add the complete Honeywell color pallet information in the Colors.cs file for primary colors also
    /// </summary>
    public sealed class Colors
    {
        /// <summary>
        /// Method for loading color by name
        /// </summary>
        /// <param name="colorName">Name of color to search for</param>
        public static Color LoadColor(string colorName)
        {
            // Only application-level resources and merged dictionaries are searched, so the
            // colours come from whichever theme ThemeManager has merged.
            if (Application.Current.Resources.Contains(colorName))
            {
                // The cast is unboxing. A resource under this key that is not a Color throws
                // InvalidCastException instead of falling back.
                return (Color)Application.Current.Resources[colorName];
            }

            // The same semi-transparent fallback as the brush lookup: alpha 191, red 224, green
            // 94, blue 94. A missing colour therefore looks the same as a missing brush.
            return Color.FromArgb(191, 224, 94, 94);
        }

        /// <summary>
        /// Medium Blue
        /// </summary>
        public static string MediumBlue = "MediumBlue";

        /// <summary>
        /// Medium Blue 50 Light
        /// </summary>
        public static string MediumBlue50B = "MediumBlue50B";

        /// <summary>
        /// Medium Blue 20 Light
        /// </summary>
        public static string MediumBlue20B = "MediumBlue20B";

        /// <summary>
        /// Medium Blue 80 Dark
        /// </summary>
        public static string MediumBlue80 = "MediumBlue80";

        /// <summary>
        /// Medium Blue 50
        /// </summary>
        public static string MediumBlue50 = "MediumBlue50";

        /// <summary>
        /// Medium Blue 20
        /// </summary>
        public static string MediumBlue20 = "MediumBlue20";

        /// <summary>
        /// Light Green
        /// </summary>
        public static string LightGreen = "LightGreen";

        /// <summary>
        /// Light Green 50 Light
        /// </summary>
        public static string LightGreen50B = "LightGreen50B";

        /// <summary>
        /// LightGreen 20 Light
        /// </summary>
        public static string LightGreen20B = "LightGreen20B";

        /// <summary>
        /// Light Green 80 Dark
        /// </summary>
        public static string LightGreen80 = "LightGreen80";

        /// <summary>
        /// Light Green 50
        /// </summary>
        public static string LightGreen50 = "LightGreen50";

        /// <summary>
        /// Light Green 20
        /// </summary>
        public static string LightGreen20 = "LightGreen20";

        /// <summary>
        /// Red
        /// </summary>
        public static string Red = "Red";

        /// <summary>
        /// Red 50 Light
        /// </summary>
        public static string Red50B = "Red50B";

        /// <summary>
        /// Red 20 Light
        /// </summary>
        public static string Red20B = "Red20B";

        /// <summary>
        /// Red 80 Dark
        /// </summary>
        public static string Red80 = "Red80";

        /// <summary>
        /// Red 50
        /// </summary>
        public static string Red50 = "Red50";

        /// <summary>
        /// Red 20
        /// </summary>
        public static string Red20 = "Red20";

        /// <summary>
        /// Yellow
        /// </summary>
        public static string Yellow = "Yellow";

        /// <summary>
        /// Yellow 50 Light
        /// </summary>
        public static string Yellow50B = "Yellow50B";

        /// <summary>
        /// Yellow 20 Light
        /// </summary>
        public static string Yellow20B = "Yellow20B";

        /// <summary>
        /// Yellow 80 Dark
        /// </summary>
        public static string Yellow80 = "Yellow80";

        /// <summary>
        /// Yellow 50
        /// </summary>
        public static string Yellow50 = "Yellow50";

        /// <summary>
        /// Yellow 20
        /// </summary>
        public static string Yellow20 = "Yellow20";

        /// <summary>
        /// Orange
        /// </summary>
        public static string Orange = "Orange";

        /// <summary>
        /// Orange 50 Light
        /// </summary>
        public static string Orange50B = "Orange50B";

        /// <summary>
        /// Orange 20 Light
        /// </summary>
        public static string Orange20B = "Orange20B";

        /// <summary>
        /// Orange 80 Dark
        /// </summary>
        public static string Orange80 = "Orange80";

        /// <summary>
        /// Orange 50
        /// </summary>
        public static string Orange50 = "Orange50";

        /// <summary>
        /// Orange 20
        /// </summary>
        public static string Orange20 = "Orange20";

        /// <summary>
        /// Purple
        /// </summary>
        public static string Purple = "Purple";

        /// <summary>
        /// Purple 50 Light
        /// </summary>
        public static string Purple50B = "Purple50B";

        /// <summary>
        /// Purple 20 Light
        /// </summary>
        public static string Purple20B = "Purple20B";

        /// <summary>
        /// Purple 80 Dark
        /// </summary>
        public static string Purple80 = "Purple80";

        /// <summary>
        /// Purple 50
        /// </summary>
        public static string Purple50 = "Purple50";

        /// <summary>
        /// Purple 20
        /// </summary>
        public static string Purple20 = "Purple20";
    }
}
