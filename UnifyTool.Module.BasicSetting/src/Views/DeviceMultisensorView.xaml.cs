/*
 * Code-behind for the multisensor device grid whose DataContext is a DeviceMultisensorViewModel.
 * Each handler passes the sender and event arguments to a method on that model. The
 * null-conditional calls do nothing when the DataContext is null or of another type. The first two
 * columns are frozen, and clicking a stream header scrolls the grid sideways.
 */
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
            // The first two columns stay in view while Stream_MouseDown scrolls the rest sideways.
            DataShow.FrozenColumnCount = 2;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as DeviceMultisensorViewModel)?.OnLoaded();
        }

        /// <summary>
        /// The cells' controls hand their changes to the view model; their Name says which value
        /// and their Tag which channel.
        /// </summary>
        private void Cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as DeviceMultisensorViewModel)?.cb_SelectionChanged(sender, e);
        }

        /// <summary>
        /// A bitrate is taken when the box is left: the rows are rebuilt after each change, so
        /// every keystroke would leave the box.
        /// </summary>
        private void Bitrate_LostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as DeviceMultisensorViewModel)?.Bitrate_TextChanged(sender, e);
        }

        /// <summary>
        /// The dynamic-bitrate checkbox is routed to the model's SkipInit.
        /// </summary>
        private void Dynamic_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DeviceMultisensorViewModel)?.SkipInit(sender, e);
        }

        /// <summary>
        /// Radio buttons go to a separate model method from the combo boxes.
        /// </summary>
        private void Radio_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as DeviceMultisensorViewModel)?.Radio_SelectionChanged(sender, e);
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

        private void Stream_MouseDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel cmb = sender as StackPanel;

            double position = 0.0;
            // Tag "0" scrolls to offset 0 and Tag "1" to offset 858. Any other Tag scrolls to 0.
            if (cmb.Tag.ToString() == "0")
            {
                position = 0;
            }
            if (cmb.Tag.ToString() == "1")
            {
                position = 6 * 143;
            }

            // The grid's first visual child must be a Decorator holding a ScrollViewer. If it is
            // not, nothing scrolls.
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
