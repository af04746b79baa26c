/*
 * Code-behind for HTTP settings: the two protocol radio handlers pass their events to
 * ONVIFHTTPViewModel, and the port box takes digits only. Apply starts disabled and is enabled
 * only while PortNumber holds non-empty, all-digit text.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// ONVIFHTTPView.xaml 的交互逻辑
    /// </summary>
    public partial class ONVIFHTTPView : UserControl
    {
        string pswd = "";
        Brush currPSWDScb;
        TextDecorationCollection pswdTDCDisplay;
        /// <summary>
        /// A strikethrough drawn with a 10-wide white pen whose dashes have zero length and round
        /// caps, so it paints a row of round dots. WPF dash lengths are multiples of the pen
        /// thickness, so the 1.2 gap places a dot every 12 units.
        /// </summary>
        TextDecorationCollection pswdTDCHiden = new TextDecorationCollection
            {
                new TextDecoration
                {
                    Location = TextDecorationLocation.Strikethrough,
                    Pen = new Pen(Brushes.White, 10)
                        {
                            DashCap=PenLineCap.Round,
                            StartLineCap= PenLineCap.Round,
                            EndLineCap=PenLineCap.Round,
                            DashStyle=new DashStyle(new double[]{0.0,1.2},0.6)
                        }
                }
            };
        public ONVIFHTTPView()
        {
            InitializeComponent();
            Apply.IsEnabled = false;
        }

        private void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as ONVIFHTTPViewModel)?.HttpNHttps_Checked(sender, e);
        }

        private void Http_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as ONVIFHTTPViewModel)?.Http_Checked(sender, e);
        }

        private void PortNumber_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Text) && e.Text.Length > 0)
            {
                // Rejects the typed text when it contains any non-digit, so "8a" is blocked while
                // "8" passes.
                e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
            }
        }
        private void PortNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Checks the whole text after every change, so Apply follows the final contents
            // however they arrived: "8080" enables it, while "80x" or empty text disables it.
            if (!string.IsNullOrWhiteSpace(PortNumber.Text) && PortNumber.Text.Length > 0)
            {
                bool v1 = new Regex("[^0-9]+").IsMatch(PortNumber.Text);
                e.Handled = (v1);
                if (!v1)
                {
                    if (Apply != null)
                    {
                        Apply.IsEnabled = true;
                    }
                }
                else if (v1)
                {
                    if (Apply != null)
                    {
                        Apply.IsEnabled = false;
                    }
                }
            }
            else
            {
                if (Apply != null)
                {
                    Apply.IsEnabled = false;
                }
            }
        }
    }
}
