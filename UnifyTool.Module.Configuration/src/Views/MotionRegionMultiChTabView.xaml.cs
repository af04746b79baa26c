/*
 * Code-behind that shows one of four motion views for the channel picked in a combo box and copies
 * that index to MotionRegionMultiChTabViewModel. The selection handler changes visibility first
 * and then writes SelectedIndex to the view model; unload is passed to the same view model.
 */
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionMultiChTabView.xaml 的互動邏輯
    /// </summary>
    public partial class MotionRegionMultiChTabView : UserControl
    {
        public MotionRegionMultiChTabView()
        {
            InitializeComponent();

        }
        /// <summary>
        /// 选择相应的页面
        /// </summary>
        /// <param name="index"></param>
        private void ShowSelectedMotionView(int index)
        {
            // All four views are hidden before one is shown, so at most one is ever visible;
            // Hidden, unlike Collapsed, keeps their layout space.
            this.FirstMotionView.Visibility = Visibility.Hidden;
            this.SecondMotionView.Visibility = Visibility.Hidden;
            this.ThirdMotionView.Visibility = Visibility.Hidden;
            this.FourMotionView.Visibility = Visibility.Hidden;
            // Index 2 shows only ThirdMotionView; an index outside 0 to 3, such as -1 when the
            // combo box has no selection, matches no case and leaves every view hidden.
            switch (index)
            {
                case 0:
                    this.FirstMotionView.Visibility = Visibility.Visible;
                        break;
                case 1:
                    this.SecondMotionView.Visibility = Visibility.Visible;
                    break;
                case 2:
                    this.ThirdMotionView.Visibility = Visibility.Visible;
                    break;
                case 3:
                    this.FourMotionView.Visibility = Visibility.Visible;
                    break;
            }
        }
        private void ComboChannels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender must be the channel ComboBox; with any other sender thisControl is null
            // and the next line throws.
            var thisControl = sender as ComboBox;
            // The view model update below has no null-conditional, so it needs DataContext to be a
            // MotionRegionMultiChTabViewModel or it throws.
            ShowSelectedMotionView(thisControl.SelectedIndex);
            (DataContext as MotionRegionMultiChTabViewModel).SelectedIndex = thisControl.SelectedIndex;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionMultiChTabViewModel)?.UserControl_Unloaded(sender, e);
        }
    }
}
