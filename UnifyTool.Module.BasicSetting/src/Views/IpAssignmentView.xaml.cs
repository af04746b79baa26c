/*
 * Code-behind for the IP assignment screen. It counts the selected devices once at construction,
 * and that count drives the end-address calculation in StartIP_TextChanged. The DHCP/manual and
 * DNS radio handlers enable or grey out fields and tick the matching DNS choice. Two credential
 * panels mask their passwords with a dotted strikethrough, block the clipboard, and enable their
 * Apply button only when both fields are filled. Editing a device's IP opens an IpEditView overlay
 * whose OK button hands the device and new text to IpAssignmentViewModel.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// IpAssignmentView.xaml の相互作用ロジック
    /// </summary>
    public partial class IpAssignmentView : UserControl
    {
        /// <summary>
        /// Number of selected devices in DeviceList.devList, counted once in the constructor; later
        /// selection changes are not reflected.
        /// </summary>
        int countSelected = 0;
        /// <summary>
        /// Password mask: a white strikethrough pen 10 wide with dash pattern {0, 1.2} and round
        /// caps draws zero-length dashes as round dots about 12 units apart, covering each glyph.
        /// </summary>
        private TextDecorationCollection pswdTDCHiden = new TextDecorationCollection(
                                    new[] { new TextDecoration(){
                                        Location = TextDecorationLocation.Strikethrough,
                                        Pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.White, 10)
                                        {
                                            DashCap = System.Windows.Media.PenLineCap.Round,
                                            StartLineCap = System.Windows.Media.PenLineCap.Round,
                                            EndLineCap = System.Windows.Media.PenLineCap.Round,

                                            DashStyle = new System.Windows.Media.DashStyle(new double[] { 0, 1.2 }, 0.6)
                                        }
                                    }});

        /// <summary>
        /// Never assigned, so it stays null; "display" mode therefore means removing all
        /// decorations, and the toggle handlers compare against null.
        /// </summary>
        private TextDecorationCollection pswdTDCDisplay;

        public IpAssignmentView()
        {
            InitializeComponent();

            // The IP-conflict indicator starts hidden.
            this.ipflict.Visibility = Visibility.Hidden;

            foreach(var device in UnifyTool.Module.BasicSetting.Data.DeviceList.devList)
            {
                if(device.IsSelected)
                {
                    this.countSelected++;
                }
            }

            // Both password boxes start masked, so the first eye-icon click reveals them.
            this.CurrPassword.TextDecorations = this.pswdTDCHiden;
            this.CurrPassword2.TextDecorations = this.pswdTDCHiden;
            this.CurrPassword.Text = "";
            this.CurrPassword2.Text = "";
        }

        #region イベント
        /// <summary>
        /// DHCP needs no addresses, so the four address fields are disabled and shaded darker (RGB
        /// 48) to look inactive.
        /// </summary>
        private void IsDHCP_Checked(object sender, RoutedEventArgs e)
        {
            startIP.IsEnabled = false;
            endIP.IsEnabled = false;
            subNet.IsEnabled = false;
            gateway.IsEnabled = false;

            startIP.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));
            endIP.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));
            subNet.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));
            gateway.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));

            // Choosing DHCP also selects the automatic DNS option.
            this.obtChk.IsChecked = true;
        }

        /// <summary>
        /// endIP is left disabled because it is always derived from startIP.
        /// </summary>
        private void IsManual_Checked(object sender, RoutedEventArgs e)
        {
            this.startIP.IsEnabled = true;
            startIP.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));

            this.subNet.IsEnabled = true;
            subNet.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));

            this.gateway.IsEnabled = true;
            gateway.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));

            // Manual addressing also selects the manual DNS option.
            this.obtNChk.IsChecked = true;
        }
        /// <summary>
        /// Clears the DNS fields as well as disabling them, so stale manual servers do not remain
        /// once DNS is automatic.
        /// </summary>
        private void IsDnsObtail_Checked(object sender, RoutedEventArgs e)
        {
            preferDNS.IsEnabled = false;
            alternateDNS.IsEnabled = false;
            DNSCredpreferDNS.IsEnabled = false;
            DNSCredalternateDNS.IsEnabled = false;

            preferDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));
            alternateDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));
            DNSCredpreferDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));
            DNSCredalternateDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(48, 48, 48));

            preferDNS.Text = "";
            alternateDNS.Text = "";
            DNSCredpreferDNS.Text = "";
            DNSCredalternateDNS.Text = "";
        }

        /// <summary>
        /// Re-enables both DNS pairs with the active background (RGB 32) but keeps their previous
        /// (cleared) text.
        /// </summary>
        private void NIsDnsObtail_Checked(object sender, RoutedEventArgs e)
        {
            preferDNS.IsEnabled = true;
            DNSCredpreferDNS.IsEnabled = true;
            preferDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
            DNSCredpreferDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));

            alternateDNS.IsEnabled = true;
            DNSCredalternateDNS.IsEnabled = true;
            alternateDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
            DNSCredalternateDNS.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(32, 32, 32));
        }
        private void EndIP_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Fills endIP so one consecutive address is reserved per selected device.
        /// </summary>
        private void StartIP_TextChanged(object sender, TextChangedEventArgs e)
        {
            IPAddress tmpIpVal;
            // Parsing waits until the text is longer than seven characters.
            if(this.startIP.Text.Length > 7 && IPAddress.TryParse(this.startIP.Text, out tmpIpVal))
            {
                Byte[] tmpIp = tmpIpVal.GetAddressBytes();
                UInt32 startIpVal = BitConverter.ToUInt32(tmpIp.Reverse().ToArray(), 0);
                // Adding count-1 gives the last address; uint plus int is computed as long. A
                // single decimal string is parsed as a whole 32-bit address: with 3 devices,
                // 3232235788 becomes 192.168.1.12.
                System.Net.IPAddress endIp = System.Net.IPAddress.Parse((startIpVal + countSelected - 1).ToString());

                this.endIP.Text = endIp.ToString();
            }
        }

        /// <summary>
        /// The clicked image's Tag carries the Device and its parent grid's Tag the current IP
        /// text; both seed a new IpEditView overlay.
        /// </summary>
        private void IpEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var tmpIpEdit = new IpEditView();
            Image img = sender as Image;
            Grid grid = img.Parent as Grid;
            tmpIpEdit.Tag = img.Tag;
            tmpIpEdit.IpEditOK.Tag = img.Tag;

            tmpIpEdit.IpEdit.Text = grid.Tag.ToString();
            // The lambda captures img and the overlay, so OK passes this row's Device and the
            // edited text to the view model; nothing happens if DataContext is not an
            // IpAssignmentViewModel.
            tmpIpEdit.IpEditOK.Click += (s, a) => (DataContext as IpAssignmentViewModel)?.IpEditOK_Click(img.Tag as Device, tmpIpEdit.IpEdit.Text);

            // A new overlay is added on every click and spans columns 0–1 of the row grid.
            grid.Children.Add(tmpIpEdit);
            tmpIpEdit.SetValue(Grid.ColumnProperty, 0);
            tmpIpEdit.SetValue(Grid.ColumnSpanProperty, 2);            

            tmpIpEdit.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Handling copy, cut and paste in the preview phase stops the TextBox from running them,
        /// so the masked password cannot leave or enter through the clipboard.
        /// </summary>
        private void CurrPassword_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy ||
               e.Command == ApplicationCommands.Cut ||
               e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hides by making the text transparent under the dot mask; shows by making it white and
        /// setting decorations to pswdTDCDisplay (null).
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.CurrPassword.TextDecorations == this.pswdTDCDisplay)
            {
                this.CurrPassword.Foreground = System.Windows.Media.Brushes.Transparent;
                this.CurrPassword.TextDecorations = this.pswdTDCHiden;
            }
            else
            {
                this.CurrPassword.Foreground = System.Windows.Media.Brushes.White;
                this.CurrPassword.TextDecorations = this.pswdTDCDisplay;
            }
        }

        private void CurrPassword2_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy ||
               e.Command == ApplicationCommands.Cut ||
               e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same toggle as Image_MouseDown, for the second credential panel.
        /// </summary>
        private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            if (this.CurrPassword2.TextDecorations == this.pswdTDCDisplay)
            {
                this.CurrPassword2.Foreground = System.Windows.Media.Brushes.Transparent;
                this.CurrPassword2.TextDecorations = this.pswdTDCHiden;
            }
            else
            {
                this.CurrPassword2.Foreground = System.Windows.Media.Brushes.White;
                this.CurrPassword2.TextDecorations = this.pswdTDCDisplay;
            }
        }

        /// <summary>
        /// Device.SkipDevice is static, so this checkbox sets one flag shared by every Device.
        /// </summary>
        private void ChkSkipNtwFail_Checked(object sender, RoutedEventArgs e)
        {
            Device.SkipDevice = true;
        }

        private void ChkSkipNtwFail_Unchecked(object sender, RoutedEventArgs e)
        {
            Device.SkipDevice = false;
        }

        /// <summary>
        /// CredentialApply is enabled only when both Username and CurrPassword have non-whitespace
        /// text; Username_TextChanged repeats the check so either edit re-evaluates it.
        /// </summary>
        private void CurrPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            var UserName = this.Username.Text;
            var Password = this.CurrPassword.Text;

            if (UserName.Trim().Length > 0 && Password.Trim().Length > 0)
            {
                this.CredentialApply.IsEnabled = true;
            }
            else
            {
                this.CredentialApply.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same rule for the second panel, gating NetworkFailApply on UsernameScr2 and
        /// CurrPassword2.
        /// </summary>
        private void CurrPassword2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var UserName = this.UsernameScr2.Text;
            var Password = this.CurrPassword2.Text;

            if (UserName.Trim().Length > 0 && Password.Trim().Length > 0)
            {
                this.NetworkFailApply.IsEnabled = true;
            }
            else
            {
                this.NetworkFailApply.IsEnabled = false;
            }
        }

        /// <summary>
        /// Mirror of CurrPassword_TextChanged, triggered from the username side.
        /// </summary>
        private void Username_TextChanged(object sender, TextChangedEventArgs e)
        {
            var UserName = this.Username.Text;
            var Password = this.CurrPassword.Text;

            if (UserName.Trim().Length > 0 && Password.Trim().Length > 0)
            {
                this.CredentialApply.IsEnabled = true;
            }
            else
            {
                this.CredentialApply.IsEnabled = false;
            }
        }

        /// <summary>
        /// Mirror of CurrPassword2_TextChanged for the second panel's username box.
        /// </summary>
        private void UsernameScr2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var UserName = this.UsernameScr2.Text;
            var Password = this.CurrPassword2.Text;

            if (UserName.Trim().Length > 0 && Password.Trim().Length > 0)
            {
                this.NetworkFailApply.IsEnabled = true;
            }
            else
            {
                this.NetworkFailApply.IsEnabled = false;
            }
        }
        #endregion
    }
}
