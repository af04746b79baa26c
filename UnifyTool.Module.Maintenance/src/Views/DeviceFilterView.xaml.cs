using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// DeviceFilterView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceFilterView : UserControl
    {
        /// <summary>
        /// Last address parsed from IPStart; IPEnd_TextChanged compares the end address against it.
        /// </summary>
        private IPAddress startIP;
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

        /// <summary>
        /// Click 设备 类显示隐藏.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DvcType_Click(object sender, RoutedEventArgs e)
        {
            // Click fires after the toggle has changed state, so the type panel shows while
            // DvcType is unchecked and hides when it is checked or indeterminate (null).
            if (DvcType.IsChecked!= null&&DvcType.IsChecked == false)
            {
                brdType.Visibility = Visibility.Visible;
            }
            else
            {
                brdType.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clicks the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DvcStatus_Click(object sender, RoutedEventArgs e)
        {
            // Same rule as DvcType_Click: the status panel is visible only while DvcStatus is
            // unchecked.
            if (DvcStatus.IsChecked != null && DvcStatus.IsChecked == false)
            {
                brdStatus.Visibility = Visibility.Visible;
            }
            else
            {
                brdStatus.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clicks the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void DvcIp_Click(object sender, RoutedEventArgs e)
        {
            // Same rule for the IP panel: visible only while DvcIp is unchecked.
            if (DvcIp.IsChecked != null && DvcIp.IsChecked == false)
            {
                BrdIp.Visibility = Visibility.Visible;
            }
            else
            {
                BrdIp.Visibility = Visibility.Collapsed;
            }
        }

        private void UserContrl_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// The panel lies in the hosting page's grid, so its DataContext is that page's view model
        /// (Maintenance or Configuration); both have the filter methods called here.
        /// </summary>
        private void isFilterType_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.FiltType(isFilterType.IsChecked == true);
        }

        private void CamerType_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.CamerType(int.Parse((sender as FrameworkElement).Tag.ToString()));
        }

        private void DvcStats_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.DeviceStatusChk(DvcStats.IsChecked == true);
        }

        private void SelectOnline_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.SelectOnline(true);
        }

        private void UnSelectOnline_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.UnSelectOnline(true);
        }

        private void SelectLogin_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.SelectLogin(true);
        }

        private void SelectNLoin_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.SelectNLoin(true);
        }

        private void IPFilter_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.IPStatusChk(IPFilter.IsChecked == true);
        }

        private void IpRange_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.FilterAllDevice();
        }

        private void CancelFilt_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic)?.CancelFilt();
        }

        #region 选项规则控制
        /// <summary>
        /// Attached to the whole UserControl, so it filters typed text for both IP boxes. Only
        /// digits and "." get through; setting Handled drops any other character. Text pasted in
        /// does not pass through this handler.
        /// </summary>
        public void IP_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            //限定只能輸入0-9數字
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
                //加入只能輸入點
                case ".":
                    break;
                default:
                    e.Handled = true;
                    break;

            }

        }
        /// <summary>
        /// Handles the TextChanged event of the IPStart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void IPStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text keeps the normal blue border, so only non-empty, unparsable text turns
            // the box red (241,90,79).
            var ip = IPStart.Text;
            (DataContext as dynamic)?.BegIpTextChanged(ip);
            if (ip.Length > 0)
            {
                // TryParse also accepts short forms, e.g. "10.1" parses as 10.0.0.1. Colons cannot
                // be typed, so only IPv4 input reaches here.
                if (IPAddress.TryParse(ip, out startIP) == true)
                {
                    IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                }
                else
                {
                    IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                }
            }
            else
            {
                IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the IPEnd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void IPEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            var ip = IPEnd.Text;
            (DataContext as dynamic)?.EndTextChanged(ip);
            if (ip.Length > 0)
            {
                IPAddress address;
                if (IPAddress.TryParse(ip, out address))
                {
                    // With no valid start address yet, any end address counts as ascending.
                    var startipInt = this.startIP == null ? 0 : BitConverter.ToUInt32(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(this.startIP.GetAddressBytes())), 0);
                    var endipInt = BitConverter.ToUInt32(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(address.GetAddressBytes())), 0);
                    // The range must strictly ascend: an end equal to the start is marked red.
                    if (endipInt > startipInt)
                    {
                        IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                    }
                    else
                    {
                        IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                    }
                }
                else
                {
                    IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                }
            }
            else
            {
                IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
            }

        }
        #endregion
    }
}
