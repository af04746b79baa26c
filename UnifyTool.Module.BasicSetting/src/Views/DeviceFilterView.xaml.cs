/*
 * Code-behind for a device filter panel that forwards user actions to the page by reflection: it
 * names a method and passes arguments to the first DataContext up the parent chain that has a
 * matching public method. Expanding or collapsing the type, status and IP sections shows or hides
 * a border and grows or shrinks the control's Height by that section's fixed size. The two IP
 * boxes share startIP. The start box's handler parses into it, and the end box's handler compares
 * its own parsed address against it to colour its border blue or red.
 */
using System;
using System.Net;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.Log;


namespace UnifyTool.Module.BasicSetting.Views
{
    public partial class DeviceFilterView
    {

        /// <summary>
        /// Holds the last parse of the start box. It is null before the first parse and after a
        /// failed one; emptying the start box leaves it unchanged.
        /// </summary>
        private System.Net.IPAddress startIP;

        public DeviceFilterView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The panel lies in the page's grid, whose DataContext may be the page's data rather than
        /// its view model (Report), so the call goes to the nearest parent whose DataContext has
        /// the method. The pages share the filter method names; a page without the method is left
        /// as it is.
        /// </summary>
        private void CallPage(string name, params object[] args)
        {
            for (FrameworkElement page = this; page != null; page = page.Parent as FrameworkElement)
            {
                // Each argument must be non-null, because its runtime type is taken for the
                // lookup. GetMethod then looks for a public method with that name whose parameters
                // accept those types.
                MethodInfo method = page.DataContext?.GetType().GetMethod(name, args.Select(a => a.GetType()).ToArray());
                if (method != null)
                {
                    method.Invoke(page.DataContext, args);
                    // The search stops at the first match, so a nearer DataContext shadows a
                    // farther one with the same method. If none matches, the loop ends at the root
                    // and nothing happens.
                    return;
                }
            }
        }

        private void FindText_TextChanged(object sender, TextChangedEventArgs e)
        {
            CallPage("FindTextChanged", sender, e);
        }

        private void CancelFilt_Click(object sender, RoutedEventArgs e)
        {
            CallPage("CancelFilt");
        }

        private void isFilterType_Click(object sender, RoutedEventArgs e)
        {
            CallPage("FiltType", isFilterType.IsChecked == true);
        }

        /// <summary>
        /// The button's Tag names the method: CamerTypeNull, CamerTypeHon or CamerType.
        /// </summary>
        private void CamerType_Click(object sender, RoutedEventArgs e)
        {
            // The Tag must hold a string. It becomes the method name, called with no arguments.
            CallPage((string)((RadioButton)sender).Tag);
        }

        private void DvcStats_Click(object sender, RoutedEventArgs e)
        {
            CallPage("DeviceStatusChk", DvcStats.IsChecked == true);
        }

        private void SelectStatus_Click(object sender, RoutedEventArgs e)
        {
            // Both the clicked button and its Tag are passed, so the page method is chosen by the
            // runtime types of both.
            CallPage("SelectStatus", sender, ((RadioButton)sender).Tag);
        }

        private void IPFilter_Click(object sender, RoutedEventArgs e)
        {
            CallPage("IPStatusChk", IPFilter.IsChecked == true);
        }

        private void SameSubnet_Click(object sender, RoutedEventArgs e)
        {
            // Each subnet button calls its own method with a fixed flag: true here, false for the
            // other.
            CallPage("SelectSameSubnet", true);
        }

        private void DiffSubnet_Click(object sender, RoutedEventArgs e)
        {
            CallPage("SelectDiffSubnet", false);
        }

        private void DvcStatus_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void DvcIp_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void DvcType_Click(object sender, RoutedEventArgs e)
        {
            // Click has already toggled IsChecked, so false means the box was just unchecked and
            // the section opens; null counts as checked. From a Height of 300, unchecking gives
            // 390 and checking again returns it to 300.
            if (!(DvcType.IsChecked ?? true))
            {
                brdType.Visibility = Visibility.Visible;
                Height += 90;
            }
            else
            {
                brdType.Visibility = Visibility.Collapsed;
                Height -= 90;
            }

        }

