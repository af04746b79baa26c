using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Security.ViewModels;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// Issues certificates from the CA to the selected cameras for a number of days. Cancel and
    /// Apply call the view model by name; the load and the text boxes' changes are handed to it
    /// here.
    /// </summary>
    public partial class IssueCertificateView : UserControl
    {
        public IssueCertificateView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as IssueCertificateViewModel)?.OnLoaded();
        }

        private void ConfirmPwdChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as IssueCertificateViewModel)?.ConfirmPwdChanged(sender, e);
        }
    }
}
