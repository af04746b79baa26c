/*
 * Code-behind for the multisensor device grid: it freezes the first two columns and, when a stream
 * header is clicked, scrolls the grid's ScrollViewer to that stream's columns.
 */
using UnifyTool.Module.BasicSetting.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.Model;
using System.Windows.Input;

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

        private void Stream_MouseDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel sp = sender as StackPanel;
            double Va = 0;
            // Tag "0" scrolls to offset 0 and tag "1" to 858; any other tag also scrolls to 0.
            if (sp.Tag.ToString() == "0")
            {
                Va = 0;
            }
            if (sp.Tag.ToString() == "1")
            {
                Va = 858;
            }
            // The ScrollViewer is found as the child of the grid's first visual child; if that
            // child is not a Decorator holding a ScrollViewer, nothing scrolls.
            Decorator border = VisualTreeHelper.GetChild(this.DataShow, 0) as Decorator;
            if (border != null)
            {
                ScrollViewer scroll = border.Child as ScrollViewer;
                if (scroll != null)
                {
                    scroll.ScrollToHorizontalOffset(Va);
                }
            }
        }
    }

}
