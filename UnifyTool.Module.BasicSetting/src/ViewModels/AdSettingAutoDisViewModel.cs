/*
 * Lets the user pick a local IPv4 network adapter and discovery options, then hands the choices to
 * the static DeviceList settings before closing the dialog. When the view loads, it lists each
 * IPv4 address of the host with its adapter name and fills the brand filter. It then restores the
 * adapter saved in app settings and binds m_Data to the AdvanceSetting panel. The checkbox and
 * text-box handlers update m_Data, and some also update the static skip flags; each re-runs
 * checkDiscoverState to enable or disable the Discover button. Discover closes the dialog with Yes
 * and Cancel closes it with No.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using Honeywell.Application.Modules;
using System.Security.Policy;
using System.Threading;
using System.Reflection;
using System.Net.Mail;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Views;
using System.Windows.Threading;
using System.Windows.Documents;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class AdSettingAutoDisViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Set in both OnLoaded and OnViewLoaded; every handler that touches controls needs it set
        /// first.
        /// </summary>
        AdSettingAutoDisView virew;
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Backing data for the AdvanceSetting panel; the handlers write to it and
        /// checkDiscoverState reads from it.
        /// </summary>
        AdSettingAutoDisData m_Data = new AdSettingAutoDisData();

        private System.Timers.Timer scanTimer = new System.Timers.Timer(500);

        List<MyDevice> mydevices = new List<MyDevice>();

        public AdSettingAutoDisViewModel()
        { }
        public void OnLoaded()
        {
            virew = this.GetView(null) as AdSettingAutoDisView;
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            virew = this.GetView(null) as AdSettingAutoDisView;

            // read appconfig to do initial
            String sel = ConfigurationManager.AppSettings["SelIP"];
            System.Net.IPAddress[] ad = Dns.GetHostAddresses(Dns.GetHostName());

            List<String> NICNIPs = new List<string>();
            foreach (IPAddress ip in ad)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    String IP4 = ip.ToString();
                    String NIC = getNetAdapterName(IP4);
                    NICNIPs.Add(NIC+" - "+IP4);
                }
            }
            // Loopback fallback when the host has no IPv4 address; unlike the other entries, it
            // has no adapter prefix.
            if (NICNIPs.Count == 0)
            {
                NICNIPs.Add("127.0.0.1");
            }
            m_Data.IPList = NICNIPs;

            List<String> BrandsList = new List<string>();
            // The list was just created, so these three fixed entries are added on every load.
            if (BrandsList.Count==0)
            {
                BrandsList.Add("Honeywell");
                BrandsList.Add("Non-Honeywell");
                BrandsList.Add("All");
            }
            m_Data.BrandList = BrandsList;

            // The saved choice is restored only if it matches a current entry exactly, so a
            // changed address or adapter name leaves nothing selected; SelectNIC then republishes
            // and rewrites the same value.
            if (NICNIPs.Contains(sel))
            {
                m_Data.SelNIC = sel;
                SelectNIC();//改变网卡
            }

            // Binding happens last, so the view first sees the lists and the selection already
            // filled in.
            virew.AdvanceSetting.DataContext = m_Data;//UI绑定
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Compares the string form of every unicast address on every interface and returns the
        /// name of the first interface that matches, or an empty string if none matches.
        /// </summary>
        private string getNetAdapterName(string IP4)
        {
            NetworkInterface[] netWorkinterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in netWorkinterfaces)
            {
                IPInterfaceProperties IPProperties = networkInterface.GetIPProperties();
                foreach (UnicastIPAddressInformation ip in IPProperties.UnicastAddresses)
                {
                    if (IP4 == ip.Address.ToString())
                    {//取到了网口的名字
                        return networkInterface.Name.ToString();
                    }
                }
            }
            return "";
        }

        //选择过滤品牌
        public void SelectBrand()
        {
            // Not in use
        }

        //选择网卡
        public void SelectNIC()
        {
            // ScanType is reset here with the same value that the address add dialog sets back
            // when it closes.
            DeviceList.ScanType = 0;

            // Listeners receive this screen and the full "name - address" string of the selected
            // entry.
            new CustomEvent()
            {
            CustId = "selNIC",
            Screen = this,
            ValueStr = m_Data.SelNIC
            }.Publish();

            // 写入文件记录
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The value written here is what OnViewLoaded reads back as "SelIP" the next time the
            // dialog opens; only the modified sections are saved.
            cfg.AppSettings.Settings["SelIP"].Value = m_Data.SelNIC;
            cfg.Save(ConfigurationSaveMode.Modified);
        }


        public void Cancel()
        {
            SetDialogResult(DialogResult.No);
        }

        //执行Discover
        public void Discover()
        {
            // Copies the dialog state into DeviceList's static settings, which are what the caller
            // reads after the Yes result; null or empty credentials are stored as empty strings.
            bool isHTTPSOnly = false;
            isHTTPSOnly = (virew.rdbHttpsonly.IsChecked == true);

            UnifyTool.Module.BasicSetting.Data.DeviceList.IsHTTPSOnly = isHTTPSOnly;

            UnifyTool.Module.BasicSetting.Data.DeviceList.LoginUserName = string.IsNullOrEmpty(m_Data.LoginUserName) ? "" : m_Data.LoginUserName;
            UnifyTool.Module.BasicSetting.Data.DeviceList.LoginPassword = string.IsNullOrEmpty(m_Data.LoginPassword) ? "" : m_Data.LoginPassword;
            UnifyTool.Module.BasicSetting.Data.DeviceList.InitializeUser = string.IsNullOrEmpty(m_Data.InitializeUser) ? "" : m_Data.InitializeUser;
            UnifyTool.Module.BasicSetting.Data.DeviceList.InitializePassWord = string.IsNullOrEmpty(m_Data.InitializePassWord) ? "" : m_Data.InitializePassWord;

            UnifyTool.Module.BasicSetting.Data.DeviceList.ScanType = 0;

            UnifyTool.Module.BasicSetting.Data.DeviceList.FilterBrand = m_Data.FilterBrand;

            SetDialogResult(DialogResult.Yes);
        }

        /// <summary>
        /// Any state other than unchecked, including indeterminate, counts as skipping; the static
        /// flag and m_Data are both set so checkDiscoverState sees the change.
        /// </summary>
        public void SkipAuthenticate(object sender,EventArgs e)
        {
            var ch = sender as CheckBox;
            if(ch!=null)
            {
                if(ch.IsChecked != false)
                {
                    UnifyTool.Module.BasicSetting.Data.DeviceList.SkipLogin = true;
                    m_Data.SkipLogin = true;
                    
                }
                else
                {
                    UnifyTool.Module.BasicSetting.Data.DeviceList.SkipLogin = false;
                    m_Data.SkipLogin = false;
                }
                checkDiscoverState();
            }
        }
        /// <summary>
        /// Same pattern as SkipAuthenticate, applied to the initialize step.
        /// </summary>
        public void SkipInit(object sender, EventArgs e)
        {
            var ch = sender as CheckBox;
            if (ch != null)
            {
                if (ch.IsChecked != false)
                {
                    UnifyTool.Module.BasicSetting.Data.DeviceList.SkipInitialize = true;
                    m_Data.SkipInitialize = true;

                }
                else
                {
                    UnifyTool.Module.BasicSetting.Data.DeviceList.SkipInitialize = false;
                    m_Data.SkipInitialize = false;
                }
                checkDiscoverState();
            }
        }

        /// <summary>
        /// Routes by control name: "LoginUser" and "LoginPassword" fill the login fields, and any
        /// other TextBox fills ConfirmPassWord; a sender that is not a TextBox still triggers the
        /// recheck.
        /// </summary>
        public void ConfirmPwdChanged(object sender, EventArgs e)
        {
            var obj = sender as TextBox;
            if (obj != null)
            {
                if (obj.Name == "LoginUser")
                {
                    m_Data.LoginUserName = obj.Text;
                }
                else if (obj.Name == "LoginPassword")
                {
                    m_Data.LoginPassword = obj.Text;
                }
                else
                {
                    m_Data.ConfirmPassWord = obj.Text;
                }
            }

            checkDiscoverState();
        }

        /// <summary>
        /// Enables Discover only when every step that is not skipped is complete. For example, with
        /// SkipLogin false, user "admin" and an empty password, it returns false. The initialize
        /// step needs a user, a password, and a confirmation that matches exactly. With both steps
        /// skipped, the button is always enabled.
        /// </summary>
        private bool checkDiscoverState()
        {
            if (!m_Data.SkipLogin)
            {
                if (string.IsNullOrEmpty(m_Data.LoginUserName) || string.IsNullOrEmpty(m_Data.LoginPassword))
                {
                    virew.Discover.IsEnabled = false;
                    return false;
                }
            }

            if (!m_Data.SkipInitialize)
            {
                if (string.IsNullOrEmpty(m_Data.InitializeUser)
               || string.IsNullOrEmpty(m_Data.InitializePassWord)
               || !m_Data.InitializePassWord.Equals(m_Data.ConfirmPassWord))
                {
                    virew.Discover.IsEnabled = false;
                    return false;
                }
            }

            virew.Discover.IsEnabled = true;
            return true;
        }

        /// <summary>
        /// Checking shows both protocol radios, and the warning shows only if the HTTP-and-HTTPS
        /// radio is checked; unchecking hides all three.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            if ((sender as CheckBox).IsChecked != false)
            {
                virew.rdbHttpNHttps.Visibility = Visibility.Visible;
                virew.rdbHttpsonly.Visibility = Visibility.Visible;
                if (virew.rdbHttpNHttps.IsChecked != false)
                {
                    virew.HttpsWarn.Visibility = Visibility.Visible;
                }
                else
                {
                    virew.HttpsWarn.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                virew.rdbHttpNHttps.Visibility = Visibility.Collapsed;
                virew.rdbHttpsonly.Visibility = Visibility.Collapsed;
                virew.HttpsWarn.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checking the HTTP-and-HTTPS option shows the HTTPS warning; Http_Checked below does the
        /// reverse for the other option.
        /// </summary>
        public void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            var obj = sender as RadioButton;
            if (obj == null)
            {
                return;
            }
            if (obj.IsChecked != false)
            {
                virew.HttpsWarn.Visibility = Visibility.Visible;
            }
            else
            {
                virew.HttpsWarn.Visibility = Visibility.Collapsed;
            }
        }
        public void Http_Checked(object sender, RoutedEventArgs e)
        {
            var obj = sender as RadioButton;
            if (obj == null)
            {
                return;
            }
            if (obj.IsChecked != false)
            {
                virew.HttpsWarn.Visibility = Visibility.Collapsed;
            }
            else
            {
                virew.HttpsWarn.Visibility = Visibility.Visible;
            }
        }
    }
}
