using System.Windows;
using System.Windows.Media;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;

namespace Honeywell.Application.Views
{
    /// <summary>
    /// The main window; it has no standard frame, the caption bar drives it through
    /// IApplicationWindow.
    /// </summary>
    public partial class ApplicationShellView : Window, IApplicationWindow
    {
        public ApplicationShellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maximizes the window, or restores it when it is maximized.
        /// </summary>
        public void Maximize()
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        public void Minimize()
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Moves the window with the mouse while the left button is held; returns where it ends.
        /// </summary>
        public Point StartDragMove()
        {
            DragMove();
            return new Point(Left, Top);
        }

        public void SetIcon(ImageSource icon)
        {
            Icon = icon;
        }

        private void OnCloseBanner(object sender, RoutedEventArgs e)
        {
            (DataContext as IBannerMessage)?.CloseBanner((BannerMessage)((FrameworkElement)sender).DataContext);
        }

        private void OnCloseNotification(object sender, RoutedEventArgs e)
        {
            (DataContext as INotificationMessage)?.CloseNotification((NotificationMessage)((FrameworkElement)sender).DataContext);
        }

        private void OnShowNotificationDetail(object sender, RoutedEventArgs e)
        {
            (DataContext as INotificationMessage)?.ShowBannerDetail((NotificationMessage)((FrameworkElement)sender).DataContext);
        }
    }
}
