using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// User name and password for the selected cameras. The named elements bind to the view model
    /// by name.
    /// </summary>
    public partial class AuthenticateView : UserControl
    {
        public AuthenticateView()
        {
            InitializeComponent();
        }
    }
}
