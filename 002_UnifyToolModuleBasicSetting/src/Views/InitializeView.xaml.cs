using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// The first user and password of factory-default cameras, and the HTTP/HTTPS choice. The
    /// named elements bind to the view model by name; the protocol choice is handed to it here.
    /// </summary>
    public partial class InitializeView : UserControl
    {
        public InitializeView()
        {
            InitializeComponent();
        }

        private void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as InitializeViewModel)?.HttpNHttps_Checked(sender, e);
        }

        private void Http_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as InitializeViewModel)?.Http_Checked(sender, e);
        }
    }
}
