using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// UserLogView.xaml 的交互逻辑
    /// </summary>
    public partial class UserLogView : UserControl
    {
        public UserLogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Toggles between Hidden and Visible. Hidden keeps the row's layout space, and Collapsed
        /// counts as shown, so it turns Hidden.
        /// </summary>
        private void ImageLog_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Log
            if (this.lstLogInformation.Visibility == Visibility.Hidden)
            {
                this.lstLogInformation.Visibility = Visibility.Visible;
            }
            else
            {
                this.lstLogInformation.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same toggle for the detail grid: Hidden keeps its space in the fourth row.
        /// </summary>
        private void ImageDetail_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Log Detail
            if (this.lstLogDetail.Visibility == Visibility.Hidden)
            {
                this.lstLogDetail.Visibility = Visibility.Visible;
            }
            else
            {
                this.lstLogDetail.Visibility = Visibility.Hidden;
            }
        }

        private void LogHead_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
