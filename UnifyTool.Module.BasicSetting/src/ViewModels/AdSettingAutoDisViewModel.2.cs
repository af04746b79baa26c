/*
 * Two dialog view models and a small event type. The discovery dialog fills a bound data object
 * with this host's IPv4 adapters and three fixed brand choices, and restores a saved adapter from
 * the app config. It enables its Discover button only when the required credentials are present,
 * then copies the chosen options into static DeviceList fields and closes with OK. The
 * authenticate dialog marks a single- or multi-device mode from Device.DeviceCount and picks the
 * matching devices. It starts one background login thread per device and logs each result under a
 * single shared log entry.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Net.NetworkInformation;
using Honeywell.Application.Dialog;
using System.Windows.Controls;
using System.Threading;
using System.Timers;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Data;
using Honeywell.Application.Modules;
using Honeywell.Application.ConfigBase;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Dialog screen for discovery options: network adapter, brand filter, protocol, and login and
    /// initialization credentials. It closes itself through DialogParent.
    /// </summary>
    [ViewModel]
    public class AdSettingAutoDisViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Binding source for the AdvanceSetting panel. Discover and checkDiscoverState read back
        /// both the lists shown and every value the user enters.
        /// </summary>
        AdSettingAutoDisData m_Data = new AdSettingAutoDisData();
        /// <summary>
        /// View instance from GetView. The handlers below read and toggle its named controls
        /// directly, so the view must be loaded before they run.
        /// </summary>
        AdSettingAutoDisView virew;

        private System.Timers.Timer scanTimer = new System.Timers.Timer(500);

        List<MyDevice> mydevices = new List<MyDevice>();

        public AdSettingAutoDisViewModel()
        {
            
        }
        public void OnLoaded()
        {
            virew = GetView(null) as AdSettingAutoDisView;
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            virew = GetView(null) as AdSettingAutoDisView;
            // Adapter text saved by SelectNIC under the SelIP app setting. It is reapplied below
            // only if it exactly matches an entry of the freshly built list.
            string stored = ConfigurationManager.AppSettings["SelIP"];
            IPAddress[] addrs = Dns.GetHostAddresses(Dns.GetHostName());
            List<string> ipAddResList = new List<string>();
            foreach (IPAddress t in addrs)
            {
                // IPv6 addresses returned by DNS are skipped.
                if (t.AddressFamily == AddressFamily.InterNetwork)
                {
                    string ip = t.ToString();
                    // An address that matches no interface yields an empty name, so the entry
                    // reads " - ip".
                    string name = getNetAdapterName(ip);
                    ipAddResList.Add(name + " - " + ip);
                }
            }
            if (ipAddResList.Count == 0)
            {
                ipAddResList.Add("127.0.0.1");
            }
            m_Data.IPList = ipAddResList;

            List<string> brandResList = new List<string>();
            if (brandResList.Count == 0)
            {
                brandResList.Add("Honeywell");
                brandResList.Add("Non-Honeywell");
                brandResList.Add("All");
            }
            m_Data.BrandList = brandResList;

            // A missing setting is null, and the list holds no null, so on a first run nothing is
            // selected and no event is published.
            if (ipAddResList.Contains(stored))
            {
                m_Data.SelNIC = stored;
                // Besides publishing the event, this writes the same value back to the config
                // file.
                SelectNIC();//call once to refresh UI
            }
            // The panel is bound only here, after the lists and the selection are filled.
            virew.AdvanceSetting.DataContext = m_Data;
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Linear search over every interface and its unicast addresses, comparing string forms. It
        /// returns the first interface whose address text equals IP4, or an empty string.
        /// </summary>
        string getNetAdapterName(string IP4)
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicastIPAddressInformation in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (IP4 == unicastIPAddressInformation.Address.ToString())
                    {
                        return networkInterface.Name.ToString();
                    }
                }
            }
            return "";
        }
        public void SelectBrand()
        {
        }
        /// <summary>
        /// Resets the scan type and publishes a "selNIC" CustomEvent carrying the selected "name -
        /// ip" text. It then saves that text as SelIP in the executable's config so OnViewLoaded
        /// can restore it next time.
        /// </summary>
        public void SelectNIC()
        {
            DeviceList.ScanType = 0;
            CustomEvent ev = new CustomEvent();
            ev.CustId = "selNIC";
            ev.Screen = this;
            ev.ValueStr = m_Data.SelNIC;
            ev.Publish();
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Writes into an existing SelIP entry, so the key must already be present in the
            // config's appSettings.
            cfa.AppSettings.Settings["SelIP"].Value = m_Data.SelNIC;
            cfa.Save(ConfigurationSaveMode.Modified);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }
        /// <summary>
        /// Copies the protocol choice, the brand filter and the credentials into DeviceList's
        /// static settings, turning null credentials into empty strings, then closes the dialog
        /// with OK.
        /// </summary>
        public void Discover()
        {
            bool isHTTPSOnly = false;
            // IsChecked is a nullable bool, and only a definite true counts as HTTPS-only.
            isHTTPSOnly = virew.rdbHttpsonly.IsChecked == true ? true : false;
            DeviceList.IsHTTPSOnly = isHTTPSOnly;
            DeviceList.LoginUserName = String.IsNullOrEmpty(m_Data.LoginUserName) ? "" : m_Data.LoginUserName;
            DeviceList.LoginPassword = String.IsNullOrEmpty(m_Data.LoginPassword) ? "" : m_Data.LoginPassword;
            DeviceList.InitializeUser = String.IsNullOrEmpty(m_Data.InitializeUser) ? "" : m_Data.InitializeUser;
            DeviceList.InitializePassWord = String.IsNullOrEmpty(m_Data.InitializePassWord) ? "" : m_Data.InitializePassWord;
            DeviceList.ScanType = 0;
            DeviceList.FilterBrand = m_Data.FilterBrand;
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Mirrors the checkbox into both DeviceList and m_Data, then re-evaluates the Discover
        /// button. An indeterminate (null) state counts as checked, because only false clears the
        /// flag.
        /// </summary>
        public void SkipAuthenticate(object sender, EventArgs e)
        {
            CheckBox box = sender as CheckBox;
            if (box != null)
            {
                if (box.IsChecked != false)
                {
                    DeviceList.SkipLogin = true;
                    m_Data.SkipLogin = true;
                }
                else
                {
                    DeviceList.SkipLogin = false;
                    m_Data.SkipLogin = false;
                }
                checkDiscoverState();
            }
        }

        /// <summary>
        /// Same pattern as SkipAuthenticate, applied to the initialization step.
        /// </summary>
        public void SkipInit(object sender, EventArgs e)
        {
            CheckBox box = sender as CheckBox;
            if (box != null)
            {
                if (box.IsChecked != false)
                {
                    DeviceList.SkipInitialize = true;
                    m_Data.SkipInitialize = true;
                }
                else
                {
                    DeviceList.SkipInitialize = false;
                    m_Data.SkipInitialize = false;
                }
                checkDiscoverState();
            }
        }

        /// <summary>
        /// Routes text by control name: "LoginUser" and "LoginPassword" fill the login fields, and
        /// any other TextBox is taken as the confirmation password. The button state is rechecked
        /// even when sender is not a TextBox.
        /// </summary>
        public void ConfirmPwdChanged(object sender, EventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                if (box.Name == "LoginUser")
                {
                    m_Data.LoginUserName = box.Text;
                }
                else if (box.Name == "LoginPassword")
                {
                    m_Data.LoginPassword = box.Text;
                }
                else
                {
                    m_Data.ConfirmPassWord = box.Text;
                }
                
            }
            checkDiscoverState();
        }
        /// <summary>
        /// Enables Discover only when each step that is not skipped has its inputs. Login needs a
        /// non-empty user and password; initialization needs a user, a password and a confirmation
        /// equal to it. Example: with SkipLogin false and an empty password, the button is disabled
        /// whatever the init fields hold. The result mirrors the button state.
        /// </summary>
        private bool checkDiscoverState()
        {
            if (!m_Data.SkipLogin)
            {
                if (String.IsNullOrEmpty(m_Data.LoginUserName) || String.IsNullOrEmpty(m_Data.LoginPassword))
                {
                    virew.Discover.IsEnabled = false;
                    return false;
                }
            }
            if (!m_Data.SkipInitialize)
            {
                // String.Equals is ordinal and case-sensitive, so "Abc" against "abc" keeps
                // Discover disabled.
                if (String.IsNullOrEmpty(m_Data.InitializeUser) || String.IsNullOrEmpty(m_Data.InitializePassWord) ||
                    !m_Data.InitializePassWord.Equals(m_Data.ConfirmPassWord))
                {
                    virew.Discover.IsEnabled = false;
                    return false;
                }
            }
            virew.Discover.IsEnabled = true;
            return true;
        }

        /// <summary>
        /// When the checkbox is checked or indeterminate, shows both protocol radio buttons, and
        /// shows the warning only while the mixed-protocol option is selected. When it is
        /// unchecked, hides the buttons and the warning. Sender is cast without a null check, so it
        /// must be a CheckBox.
        /// </summary>
        public void ChOneData(object sender,EventArgs e)
        {
          var b=  (sender as System.Windows.Controls.CheckBox).IsChecked;

          if (b != false)
          {
              virew.rdbHttpNHttps.Visibility =  virew.rdbHttpsonly.Visibility = Visibility.Visible;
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
              virew.rdbHttpNHttps.Visibility =  virew.rdbHttpsonly.Visibility = virew.HttpsWarn.Visibility=Visibility.Collapsed;
              virew.HttpsWarn.Visibility = Visibility.Collapsed;
          }
        }
        /// <summary>
        /// The warning follows the mixed-protocol button: visible while it is checked, collapsed
        /// otherwise.
        /// </summary>
        public void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton button = sender as RadioButton;

            if (button == null)
            {
                return;
            }

            if (button.IsChecked != false)
            {
                virew.HttpsWarn.Visibility = Visibility.Visible;
            }
            else
            {
                virew.HttpsWarn.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// Inverse of HttpNHttps_Checked: selecting the plain-HTTP option collapses the warning.
        /// </summary>
        public void Http_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton button = sender as RadioButton;

            if (button == null)
            {
                return;
            }

            if (button.IsChecked != false)
            {
                virew.HttpsWarn.Visibility = Visibility.Collapsed;
            }
            else
            {
                virew.HttpsWarn.Visibility = Visibility.Visible;
            }

        }
    }

	/// <summary>
	/// Dialog that takes one user name and password and logs in to the chosen devices, each on its
	/// own background thread.
	/// </summary>
	[ViewModel]
	public class AuthenticateViewModel : Screen, IDialogScreen
	{
		public IDialogParentScreen DialogParent { get; set; }
        public AuthenticateView curView;
        private string _UserName;
		/// <summary>
		/// Last login thread started per device Guid. Starting again for the same Guid replaces the
		/// entry.
		/// </summary>
		private Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();
		/// <summary>
		/// Device list for the current Apply. DeviceLogin looks devices up here by Guid, so it is
		/// filled before any thread starts.
		/// </summary>
		private List<Device> Dates = new List<Device>();
		public AuthenticateViewModel()
		{
            
		}
		public void SetDialogResult(DialogResult result)
		{
			DialogParent.SetDialogResult(result);
		}

		public void OK()
		{
			SetDialogResult(DialogResult.OK);
		}
		public void Cancel()
		{
			SetDialogResult(DialogResult.Cancel);
			
		}
		/// <summary>
		/// Binds the view to this model and sets the single- or multi-device flag on Discover from
		/// Device.DeviceCount, then calls the matching BasicSettingViewModel method. With a count
		/// of zero, neither flag is set.
		/// </summary>
		protected override void OnViewLoaded(object view)
		{

			base.OnViewLoaded(view);
            curView = view as AuthenticateView;
            curView.DataContext = this;

            if (Device.DeviceCount == 1)
            {
                Discover.GetInstance().IsSingleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().SingleDeviceAuthentication();
            }
            else if (Device.DeviceCount > 1)
            {
                Discover.GetInstance().IsMultipleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceAuthenticate();
            }
		}

        private bool _ApplyEnable;
		/// <summary>
		/// Raised by the UserName and ApplyEnable setters. The handler is copied to a local first,
		/// so an unsubscribe between the check and the call cannot null it.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public string UserName
		{
			get
			{
				return _UserName;
			}
			set
			{
				_UserName = value;
				OnPropertyChanged("UserName");
			}
		}
        public bool ApplyEnable 
        {
            get
            {
                return _ApplyEnable;
            }
            set
            {
                _ApplyEnable = value;
                OnPropertyChanged("ApplyEnable");
            }
        }

		/// <summary>
		/// Chooses the source list: Discover's devices for the "AuthenticateNew" event, otherwise
		/// DeviceList. It then opens one authorization log entry, reads the typed credentials from
		/// the view, and starts login threads for a filtered set of devices. It closes with OK
		/// without waiting for those threads.
		/// </summary>
		public void Apply()
		{
            if (Device.EventName.Equals("AuthenticateNew"))
            {
                 Dates=Discover.GetInstance().devList.ToList();
            }
            else
            {
                Dates = DeviceList.devList;
            }
            // One log Guid is shared, and each login thread appends its device's detail under it.
            Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_AUTHORIZATION, "", LogInterface.GetDynamicResByKey("LogAuthenticateRes"));
            string _Password = curView.UserPSWD.Text;
            string _UserName = curView.UserName.Text;
            // The flags are set again here so the branch below matches the current device count.
            if (Device.DeviceCount == 1)
            {
                Discover.GetInstance().IsSingleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().SingleDeviceAuthentication();
            }
            else if (Device.DeviceCount > 1)
            {
                Discover.GetInstance().IsMultipleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceAuthenticate();
            }

            // Multi-device branch. It takes selected, online (Status true) devices in the same
            // subnet, whether or not they are logged in. It adds selected online devices outside
            // the subnet that are not logged in. The three sets are disjoint, so each device gets
            // at most one thread.
            if (Discover.GetInstance().IsMultipleDevsAuthenticate)
            {
                var httpDeviceLogin = Dates.Where(s => s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(true));
                var httpsDeviceLogin = Dates.Where(s => s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(true) && s.IsSameSubnet.Equals(true));
                var InvalidDevLogin = Dates.Where(s => s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(false));
                if (httpDeviceLogin.Count() > 0 || httpsDeviceLogin.Count() > 0 || InvalidDevLogin.Count() > 0)
                {
                    foreach (var item in httpDeviceLogin.Concat(httpsDeviceLogin).Concat(InvalidDevLogin))
                    {
                        guid = ChangeAuthenticateThread(guid, _UserName, _Password, item);
                    }
                }
                // The flag is reset once the threads have been dispatched.
                Discover.GetInstance().IsMultipleDevsAuthenticate = false;
            }
            else if (Discover.GetInstance().IsSingleDevsAuthenticate)
            {
                // The single-device branch ignores Status and subnet; only selection and the
                // not-logged-in state matter.
                var devices = Dates.Where(s => s.IsSelected && s.Logined.Equals(false));
                foreach (var item in devices)
                {
                    guid = ChangeAuthenticateThread(guid, _UserName, _Password, item);
                }
                Discover.GetInstance().IsSingleDevsAuthenticate = false;
            }
            else 
            {
                // Fallback when neither flag is set, such as a DeviceCount below 1: selected,
                // same-subnet devices that are not yet logged in.
                foreach (var item in Dates)
                {
                    if (item.IsSameSubnet && item.IsSelected && !item.Logined)
                    {
                        guid = ChangeAuthenticateThread(guid, _UserName, _Password, item);
                    }
                }
            }
			SetDialogResult(DialogResult.OK);
		}

        /// <summary>
        /// Starts a background thread running DeviceLogin for one device, names it after the device
        /// Guid, and records it in dicThrds. The log Guid is returned unchanged.
        /// </summary>
        private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password,Device dvc)
        {
            Thread thdAuthent = new Thread(DeviceLogin);
            thdAuthent.Name = dvc.Guid;
            thdAuthent.IsBackground = true;
            // The argument packs the device Guid, user name, password and log Guid, in that order,
            // as a string array. DeviceLogin reads them back by index 0 to 3.
            thdAuthent.Start(new string[] { dvc.Guid, _UserName, _Password, guid.ToString() });
            dicThrds[dvc.Guid] = thdAuthent;
            return guid;
        }
		/// <summary>
		/// Runs on the worker thread and finds the device by Guid in Dates; a device not found is
		/// skipped. On success it refreshes the device and stores the user name plus the password
		/// encrypted with the MAC and IP. It sets IsFactoryDefaultPassword only when the password
		/// equals "1234", logs success and clears IsInitializeSuccess. On failure it logs and marks
		/// the device "Failed". Either way, LastOperate becomes "BtnAuth".
		/// </summary>
		private void DeviceLogin(object obj)
		{
			string[] str = obj as string[];
            Device dvs = Dates.FirstOrDefault(s => s.Guid == str[0]);
            if (dvs != null)
            {
                if (dvs.Login(str[1], str[2]).Equals(LoginResult.Success))
                {
                    dvs.RefreshDevice();
                    dvs.LoginName = str[1];
                    dvs.LoginPSWD = Device.Encrypt(str[2], dvs.MacAddrUpper, dvs.IpAddr);
                    if (str[2].Equals("1234"))
                    {
                        dvs.IsFactoryDefaultPassword = true;
                    }
                    else
                    {
                        dvs.IsFactoryDefaultPassword = false;
                    }
                    LogDetail logDetail = new LogDetail(dvs, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
                    List<LogDetail> logDetails = new List<LogDetail>();     
                    logDetails.Add(logDetail);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[3]), logDetails);
                    dvs.ProgressStatus = "Success";
                    dvs.IsAuthenticateSuccess = true;
                    if (dvs.IsInitializeSuccess)
                    {
                        dvs.IsInitializeSuccess = false;
                    }
                }
                else
                {
                    LogDetail logDetail = new LogDetail(dvs, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
                    List<LogDetail> logDetails = new List<LogDetail>();
                    logDetails.Add(logDetail);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[3]), logDetails);
                    dvs.IsAuthenticateSuccess = false;
                    dvs.ProgressStatus = "Failed";
                }
                dvs.LastOperate = "BtnAuth";
            }
		}
	}

	/// <summary>
	/// UI event payload carrying a title, XAML text and code text.
	/// </summary>
	public class ShowCodeEvent : UiEvent
	{
		public string Title { get; set; }
		public string XamlCode { get; set; }
		public string Code { get; set; }
	}
}
