using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Dialog that gives the selected cameras DHCP, or consecutive static addresses from a start
    /// IP with subnet mask and gateway, and their DNS servers. Cameras that are not logged in, or
    /// are on another subnet, are reached with the user and password asked for on the credential
    /// screens; cameras on another subnet may be skipped instead. An address already held by
    /// another camera is shown on the conflict screen, where the addresses can be edited, and
    /// nothing is sent until they are free.
    /// </summary>
    [ViewModel]
    public class IpAssignmentViewModel : Screen, IDialogScreen
    {
        private IpAssignmentView view;
        private IpAssignmentData m_ipAssignmentData = new IpAssignmentData();
        /// <summary>
        /// The screen shown below the address form.
        /// </summary>
        private FrameworkElement formScreen;
        /// <summary>
        /// The devices of the run, and for a static range one copy of each (same index) carrying
        /// its MAC and planned address, which the conflict list shows and edits.
        /// </summary>
        private List<Device> devices = new List<Device>();
        private List<Device> planned = new List<Device>();
        /// <summary>
        /// The user and password of the screen that ran the assignment; null from the DNS screen.
        /// </summary>
        private string user;
        private string pwd;

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// The selected devices: those of the add-camera dialog (Discover's list) when it opened
        /// this dialog, else those of the camera page.
        /// </summary>
        private List<Device> SelectedDevices()
        {
            List<Device> devices = Device.EventName == "IPAssignmentNew" ? Discover.GetInstance().devList : DeviceList.devList;
            lock (Discover.lockObj)
            {
                return devices.Where(s => s.IsSelected).ToList();
            }
        }

        /// <summary>
        /// Fills the form from the first selected device, proposes a range as long as the
        /// selection, and shows the address screen.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            this.view = view as IpAssignmentView;
            Device.SkipDevice = false;
            List<Device> devices = SelectedDevices();
            Device device = devices.FirstOrDefault();
            if (device != null)
            {
                if (device.NetWorkCFG != null)
                {
                    m_ipAssignmentData.IsDhcp = device.NetWorkCFG._dhcp;
                    m_ipAssignmentData.StarIpAddr = device.NetWorkCFG._ip;
                    m_ipAssignmentData.SubNet = device.NetWorkCFG._subnetMask;
                    m_ipAssignmentData.Gateway = device.NetWorkCFG._defaultGateWay;
                }
                else
                {
                    m_ipAssignmentData.IsDhcp = device.IsDhcp;
                    m_ipAssignmentData.StarIpAddr = device.IpAddr;
                }
                if (device.DNSCFG != null)
                {
                    m_ipAssignmentData.IsDnsObtail = device.DNSCFG._dhcp;
                    m_ipAssignmentData.Preferdns = device.DNSCFG._primaryDNS;
                    m_ipAssignmentData.Alternatedns = device.DNSCFG._secondaryDNS;
                }

                IPAddress ipStart;
                if (IPAddress.TryParse(m_ipAssignmentData.StarIpAddr, out ipStart))
                {
                    m_ipAssignmentData.EndIpaddr = AddressAt(ipStart, devices.Count - 1);
                    if (string.IsNullOrEmpty(m_ipAssignmentData.SubNet))
                    {
                        m_ipAssignmentData.SubNet = "255.255.255.0";
                    }
                    if (string.IsNullOrEmpty(m_ipAssignmentData.Gateway))
                    {
                        m_ipAssignmentData.Gateway = m_ipAssignmentData.StarIpAddr.Substring(0, m_ipAssignmentData.StarIpAddr.LastIndexOf('.')) + ".1";
                    }
                }
            }

            // The form binds to the data only now, as the address fields raise no change notices.
            foreach (FrameworkElement element in new FrameworkElement[] { this.view.ipassign, this.view.DNSServerAddrScr, this.view.CredentialScr, this.view.CredentialNetworkFailureScr })
            {
                element.DataContext = m_ipAssignmentData;
            }

            // Below the address form: credentials when a device is on another subnet or not
            // logged in, else the DNS servers alone.
            if (devices.Any(s => !s.IsSameSubnet))
            {
                formScreen = this.view.CredentialNetworkFailureScr;
            }
            else if (devices.Any(s => !s.Logined))
            {
                formScreen = this.view.CredentialScr;
            }
            else
            {
                formScreen = this.view.DNSServerAddrScr;
            }
            ShowScreen(formScreen);
        }

        /// <summary>
        /// The address i places after start.
        /// </summary>
        private static string AddressAt(IPAddress start, int i)
        {
            uint value = BitConverter.ToUInt32(start.GetAddressBytes().Reverse().ToArray(), 0) + (uint)i;
            return new IPAddress(BitConverter.GetBytes(value).Reverse().ToArray()).ToString();
        }

        /// <summary>
        /// Shows the address form with the screen below it, or the conflict list.
        /// </summary>
        private void ShowScreen(FrameworkElement screen)
        {
            view.ipassign.Visibility = screen == view.ipflict ? Visibility.Collapsed : Visibility.Visible;
            view.DNSServerAddrScr.Visibility = screen == view.DNSServerAddrScr ? Visibility.Visible : Visibility.Collapsed;
            view.CredentialScr.Visibility = screen == view.CredentialScr ? Visibility.Visible : Visibility.Collapsed;
            view.CredentialNetworkFailureScr.Visibility = screen == view.CredentialNetworkFailureScr ? Visibility.Visible : Visibility.Collapsed;
            view.ipflict.Visibility = screen == view.ipflict ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Assigns to devices that are all logged in on this subnet.
        /// </summary>
        public void Apply()
        {
            Run(null, null);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Assigns with the user and password given for the devices that are not logged in.
        /// </summary>
        public void CredentialApply()
        {
            Run(view.Username.Text, view.CurrPassword.Text);
        }

        public void CredentialCancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Assigns with the user and password given, also to the devices on another subnet unless
        /// they are to be skipped.
        /// </summary>
        public void NetworkFailApply()
        {
            Run(view.UsernameScr2.Text, view.CurrPassword2.Text);
        }

        public void NetworkFailCancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Returns from the conflict list to the form.
        /// </summary>
        public void Back()
        {
            ShowScreen(formScreen);
        }

        /// <summary>
        /// Checks the form and the addresses, then assigns and closes. A static range needs a
        /// start IP, subnet mask and gateway; when an address of the range is not free, the
        /// conflict list is shown instead and nothing is sent until Apply2.
        /// </summary>
        private void Run(string user, string pwd)
        {
            this.user = user;
            this.pwd = pwd;
            devices = SelectedDevices();
            planned = new List<Device>();
            if (!m_ipAssignmentData.IsDhcp)
            {
                IPAddress ipStart, mask, gateway;
                if (!IPAddress.TryParse(m_ipAssignmentData.StarIpAddr, out ipStart)
                    || !IPAddress.TryParse(m_ipAssignmentData.SubNet, out mask)
                    || !IPAddress.TryParse(m_ipAssignmentData.Gateway, out gateway))
                {
                    new ShowNotificationEvent<WarningNotification>("Please input the param.").Publish();
                    return;
                }

                for (int i = 0; i < devices.Count; i++)
                {
                    Device deviceTemp = new Device();
                    deviceTemp.HostName = devices[i].HostName;
                    deviceTemp.MacAddr = devices[i].MacAddr;
                    deviceTemp.IpAddr = AddressAt(ipStart, i);
                    planned.Add(deviceTemp);
                }
                if (CheckIPConflict())
                {
                    view.libResult.ItemsSource = planned;
                    ShowScreen(view.ipflict);
                    return;
                }
            }

            Assign();
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Assigns the addresses of the conflict list, as edited there.
        /// </summary>
        public void Apply2()
        {
            Assign();
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Gives a row of the conflict list the address edited in it, and checks the list again.
        /// </summary>
        public void IpEditOK_Click(Device row, string ip)
        {
            row.IpAddr = ip.Trim();
            CheckIPConflict();
        }

        /// <summary>
        /// Marks the planned addresses that can't be used: not an address, held by another known
        /// device, or planned twice. Apply2 is enabled only when there are none; true when some
        /// are.
        /// </summary>
        private bool CheckIPConflict()
        {
            foreach (Device dvc in planned)
            {
                IPAddress ip;
                Device deviceIpTemp = Discover.GetInstance().FindDevcByIP(dvc.IpAddr);
                dvc.IpConflict = !IPAddress.TryParse(dvc.IpAddr, out ip)
                    || deviceIpTemp != null && deviceIpTemp.MacAddrUpper != dvc.MacAddrUpper
                    || planned.Any(d => d != dvc && d.IpAddr == dvc.IpAddr);
            }
            bool conflict = planned.Any(d => d.IpConflict);
            view.ExInfo.Visibility = conflict ? Visibility.Visible : Visibility.Hidden;
            view.OKInfo.Visibility = conflict ? Visibility.Hidden : Visibility.Visible;
            view.Apply2.IsEnabled = !conflict;
            return conflict;
        }

        /// <summary>
        /// Sends the address (DHCP, or the device's planned address) and then the DNS servers to
        /// each device, and logs the run once with one detail per device. A device on this subnet
        /// gets its network configuration directly, after a login with the user and password
        /// given when it is not logged in; one on another subnet through the different-subnet
        /// call, with the password given.
        /// </summary>
        private void Assign()
        {
            List<LogDetail> lst = new List<LogDetail>();
            bool failed = false;

            for (int i = 0; i < devices.Count; i++)
            {
                Device device = devices[i];
                if (!device.IsSameSubnet && Device.SkipDevice)
                {
                    continue;
                }
                string ip = m_ipAssignmentData.IsDhcp ? "" : planned[i].IpAddr;
                if (user != null && !device.Logined && device.Login(user, pwd) == 0)
                {
                    device.LoginName = user;
                    device.LoginPSWD = Device.Encrypt(pwd, device.MacAddrUpper, device.IpAddr);
                }

                int result;
                if (device.IsSameSubnet)
                {
                    NetWorkCfg ntwork = new NetWorkCfg();
                    ntwork._dhcp = m_ipAssignmentData.IsDhcp;
                    ntwork._ip = ip;
                    ntwork._subnetMask = m_ipAssignmentData.IsDhcp ? "" : m_ipAssignmentData.SubNet;
                    ntwork._defaultGateWay = m_ipAssignmentData.IsDhcp ? "" : m_ipAssignmentData.Gateway;
                    result = device.SetNetworkConfig(ntwork);
                }
                else
                {
                    device.LoginName = user;
                    result = device.SetDiffSubnetCfg(Discover.GetInstance().CurrIP,
                                                     Discover.GetInstance().GetMacByIPConfigByIp(Discover.GetInstance().CurrIP),
                                                     m_ipAssignmentData.IsDhcp,
                                                     ip,
                                                     m_ipAssignmentData.SubNet,
                                                     m_ipAssignmentData.Gateway,
                                                     pwd);
                }

                if (result == 0)
                {
                    DNSCfg dnscfg = new DNSCfg();
                    dnscfg._dhcp = m_ipAssignmentData.IsDnsObtail;
                    dnscfg._primaryDNS = dnscfg._dhcp ? "" : m_ipAssignmentData.Preferdns;
                    dnscfg._secondaryDNS = dnscfg._dhcp ? "" : m_ipAssignmentData.Alternatedns;
                    device.SetDNS(dnscfg);
                    device.RefreshDevice();
                    lst.Add(new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes")));
                    device.IsIPAssignmentSuccess = true;
                    device.ProgressStatus = "Success";
                }
                else
                {
                    lst.Add(new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSetDiffSubnetFailedRes")));
                    device.IsIPAssignmentSuccess = false;
                    device.ProgressStatus = "Failed";
                    failed = true;
                }
                device.LastOperate = "IPAssignment";
            }

            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_IP_ASSIGN,
                failed ? LogInterface.GetInstance().RESULTE_FAIL : LogInterface.GetInstance().RESULTE_SUCCESS,
                LogInterface.GetDynamicResByKey(failed ? "LogFailSetIPDiffRes" : "LogDvcIpSetRes"),
                lst);
        }
    }
}
