/*
 * Code-behind for the caption bar. A button click runs the action of the CaptionButton bound to
 * that button, and a left press on the caption starts a window drag through the application window
 * service.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;

namespace Honeywell.Application.Views
{
    public partial class ApplicationCaptionView : UserControl
    {
        public ApplicationCaptionView()
        {
            InitializeComponent();
        }

        private void OnCaptionButtonClick(object sender, RoutedEventArgs e)
        {
            // The button's data context is its CaptionButton, which is also passed to its own
            // action.
            var button = (CaptionButton)((FrameworkElement)sender).DataContext;
            button.ExecuteAction(button);
        }

        /// <summary>
        /// Dragging the caption moves the window.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The window service is resolved from the container on every press.
            IoC.Get<IApplicationWindow>().StartDragMove();
        }
    }
}
