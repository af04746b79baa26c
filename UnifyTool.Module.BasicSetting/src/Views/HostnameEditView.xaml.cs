/*
 * A WPF user control for editing one device's hostname, where the control's Tag holds the device
 * Guid. On load the text box is filled from the matching entry in DeviceList.devList. Each edit is
 * checked against a pattern that enables or disables OK and shows or hides a warning popup. OK
 * hands the MAC address and new name to a background thread, which calls SetHostName, logs the
 * outcome and refreshes the device on success. The control hides itself at once without waiting
 * for that thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using UnifyTool.Module.BasicSetting.Log;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.Data;
using System.Text.RegularExpressions;
namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// HostnameEditView.xaml 的交互逻辑
    /// </summary>
    public partial class HostnameEditView : UserControl
    {
        public HostnameEditView()
        {
            InitializeComponent();
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // First throws if no device has this Guid, unlike the FirstOrDefault lookups in the
            // other handlers.
            Device dev = DeviceList.devList.First(f => f.Guid == this.Tag.ToString());
            Thread t = new Thread(EditHostName);
            t.Name = dev.MacAddr;
            t.IsBackground = true;
            // Both values travel as one string joined by ';' because the thread entry point takes
            // a single object.
            String objStr = dev.MacAddr + ";" + this.HostnameEdit.Text;
            t.Start(objStr);
            // Hiding happens before the thread finishes, so the result is seen only through the
            // log.
            this.Visibility = Visibility.Collapsed;
        }
        private void EditHostName(Object obj)
        {
            string[] str = (obj as string).Split(';');
            // The device is looked up again by MAC on the worker thread; if none matches, nothing
            // is logged.
            Device device = DeviceList.devList.FirstOrDefault(s => s.MacAddr == str[0]);
            if (device != null)
            {
                // A return of 0 counts as success; any other value takes the failure branch.
                if (device.SetHostName(str[1]) == 0)
                {
                    LogDetail logDetail = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, "The hostname is edit successfully.");
                    List<LogDetail> deviceList = new List<LogDetail>();
                    deviceList.Add(logDetail);
                    LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_HOSTNAME, LogInterface.GetInstance().RESULTE_SUCCESS, "The hostname is edit successfully.", deviceList);
                    device.RefreshDevice();
                }
                else
                {
                    LogDetail logDetail = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, "The hostname is edit faild.");
                    List<LogDetail> deviceList = new List<LogDetail>();
                    deviceList.Add(logDetail);
                    LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_HOSTNAME, LogInterface.GetInstance().RESULTE_FAIL, "The hostname is edit faild.", deviceList);
                }
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Device device = DeviceList.devList.FirstOrDefault(f => f.Guid == this.Tag.ToString());
            if (device != null)
            {
                HostnameEdit.Text = device.HostName;
            }

        }

        /// <summary>
        /// Cancelling only hides the control and sends no change to the device.
        /// </summary>
        private void Cancel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void TextChange(object sender, TextChangedEventArgs e)
        {
            // Accepts one or more CJK ideographs (U+4E00–U+9FA5), ASCII letters, digits, '.' or
            // '-'. Empty text fails. For example, "host-01" passes and "host_01" fails.
            if (Regex.IsMatch(HostnameEdit.Text, @"^[\u4E00-\u9FA5A-Za-z0-9.-]+$"))
            {           
                OK.IsEnabled = true;
                BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                // The popup is toggled only when its state differs, so it ends closed for valid
                // text and open for invalid text.
                if (PopConflicts.IsOpen)
                {
                    PopConflicts.IsOpen = !PopConflicts.IsOpen;
                }
            }
            else
            {               
                OK.IsEnabled = false;
                BorderBrush = new SolidColorBrush(Colors.Red);
                if (!PopConflicts.IsOpen)
                {
                    PopConflicts.IsOpen = !PopConflicts.IsOpen;
                }                              
            }
        }

        private void Confilcts_click(object sender, MouseButtonEventArgs e)
        {
            // Lets the user open or close the warning popup by hand.
            PopConflicts.IsOpen = !PopConflicts.IsOpen;
        }
    }
}
