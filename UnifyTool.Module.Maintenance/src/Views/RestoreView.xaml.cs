using System.Windows.Controls;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// RestoreView.xaml 的交互逻辑
    /// </summary>
    public partial class RestoreView : UserControl
    {
        /// <summary>
        /// The options and buttons are bound to RestoreViewModel by name.
        /// </summary>
        public RestoreView()
        {
            InitializeComponent();
        }
    }
}
