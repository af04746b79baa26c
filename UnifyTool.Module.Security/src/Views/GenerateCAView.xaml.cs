using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Security.ViewModels;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// Generates a CA: its name, password and confirmation. Cancel and Generate call the view
    /// model by name; the load and the text boxes' changes are handed to it here.
    /// </summary>
    public partial class GenerateCAView : UserControl
    {
        public GenerateCAView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as GenerateCAViewModel)?.OnLoaded();
        }

        private void ConfirmPwdChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as GenerateCAViewModel)?.ConfirmPwdChanged(sender, e);
        }
    }
}
