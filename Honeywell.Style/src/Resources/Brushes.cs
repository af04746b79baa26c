using System.Windows;
using System.Windows.Media;

namespace Honeywell.Style.Resources
{
    /// <summary>
    /// Honeywell main Brushes
    /// Please add the complete Honeywell color pallet information in the Colors.cs file for primary colors also
    /// </summary>
    public sealed class Brushes
    {
        /// <summary>
        /// Method for loading brush by name
        /// </summary>
        /// <param name="brushName">Name of brush to search for</param>
        public static SolidColorBrush LoadBrush(string brushName)
        {
            // Checking Contains first avoids the indexer returning null for a missing key. Only
            // application-level resources and their merged dictionaries are searched, so the
            // active theme dictionary added by ThemeManager is included.
            if (Application.Current.Resources.Contains(brushName))
            {
                // A resource stored under this key that is not a SolidColorBrush gives null, not
                // the fallback brush. Callers must handle null.
                return Application.Current.Resources[brushName] as SolidColorBrush;
            }

            // Fallback for a missing key is a semi-transparent reddish brush, with alpha 191 of
            // 255 (about 75 percent). It makes a missing theme entry visible on screen instead of
            // throwing an exception. Each call creates a new, unfrozen brush instance.
            return new SolidColorBrush(Color.FromArgb(191, 224, 94, 94));
        }

        /// <summary>
        /// Medium Blue
        /// </summary>
        public static string MediumBlue = "MediumBlueBrush";
        
        /// <summary>
        /// Medium Blue 50 Light
        /// </summary>
        public static string MediumBlue50B = "MediumBlue50BBrush";

        /// <summary>
        /// Medium Blue 20 Light
        /// </summary>
        public static string MediumBlue20B = "MediumBlue20BBrush";

        /// <summary>
        /// Medium Blue 80 Dark
        /// </summary>
        public static string MediumBlue80 = "MediumBlue80Brush";

        /// <summary>
        /// Medium Blue 50
        /// </summary>
        public static string MediumBlue50 = "MediumBlue50Brush";

        /// <summary>
        /// Medium Blue 20
        /// </summary>
        public static string MediumBlue20 = "MediumBlue20Brush";

        /// <summary>
        /// Light Green
        /// </summary>
        public static string LightGreen = "LightGreenBrush";

        /// <summary>
        /// Light Green 50 Light
        /// </summary>
        public static string LightGreen50B = "LightGreen50BBrush";

        /// <summary>
        /// LightGreen 20 Light
        /// </summary>
        public static string LightGreen20B = "LightGreen20BBrush";

        /// <summary>
        /// Light Green 80 Dark
        /// </summary>
        public static string LightGreen80 = "LightGreen80Brush";

        /// <summary>
        /// Light Green 50
        /// </summary>
        public static string LightGreen50 = "LightGreen50Brush";

        /// <summary>
        /// Light Green 20
        /// </summary>
        public static string LightGreen20= "LightGreen20Brush";

        /// <summary>
        /// Red
        /// </summary>
        public static string Red = "RedBrush";

        /// <summary>
        /// Red 50 Light
        /// </summary>
        public static string Red50B = "Red50BBrush";

        /// <summary>
        /// Red 20 Light
        /// </summary>
        public static string Red20B = "Red20BBrush";

        /// <summary>
        /// Red 80 Dark
        /// </summary>
        public static string Red80 = "Red80Brush";

        /// <summary>
        /// Red 50
        /// </summary>
        public static string Red50 = "Red50Brush";

        /// <summary>
        /// Red 20
        /// </summary>
        public static string Red20 = "Red20Brush";

        /// <summary>
        /// Yellow
        /// </summary>
        public static string Yellow = "YellowBrush";

        /// <summary>
        /// Yellow 50 Light
        /// </summary>
        public static string Yellow50B = "Yellow50BBrush";

