using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// The camera files to import. The named buttons call the view model's actions by name; file
    /// drops and the rows' delete buttons are handed to it here.
    /// </summary>
    public partial class ImportCameraFileView : UserControl
    {
        public ImportCameraFileView()
        {
            InitializeComponent();
        }

        private void AddFilesToListView_Drop(object sender, DragEventArgs e)
        {
            (DataContext as ImportCameraFileViewModel)?.AddFilesToListView_DragAndDrop(sender, e);
        }

        private void DeleteListViewItem_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ImportCameraFileViewModel)?.DeleteListViewItem(sender, e);
        }
    }
}
