/*
 * Code-behind for a tabbed view whose two click handlers switch the tab control named tabs to a
 * page by setting its selected index.
 */
using System.Windows;
using System.Windows.Controls;
using ModConf = global::UnifyTool.Module.Configuration;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionInhouseTabView.xaml 的互動邏輯
    /// </summary>
    public partial class MotionRegionInhouseTabView : UserControl
    {
        public MotionRegionInhouseTabView()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Index 0 is the first tab item in tabs; click2 below picks the second one, index 1.
        /// </summary>
        private void click1(object sender, RoutedEventArgs e)
        {
            this.tabs.SelectedIndex = 0;
        }

        private void click2(object sender, RoutedEventArgs e)
        {
            this.tabs.SelectedIndex = 1;
        }

        private void Select_Change(object sender, SelectionChangedEventArgs e)
        {
            var selectedIdx = cboSelRegion.SelectedIndex;
        }
    }
}
