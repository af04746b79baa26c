/*
 * Code-behind for the multisensor tab view; its only logic passes Unloaded to the
 * MotionRegionMultisensorTabViewModel in DataContext and does nothing when DataContext holds
 * another type.
 */
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionMultisensorTabView.xaml 的互動邏輯
    /// </summary>
    public partial class MotionRegionMultisensorTabView : UserControl
    {
        public MotionRegionMultisensorTabView()
        {
            InitializeComponent();

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionMultisensorTabViewModel)?.UserControl_Unloaded(sender, e);
        }
       
    }
}
