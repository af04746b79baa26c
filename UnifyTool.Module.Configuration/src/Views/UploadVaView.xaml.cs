/*
 * Code-behind that passes the control's Loaded event and the VA name box's text changes to the
 * UploadVaViewModel in the data context. It does nothing when the data context is another type.
 */
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for UploadVaView.xaml
    /// </summary>
    public partial class UploadVaView : UserControl
    {
        public UploadVaView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as UploadVaViewModel)?.OnLoaded();
        }

        /// <summary>
        /// Passes the sender and event arguments on exactly as received.
        /// </summary>
        private void VaName_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as UploadVaViewModel)?.ConfirmPwdChanged(sender, e);
        }
    }
}
