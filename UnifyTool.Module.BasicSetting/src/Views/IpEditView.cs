/*
 * A WPF user control that closes itself by collapsing. OK writes a fixed string to Tag before
 * hiding, while Cancel only hides and leaves Tag unchanged.
 */
namespace UnifyTool.Module.BasicSetting.Views {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    
    public partial class IpEditView : System.Windows.Controls.UserControl {
        
        public IpEditView() {
            this.InitializeComponent();
        }
        
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        private void OK_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Tag = "ddddd";
            // Collapsed, not Hidden, so the control no longer takes layout space once dismissed.
            this.Visibility = Visibility.Collapsed;
        }
        
        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
