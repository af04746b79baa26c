/*
 * Assigns network and DNS settings to selected devices outside the host's subnet. OnViewLoaded
 * fills the form from the first such device and proposes an address range sized to their count.
 * Apply either sends DHCP to each device, or gives each one a consecutive static address. If any
 * proposed address is taken, Apply switches the view to a conflict list instead of applying
 * anything. There, per-row edits are rechecked by CheckIPConflict, and Apply2 applies the edited
 * addresses. Both apply paths log one task entry with per-device details, set DNS on the selected
 * devices and close the dialog.
 */
using System;
using System.Windows;
using System.Net;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Resources;

using Caliburn.Micro;

using Honeywell.Style.Interfaces;

using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Events;
using Honeywell.Style.UiModel;

using DeviceCLR;

using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
     public class DiffNtIpAssignViewModel : Screen, ITabHeader, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Form data bound to the view's ipassign panel; filled in OnViewLoaded and read by Apply
        /// and Apply2.
        /// </summary>
        private IpAssignmentData m_ipAssignmentData;
        /// <summary>
        /// Number of selected devices outside the host's subnet, counted in OnViewLoaded to size
        /// the proposed range.
        /// </summary>
        private int countSelected;
        private DiffNtIpAssignView viewT;

        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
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
                OnPropertyChanged("ListDevices");
            }
        }

        public TabHeaderList TabHeaders { get; set; }

        /// <summary>
        /// Proposals whose address another discovered device already holds; Apply clears and
        /// refills it on each run.
        /// </summary>
        private List<Device> lstIPConflict = new List<Device>();

        private string struser = "";

        public string SetUsername
        {
            get
            {
                return struser;
            }
            set
            {
                struser = value;
                OnPropertyChanged("SetUsername");
            }
        }

        private string strpwd = "";

        public string SetUserPwd
        {
            get
            {
                return strpwd;
            }
            set
            {
                strpwd = value;
                OnPropertyChanged("SetUserPwd");
            }
        }

        /// <summary>
        /// Text last typed into an edit box in the conflict list; IpEditOK_Click copies it to a
        /// row.
        /// </summary>
        private string strIpEdit = "";

        public DiffNtIpAssignViewModel()
        {
            m_ipAssignmentData = new IpAssignmentData();
            // The Conflict tab starts disabled.
            TabHeaders = new TabHeaderList() {
                new TabHeader {
                    Header = "All",
                    IsSelected = true
                },
                new TabHeader {
                    Header = "Conflict",
                    IsEnabled = false
                }, 
            };
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            viewT = GetView() as DiffNtIpAssignView;
            // Only the first selected device off the host's subnet fills the form, but every such
            // device is counted.
            bool bfind = false;
            foreach (Device device in DeviceList.devList)
            {
                if (device.IsSelected && !device.IsSameSubnet)
                {
                    if (bfind == false)
                    {
                        // Without a NetWorkCFG, only the address and DHCP flag come from the
                        // device.
                        if (device.NetWorkCFG != null)
                        {
                            m_ipAssignmentData.IsDhcp = device.NetWorkCFG._dhcp;
                            m_ipAssignmentData.StarIpAddr = device.NetWorkCFG._ip;
                            m_ipAssignmentData.SubNet = device.NetWorkCFG._subnetMask;
                            m_ipAssignmentData.Gateway = device.NetWorkCFG._defaultGateWay;
                        }
                        else
                        {
                            m_ipAssignmentData.StarIpAddr = device.IpAddr;
                            m_ipAssignmentData.IsDhcp = device.IsDhcp;
                        }
                        if (device.DNSCFG != null)
                        {
                            m_ipAssignmentData.IsDnsObtail = device.DNSCFG._dhcp;
                            m_ipAssignmentData.Preferdns = device.DNSCFG._primaryDNS;
                            m_ipAssignmentData.Alternatedns = device.DNSCFG._secondaryDNS;
                        }


                        bfind = true;
                    }
                    countSelected++;
                }
            }

            #region start and end Ip
            IPAddress ipStart;
            if (bfind && m_ipAssignmentData.StarIpAddr.Length > 7 && IPAddress.TryParse(m_ipAssignmentData.StarIpAddr, out ipStart))
            {
                IPAddress ipEnd = IPAddress.Parse(((BitConverter.ToUInt32(ipStart.GetAddressBytes().Reverse().ToArray(), 0) + countSelected) - 1).ToString());
                m_ipAssignmentData.EndIpaddr = ipEnd.ToString();
                var ipgateway = m_ipAssignmentData.EndIpaddr;
                ipgateway = ipgateway.Substring(0, ipgateway.LastIndexOf('.')) + ".1";
                m_ipAssignmentData.Gateway = ipgateway;
                m_ipAssignmentData.SubNet = "255.255.255.0";
            }

            // Bound even when no device matched, so the form then shows IpAssignmentData's initial
            // values.
            viewT.ipassign.DataContext = m_ipAssignmentData;
            #endregion
        }

        public IDialogParentScreen DialogParent { get; set; }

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
            this.SetDialogResult(DialogResult.OK);
        }
        
        public void Cancel()
        {
            this.SetDialogResult(DialogResult.Cancel);
        }

        public void Apply()
        {
            #region
            IPAddress ipStart, ipEnd;
            List<Device> lstdevice = new List<Device>();
            lstIPConflict.Clear();
            List<LogDetail> lst = new List<LogDetail>();
            var resultTemp = LogInterface.GetInstance().RESULTE_SUCCESS;
            var currPwd = viewT.passwordBox.Password;

            // DHCP mode: each selected device off the host's subnet receives the same form values
            // through SetDiffSubnetCfg, which returns 0 on success. The host's current IP and the
            // MAC found for it are passed first.
            if (m_ipAssignmentData.IsDhcp)
            {
                foreach (Device device in DeviceList.devList)
                {
                    if (device.IsSelected && !device.IsSameSubnet)
                    {
                        DeviceCLR.NetWorkCfg ntwork = new NetWorkCfg();
                        ntwork._dhcp = true;
                        ntwork._defaultGateWay = "";
                        ntwork._ip = "";
                        ntwork._subnetMask = "";

                        // LoginName comes from the view's Username box and the password from its
                        // passwordBox, read at the time of the call.
                        device.LoginName = viewT.Username.Text;
                        var pwd = viewT.passwordBox.Password;
                        if (device.SetDiffSubnetCfg(Discover.GetInstance().CurrIP,
                                                Discover.GetInstance().GetMacByIPConfigByIp(Discover.GetInstance().CurrIP),
                                                m_ipAssignmentData.IsDhcp,
                                                m_ipAssignmentData.StarIpAddr,
                                                m_ipAssignmentData.SubNet,
                                                m_ipAssignmentData.Gateway,
                                                pwd) == 0)
                        {
                            LogDetail detail = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes"));
                            lst.Add(detail);
                        }
                        else
                        {
                            LogDetail detail = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes"));
                            lst.Add(detail);
                            resultTemp = LogInterface.GetInstance().RESULTE_FAIL;
                        }
                    }
                }
            }
            else
            {
                // Static mode: an unparseable start address shows a warning and returns without
                // logging, setting DNS or closing the dialog.
                if (IPAddress.TryParse(m_ipAssignmentData.StarIpAddr, out ipStart))
                {
                    var startIntValue = BitConverter.ToUInt32(ipStart.GetAddressBytes().Reverse().ToArray(), 0);

                    int i = 0;
                    foreach (Device device in DeviceList.devList)
                    {
                        if (device.IsSelected && !device.IsSameSubnet)
                        {
                            ipEnd = IPAddress.Parse((startIntValue + i).ToString());
                            // deviceTemp is a separate object carrying the device's identity and
                            // proposed settings; the devList entry is only changed in the apply
                            // loop below.
                            Device deviceTemp = new Device();
                            deviceTemp.HostName = device.HostName;
                            deviceTemp.MacAddrUpper = device.MacAddrUpper;
                            deviceTemp.IpAddr = ipEnd.ToString();
                            deviceTemp.MacAddr = device.MacAddr;
                          
                            DeviceCLR.NetWorkCfg ntwork = new NetWorkCfg();
                            ntwork._dhcp = false;
                            ntwork._defaultGateWay = m_ipAssignmentData.Gateway;
                            ntwork._ip = ipEnd.ToString();
                            ntwork._subnetMask = m_ipAssignmentData.SubNet;
                            deviceTemp.NetWorkCFG = ntwork;

                            Device deviceIpTemp = Discover.GetInstance().FindDevcByIP(ipEnd.ToString().Trim());

                            // A proposal conflicts when discovery knows a device at that address
                            // with a different upper-case MAC; a device keeping its own address is
                            // no conflict.
                            if (deviceIpTemp != null && deviceIpTemp.MacAddrUpper != deviceTemp.MacAddrUpper)
                            {
                                deviceTemp.IpConflict = true;
                                lstIPConflict.Add(deviceTemp);
                            }
                            lstdevice.Add(deviceTemp);
                            i++;
                        }
                    }

                    //If ip conflict
                    if (lstIPConflict.Count != 0)
                    {
                        // On any conflict nothing is applied. All proposals go to ListDevices, the
                        // view switches to the conflict list with Apply2 disabled until
                        // CheckIPConflict passes, and the method returns before logging or DNS.
                        ListDevices = lstdevice;
                        viewT.Apply2.IsEnabled = false;
                        viewT.ipassign.Visibility = Visibility.Hidden;
                        viewT.ipflict.Visibility = Visibility.Visible;
                        return;
                    }
                    else
                    {
                        // Each proposal is matched back to its devList entry by upper-case MAC and
                        // applied with its own settings; stn starts at -1, so a device not reached
                        // counts as failed.
                        foreach (var dvc in lstdevice)
                        {
                            var stn = -1;
                            Device device = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper);
                            if (device != null)
                            {
                                device.LoginName = viewT.Username.Text;
                                var pwd = viewT.passwordBox.Password;
                                var subipaddr = Discover.GetInstance().CurrIP;
                                var maaddrr = Discover.GetInstance().GetMacByIPConfigByIp(Discover.GetInstance().CurrIP);
                                stn = device.SetDiffSubnetCfg(subipaddr, maaddrr, dvc.NetWorkCFG._dhcp, dvc.NetWorkCFG._ip, dvc.NetWorkCFG._subnetMask,
                                                                        dvc.NetWorkCFG._defaultGateWay, pwd);
                            }
                            if (stn != 0)
                            {
                                LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes"));
                                lst.Add(detail);
                                resultTemp = LogInterface.GetInstance().RESULTE_FAIL;
                            }
                            else
                            {
                                LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes"));
                                lst.Add(detail);
                            }
                        }
                    }
                }
                else
                {
                    new ShowNotificationEvent<WarningNotification>("Please input the param.").Publish();
                    return;
                }
            }

            var resultTemp_Add = "";
            // A failed result picks the failure text for the task summary, otherwise the
            // device-IP-set text.
            if (resultTemp == "Fail")
            {
                resultTemp_Add = LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes");
            }
            else
            {
                resultTemp_Add = LogInterface.GetDynamicResByKey("LogDvcIpSetRes");
            }

            // One task entry holds every device's detail.
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_IP_ASSIGN, resultTemp, resultTemp_Add, lst);
            //DNS set
            foreach (Device deviceTemp in DeviceList.devList)
            {
                // DNS goes to every selected device whatever its subnet, in both IP modes; with
                // DNS from DHCP the server strings are sent empty.
                if (deviceTemp.IsSelected)
                {
                    DNSCfg dnscfg = new DNSCfg();
                    dnscfg._dhcp = m_ipAssignmentData.IsDnsObtail;
                    if (dnscfg._dhcp)
                    {
                        dnscfg._primaryDNS = "";
                        dnscfg._secondaryDNS = "";
                    }
                    else
                    {
                        dnscfg._primaryDNS = m_ipAssignmentData.Preferdns;
                        dnscfg._secondaryDNS = m_ipAssignmentData.Alternatedns;
                    }
                    deviceTemp.SetDNS(dnscfg);
                }
            }

            this.SetDialogResult(DialogResult.OK);
            #endregion
        }

        /// <summary>
        /// Returns from the conflict list to the form; ListDevices and its edits stay, and the next
        /// Apply rebuilds the proposals.
        /// </summary>
        public void Back()
        {
            viewT.ipassign.Visibility = Visibility.Visible;
            viewT.ipflict.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Applies the edited addresses from ListDevices, with the gateway and subnet from the
        /// form, through the different-subnet call as Apply does, and logs each result.
        /// </summary>
        public void Apply2()
        {
            List<LogDetail> lst = new List<LogDetail>();
            var resultTemp = LogInterface.GetInstance().RESULTE_SUCCESS;
            #region IP不冲突
            // Every entry is applied as static with its current, possibly edited, address; Apply2
            // is enabled only after CheckIPConflict finds no conflict.
            foreach (Device dvc in ListDevices)
            {
                DeviceCLR.NetWorkCfg ntwork = new NetWorkCfg();
                ntwork._dhcp = false;
                ntwork._defaultGateWay = m_ipAssignmentData.Gateway;
                ntwork._ip = dvc.IpAddr;
                ntwork._subnetMask = m_ipAssignmentData.SubNet;
                dvc.NetWorkCFG = ntwork;

                // dvc is the separate list entry; deviceTemp is the live device found by
                // upper-case MAC.
                Device deviceTemp = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper);
                deviceTemp.LoginName = viewT.Username.Text;
                if (deviceTemp.SetDiffSubnetCfg(Discover.GetInstance().CurrIP, Discover.GetInstance().GetMacByIPConfigByIp(Discover.GetInstance().CurrIP),
                                                false, dvc.IpAddr, m_ipAssignmentData.SubNet, m_ipAssignmentData.Gateway, viewT.passwordBox.Password) == 0)
                {
                    // Success details carry literal text with the address rather than a resource
                    // string.
                    lst.Add(new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, "Set the device IP " + dvc.IpAddr));
                }
                else
                {
                    lst.Add(new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes")));
                    resultTemp = LogInterface.GetInstance().RESULTE_FAIL;
                }
            }
            #endregion

            //DNS set
            foreach (Device deviceTemp in DeviceList.devList)
            {
                if (deviceTemp.IsSelected)
                {
                    DNSCfg dnscfg = new DNSCfg();
                    dnscfg._dhcp = m_ipAssignmentData.IsDnsObtail;
                    if (dnscfg._dhcp)
                    {
                        dnscfg._primaryDNS = "";
                        dnscfg._secondaryDNS = "";
                    }
                    else
                    {
                        dnscfg._primaryDNS = m_ipAssignmentData.Preferdns;
                        dnscfg._secondaryDNS = m_ipAssignmentData.Alternatedns;
                    }
                    deviceTemp.SetDNS(dnscfg);
                }
            }

            var resultTemp_Add = "";
            if (resultTemp == LogInterface.GetInstance().RESULTE_FAIL)
            {
                resultTemp_Add = LogInterface.GetDynamicResByKey("LogFailSetIPDiffRes");
            }
            else
            {
                resultTemp_Add = LogInterface.GetDynamicResByKey("LogSuccessSetIPDiffRes");
            }

            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_IP_ASSIGN, resultTemp, resultTemp_Add, lst);
            // Unlike Apply, this path asks Discover to refresh the device list before closing.
            Discover.GetInstance().RefreshDevices();
            this.SetDialogResult(DialogResult.OK);
        }

        public void IpEdit_Loaded(object sender)
        {
            // Resets the shared edit buffer when an edit box loads.
            strIpEdit = "";
        }

        public void IpEdit_TextChanged(object sender)
        {
            TextBox tem = sender as TextBox;
            strIpEdit = tem.Text;
        }

        public void IpEditOK_Click(object sender)
        {
            Button tem = sender as Button;
            foreach (Device dvc in ListDevices)
            {
                // The button's Tag holds the row's upper-case MAC. The buffer is shared, so the
                // text last typed in any row goes to the row whose OK is clicked.
                if (dvc.MacAddrUpper == tem.Tag.ToString())
                {
                    dvc.IpAddr = strIpEdit;
                }
            }

            CheckIPConflict();
            // ItemsSource is cleared and set again because List<Device> raises no change events;
            // this makes the list show the new addresses and conflict marks.
            viewT.libResult.ItemsSource = null;
            viewT.libResult.ItemsSource = ListDevices;
        }

        private void CheckIPConflict()
        {
            IPAddress ipStart;
            var isOk = true;
            foreach (Device dvc in ListDevices)
            {
                dvc.IpConflict = false;
                if (IPAddress.TryParse(dvc.IpAddr, out ipStart))
                {
                    Device deviceIpTemp = Discover.GetInstance().FindDevcByIP(dvc.IpAddr);
                    if (deviceIpTemp != null && deviceIpTemp.MacAddrUpper != dvc.MacAddrUpper)
                    {
                        dvc.IpConflict = true;
                        isOk = false;
                    }
                    else
                    {
                        dvc.IpConflict = false;
                    }

                    foreach (Device dv in ListDevices)
                    {
                        if (dvc.MacAddrUpper != dv.MacAddrUpper)
                        {
                            if (dvc.IpAddr == dv.IpAddr)
                            {
                                dvc.IpConflict = true;
                                isOk = false;
                            }
                        }
                    }
                    // Skips the flag below, which is reached only when the address fails to parse.
                    continue;
                }

                dvc.IpConflict = true;
                isOk = false;
            }

            if (isOk)
            {
                viewT.ExInfo.Visibility = Visibility.Hidden;
                viewT.OKInfo.Visibility = Visibility.Visible;
                viewT.Apply2.IsEnabled = true;
            }
            else
            {
                viewT.ExInfo.Visibility = Visibility.Visible;
                viewT.OKInfo.Visibility = Visibility.Hidden;
                viewT.Apply2.IsEnabled = false;
            }
        }


        public void SelectTab(TabHeader header)
        {
        }
    }
}
