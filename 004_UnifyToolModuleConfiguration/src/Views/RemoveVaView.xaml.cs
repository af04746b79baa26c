using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for RemoveVaView.xaml
    /// </summary>
    public partial class RemoveVaView : UserControl
    {
        public RemoveVaView()
        {
            InitializeComponent();
        }
    }
}
