using System.Windows;
using System.Windows.Controls;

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
        /// 根据设备IP地址的选项伸展窗体大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DvcIp_Click(object sender, RoutedEventArgs e)
        {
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
