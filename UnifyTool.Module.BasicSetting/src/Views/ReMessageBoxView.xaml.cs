using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// A question with OK and Cancel. MessageInfo, OK and Cancel bind to the view model by name.
    /// </summary>
    public partial class ReMessageBoxView : UserControl
    {
        public ReMessageBoxView()
        {
            InitializeComponent();
        }
    }
}
