using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.ViewModels;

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

        /// <summary>
        /// The view model checks the NTP server, host address and detection interval as they are
        /// typed; Apply refuses while a check fails.
        /// </summary>
        private void NTPServer_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as GeneralSetupViewModel)?.BegNTPTextChanged(NTPServer.Text);
        }

        private void NfrServer_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as GeneralSetupViewModel)?.BegIpTextChanged(NfrServer.Text);
        }

        private void NfrDetection_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as GeneralSetupViewModel)?.BegPortTextChanged(NfrDetection.Text);
        }

        private void GeneralSetupView_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as GeneralSetupViewModel)?.UnLoaded();
        }
    }
}
