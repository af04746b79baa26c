using System.Windows;
using System.Windows.Controls;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionMultisensorTabView.xaml 的互動邏輯
    /// </summary>
    public partial class MotionRegionMultisensorTabView : UserControl
    {
        public MotionRegionMultisensorTabView()
        {
            InitializeComponent();

        }
       
    }
}
