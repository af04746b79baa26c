/*
 * Code-behind for the firmware upgrade view, which only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace UnifyTool.Module.Maintenance.Views
{
    /// <summary>
    /// FirmwareUpgradeView.xaml 的交互逻辑
    /// </summary>
    public partial class FirmwareUpgradeView : UserControl
    {
        public FirmwareUpgradeView()
        {
            InitializeComponent();
        }
    }
}
