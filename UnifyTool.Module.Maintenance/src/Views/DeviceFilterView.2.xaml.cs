/*
 * Code-behind for a device filter panel. Its type, status and IP toggles each show or hide a
 * matching bordered panel, and its IP range boxes give live feedback as the user types. A preview
 * handler drops any typed text that is not a single digit or a dot. The start box parses its text
 * into the startIP field and colors its border by whether parsing worked. The end box parses its
 * own text and compares it as a number with that field, so the result depends on what the start
 * box held when the end text last changed.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// DevicefilterView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceFilterView : UserControl
    {
        /// <summary>
        /// Last start address parsed by IPStart_TextChanged. It is null until then or after a
        /// failed parse, and it keeps its value when the start box is emptied.
        /// </summary>
        IPAddress startIP;
        public DeviceFilterView()
        {
            InitializeComponent();
        }
        private void DvcStatus_Checked(object sender, RoutedEventArgs e)
        {

        }
        private void DvcIp_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void DvcType_Click(object sender, RoutedEventArgs e)
        {
            // Click fires after the box has toggled, so an unchecked box shows the panel and a
            // checked or indeterminate one hides it. Hidden still keeps the panel's layout space.
            if (DvcType.IsChecked == false)
            {
                brdType.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                brdType.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void DvcStatus_Click(object sender, RoutedEventArgs e)
        {
            if (DvcStatus.IsChecked == false)
            {
                brdStatus.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                brdStatus.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void DvcIp_Click(object sender, RoutedEventArgs e)
        {
            if (DvcIp.IsChecked == false)
            {
                BrdIp.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                BrdIp.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void UserContrl_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        public void IP_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The whole composed text is compared, so anything other than exactly one digit or a
            // dot is marked handled and never reaches the box.
            switch (e.Text)
            {
                case "0":
                    break;
                case "1":
                    break;
                case "2":
                    break;
                case "3":
                    break;
                case "4":
                    break;
                case "5":
                    break;
                case "6":
                    break;
                case "7":
                    break;
                case "8":
                    break;
                case "9":
                    break;
                case ".":
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }
        private void IPStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            string ipstr = IPStart.Text;
            // Empty text gets the normal border color without parsing.
            if (ipstr.Length>0)
            {
               // TryParse also accepts short dotted forms, for example "10.1" becomes 10.0.0.1. It
               // sets startIP to null when it fails.
               bool b=  IPAddress.TryParse(ipstr, out startIP);
                if (b==true)
                {
                    IPStart.BorderBrush= new SolidColorBrush(Color.FromRgb(69,167,234));
                }
                else
                {
                    IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(241,90,79));
                }
            }
            else
            {
                IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
            }
        }
        private void IPEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            string ipstr = IPEnd.Text;
            if (ipstr.Length > 0)
            {
                IPAddress endIP;

                bool b = IPAddress.TryParse(ipstr, out endIP);
                if (b == true)
                {
                   
                    uint ip1 = startIP == null ? 0 : BitConverter.ToUInt32(startIP.GetAddressBytes().Reverse().ToArray(), 0);
                    uint ip2 = BitConverter.ToUInt32(endIP.GetAddressBytes().Reverse().ToArray(), 0);
                    if (ip2>ip1)
                    {
                        IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234)); }
                    else
                    {
                        IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                    }

                }
                else
                {
                    // End text that does not parse gets the same error color as an out-of-order
                    // range.
                    IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                }
            }
            else
            {
                IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
            }
        }
    }
}
