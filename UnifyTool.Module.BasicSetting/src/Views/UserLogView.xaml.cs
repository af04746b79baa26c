/*
 * Code-behind for the user log view: two image clicks toggle the visibility of the log list and
 * the detail list. The search boxes and the row checkbox pass their events to UserLogViewModel
 * when it is the DataContext.
 */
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
        /// Toggles between Hidden and Visible, and Hidden keeps the list's layout space. A list
        /// that is Collapsed counts as shown and becomes Hidden on the first click.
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
        /// Same toggle as ImageLog_MouseDown, applied to lstLogDetail.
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

        /// <summary>
        /// The search boxes and the task check boxes hand their events to the view model.
        /// </summary>
        private void FindLog_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as UserLogViewModel)?.FindTextChanged(sender, e);
        }

        private void FindDetail_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as UserLogViewModel)?.FindDetailChanged(sender, e);
        }

        /// <summary>
        /// Does nothing when DataContext is not a UserLogViewModel, like the other forwarding
        /// handlers.
        /// </summary>
        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as UserLogViewModel)?.ChOneData(sender, e);
        }
    }
}