        /// <summary>
        /// Yellow 20 Light
        /// </summary>
        public static string Yellow20B = "Yellow20BBrush";

        /// <summary>
        /// Yellow 80 Dark
        /// </summary>
        public static string Yellow80 = "Yellow80Brush";

        /// <summary>
        /// Yellow 50
        /// </summary>
        public static string Yellow50 = "Yellow50Brush";

        /// <summary>
        /// Yellow 20
        /// </summary>
        public static string Yellow20 = "Yellow20Brush";

        /// <summary>
        /// Orange
        /// </summary>
        public static string Orange = "OrangeBrush";

        /// <summary>
        /// Orange 50 Light
        /// </summary>
        public static string Orange50B = "Orange50BBrush";

        /// <summary>
        /// Orange 20 Light
        /// </summary>
        public static string Orange20B = "Orange20BBrush";

        /// <summary>
        /// Orange 80 Dark
        /// </summary>
        public static string Orange80 = "Orange80Brush";

        /// <summary>
        /// Orange 50
        /// </summary>
        public static string Orange50 = "Orange50Brush";

        /// <summary>
        /// Orange 20
        /// </summary>
        public static string Orange20 = "Orange20Brush";

        /// <summary>
        /// Purple
        /// </summary>
        public static string Purple = "PurpleBrush";

        /// <summary>
        /// Purple 50 Light
        /// </summary>
        public static string Purple50B = "Purple50BBrush";

        /// <summary>
        /// Purple 20 Light
        /// </summary>
        public static string Purple20B = "Purple20BBrush";

        /// <summary>
        /// Purple 80 Dark
        /// </summary>
        public static string Purple80 = "Purple80Brush";

        /// <summary>
        /// Purple 50
        /// </summary>
        public static string Purple50 = "Purple50Brush";

        /// <summary>
        /// Purple 20
        /// </summary>
        public static string Purple20 = "Purple20Brush";

        /// <summary>
        /// Neutral 1
        /// </summary>
        public static string Neutral1 = "Neutral1Brush";

        /// <summary>
        /// Neutral 2
        /// </summary>
        public static string Neutral2 = "Neutral2Brush";

        /// <summary>
        /// Neutral 3
        /// </summary>
        public static string Neutral3 = "Neutral3Brush";

        /// <summary>
        /// Neutral 4
        /// </summary>
        public static string Neutral4 = "Neutral4Brush";

        /// <summary>
        /// Neutral 5
        /// </summary>
        public static string Neutral5 = "Neutral5Brush";

        /// <summary>
        /// Neutral 6
        /// </summary>
        public static string Neutral6 = "Neutral6Brush";

        /// <summary>
        /// Neutral 7
        /// </summary>
        public static string Neutral7 = "Neutral7Brush";

        /// <summary>
        /// Neutral 8
        /// </summary>
        public static string Neutral8 = "Neutral8Brush";

        /// <summary>
        /// Neutral 9
        /// </summary>
        public static string Neutral9 = "Neutral9Brush";

        /// <summary>
        /// Neutral 10
        /// </summary>
        public static string Neutral10 = "Neutral10Brush";

        /// <summary>
        /// Neutral 11
        /// </summary>
        public static string Neutral11 = "Neutral11Brush";

        /// <summary>
        /// Neutral 12
        /// </summary>
        public static string Neutral12 = "Neutral12Brush";

        /// <summary>
        /// Neutral 13
        /// </summary>
        public static string Neutral13 = "Neutral13Brush";

        /// <summary>
        /// Neutral 14
        /// </summary>
        public static string Neutral14 = "Neutral14Brush";

        /// <summary>
        /// Neutral 15
        /// </summary>
        public static string Neutral15 = "Neutral15Brush";

        /// <summary>
        /// Caption Button
        /// </summary>
        public static string CaptionButton = "CaptionButtonBrush";

        /// <summary>
        /// Text
        /// </summary>
        public static string Text = "TextBrush";
    }
}
