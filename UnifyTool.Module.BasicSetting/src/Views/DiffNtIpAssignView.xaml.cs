/*
 * Code-behind for a view that assigns IP addresses to the devices marked selected in
 * DeviceList.devList. The constructor counts those devices once, and typing a start IP fills the
 * end IP so the range holds exactly that many addresses. Radio-button handlers enable or grey out
 * the address and DNS boxes. Clicking a row's edit image lays an IpEditView over that row and
 * routes its text and OK events to the DiffNtIpAssignViewModel.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    public partial class DiffNtIpAssignView : UserControl
    {
        /// <summary>
        /// Fixed at construction, so selections changed later are not reflected in the computed end
        /// IP.
        /// </summary>
        private int countSelected;
        public DiffNtIpAssignView()
        {
            InitializeComponent();
            // The conflict indicator starts hidden but still takes up layout space.
            this.ipflict.Visibility = Visibility.Hidden;
            foreach (var dev in DeviceList.devList)
            {
                if (dev.IsSelected)
                {
                    countSelected = countSelected + 1;
                }
            }
        }
        private void IsDHCP_Checked(object sender, RoutedEventArgs e)
        {
            startIP.IsEnabled = false;
            endIP.IsEnabled = false;
            subNet.IsEnabled = false;
            gateway.IsEnabled = false;
            // Disabled boxes get the lighter 48-grey background; the manual handler restores the
            // darker 32-grey one.
            startIP.Background = new SolidColorBrush(Color.FromRgb(48, 48, 48));
            endIP.Background = new SolidColorBrush(Color.FromRgb(48, 48, 48));
            subNet.Background = new SolidColorBrush(Color.FromRgb(48, 48, 48));
            gateway.Background = new SolidColorBrush(Color.FromRgb(48, 48, 48));
        }
        private void IsManual_Checked(object sender, RoutedEventArgs e)
        {
            startIP.IsEnabled = true;
            startIP.Background = new SolidColorBrush(Color.FromRgb(32, 32, 32));
            subNet.IsEnabled = true;
            subNet.Background = new SolidColorBrush(Color.FromRgb(32, 32, 32));
            gateway.IsEnabled = true;
            gateway.Background = new SolidColorBrush(Color.FromRgb(32, 32, 32));
        }

        private void IsDnsObtail_Checked(object sender, RoutedEventArgs e)
        {
            this.preferDNS.IsEnabled = false;
            this.alternateDNS.IsEnabled = false;
            this.preferDNS.Background = new SolidColorBrush(Color.FromRgb(48, 48, 48));
            this.alternateDNS.Background = new SolidColorBrush(Color.FromRgb(48, 48, 48));
            // Clearing the text keeps no stale DNS addresses once they are obtained automatically;
            // the opposite handler does not restore them.
            preferDNS.Text = "";
            alternateDNS.Text = "";
        }

        private void NIsDnsObtail_Checked(object sender, RoutedEventArgs e)
        {
            this.preferDNS.IsEnabled = true;
            this.preferDNS.Background = new SolidColorBrush(Color.FromRgb(32, 32, 32));
            this.alternateDNS.IsEnabled = true;
            this.alternateDNS.Background = new SolidColorBrush(Color.FromRgb(32, 32, 32));
        }

        private void EndIP_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void StartIP_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (startIP.Text.Length > 7 && IPAddress.TryParse(startIP.Text, out IPAddress destIP))
            {
                long ip = BitConverter.ToUInt32(destIP.GetAddressBytes().Reverse().ToArray(), 0);
                // With three devices selected, 3232235786 + 2 = 3232235788 parses as the
                // single-number form of 192.168.1.12.
                IPAddress endIP1 = IPAddress.Parse((ip + countSelected - 1).ToString());
                endIP.Text = endIP1.ToString();
            }
        }
        private void IpEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IpEditView ipEdit = new IpEditView();
            Image img = sender as Image;
            Grid grid = img.Parent as Grid;
            // The image's Tag is passed to both the overlay and its OK button so the view model
            // can find the row.
            ipEdit.Tag = img.Tag;
            ipEdit.IpEditOK.Tag = img.Tag;
            // The edited text and the OK go to the view model, which takes them for the row
            // whose MAC is the Tag.
            var viewModel = DataContext as DiffNtIpAssignViewModel;
            ipEdit.IpEdit.TextChanged += (s, a) => viewModel?.IpEdit_TextChanged(s);
            ipEdit.IpEditOK.Click += (s, a) => viewModel?.IpEditOK_Click(s);
            // Set after the handlers are attached, so the view model's TextChanged also sees the
            // row's current IP, which is read from the grid's Tag.
            ipEdit.IpEdit.Text = grid.Tag.ToString();
            grid.Children.Add(ipEdit);
            // Spanning columns 0–1 covers the row's existing cells.
            ipEdit.SetValue(Grid.ColumnProperty, 0);
            ipEdit.SetValue(Grid.ColumnSpanProperty, 2);
            ipEdit.Visibility = Visibility.Visible;
        }
        // disable copy paste in password box
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy ||
            e.Command == ApplicationCommands.Cut ||
            e.Command == ApplicationCommands.Paste)
            {
                // Handling the event stops these three commands before they run; every other
                // command still goes through.
                e.Handled = true;
            }
        }
    }
}
