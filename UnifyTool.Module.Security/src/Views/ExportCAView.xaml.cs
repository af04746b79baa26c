/*
 * Code-behind for the certificate export view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// ExportCAView.xaml 的交互逻辑
    /// </summary>
    public partial class ExportCAView : UserControl
    {
        public ExportCAView()
        {
            InitializeComponent();
        }
    }
}
