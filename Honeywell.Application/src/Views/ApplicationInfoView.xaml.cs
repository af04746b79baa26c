/*
 * Code-behind that passes the clicked page entry, taken from the sender's data context, to the
 * view model's ShowPageAction.
 */
using System.Windows;
using System.Windows.Controls;
using Honeywell.Application.ViewModels;

namespace Honeywell.Application.Views
{
    public partial class ApplicationInfoView : UserControl
    {
        public ApplicationInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when the data context is not an ApplicationInfoViewModel.
        /// </summary>
        private void OnShowPage(object sender, RoutedEventArgs e)
        {
            (DataContext as ApplicationInfoViewModel)?.ShowPageAction((ApplicationInfoPageViewModel)((FrameworkElement)sender).DataContext);
        }
    }
}
