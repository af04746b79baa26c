/*
 * Code-behind for the certificate setup panel. Each button or checkbox handler passes its event
 * on, unchanged, to the CertificateSetupViewModel held in the DataContext. If the DataContext is
 * null or of another type, the handler does nothing. Only the context-menu button is handled in
 * the view itself.
 */
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.Security.ViewModels;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// CertificateSetupView.xaml 的交互逻辑
    /// </summary>
    public partial class CertificateSetupView : UserControl
    {
        public CertificateSetupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks up the cmImgButton menu in the resources, anchors it to the clicked button and
        /// opens it, so the menu appears at that button rather than at the pointer.
        /// </summary>
        private void MoreSet_Click(object sender, RoutedEventArgs e)
        {
            var cmImgButtonMenu = this.FindResource("cmImgButton") as ContextMenu;
            cmImgButtonMenu.PlacementTarget = sender as Button;
            cmImgButtonMenu.IsOpen = true;
        }

        /// <summary>
        /// Lets the view model start its loading once the control has loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.OnLoaded();
        }

        private void CheckBox3_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.ChOneData(sender, e);
        }

        private void GeneralSet_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.GeneralSet(sender, e);
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.Import(sender, e);
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.Export(sender, e);
        }

        private void ShowDetail_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.ShowDetail(sender, e);
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CertificateSetupViewModel)?.Remove(sender, e);
        }
    }
}
