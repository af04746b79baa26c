/*
 * Assigns network settings to the selected devices that are on a different subnet from this
 * machine. When the view loads, it prefills an IpAssignmentData form from the first such device
 * and proposes a consecutive address range. Apply either switches every target to DHCP, or gives
 * them consecutive static addresses starting at the form's start IP. For static addresses, it
 * checks each new address against the discovered devices. If any address clashes, it shows a
 * conflict panel instead of applying. In that panel the user edits addresses per device
 * (IpEdit_TextChanged, then IpEditOK_Click), CheckIPConflict enables Apply2 only when no clash
 * remains, and Apply2 pushes the edited list. Both apply paths then set DNS on all selected
 * devices and write one log entry with per-device details.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Controls;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using Honeywell.Style.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class DiffNtIpAssignViewModel : Screen, ITabHeader, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Form data bound to the assignment panel. It is filled in OnViewLoaded and read by Apply
        /// and Apply2.
        /// </summary>
        IpAssignmentData m_ipAssignmentData;
        /// <summary>
        /// Number of selected devices on another subnet. It is counted while loading and sets the
        /// size of the proposed address range.
        /// </summary>
        private int countSelected = 0;
        Views.DiffNtIpAssignView viewT;

        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public DiffNtIpAssignViewModel()
        {
            m_ipAssignmentData = new IpAssignmentData();

            // The "All" tab starts selected and the "Conflict" tab starts disabled.
            TabHeaderList headerList = new TabHeaderList()
            {
                new TabHeader(){Header="All",IsSelected=true},
                new TabHeader(){Header="Conflict",IsEnabled=false},
            };

            this.TabHeaders = headerList;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            this.viewT = GetView() as Views.DiffNtIpAssignView;

            // Only the first selected off-subnet device seeds the form; every such device still
            // adds to countSelected. If the device has no network config, only its current IP and
            // DHCP state are copied.
            bool isExit = false;
            foreach (Device s in Discover.GetInstance().devList)
            {
                if (s.IsSelected && !s.IsSameSubnet)
                {
                    if (!isExit)
                    {
                        if (s.NetWorkCFG != null)
                        {
                            m_ipAssignmentData.IsDhcp = s.NetWorkCFG._dhcp;
                            m_ipAssignmentData.StarIpAddr = s.NetWorkCFG._ip;
                            m_ipAssignmentData.SubNet = s.NetWorkCFG._subnetMask;
                            m_ipAssignmentData.Gateway = s.NetWorkCFG._defaultGateWay;
                        }
                        else
                        {
                            m_ipAssignmentData.StarIpAddr = s.IpAddr;
                            m_ipAssignmentData.IsDhcp = s.IsDhcp;
                        }
                        if (s.DNSCFG != null)
                        {
                            m_ipAssignmentData.IsDnsObtail = s.DNSCFG._dhcp;
                            m_ipAssignmentData.Preferdns = s.DNSCFG._primaryDNS;
                            m_ipAssignmentData.Alternatedns = s.DNSCFG._secondaryDNS;
                        }
                        isExit = true;
                    }
                    countSelected += 1;
                }
            }

            IPAddress ip;
            if (isExit && m_ipAssignmentData.StarIpAddr.Length > 7 && IPAddress.TryParse(m_ipAssignmentData.StarIpAddr, out ip))
            {
                uint ipAddr = BitConverter.ToUInt32(ip.GetAddressBytes().Reverse().ToArray(), 0);
                IPAddress newIp = IPAddress.Parse((ipAddr + countSelected - 1).ToString());
                m_ipAssignmentData.EndIpaddr = newIp.ToString();
                string strGateWay = m_ipAssignmentData.EndIpaddr;
                strGateWay = strGateWay.Substring(0, strGateWay.LastIndexOf('.')) + ".1";
                m_ipAssignmentData.Gateway = strGateWay;
                m_ipAssignmentData.SubNet = "255.255.255.0";
            }
            this.viewT.ipassign.DataContext = m_ipAssignmentData;
        }

        public IDialogParentScreen DialogParent { get; set; }

        public TabHeaderList TabHeaders { get; set; }

        public IpAssignmentData IpAssignmentData
        {
            get { return m_ipAssignmentData; }
            set { m_ipAssignmentData = value; }
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public void OK()
        {
            SetDialogResult(DialogResult.OK);
        }
        /// <summary>
        /// 取消Base网络配置
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        List<Device> lstIPConflict = new List<Device>();
        /// <summary>
        /// Two outcomes: it applies and closes the dialog, or it stops early and shows the conflict
        /// panel (or a warning when the start IP does not parse). lstIPConflict is cleared first,
        /// so each call reports only its own clashes.
        /// </summary>
        public void Apply()
        {
            IPAddress ip;
            IPAddress ip2;
            List<Device> lstDevices = new List<Device>();
            lstIPConflict.Clear();
            List<LogDetail> lstLog = new List<LogDetail>();

            string strResult = LogInterface.GetInstance().RESULTE_SUCCESS;
            string strPassword = viewT.passwordBox.Password;
            LogDetail ld;
            if (m_ipAssignmentData.IsDhcp)
            {
                foreach (Device s in Discover.GetInstance().devList)
                {
                    if (s.IsSelected && !s.IsSameSubnet)
                    {
                        NetWorkCfg networkCfg = new NetWorkCfg();
                        networkCfg._dhcp = true;
                        networkCfg._defaultGateWay = "";
                        networkCfg._ip = "";
                        networkCfg._subnetMask = "";
                        s.LoginName = viewT.Username.Text;
                        string strPwd = viewT.passwordBox.Password;
                        // Each target is reached through this machine's current IP and that
                        // interface's MAC, with the form's values and the typed password. A
                        // non-zero result marks the whole task as failed but does not stop the
                        // loop.
                        int iRes = s.SetDiffSubnetCfg(Discover.GetInstance().CurrIP, Discover.GetInstance().GetMacByIPConfigByIp(Discover.GetInstance().CurrIP), m_ipAssignmentData.IsDhcp,
                            m_ipAssignmentData.StarIpAddr, m_ipAssignmentData.SubNet, m_ipAssignmentData.Gateway, strPwd);
                        if (iRes == 0)
                            ld = new LogDetail(s, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes"));
                        else
                        {
                            ld = new LogDetail(s, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes"));
                            strResult = LogInterface.GetInstance().RESULTE_FAIL;
                        }
                        lstLog.Add(ld);
                    }
                }
            }
            else //静态IP
            {
                //ip一样，下一个设备IP 依次增加
                //IP地址验证
                if (IPAddress.TryParse(m_ipAssignmentData.StarIpAddr, out ip))
                {
                    // Target devices get consecutive addresses in devList order: the first gets
                    // the start IP, the next start+1, and so on. Each is placed in a new Device
                    // copy carrying the device's name and MACs, so the discovered device is not
                    // changed until the config is sent.
                    uint ipAddr = BitConverter.ToUInt32(ip.GetAddressBytes().Reverse().ToArray(), 0);
                    int i = 0;
                    foreach (Device s in Discover.GetInstance().devList)
                    {
                        if (s.IsSelected && !s.IsSameSubnet)
                        {
                            ip2 = IPAddress.Parse((ipAddr + i).ToString());
                            Device dvc = new Device();
                            dvc.HostName = s.HostName;
                            dvc.MacAddrUpper = s.MacAddrUpper;
                            dvc.IpAddr = ip2.ToString();
                            dvc.MacAddr = s.MacAddr;

                            NetWorkCfg nwcfg = new NetWorkCfg();
                            nwcfg._dhcp = false;
                            nwcfg._defaultGateWay = m_ipAssignmentData.Gateway;
                            nwcfg._ip = ip2.ToString();
                            nwcfg._subnetMask = m_ipAssignmentData.SubNet;
                            dvc.NetWorkCFG = nwcfg;

                            // A clash means some discovered device already holds the address and
                            // has a different MAC. A device keeping its own current address is not
                            // a clash.
                            Device deviceExsit = Discover.GetInstance().FindDevcByIP(ip2.ToString().Trim());

                            if (deviceExsit != null && deviceExsit.MacAddrUpper != dvc.MacAddrUpper)//IP冲突
                            {
                                dvc.IpConflict = true;
                                lstIPConflict.Add(dvc);
                            }
                            lstDevices.Add(dvc);
                            i++;
                        }
                    }
                    // If any address clashes, nothing is sent. The proposed list goes to
                    // ListDevices for editing, and Apply2 stays disabled until CheckIPConflict
                    // passes.
                    if (lstIPConflict.Count > 0)
                    {
                        this.ListDevices = lstDevices;
                        this.viewT.Apply2.IsEnabled = false;
                        this.viewT.ipassign.Visibility = Visibility.Collapsed;
                        this.viewT.ipflict.Visibility = Visibility.Visible;
                        return;
                    }
                    else
                    {
                        foreach (Device s in lstDevices)
                        {
                            int iRes = -1;

                            // The discovered device is found again by upper-case MAC, and the
                            // copy's static config is sent through it.
                            Device ss = Discover.GetInstance().devList.First(dev => dev.MacAddrUpper == s.MacAddrUpper);
                            if (ss != null)
                            {
                                ss.LoginName = viewT.Username.Text;
                                string strPwd = viewT.passwordBox.Password;
                                string strIp = Discover.GetInstance().CurrIP;
                                string strMac = Discover.GetInstance().GetMacByIPConfigByIp(Discover.GetInstance().CurrIP);
                                iRes = ss.SetDiffSubnetCfg(strIp, strMac, s.NetWorkCFG._dhcp,
                                    s.NetWorkCFG._ip, s.NetWorkCFG._subnetMask, s.NetWorkCFG._defaultGateWay, strPwd);
                            }
                            if (iRes != 0)
                            {
                                ld = new LogDetail(s, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes"));
                                strResult = LogInterface.GetInstance().RESULTE_FAIL;
                            }
                            else
                                ld = new LogDetail(s, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes"));
                            lstLog.Add(ld);
                        }
                    }
                }
                else
                {
                    new ShowNotificationEvent<WarningNotification>(
                        "Please input the param.").Publish();
                    return;
                }
            }

            string info = "";
            if (strResult == "Fail")
                info = LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes");
            else
                info = LogInterface.GetDynamicResByKey("LogDvcIpSetRes");

            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_IP_ASSIGN, strResult, info, lstLog);

            // DNS goes to every selected device, not only the off-subnet targets. When DNS is
            // obtained automatically, both server fields are sent empty.
            foreach (Device s in Discover.GetInstance().devList)
            {
                if (s.IsSelected)
                {
                    DNSCfg dns = new DNSCfg();
                    dns._dhcp = m_ipAssignmentData.IsDnsObtail;

                    if (dns._dhcp == true)
                    {
                        dns._primaryDNS = "";
                        dns._secondaryDNS = "";
                    }
                    else
                    {
                        dns._primaryDNS = m_ipAssignmentData.Preferdns;
                        dns._secondaryDNS = m_ipAssignmentData.Alternatedns;
                    }
                    s.SetDNS(dns);
                }
            }

            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Returns from the conflict panel to the assignment form without changing ListDevices.
        /// </summary>
        public void Back()
        {
            this.viewT.ipassign.Visibility = Visibility.Visible;
            this.viewT.ipflict.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sends the addresses from the conflict panel as edited. Each device gets a static config
        /// built from its own IpAddr plus the form's gateway and mask, and it goes through
        /// SetNetworkConfig on the matching discovered device. Every device is logged as success.
        /// DNS is applied as in Apply, the device list is refreshed, and the dialog closes.
        /// </summary>
        public void Apply2()
        {
            List<LogDetail> lstLog = new List<LogDetail>();
            string strResult = LogInterface.GetInstance().RESULTE_SUCCESS;
            LogDetail ld;
            foreach (Device s in this.ListDevices)
            {
                NetWorkCfg nwcfg = new NetWorkCfg();
                nwcfg._dhcp = false;
                nwcfg._defaultGateWay = m_ipAssignmentData.Gateway;
                nwcfg._ip = s.IpAddr;
                nwcfg._subnetMask = m_ipAssignmentData.SubNet;
                s.NetWorkCFG = nwcfg;
                Discover.GetInstance().devList.First(dev => dev.MacAddrUpper == s.MacAddrUpper).SetNetworkConfig(s.NetWorkCFG);

                ld = new LogDetail(s, LogInterface.GetInstance().RESULTE_SUCCESS, "Set the device IP " + s.IpAddr);
                lstLog.Add(ld);
            }


            //设置设备DNS
            foreach (Device s in Discover.GetInstance().devList)
            {
                if (s.IsSelected)
                {
                    DNSCfg dns = new DNSCfg();
                    dns._dhcp = m_ipAssignmentData.IsDnsObtail;

                    if (dns._dhcp == true)
                    {
                        dns._primaryDNS = "";
                        dns._secondaryDNS = "";
                    }
                    else
                    {
                        dns._primaryDNS = m_ipAssignmentData.Preferdns;
                        dns._secondaryDNS = m_ipAssignmentData.Alternatedns;
                    }
                    s.SetDNS(dns);
                }
            }

            string info = "";
            if (strResult == "Failed")
                info = LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes");
            else
                info = LogInterface.GetDynamicResByKey("LogSuccessSetIPDiffRes");

            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_IP_ASSIGN, strResult, info, lstLog);
            Discover.GetInstance().RefreshDevices();
            SetDialogResult(DialogResult.OK);   
        }
        /// <summary>
        /// Clears the captured text when an IP edit box loads, so one row's earlier typing is not
        /// applied to another row.
        /// </summary>
        public void IpEdit_Loaded(object sender)
        {
            strIpEdit = "";
        }
        string strIpEdit = "";
        /// <summary>
        /// Keeps the latest text of the active IP edit box. IpEditOK_Click applies it, because the
        /// button itself carries only the device's MAC.
        /// </summary>
        public void IpEdit_TextChanged(object sender)
        {
            TextBox tb = sender as TextBox;
            strIpEdit = tb.Text;
        }

        private string struser = "";
        public string SetUsername
        {
            get { return struser; }
            set
            {
                struser = value;
                OnPropertyChanged("SetUsername");
            }
        }

        /// <summary>
        /// 静态IP 设置账户密码
        /// </summary>
        private string strpwd = "";
        public string SetUserPwd
        {
            get { return strpwd; }
            set
            {
                strpwd = value;
                OnPropertyChanged("SetUserPwd");
            }
        }

        /// <summary>
        /// The button's Tag holds the target device's upper-case MAC. The captured text replaces
        /// that device's IpAddr, and the whole list is then checked again.
        /// </summary>
        public void IpEditOK_Click(object sender)
        {
            Button btn = sender as Button;
            foreach (Device s in ListDevices)
            {
                if (s.MacAddrUpper == btn.Tag.ToString())
                {
                    s.IpAddr = strIpEdit;
                }
            }
            //检测IP冲突
            CheckIPConflict();
            // ItemsSource is cleared and set again so the list box re-reads the devices and shows
            // the changed addresses and conflict flags.
            this.viewT.libResult.ItemsSource = null;
            this.viewT.libResult.ItemsSource = this.ListDevices;
        }

        private List<Device> _ListDevices;
        public List<Device> ListDevices
        {
            get
            {
                return _ListDevices;
            }
            set
            {
                _ListDevices = value;
                this.OnPropertyChanged("ListDevices");
            }
        }

        private void CheckIPConflict()
        {
            IPAddress ip;
            bool IsOk = true;
            foreach (Device s in this.ListDevices)
            {
                s.IpConflict = false;
                if (IPAddress.TryParse(s.IpAddr, out ip))
                {
                    Device deviceExsit = Discover.GetInstance().FindDevcByIP(s.IpAddr);
                    if (deviceExsit != null && deviceExsit.MacAddrUpper != s.MacAddrUpper)
                    {
                        s.IpConflict = true;
                        IsOk = false;
                    }
                    else
                        s.IpConflict = false;
                    foreach (Device dv in this.ListDevices)
                    {
                        if (s.MacAddrUpper != dv.MacAddrUpper && s.IpAddr == dv.IpAddr)
                        {
                            s.IpConflict = true;
                            IsOk = false;
                        }
                    }
                }
                else
                {
                    s.IpConflict = true;
                    IsOk = false;
                }
            }
            if (IsOk)
            {
                this.viewT.ExInfo.Visibility = Visibility.Collapsed;
                this.viewT.OKInfo.Visibility = Visibility.Visible;
                this.viewT.Apply2.IsEnabled = true;
            }
            else
            {
                this.viewT.ExInfo.Visibility = Visibility.Visible;
                this.viewT.OKInfo.Visibility = Visibility.Collapsed;
                this.viewT.Apply2.IsEnabled = false;
            }
        }

        /// <summary>
        /// Required by ITabHeader; switching tabs has no effect here.
        /// </summary>
        public void SelectTab(TabHeader header)
        { }
    }
}
