/*
 * Code-behind for the device filter panel of the security screen. Expander checkboxes show or hide
 * their option borders, and two of them also grow or shrink the panel height by fixed amounts.
 * Filter choices, type radio buttons and IP range text go to the SecurityViewModel, found by
 * walking up the logical tree to the enclosing SecurityView. If the panel is not inside one, every
 * filter handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Security.ViewModels;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// DeviceFilterSecurityView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceFilterSecurityView : UserControl
    {
        public DeviceFilterSecurityView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 根据类型的选项伸展窗体大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DvcType_Click(object sender, RoutedEventArgs e)
        {
            // Click runs after the toggle, so an unchecked box means the section is being opened.
            // The 160 added here must match the 160 removed below, or repeated toggling makes the
            // height drift. Hidden, unlike Collapsed, still reserves the border's layout space.
            if (DvcType.IsChecked == false)
            {
                this.brdType.Visibility = Visibility.Visible;
                this.Height += 160;
            }
            else
            {
                this.brdType.Visibility = Visibility.Hidden;
                this.Height -= 160;
            }
        }
        /// <summary>
        /// 根据状态的选项显示或隐藏状态区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DvcStatus_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle as the type section, but the panel height stays unchanged.
            if (DvcStatus.IsChecked == false)
            {
                this.brdStatus.Visibility = Visibility.Visible;
            }
            else
            {
                this.brdStatus.Visibility = Visibility.Hidden;
            }
        }

        private void DvcStatus_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The security screen's view model. This panel lies in the screen's grid, whose
        /// DataContext is the screen's data, so the model is the screen view's DataContext.
        /// </summary>
        private SecurityViewModel Model
        {
            // Walks the tree again on every access. The loop stops at the first SecurityView
            // ancestor, or past the root, where GetParent yields null and the getter returns null.
            get
            {
                DependencyObject parent = this;
                while (parent != null && !(parent is SecurityView))
                {
                    parent = LogicalTreeHelper.GetParent(parent);
                }
                return (parent as SecurityView)?.DataContext as SecurityViewModel;
            }
        }

        private void CancelFilt_Click(object sender, RoutedEventArgs e)
        {
            Model?.CancelFilt();
        }

        private void isFilterType_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked (the third state) counts as false here.
            Model?.FiltType(isFilterType.IsChecked == true);
        }

        private void CamerType_Click(object sender, RoutedEventArgs e)
        {
            // The radio button's Tag string names the chosen camera type. A Tag that is not a
            // string arrives as null.
            Model?.CamerType(sender, (sender as RadioButton).Tag as string);
        }

        private void DvcStats_Click(object sender, RoutedEventArgs e)
        {
            Model?.DeviceStatusChk(DvcStats.IsChecked == true);
        }

        private void OnvifType_Click(object sender, RoutedEventArgs e)
        {
            Model?.OnvifType(sender, (sender as RadioButton).Tag as string);
        }

        private void IPFilter_Click(object sender, RoutedEventArgs e)
        {
            Model?.IPStatusChk(IPFilter.IsChecked == true);
        }

        private void IpRange1_Click(object sender, RoutedEventArgs e)
        {
            Model?.SelectAllIp(true);
        }

        private void IpRange_Click(object sender, RoutedEventArgs e)
        {
            Model?.SelectAllIp(false);
        }

        private void IPStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke sends the full current text, so the view model receives partial
            // addresses while the user is typing.
            Model?.BegIpTextChanged(IPStart.Text);
        }

        private void IPEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            Model?.EndTextChanged(IPEnd.Text);
        }

        /// <summary>
        /// 根据设备IP地址的选项伸展窗体大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DvcIp_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the type section, with a step of 188. When both sections are open
            // the steps add up: 160 + 188 = 348 extra height.
            if (DvcIp.IsChecked == false)
            {
                this.BrdIp.Visibility = Visibility.Visible;
                this.Height += 188;
            }
            else
            {
                this.BrdIp.Visibility = Visibility.Hidden;
                this.Height -= 188;
            }
        }

    }
}
