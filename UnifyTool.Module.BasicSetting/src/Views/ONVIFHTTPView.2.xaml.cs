/*
 * Keeps the port box to digits and enables Apply only while it holds a non-blank, all-digit value.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// ONVIFHTTPView.xaml 的交互逻辑
    /// </summary>
    public partial class ONVIFHTTPView : UserControl
    {
        private string pswd = "";
        private Brush currPSWDScb;
        /// <summary>
        /// Round caps on zero-length dashes draw white dots 10 units wide, spaced 1.2 pen widths
        /// apart, along the strikethrough line.
        /// </summary>
        private TextDecorationCollection pswdTDCHiden = new TextDecorationCollection()
        {
            new TextDecoration{
                Location = TextDecorationLocation.Strikethrough,
                Pen = new Pen(Brushes.White, 10)
                {
                    DashCap = PenLineCap.Round,
                    StartLineCap = PenLineCap.Round,
                    EndLineCap = PenLineCap.Round,
                    DashStyle = new DashStyle(new double[] {0,1.2},0.6f)
                }
            }
        };
        private TextDecorationCollection pswdTDCDisplay;
        public ONVIFHTTPView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so Apply starts disabled even if the port text set
            // during loading was valid.
            Apply.IsEnabled = false;
        }
        private void PortNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed input containing any non-digit is swallowed, so typing "8a" never reaches the
            // box.
            if (!string.IsNullOrWhiteSpace(e.Text) && e.Text.Length > 0)
                e.Handled = new Regex(@"[^0-9]+").IsMatch(e.Text);
        }

        private void PortNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(PortNumber.Text) && PortNumber.Text.Length > 0)
            {
                // Rechecks the whole text, since pasted or bound text skips PreviewTextInput.
                // Setting Handled only stops routing and leaves the text as it is.
                var isMatch = new Regex(@"[^0-9]+").IsMatch(PortNumber.Text);
                e.Handled = isMatch;
                // Apply is checked for null because this handler can run while the XAML loads,
                // before that field is assigned.
                if (!isMatch && Apply != null)
                {
                    Apply.IsEnabled = true;
                }
                else if (isMatch && Apply != null)
                {
                    Apply.IsEnabled = false;
                }
            }
            else if (Apply != null)
            {
                // Blank text, such as after deleting every digit, disables Apply.
                Apply.IsEnabled = false;
            }
        }
    }
}
