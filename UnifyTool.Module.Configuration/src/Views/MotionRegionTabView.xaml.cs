/*
 * Code-behind for a tab control that builds its XAML and forwards only Unloaded to the
 * MotionRegionTabViewModel in DataContext, ignoring it when DataContext is null or another type.
 */
using System.Windows.Controls;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionTabView.xaml 的交互逻辑
    /// </summary>
    public partial class MotionRegionTabView : UserControl
    {
        public MotionRegionTabView()
        {
            InitializeComponent();
        }

        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as MotionRegionTabViewModel)?.UserControl_Unloaded(sender, e);
        }
    }
}
