/*
 * Builds the device report grid: handlers set filter flags on a shared ReportData object, then
 * rebuild its ListDevices from the cached DeviceList.devList while holding Discover.lockObj.
 * FilterAllDevice applies brand, online/login/password status, subnet, IP range and free-text
 * filters. FilterDevices applies the uninitialized/network-failure status rules and the text
 * filter. Both end in UpdateSelected, which recounts the selection, sets the subnet summary, label
 * and copy flag, and syncs the "checkAll" checkbox through the view. That view is captured in
 * OnViewReady, so the filters need the view to be ready first. Each device a filter drops is also
 * deselected, and the IP-range text boxes trigger a refilter through one-second one-shot timers.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using UnifyTool.Module.Report.Views;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using System.Collections.Generic;
using Honeywell.Style.Interfaces;
using UnifyTool.Module.Report.Data;
using System.Linq;
using UnifyTool.Module.BasicSetting.ViewModels;
using System.Windows.Media;

namespace UnifyTool.Module.Report.ViewModels
{
    /// <summary>
    /// Result view model
    /// </summary>
    [ViewModel]
    public class ReportViewModel : Screen, ITabHeader, INotifyPropertyChanged
    {
        /// <summary>
        /// Set in OnViewReady; UpdateSelected reads it to reach the result list and its header
        /// checkbox.
        /// </summary>
        private Report.Views.ReportView virew;

        public void SelectTab(TabHeader header)
        {
        }

        #region properties
        /// <summary>
        /// Shared instance handed out by GetInstance; it is created when the type is first used.
        /// </summary>
        private static ReportViewModel m_reportViewModel = new ReportViewModel();

        /// <summary>
        /// Holds every filter flag plus the filtered ListDevices; OnViewReady makes it the grid's
        /// DataContext.
        /// </summary>
        private ReportData m_ReportData = new ReportData();
        /// <summary>
        /// Debounce timers, created lazily by the text-changed handlers; IPStatusChk stops them
        /// when the IP filter is turned off.
        /// </summary>
        private System.Timers.Timer begIptim;
        private System.Timers.Timer endIptim;

        /// <summary>
        /// Set by UpdateSelected from the selected devices: 1 when all are on the same subnet (and
        /// also when none are selected), 2 when none are, 0 when mixed.
        /// </summary>
        public int IPSameSubnet=1; //1 same subnet; 2 different subnet,0 null


        /// <summary>
        /// default construct function
        /// </summary>
        public ReportViewModel()
        {
        }

        /// <summary>
        /// Find Text for device
        /// </summary>
        public string FindText { get; set; }
        #endregion

        #region interface overlay
        /// <summary>
        /// On view ready overlay
        /// </summary>
        /// <param name="view">view object</param>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            // The view is cast to ReportView; the next lines bind it and fill the list for the
            // first time.
            virew = GetView(null) as ReportView;

            m_ReportData.IsSmNetShow = Visibility.Visible; //显示网段列

            // Binding here lets the grid's filter controls and list read and write m_ReportData
            // directly.
            virew.ReportViewGrid.DataContext = m_ReportData;

            FilterAllDevice();
        }
        #endregion

        /// <summary>
        /// Only the three master switches are cleared; the sub-choices (brand, online, login,
        /// subnet, range) keep their values, so turning a switch back on restores the earlier
        /// filter.
        /// </summary>
        public void CancelFilt()
        {
            m_ReportData.IsFilterType = false;
            m_ReportData.IsFilterStatus = false;
            m_ReportData.IsIPStatus =false;
            FilterAllDevice();

        }



        #region 安防品牌过滤
        /// <summary>
        /// The argument is not read; the refilter uses whatever IsFilterType currently holds.
        /// </summary>
        public void FiltType(bool bIscheck)
        {
            FilterAllDevice();
        }

        #region 厂家类型
        /// <summary>
        /// IsHoneyNull set to true makes the brand test in FilterAllDevice pass every device.
        /// </summary>
        public void CamerTypeNull()
        {
            m_ReportData.IsHoneyNull = true;
            FilterAllDevice();
        }
        /// <summary>
        /// Keeps only devices whose brand flag is false while the brand filter is on.
        /// </summary>
        public void CamerType()
        {
            m_ReportData.IsHoneyNull = false;
            m_ReportData.IsHoney = false;
            FilterAllDevice();
        }
        /// <summary>
        /// Keeps only devices whose brand flag is true while the brand filter is on.
        /// </summary>
        public void CamerTypeHon()
        {
            m_ReportData.IsHoneyNull = false;
            m_ReportData.IsHoney = true;
            FilterAllDevice();
        }
        #endregion
        #endregion

        #region 设备状态
        /// <summary>
        /// The argument is ignored; IsFilterStatus on m_ReportData decides whether the status rules
        /// apply.
        /// </summary>
        public void DeviceStatusChk(bool bIsCheck)
        {
            FilterAllDevice();
        }
        #region 设备状态 - 选择
        /// <summary>
        /// The Tag picks a preset of status flags. "SelectAllCamera", "SelectUnInitialized" and
        /// "SelectNetworkFailure" refilter with FilterDevices, and the other four named tags use
        /// FilterAllDevice. An unknown tag only clears SelectAllCamera and does not refilter.
        /// </summary>
        public void SelectStatus(object obj, string Tag)
        {
            switch (Tag)
            {
                case "SelectAllCamera":
                    // SelectAllCamera makes both filters skip their status block; the other status
                    // flags keep their last values.
                    m_ReportData.SelectAllCamera = true;
                    FilterDevices();
                    break;
                case "SelectUnInitialized":
                    m_ReportData.SelectAllCamera = false;
                    m_ReportData.IsOnline = true;
                    m_ReportData.SelectOnlineStatus = false;
                    // In FilterDevices this keeps online devices that report IsFactoryDefault.
                    m_ReportData.IsUnInitialized = true;
                    m_ReportData.IsNetworkFailure = false;
                    m_ReportData.IsFactoryDefaultPassword = false;
                    FilterDevices();
                    break;
                // Online devices that are not logged in; clearing SelectOnlineStatus turns on the
                // login comparison in FilterAllDevice.
                case "SelectNLoin":
                    m_ReportData.SelectAllCamera = false;
                    m_ReportData.IsOnline = true;
                    m_ReportData.IsLogin = false;
                    m_ReportData.SelectOnlineStatus = false;
                    m_ReportData.IsFactoryDefaultPassword = false;
                    FilterAllDevice();
                    break;
                case "SelectNetworkFailure":
                    m_ReportData.SelectAllCamera = false;
                    m_ReportData.IsOnline = true;
                    m_ReportData.SelectOnlineStatus = false;
                    // In FilterDevices this keeps devices outside the same subnet.
                    m_ReportData.IsNetworkFailure = true;
                    m_ReportData.IsUnInitialized = false;
                    m_ReportData.IsFactoryDefaultPassword = false;
                    FilterDevices();
                    break;
                case "UnSelectOnline":
                    m_ReportData.SelectAllCamera = false;
                    m_ReportData.IsOnline = false;
                    // Offline devices; SelectOnlineStatus = true skips the login comparison, since
                    // login state is not checked for them.
                    m_ReportData.SelectOnlineStatus = true;
                    m_ReportData.IsFactoryDefaultPassword = false;
                    FilterAllDevice();
                    break;
                case "SelectLogin":
                    m_ReportData.SelectAllCamera = false;
                    m_ReportData.IsOnline = true;
                    // Online and logged-in devices, with the factory-default-password test off.
                    m_ReportData.IsLogin = true;
                    m_ReportData.SelectOnlineStatus = false;
                    m_ReportData.IsFactoryDefaultPassword = false;
                    FilterAllDevice();
                    break;
                case "SelectFactoryDefault":
                    m_ReportData.SelectAllCamera = false;
                    m_ReportData.IsOnline = true;
                    // Online, logged in and IsFactoryDefaultPassword set; IsLogin must be true
                    // because FilterAllDevice also compares Logined against it.
                    m_ReportData.IsFactoryDefaultPassword = true;
                    m_ReportData.IsLogin = true;
                    m_ReportData.SelectOnlineStatus = false;
                    FilterAllDevice();
                    break;
                default:
                    m_ReportData.SelectAllCamera = false;
                    break;
            }
        }
        #endregion
        #endregion

        #region 网段选择
        public void SelectSameSubnet(bool bisSmSubnet)
        {
            // The parameter is unused; IsSmSubnet only matters when the IP filter (IsIPStatus) is
            // on.
            m_ReportData.IsSmSubnet = true;
            FilterAllDevice();
        }
        public void SelectDiffSubnet(bool bisSmSubnet)
        {
            m_ReportData.IsSmSubnet = false;
            FilterAllDevice();
        }
        #endregion


        #region  网络故障= 未登录
        /// <summary>
        /// Same flags as the "SelectUnInitialized" tag in SelectStatus, except SelectAllCamera and
        /// IsFactoryDefaultPassword are left unchanged.
        /// </summary>
        public void SelectUnInitialized(bool bischk)
        {
            m_ReportData.IsOnline = true;
            m_ReportData.SelectOnlineStatus = false;
            m_ReportData.IsUnInitialized = true;
            m_ReportData.IsNetworkFailure = false;

            FilterDevices();
        }
        #endregion

        #region  IP地址段选择 起始 结束
        public void IPStatusChk(bool bipstatus)
        {

            // Turning the IP filter off cancels pending timer ticks so no delayed refilter fires
            // afterwards.
            if (!bipstatus)
            {
                if (begIptim!=null)
                {
                    begIptim.Stop();
                }
                if (endIptim != null)
                {
                    endIptim.Stop();
                }
            }

            // Refilters at once for both on and off, using the stored start and end addresses.
            FilterAllDevice();
        }
        // 时间 ip文本计时器
        public  void TimeBegIpFilter(object source, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread here, so this filter pass
            // runs off the UI thread; UpdateSelected marshals its checkbox change through
            // Dispatcher.Invoke.
            FilterAllDevice();
        }

        // 时间 ip文本计时器
        public void TimeEndIpFilter(object source, System.Timers.ElapsedEventArgs e)
        {
            FilterAllDevice();
        }

        /// <summary>
        /// Each keystroke stops the timer, and only a complete IPv4 address stores StrIpStart and
        /// re-arms it. The refilter therefore runs one second after the last valid entry, and
        /// invalid text leaves the previous start address in place.
        /// </summary>
        public void BegIpTextChanged(string strBegIP)
        {

            if (begIptim!=null)
            {
                begIptim.Stop();
            }
            else
            {
                begIptim = new System.Timers.Timer();

                begIptim.Interval = 1000;
                begIptim.Elapsed += new System.Timers.ElapsedEventHandler(TimeBegIpFilter);
                // AutoReset false makes the timer fire once per arming instead of every second.
                begIptim.AutoReset = false;
            }

            if (Regex.IsMatch(strBegIP, "^((2[0-4]\\d|25[0-5]|[01]?\\d\\d?)\\.){3}(2[0-4]\\d|25[0-5]|[01]?\\d\\d?)$"))
            {
                m_ReportData.StrIpStart = strBegIP;
                // Enabled = true after the Stop above restarts the full one-second interval.
                begIptim.Enabled = true;
            }
            else
            {
                if (strBegIP.Length>0)
                {
                    strBegIP = strBegIP.Substring(0, strBegIP.Length - 1);
                }
            }


        }

        /// <summary>
        /// Works like BegIpTextChanged for the end address, with its own timer; invalid text is
        /// simply not stored.
        /// </summary>
        public void EndTextChanged(string strEndIP)
        {
            if (endIptim!=null)
            {
                endIptim.Stop();
            }
            else
            {
                endIptim = new System.Timers.Timer();
                endIptim.Interval = 1000;
                endIptim.Elapsed += new System.Timers.ElapsedEventHandler(TimeEndIpFilter);
                endIptim.AutoReset = false;
            }
            
            Regex re = new Regex(@"((25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)\\.){ 3}(25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)$");
            Match ma = re.Match(strEndIP);

            // Uses the same full-address pattern as the start box; only a match updates StrIpEnd
            // and arms endIptim.
            if (Regex.IsMatch(strEndIP, "^((2[0-4]\\d|25[0-5]|[01]?\\d\\d?)\\.){3}(2[0-4]\\d|25[0-5]|[01]?\\d\\d?)$"))
            {

                m_ReportData.StrIpEnd = strEndIP;
                endIptim.Enabled = true;
            }
        }
        #endregion

        #region 文本变化
        public void FindTextChanged(object sender, EventArgs e)
        {
            // The text is upper-cased because the filters compare it with upper-cased device
            // fields, which makes the search case-insensitive; sender must be a TextBox.
            FindText = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
            FilterAllDevice();
        }
        #endregion


        #region 选择全部/单独条目

        public bool AllLogined { get; set; }

        /// <summary>
        /// Copies the header checkbox state to every device now listed, using the MAC address to
        /// find the cached device; First throws if a listed MAC is missing from the cache.
        /// </summary>
        public void ChkAll(object sender, EventArgs e)
        {

            // A null (indeterminate) IsChecked counts as unchecked here.
            bool bsteElected = (sender as System.Windows.Controls.CheckBox).IsChecked == true ? true : false;

            foreach (var item in m_ReportData.ListDevices)
            {
                var curdvc = DeviceList.devList.First(s => s.MacAddrUpper == item.MacAddrUpper);
                curdvc.IsSelected = bsteElected;
            }
            FilterAllDevice();
        }



        /// <summary>
        /// The checkbox Tag carries the row's MAC address; a checkbox without a Tag is not a row
        /// box and is ignored.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox curCheckBox = sender as CheckBox;
            if (curCheckBox.Tag == null)
            {
                return;
            } //是CheckBox修改选中状态

            foreach (var item in m_ReportData.ListDevices)
            {
                if (item.MacAddrUpper == curCheckBox.Tag.ToString())
                {
                    // Unlike ChkAll, a null IsChecked counts as selected here, because only an
                    // explicit false clears the selection.
                    item.IsSelected = curCheckBox.IsChecked == false ? false : true;
                }

            }

            //加载列表的L & 缓存里面的L IsSelected 应该一样
            var CachedDvc = DeviceList.devList.FirstOrDefault(s => s.MacAddrUpper == curCheckBox.Tag.ToString());
            // Keeps the cached device in step with the listed row, so later filter passes and
            // UpdateSelected see the same choice.
            if (CachedDvc != null) CachedDvc.IsSelected = curCheckBox.IsChecked == false ? false : true;

            // Only the counters and header checkbox are refreshed; the list is not refiltered.
            UpdateSelected();//统计选择
        }

        #endregion

        public int CountSelected { get; set; }

        /// <summary>
        /// Counts selected devices over the whole cache under the shared lock, then derives the
        /// subnet summary, label, copy flag and header checkbox state from that count.
        /// </summary>
        public void UpdateSelected()
        {
            CountSelected = 0;
            int loginCnt = 0; int samesubnetCnt = 0; int FactoryDefaultCnt = 0;
            // The static Device.DeviceCount is reset here and then follows the running count, so
            // it ends at the total selected.
            Device.DeviceCount=0;
            // Reset first, so an empty selection leaves the value at 1.
            IPSameSubnet= 1;
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList)
                {
                    if (dev.IsSelected)
                    {
                        if (dev.Logined)
                        {
                            loginCnt++;
                        }

                        if (dev.IsSameSubnet)
                        {
                            samesubnetCnt++;
                        }
                        if (dev.IsFactoryDefault)
                        {
                            FactoryDefaultCnt++;
                        }
                        CountSelected += 1;
                        Device.DeviceCount = CountSelected;

                    }
                }
            }
            // For example, 3 selected with 2 on the same subnet gives 0, with 3 gives 1, and with
            // 0 gives 2.
            if (CountSelected > 0)
            {
                if (samesubnetCnt==CountSelected)
                {
                    IPSameSubnet =1;
                }
                else if (samesubnetCnt == 0  )
                {
                    IPSameSubnet = 2;
                }
                else
                {
                    IPSameSubnet = 0;
                }
            }




            // For example, 2 selected out of 5 listed gives "2  selected 5 total".
            m_ReportData.selectLabel = string.Format("{0}  selected {1} total", CountSelected, m_ReportData.ListDevices.Count);

            // Copy is allowed only when something is selected and not every selected device is
            // factory default; 3 selected with 3 factory default disables it, while 2 of 3 enables
            // it.
            if (CountSelected > 0 && FactoryDefaultCnt != CountSelected)
            {
                m_ReportData.CopyEnabled = true;
            }
            else
            {
                m_ReportData.CopyEnabled = false;
            }

            // The header box is ticked only when the selected count equals the listed count and is
            // above zero, so an empty list leaves it unticked.
            if (CountSelected == m_ReportData.ListDevices.Count && CountSelected > 0)
            {
                // Dispatcher.Invoke is used because this can run on a timer thread, and
                // visual-tree access needs the UI thread.
                virew.libResult.Dispatcher.Invoke(()=> 
                {
                    // Searches the result list's visual tree for the CheckBox named checkAll; if
                    // it has not been built yet, nothing changes.
                    CheckBox chkAllCbx = GetVisualChild<CheckBox>(virew.libResult, v => v.Name == "checkAll");
                    if (chkAllCbx != null)
                        chkAllCbx.IsChecked = true;
                });
            }
            else
            {
               virew.libResult.Dispatcher.Invoke(() =>
                {
                    CheckBox chkAllCbx = GetVisualChild<CheckBox>(virew.libResult, v => v.Name == "checkAll");
                    if (chkAllCbx != null)
                        chkAllCbx.IsChecked = false;
                });
            }
        }


        /// <summary>
        /// 根据缓冲设备列表重新过滤显示数据
        /// </summary>
        public  void FilterAllDevice()
        {  
            int loginCnt = 0;

            // A new list is built each pass and assigned at the end, so ListDevices gets a fresh
            // reference rather than being changed in place.
            List<Device> lsDevice = new List<Device>();

            // The shared cache is read under Discover.lockObj, the same lock UpdateSelected takes,
            // for the whole pass.
            lock (Discover.lockObj)
            {
                foreach (var item in DeviceList.devList)
                {
                    // With the brand filter on and IsHoneyNull false, only devices whose brand
                    // flag equals IsHoney stay in the list.
                    if (m_ReportData.IsFilterType)
                    {
                        if (!m_ReportData.IsHoneyNull)
                        {
                            if (!m_ReportData.IsHoneyNull)
                            {
                                if (item.IsHoneywell != m_ReportData.IsHoney) {
                                    if(item.IsSelected)
                                        item.IsSelected = false;
                                    continue;
                                }
                            }
                        }
                    }
                      

                    // Status is checked first (Status against IsOnline). Then, unless
                    // SelectOnlineStatus is set, Logined is compared with IsLogin. SelectAllCamera
                    // bypasses all of it.
                    if (m_ReportData.IsFilterStatus && !m_ReportData.SelectAllCamera)
                    {
                        if (item.Status != m_ReportData.IsOnline )
                        {
                            if (item.IsSelected)
                                item.IsSelected = false;
                            continue;
                        }
                        else
                        {
                            if (!m_ReportData.SelectOnlineStatus)
                            {
                                if (item.Logined != m_ReportData.IsLogin)
                                {
                                    if (item.IsSelected)
                                        item.IsSelected = false;
                                    continue;
                                }
                            }

                            // This rule needs both logged-in and factory-default-password; an
                            // online, logged-in device without that flag is dropped.
                            if (m_ReportData.IsFactoryDefaultPassword )
                            {
                                if (item.Logined != true || item.IsFactoryDefaultPassword != true)
                                {
                                    if (item.IsSelected)
                                        item.IsSelected = false;
                                    continue;
                                }
                            }
                        }
                    }
                     

                    if (m_ReportData.IsIPStatus)
                    {
                        #region IP过滤处理
                        // The chosen subnet (same or different) comes first, as on the camera
                        // page.
                        if (m_ReportData.IsSmSubnet != item.IsSameSubnet)
                        {
                            if (item.IsSelected)
                                item.IsSelected = false;
                            continue;
                        }
                        // The range bounds apply only when CheckAllIp is false; the subnet test
                        // above always applies while the IP filter is on.
                        if (!m_ReportData.CheckAllIp)
                        {
                            uint uintIpStr = BitConverter.ToUInt32(System.Net.IPAddress.Parse(item.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);
                            IPAddress sStart;
                            if (IPAddress.TryParse(m_ReportData.StrIpStart, out sStart))
                            {
                                uint uintStatusip = BitConverter.ToUInt32(sStart.GetAddressBytes().Reverse().ToArray(), 0);
                                if (uintIpStr < uintStatusip)
                                {
                                    if (item.IsSelected)
                                        item.IsSelected = false;
                                    continue;

                                }
                            }

                            IPAddress sEnd;
                            // The same applies to the upper bound; a missing end address leaves
                            // the range open above.
                            if (IPAddress.TryParse(m_ReportData.StrIpEnd, out sEnd))
                            {
                                uint uintEndip = BitConverter.ToUInt32(sEnd.GetAddressBytes().Reverse().ToArray(), 0);
                                if (uintIpStr > uintEndip)
                                {
                                    if (item.IsSelected)
                                        item.IsSelected = false;
                                    continue;
                                }
                            }
                        }
                        #endregion
                    }

                    #region Search Text Filt
                    // A device stays if the text occurs in its host name, model, IP, MAC or
                    // firmware; a null field gives a null comparison, which is false, so it is
                    // just skipped. For example, "CAM" matches a host name of "lobby-cam1".
                    if (FindText != null && FindText.Length > 0)
                    {
                        bool isFind = false;
                        if (item.HostName?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.Model?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (!isFind)
                        {
                            if (item.IsSelected)
                                item.IsSelected = false;
                            continue;
                        }
                    }
                    #endregion


                    Device d = new Device();
                    // d now refers to the cached device itself, so the Protocol written below is
                    // stored on the shared cache entry.
                    d = item;
                    #region ONVIF显示文字
                    // For a logged-in device, ONVIF mode true shows "HTTPS only" and false shows
                    // "HTTP & HTTPS". When it is not logged in, Protocol keeps its earlier value,
                    // and a null mode gives "".
                    if (item.IsOnVifMode != null)
                    {
                        bool bonvif = (bool)item.IsOnVifMode;
                        if (bonvif && item.Logined)
                        {
                            d.Protocol = "HTTPS only";
                        }
                        else if (!bonvif && item.Logined)
                        {
                            d.Protocol = "HTTP & HTTPS";
                        }
                    }
                    else
                    {
                        d.Protocol = "";
                    }
                    #endregion

                    if (d.IsSelected)
                        loginCnt++;

                    lsDevice.Add(d);
                }
            }

            // Replacing the list publishes the filtered result; UpdateSelected then recounts
            // against the new length.
            m_ReportData.ListDevices = lsDevice;

            UpdateSelected();
        }

        /// <summary>
        /// filter device by some filters
        /// </summary>
        public void FilterDevices()
        {

            // 过滤计算处理 ***********
            int loginCnt = 0;

            // Unlike FilterAllDevice, this pass applies no brand, subnet or IP-range filter. In
            // its status block it keeps only uninitialized devices (factory default and online)
            // and, when the network-failure flag is set, devices outside the same subnet. Every
            // device kept by that block is deselected.
            List<Device> lsDevice = new List<Device>();
            lock (Discover.lockObj)
            {
                foreach (var item in DeviceList.devList)
                {
                    if (m_ReportData.IsFilterStatus && !m_ReportData.SelectAllCamera)
                    {
                        bool isUnInitialized = false;

                        #region 根据多选条件 过滤
                        // Equals(true) marks a device as uninitialized only if it is factory
                        // default, online, and the uninitialized option is chosen; such a device
                        // skips the network-failure test.
                        if (item.IsFactoryDefault.Equals(true))
                        {
                            if (item.Status.Equals(true) && m_ReportData.IsUnInitialized)
                            {
                                if (item.IsSelected)
                                    item.IsSelected = false;
                                isUnInitialized = true;
                            }
                        }
                        #endregion

                        #region 网络故障过滤处理

                        // For example, with IsNetworkFailure on, an online device on another
                        // subnet stays (unselected) and a same-subnet device is dropped; with both
                        // flags off, every device is dropped.
                        if (!isUnInitialized)
                        {
                            if (item.IsSameSubnet.Equals(false) && m_ReportData.IsNetworkFailure)
                            {
                                if (item.IsSelected)
                                    item.IsSelected = false;
                            }
                            else
                            {
                                if (item.IsSelected)
                                    item.IsSelected = false;
                                continue;
                            }
                        }

                        #endregion
                    }


                    #region Search Text Filt
                    // Same case-insensitive search over five fields as in FilterAllDevice.
                    if (FindText != null && FindText.Length > 0)
                    {
                        bool isFind = false;
                        if (item.HostName?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.Model?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (item.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                        {
                            isFind = true;
                        }
                        if (!isFind)
                        {
                            if (item.IsSelected)
                                item.IsSelected = false;

                            continue;
                        }
                    }
                    #endregion

                    Device d = new Device();
                    // Like FilterAllDevice, this writes the Protocol text onto the cached device
                    // object.
                    d = item;
                    #region ONVIF显示文字
                    if (item.IsOnVifMode != null)
                    {
                        bool bonvif = (bool)item.IsOnVifMode;
                        if (bonvif && item.Logined)
                        {
                            d.Protocol = "HTTPS only";
                        }
                        else if (!bonvif && item.Logined)
                        {
                            d.Protocol = "HTTP & HTTPS";
                        }
                    }
                    else
                    {
                        d.Protocol = "";
                    }
                    #endregion

                    if (d.IsSelected)
                        loginCnt++;

                    lsDevice.Add(d);
                }
            }

            // Publishes the list and recounts; UpdateSelected's header-checkbox step needs the
            // view from OnViewReady.
            m_ReportData.ListDevices = lsDevice;

            UpdateSelected();

        }


        /// <summary>
        /// 预览视频
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="strMac"></param>
        public void ShowDevcLiveStream(object obj, string strMac)
        {
            // The device is found by its upper-case MAC; only logged-in devices open a preview.
            var dev = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Equals(strMac));
            if (!dev.Logined)
                return;
            var dialogMgr = IoC.Get<IDialogManager>();
            // PTZ devices get the PTZ dialog. For other devices GetProfile is called, and a
            // VideoProfileCurr length above 3 selects the multi-sensor dialog; otherwise the
            // single live view opens.
            if (dev.IsPTZ)//球机
            {
                LiveShowPTZViewModel m_livePTZVM = new LiveShowPTZViewModel(dialogMgr);
                m_livePTZVM.LiveVwDevice = dev;
                dialogMgr.ShowCustomDialog("PTZ Live View", m_livePTZVM);
            }
            else
            {
                dev.GetProfile();
                if (dev.VideoProfileCurr.Length > 3)
                {
                    LiveShowMultisensorViewModel m_livePTZVM = new LiveShowMultisensorViewModel(dialogMgr);
                    m_livePTZVM.LiveVwDevice = dev;
                    dialogMgr.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveMultisensorRes"), m_livePTZVM);
                }
                else
                {
                    LiveShowViewModel m_liveVM = new LiveShowViewModel(dialogMgr);
                    m_liveVM.LiveVwDevice = dev;
                    dialogMgr.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveViewRes"), m_liveVM);
                }
            }
        }
        /// <summary>
        /// 统一设置并复制到剪贴板
        /// </summary>
        public void GeneralSet()
        {
            var dialogMgr = IoC.Get<IDialogManager>();
            string StrCaption = LogInterface.GetDynamicResByKey("CopyClipboardRes");
            // The static processing mode is set before the dialog opens, so
            // ColumnSelectionViewModel sees "Copy" for this opening.
            ColumnSelectionViewModel.DataProcessingType = "Copy";
            dialogMgr.ShowCustomDialog<ColumnSelectionViewModel>(StrCaption);
        }

        /// <summary>
        /// Get an instance of the viewmodel
        /// </summary>
        /// <returns>this viewmodel</returns>
        public static ReportViewModel GetInstance()
        {
            // Returns the static instance, not any instance a caller constructs with the public
            // constructor.
            return m_reportViewModel;
        }

        /// <summary>
        /// Depth-first search that returns the first T accepted by the predicate, or null. It only
        /// recurses into children that are not T, so a T that fails the predicate hides its own
        /// subtree.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                T childType = child as T;
                if (childType == null)
                {
                    childType = GetVisualChild<T>(child, predicate);
                    if (childType != null)
                    {
                        return childType;
                    }
                }
                else if (predicate(childType))
                {
                    return childType;
                }
            }

            return null;
        }

    }
}
