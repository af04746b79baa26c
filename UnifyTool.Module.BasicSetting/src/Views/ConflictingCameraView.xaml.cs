using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// The cameras in conflict. Save and Cancel call the view model by name; the rows' remove and
    /// undo icons are handed to it here.
    /// </summary>
    public partial class ConflictingCameraView : UserControl
    {
        public ConflictingCameraView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ConflictingCameraViewModel)?.OnLoaded();
        }

        private void Remove_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ConflictingCameraViewModel)?.Remove(sender, e);
        }
    }
}
