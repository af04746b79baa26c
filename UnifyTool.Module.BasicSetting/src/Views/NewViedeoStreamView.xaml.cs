/*
 * Only loads its XAML layout. There are no handlers or state in this code-behind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// NewViedeoStreamView.xaml 的交互逻辑
    /// </summary>
    public partial class NewViedeoStreamView : UserControl
    {
        public NewViedeoStreamView()
        {
            InitializeComponent();

        }
    }
}
