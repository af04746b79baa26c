using System.Windows;
using System.Windows.Controls;
using Honeywell.Style.UiModel;

namespace Honeywell.Application.Views
{
    public partial class ApplicationNavigationMenuView : UserControl
    {
        public ApplicationNavigationMenuView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting an item opens its screen (or expands its sub-items).
        /// </summary>
        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            ((NavigationMenuItem)((FrameworkElement)sender).DataContext).SelectMenuItem();
        }
    }
}
