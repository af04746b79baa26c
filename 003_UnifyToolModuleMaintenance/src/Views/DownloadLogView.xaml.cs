using System.Windows;
using System.Windows.Controls;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// DownloadLogView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadLogView : UserControl
    {
        /// <summary>
        /// Buttons have no Click handlers here; Caliburn.Micro can bind named elements by
        /// convention.
        /// </summary>
        public DownloadLogView()
        {
            InitializeComponent();
        }
    }
}
