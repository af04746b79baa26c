/*
 * Code-behind that forwards dialog button clicks and the Escape key to the ModalDialogViewModel in
 * the data context. Both handlers do nothing when the data context is of another type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Honeywell.Application.UiModels;
using Honeywell.Application.ViewModels;

namespace Honeywell.Application.Views
{
    public partial class ModalDialogView : UserControl
    {
        public ModalDialogView()
        {
            InitializeComponent();
        }

        private void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            (DataContext as ModalDialogViewModel)?.OnButtonClicked((DialogButton)((FrameworkElement)sender).DataContext);
        }

        /// <summary>
        /// Escape closes the dialog where the dialog allows it.
        /// </summary>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The key is marked handled only when Escape closes the dialog. Other keys, and an
            // Escape the dialog refuses, still reach the content.
            if (e.Key == Key.Escape && DataContext is ModalDialogViewModel dialog && dialog.EnableDefaultEscapeFunction)
            {
                dialog.CloseAction();
                e.Handled = true;
            }
        }
    }
}