        private void DvcStatus_Click(object sender, RoutedEventArgs e)
        {
            // This follows the type section's pattern, with 224 for the status section.
            if (!(DvcStatus.IsChecked ?? true))
            {
                brdStatus.Visibility = Visibility.Visible;
                Height += 224;
            }
            else
            {
                brdStatus.Visibility = Visibility.Collapsed;
                Height -= 224;
            }
        }
        private void DvcIp_Click(object sender, RoutedEventArgs e)
        {
            // This follows the same pattern, with 188 for the IP section.
            if (!(DvcIp.IsChecked ?? true))
            {
                BrdIp.Visibility = Visibility.Visible;
                Height += 188;
            }
            else
            {
                BrdIp.Visibility = Visibility.Collapsed;
                Height -= 188;
            }
        }

        private void UserContrl_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Handles text input for the whole control. Only digits and dots get through, except in
        /// the search box, which takes names and models. Pasted text does not raise this event.
        /// </summary>
        public void IP_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.OriginalSource == FindText)
            {
                return;
            }
            string s = e.Text;
            switch (s)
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
                    // Marking the event handled drops the input, so typing "1a" leaves only "1".
                    // Multi-character input such as "12" also lands here and is dropped whole.
                    e.Handled = true;
                    break;
            }
        }

        private void IPStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            string ipStr = IPStart.Text;
            // The page is told of every change, including empty or invalid text, before the border
            // is coloured.
            CallPage("BegIpTextChanged", ipStr);
            if (ipStr.Length > 0)
            {
                // On failure TryParse sets startIP to null; IPEnd_TextChanged then compares
                // with 0.
                if (System.Net.IPAddress.TryParse(ipStr, out startIP))
                {
                    IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                    return;
                }
                IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                return;
            }
            // An empty box counts as valid and gets the blue border.
            IPStart.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
        }

        private void IPEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            var ipEndStr = IPEnd.Text;
            CallPage("EndTextChanged", ipEndStr);
            IPAddress ipEnd;
            if (ipEndStr.Length > 0)
            {
                if (System.Net.IPAddress.TryParse(ipEndStr, out ipEnd))
                {
                    uint _startIp;
                    uint _endIp;
                    //_startIP 和 _endIP 大小端对调
                    _startIp = startIP == null ? 0 : BitConverter.ToUInt32(startIP.GetAddressBytes().Reverse().ToArray(), 0);
                    _endIp = BitConverter.ToUInt32(ipEnd.GetAddressBytes().Reverse().ToArray(), 0);
                    //判断IpEnd是否大于Ipstart
                    if (_endIp > _startIp)
                    {
                        IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                        return;
                    }
                    else
                    {
                        IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                    }
                    return;
                }

                // End text that does not parse is red whatever the start box holds.
                IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                return;
            }
            // An empty end box is shown as valid.
            IPEnd.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
        }

        private void StackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // Each hover re-reads the text from LogInterface into this control's Resources under a
            // fixed key, so the tooltip shows the current value.
            Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("UnauthorizedDeviceRes");
        }

        private void StackPanel_MouseEnter_1(object sender, MouseEventArgs e)
        {
            Resources["BasicSetToolTipText1"] = LogInterface.GetDynamicResByKey("UninitializedDeviceRes");
        }

        private void StackPanel_MouseEnter_2(object sender, MouseEventArgs e)
        {
            Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("ReadyDeviceRes");
        }

        private void StackPanel_MouseEnter_3(object sender, MouseEventArgs e)
        {
            Resources["BasicSetToolTipText3"] = LogInterface.GetDynamicResByKey("NetworkFailure");
        }
    }
}
