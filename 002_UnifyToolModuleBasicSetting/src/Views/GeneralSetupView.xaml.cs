using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.Views
{
    public partial class GeneralSetupView
    {
        public GeneralSetupView()
        {
            // The time zone, time synchronisation and Apply or Cancel controls carry no handlers
            // here.
            this.InitializeComponent();
        }

    }
}
