using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Security.ViewModels;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// Imports a CA from a .pfx/.p12 file with its password. Browse, Cancel and Import call the
    /// view model by name; the load and the text boxes' changes are handed to it here.
    /// </summary>
    public partial class ImportCAView : UserControl
    {
        public ImportCAView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ImportCAViewModel)?.OnLoaded();
        }

        private void ConfirmPwdChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as ImportCAViewModel)?.ConfirmPwdChanged(sender, e);
        }
    }
}
