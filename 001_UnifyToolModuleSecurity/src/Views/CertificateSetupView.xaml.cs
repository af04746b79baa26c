using System.Windows;
using System.Windows.Controls;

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

        private void MoreSet_Click(object sender, RoutedEventArgs e)
        {
            var cmImgButtonMenu = this.FindResource("cmImgButton") as ContextMenu;
            cmImgButtonMenu.PlacementTarget = sender as Button;
            cmImgButtonMenu.IsOpen = true;
        }
    }
}
