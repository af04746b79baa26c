/*
 * Code-behind for the log download view; text changes in the log name box go to the view model,
 * and nothing happens when DataContext is not a DownloadLogViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Maintenance.ViewModels;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// DownloadLogView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadLogView : UserControl
    {
        public DownloadLogView()
        {
            InitializeComponent();
        }

        private void DownloadLogName_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as DownloadLogViewModel)?.DownloadLogNameChanged(sender, e);
        }
    }
}
