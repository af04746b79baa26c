using System.Windows.Controls;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionTabView.xaml 的交互逻辑
    /// </summary>
    public partial class MotionRegionTabView : UserControl
    {
        public MotionRegionTabView()
        {
            InitializeComponent();
        }
    }
}
