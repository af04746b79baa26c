using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// The cameras found, to be added. The named buttons call the view model's actions by name;
    /// the row check boxes and status icons hand their clicks to it here.
    /// </summary>
    public partial class AddCameraFromFileView : UserControl
    {
        public AddCameraFromFileView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as AddCameraFromFileViewModel)?.OnLoaded();
        }

        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as AddCameraFromFileViewModel)?.ChOneData(sender, e);
        }

        private void Resolve_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as AddCameraFromFileViewModel)?.Resolve(sender, e);
        }
    }
}
