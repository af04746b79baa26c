/*
 * Code-behind for the download log view; it only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// DownloadLogView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadLogView : UserControl
    {
        public DownloadLogView()
        {
            InitializeComponent();
        }
    }
}
