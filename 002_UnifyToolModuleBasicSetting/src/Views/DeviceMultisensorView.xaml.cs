using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// DeviceMultisensorView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceMultisensorView : UserControl
    {
        public DeviceMultisensorView()
        {
            InitializeComponent();
            // The first two columns stay fixed while the stream columns scroll.
            DataShow.FrozenColumnCount = 2;
        }

        private void CheckAll1_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckAll1_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckOne_Click(object sender, RoutedEventArgs e)
        {
        }

        #region 流

        /// <summary>
        /// Tag 0 scrolls to the start and tag 1 to 858 px (6 × 143); any other tag scrolls to 0,
        /// and a null Tag would throw.
        /// </summary>
        private void Stream_MouseDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel cmb = sender as StackPanel;

            double position = 0.0;
            if (cmb.Tag.ToString() == "0")
            {
                position = 0;
            }
            if (cmb.Tag.ToString() == "1")
            {
                position = 6 * 143;
            }

            var border = VisualTreeHelper.GetChild(DataShow, 0) as Decorator;
            if (border != null)
            {
                var scroll = border.Child as ScrollViewer;
                if (scroll != null)
                {
                    scroll.ScrollToHorizontalOffset(position);
                }
            }

        }

        #endregion

    }
}
