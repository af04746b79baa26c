/*
 * Code-behind for the import configuration view; it only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// ImportConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportConfigView : UserControl
    {
        public ImportConfigView()
        {
            InitializeComponent();
        }
    }
}
