/*
 * Lets the user pick one discovered, logged-in device and load license CSV files for it.
 * FilterAllDevice copies the shared device list, under Discover.lockObj, into ListDevices after
 * applying the subnet, type, status, IP-range and search filters. ChOneData keeps a single device
 * checked in both the copies and the shared list, and UpdateSelected then recounts and sets button
 * states. Files from the file picker or drag-and-drop go into the view's list box, and GetCSVInfo
 * turns each data row into a record in the shared Device.CSVDataList. That list is created in the
 * constructor and set to null on Cancel or window close, so records last for one dialog session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.Log;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.ViewModels;
using System.Net;
using System.Timers;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using System.Windows.Forms;
using DataFormats = System.Windows.DataFormats;
using MessageBox = System.Windows.MessageBox;
using Screen = Caliburn.Micro.Screen;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using DialogResult = Honeywell.Application.DialogResult;
using UnifyTool.Module.Configuration.Views;
using DeviceCLR;

namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// Caliburn.Micro screen shown as a dialog with one tab. The file-list handlers read basview,
    /// so they rely on OnViewLoaded having run first.
    /// </summary>
    [ViewModel]
    public class UploadLicenseViewModel : Screen, IDialogScreen, ITabHeader
    {
        /// <summary>
        /// Holds new Device objects built by FilterAllDevice, not the shared instances. Changing a
        /// flag here does not reach DeviceList.devList, which is why ChOneData updates both lists.
        /// </summary>
        private List<Module.BasicSetting.Device> _ListDevices;
        private bool _NextEnable = false;
        private System.Timers.Timer scanTimer = new System.Timers.Timer(500);//定时器，定时刷新数据
        private bool bWait = false; // false means scan finished；true mean wait for scan to finish
        private bool _isHoney = true;
        private bool _isOnline = true;
        private bool _isFilterType = false;
        private bool _isFilterStatus = false;
        private bool _isIpStatus = false;
        private bool selectOnlineStatus = true;
        private bool _isLogin = false;
        private string _strIpStart = "";
        private string _strIpEnd = "";
        /// <summary>
        /// Assigned in OnViewLoaded. DeleteListViewItem, AddFiles and the drop handler work
        /// directly on its AddFilesToListView.Items.
        /// </summary>
        public UploadLicenseView basview;
        private int _devStatus = 1;
        private bool _motionEnable;
        private bool _RefreshEnable;
        private bool _ScanSetEnable;

        private string _selectLabel;
        private string _SelectLabelInvaliLicense;

        /// <summary>
        /// Text of the single tab header, read in the constructor from the fourth merged resource
        /// dictionary.
        /// </summary>
        private string ConfgHeader0 = "";
        /// <summary>
        /// One row of the file list. IsValidCSVlicense is set from IsValidCSVFile when the row is
        /// made. IsValidCSVFile is set later by UpdateInValidLicenseFile once GetCSVInfo has parsed
        /// the file.
        /// </summary>
        public class ListViewCollection
        {
            public string FileName { get; set; }
            public string FilePath { get; set; }
            public bool IsValidCSVlicense { get; set; }
            public bool IsValidCSVFile { get; set; }
        }

        /// <summary>
        /// Both this header lookup and the messages in GetCSVInfo index MergedDictionaries[3].
        /// Reordering the application's merged dictionaries would change what these keys resolve
        /// to.
        /// </summary>
        public UploadLicenseViewModel()
        {
            ConfgHeader0 = System.Windows.Application.Current.Resources.MergedDictionaries[3]["AvailableCamerasRes"] as string;
            TabHeaders = new TabHeaderList
            {
                new TabHeader { Header = ConfgHeader0,  IsSelected = true},
            };

            // The handler only toggles ScanSetEnable, so the scan button follows Discover's
            // running state whenever the timer fires.
            scanTimer.Elapsed += ScanTimer_Elapsed;
            // Cancel and Window_Closing set the shared list to null. This recreates it for a new
            // dialog, so GetCSVInfo can call Add without a null check.
            if (Device.CSVDataList == null)
            {
                Device.CSVDataList = new List<CSVDataCollection>();
            }
        }

        /// <summary>
        /// Hooked to the owning window in OnViewLoaded. Closing the window by its frame drops the
        /// parsed CSV records the same way Cancel does.
        /// </summary>
        public void Window_Closing(object sender, CancelEventArgs e)
        {
            if (Device.CSVDataList != null)
            {
                Device.CSVDataList = null;
            }
        }
        /// <summary>
        /// Redeclares the event, so the handlers bound here are the ones this class raises through
        /// OnPropertyChanged.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot leave it null. The timer handler and progress events raise
            // changes off the UI thread.
            var handle = PropertyChanged;
            if (handle != null)
            {
                handle(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Running serial number given to each CSV record. GetCSVInfo increments it per row, and
        /// DeleteListViewItem renumbers from it, so it equals the number of records after a
        /// renumber.
        /// </summary>
        public int CountLicense { get; set; }

        /// <summary>
        /// Replaced as a whole list by FilterAllDevice, so one notification refreshes the device
        /// grid.
        /// </summary>
        public List<Module.BasicSetting.Device> ListDevices
        {
            get { return _ListDevices; }
            set { _ListDevices = value; OnPropertyChanged("ListDevices"); }
        }
        public bool NextEnable
        {
            get
            {
                return _NextEnable;
            }
            set
            {
                _NextEnable = value;
                OnPropertyChanged("NextEnable");
            }
        }

        /// <summary>
        /// DialogParent must be set before this runs. Clearing the shared list afterwards discards
        /// every record parsed in this session.
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);

            if (Device.CSVDataList != null)
            {
                Device.CSVDataList = null;
            }
        }
        public TabHeaderList TabHeaders { get; set; }

        public void SelectTab(TabHeader header)
        {
        }

        /// <summary>
        /// Runs on a timer thread. It writes ScanSetEnable only when the value would change, so
        /// bindings are not notified every half second. Scanning counts as busy while Discover
        /// reports running or WaitScanBlockAsync is still waiting.
        /// </summary>
        private void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if ((!Discover.GetInstance().devRunning) && (!bWait))
            {
                if (!ScanSetEnable)
                {
                    ScanSetEnable = true;
                }
            }
            else
            {
                if (ScanSetEnable)
                {
                    ScanSetEnable = false;
                }
            }
        }

        /// <summary>
        /// Needs the view placed in a window. Window.GetWindow returns the host, and its Closing
        /// event is hooked before the first filter fills the grid.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            basview = view as UploadLicenseView;
            Window.GetWindow(basview).Closing += Window_Closing;
            FilterAllDevice();
        }

        public bool IsFilter { get; set; }
        /// <summary>
        /// Stored upper-cased by FindTextChanged. FilterAllDevice upper-cases the device fields
        /// too, so the search ignores case.
        /// </summary>
        public string FindText { get; set; }

        #region Buttons
        public void BtnFrmUpgr()
        {
            Console.WriteLine("BtnFrmUpgr");
        }

        public bool MotionEnable
        {
            get
            {
                return _motionEnable;
            }
            set
            {
                _motionEnable = value;
                OnPropertyChanged("MotionEnable");
            }
        }

        public bool RefreshEnable
        {
            get
            {
                return _RefreshEnable;
            }
            set
            {
                _RefreshEnable = value;
                OnPropertyChanged("RefreshEnable");
            }
        }

        public bool ScanSetEnable
        {
            get
            {
                return _ScanSetEnable;
            }
            set
            {
                _ScanSetEnable = value;
                OnPropertyChanged("ScanSetEnable");
            }
        }

        /// <summary>
        /// IsHoney and NIsHoney share one field, inverted, so setting either keeps the pair
        /// opposite. Neither raises a change notification. FilterAllDevice compares the field with
        /// each device's IsCydalia.
        /// </summary>
        public bool IsHoney
        {
            get
            {
                return _isHoney;
            }
            set
            {
                _isHoney = value;
            }
        }

        public bool NIsHoney
        {
            get
            {
                return !_isHoney;
            }
            set
            {
                _isHoney = !value;
            }
        }
        /// <summary>
        /// Same inverted pairing as IsHoney, used by the status filter against each device's
        /// Status.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                _isOnline = value;
            }
        }

        public bool IsNOnline
        {
            get
            {
                return !_isOnline;
            }
            set
            {
                _isOnline = !value;
            }
        }

        /// <summary>
        /// Same inverted pairing, read by the status filter's login check.
        /// </summary>
        public bool IsLogin
        {
            get
            {
                return _isLogin;
            }
            set
            {
                _isLogin = value;
            }
        }

        public bool IsNLogin
        {
            get
            {
                return !_isLogin;
            }
            set
            {
                _isLogin = !value;
            }
        }
        public int IsDtStatus
        {
            get
            {
                return _devStatus;
            }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DtStatus");
            }
        }

        /// <summary>
        /// Turns the StrIpStart/StrIpEnd range check in FilterAllDevice on or off.
        /// </summary>
        public bool IsIPStatus
        {
            get
            {
                return _isIpStatus;
            }
            set
            {
                _isIpStatus = value;
                OnPropertyChanged("IsIPStatus");
            }
        }

        /// <summary>
        /// Free text. FilterAllDevice applies it as a lower bound only when IPAddress.TryParse
        /// accepts it, so a blank or malformed value leaves that side open.
        /// </summary>
        public string StrIpStart
        {
            get
            {
                return _strIpStart;
            }
            set
            {
                _strIpStart = value;
            }
        }

        public string StrIpEnd
        {
            get
            {
                return _strIpEnd;
            }
            set
            {
                _strIpEnd = value;
            }
        }

        /// <summary>
        /// Notifies only on a real change.
        /// </summary>
        public bool IsFilterType
        {
            get
            {
                return _isFilterType;
            }
            set
            {
                if (value != _isFilterType)
                {
                    _isFilterType = value;
                    OnPropertyChanged("IsFilterType");
                }
            }
        }

        public bool IsFilterStatus
        {
            get
            {
                return _isFilterStatus;
            }
            set
            {
                _isFilterStatus = value;
                OnPropertyChanged("IsFilterStatus");
            }
        }

        #endregion

        /// <summary>
        /// Looks the device up by MAC in the discovery list and does nothing unless it is logged
        /// in. PTZ devices get the PTZ live dialog; other devices get the plain one with a
        /// localized title.
        /// </summary>
        public void ShowDevcLiveStream(object obj, string strMac)
        {
            Module.BasicSetting.Device pDevice = Discover.GetInstance().FindDevcByMac(strMac);
            if (!pDevice.Logined)
            {
                return;
            }

            IDialogManager _windowManager = IoC.Get<IDialogManager>();
            if (pDevice.IsPTZ)
            {
                LiveShowPTZViewModel pLiveShowMdl = new LiveShowPTZViewModel(_windowManager);
                pLiveShowMdl.LiveVwDevice = pDevice;
                _windowManager.ShowCustomDialog("PTZ Live View", pLiveShowMdl);
            }
            else
            {
                LiveShowViewModel pLiveShowMdl = new LiveShowViewModel(_windowManager);
                pLiveShowMdl.LiveVwDevice = pDevice;
                _windowManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveViewRes"), pLiveShowMdl);
            }
        }

        /// <summary>
        /// Thread body started by BtnRefresh for one device. Devices with a pending operation or a
        /// running progress are left alone. Re-login comes before refresh so the refresh runs on a
        /// fresh session. Any exception is discarded, so the thread simply ends.
        /// </summary>
        private void ThdCheckDvcStatus(Object dvObj)
        {
            try
            {
                Module.BasicSetting.Device pDevc = dvObj as Module.BasicSetting.Device;
                if (pDevc == null)
                {
                    return;
                }
                // A non-empty currOperate marks the device as busy with another operation.
                if (pDevc.currOperate.Length > 0)
                {
                    return;
                }

                if (pDevc.ProgressStatus == "Running")
                {
                    return;
                }

                pDevc.ReLogin();
                pDevc.RefreshDevice();
            }
            catch { }
        }

        /// <summary>
        /// Starts one background thread per motion-selected device and returns at once. The filter
        /// below therefore shows the state before the threads finish; later changes arrive through
        /// ProgressStatusChanged.
        /// </summary>
        public void BtnRefresh()
        {
            foreach (Module.BasicSetting.Device pDevc in DeviceList.devList)
            {
                if (pDevc.IsMotionSelected)
                {
                    // IsBackground keeps these threads from holding the process open when the
                    // application exits.
                    new Thread(new ParameterizedThreadStart(ThdCheckDvcStatus)) { IsBackground = true }.Start(pDevc);
                }
            }
            FilterAllDevice();
        }

        /// <summary>
        /// Clearing bWait ends the polling loop in WaitScanBlockAsync, which disposes the busy
        /// indicator within a second.
        /// </summary>
        void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
            bWait = false;

            if ((!Discover.GetInstance().devRunning) && (!bWait))
            {
                ScanSetEnable = true;
            }
            // Hooks progress events on the device list as it stands after the scan, including
            // devices the scan added.
            BingProgressStatusChanged();
        }

        /// <summary>
        /// A second call while a scan is waiting, or a refused StartDiscover, returns without
        /// touching the button or the log.
        /// </summary>
        public void ScanBlock()
        {
            if (bWait)
            {
                return;
            }
            if (!Discover.GetInstance().StartDiscover())
            {
                return;
            }

            ScanSetEnable = false;
            // An empty CurrIP is filled with the local address before waiting, so Discover has an
            // address to work from.
            if (Discover.GetInstance().CurrIP == "")
            {
                Discover.GetInstance().CurrIP = Discover.GetInstance().GetLocalIP();
            }
            // Not awaited. The method sets bWait to true before its first await, so bWait is
            // already true when ScanBlock returns and a repeated click is ignored.
            WaitScanBlockAsync();
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_SCAN, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("ScanDeviceStartRes"));
        }

        /// <summary>
        /// Opens the motion-region dialog for the first device in the shared list that is both
        /// motion-selected and logged in. When none qualifies, CurrentDevice is passed as null.
        /// UpdateSelected enables this command only while a logged-in device is selected.
        /// </summary>
        public void Motion()
        {
            Module.BasicSetting.Device motionDevice = null;
            foreach (Module.BasicSetting.Device device in DeviceList.devList)
            {
                if (device.IsMotionSelected && device.Logined)
                {
                    motionDevice = device;
                    break;
                }
            }

            IDialogManager _windowManager = IoC.Get<IDialogManager>();
            MotionRegionViewModel pMotionRegionMdl = new MotionRegionViewModel();
            pMotionRegionMdl.CurrentDevice = motionDevice;
            _windowManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("RegionMotionRes"), pMotionRegionMdl);
        }
        /// <summary>
        /// Shows a busy indicator and polls bWait once a second. The using block disposes the
        /// indicator on the first check after Discover_ScanNetworkOrRefreshFinished clears bWait.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = true;
            var cancelSource = new Honeywell.Application.Helper.BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false);
            //Call busy indicator object to display UI blocking and show launching strings
            using (cancelSource)
            {
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
            }
        }

        public string SelectLabel
        {
            get { return _selectLabel; }
            set
            {
                _selectLabel = value;
                OnPropertyChanged("SelectLabel");
            }
        }

        public string SelectLabelInvaliLicense
        {
            get { return _SelectLabelInvaliLicense; }
            set
            {
                _SelectLabelInvaliLicense = value;
                OnPropertyChanged("SelectLabelInvaliLicense");
            }
        }

        public void FindTextChanged(System.Object sender, System.EventArgs e)
        {
            // Assumes the sender is a TextBox. Each keystroke rebuilds the whole filtered list.
            FindText = (sender as TextBox).Text.ToUpper();
            FilterAllDevice();
        }

        /// <summary>
        /// Rebuilds ListDevices from DeviceList.devList. Only logged-in devices on the same subnet
        /// that pass every active filter are kept. A device dropped by a filter also has its
        /// selection flag cleared, so hidden devices never stay selected.
        /// </summary>
        public void FilterAllDevice()
        {
            int iSelected = 0;
            List<Module.BasicSetting.Device> lsShowDevc = new List<Module.BasicSetting.Device>();

            // lock device list when upgrade. otherwise it happens sometimes the program crashed
            lock (Discover.lockObj)
            {
                foreach (Module.BasicSetting.Device devc in DeviceList.devList)
                {
                    if (devc.Logined)
                    {
                        // The subnet and search-text filters clear IsSelected, while the type,
                        // status and IP filters clear IsMotionSelected.
                        if (!devc.IsSameSubnet)
                        {
                            if (devc.IsSelected)
                            {
                                devc.IsSelected = false;
                            }
                            continue;
                        }
                        // The device is kept only when IsCydalia equals IsHoney. With IsHoney
                        // true, only devices whose IsCydalia is true remain.
                        if (IsFilterType) //針對UI中的Type欄位進行選擇比對
                        {
                            if (devc.IsCydalia != IsHoney)
                            {
                                if (devc.IsMotionSelected)
                                {
                                    devc.IsMotionSelected = false;
                                }
                                continue;
                            }
                        }
                        if (IsFilterStatus)    //針對UI中的Status欄位進行多選擇比對
                        {
                            // The device is kept only when Status equals IsOnline. The login
                            // comparison below is applied only when selectOnlineStatus is false.
                            if (devc.Status != IsOnline)
                            {
                                if (devc.IsMotionSelected)
                                {
                                    devc.IsMotionSelected = false;
                                }
                                continue;
                            }
                            if (!selectOnlineStatus)
                            {
                                if (devc.Logined != IsLogin)
                                {
                                    if (devc.IsMotionSelected)
                                    {
                                        devc.IsMotionSelected = false;
                                    }
                                    continue;
                                }
                            }
                        }

                        if (IsIPStatus) //針對StartIp和EndIp進行匹配
                        {
                            var arrDvc = System.Net.IPAddress.Parse(devc.IpAddr).GetAddressBytes().Reverse().ToArray();
                            uint devIPAddr = BitConverter.ToUInt32(arrDvc, 0);
                            IPAddress startIP;
                            // Both bounds are inclusive. An address equal to the start or the end
                            // stays in the list.
                            if (IPAddress.TryParse(StrIpStart, out startIP))
                            {
                                var arrStr = startIP.GetAddressBytes().Reverse().ToArray();
                                uint startIPAddr = BitConverter.ToUInt32(arrStr, 0);
                                if (devIPAddr < startIPAddr)
                                {
                                    if (devc.IsMotionSelected)
                                    {
                                        devc.IsMotionSelected = false;
                                    }
                                    continue;
                                }
                            }
                            IPAddress endIP;
                            if (IPAddress.TryParse(StrIpEnd, out endIP))
                            {
                                var edrStr = endIP.GetAddressBytes().Reverse().ToArray();
                                uint endIPAddr = BitConverter.ToUInt32(edrStr, 0);
                                if (devIPAddr > endIPAddr)
                                {
                                    if (devc.IsMotionSelected)
                                    {
                                        devc.IsMotionSelected = false;
                                    }
                                    continue;
                                }
                            }
                        }
                        // A null or empty search shows every device that survived the earlier
                        // filters.
                        if (FindText != null && FindText.Length > 0)
                        {
                            bool bShow = false;
                            // A null field makes the ?. chain yield null, and null > -1 is false,
                            // so a missing field never counts as a match. A match in any one of
                            // the five fields keeps the device.
                            if (devc.HostName?.ToUpper().IndexOf(FindText) > -1)
                            {
                                bShow = true;
                            }
                            if (devc.Model?.ToUpper().IndexOf(FindText) > -1)
                            {
                                bShow = true;
                            }
                            if (devc.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                            {
                                bShow = true;
                            }
                            if (devc.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                            {
                                bShow = true;
                            }
                            if (devc.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                            {
                                bShow = true;
                            }
                            if (!bShow)
                            {
                                if (devc.IsSelected)
                                {
                                    devc.IsSelected = false;
                                }
                                continue;
                            }
                        }

                        // The copy carries only the fields listed here. The grid binds to these
                        // copies, so values set on them are not seen by the discovery code.
                        Module.BasicSetting.Device pTempDevc = new Module.BasicSetting.Device();
                        pTempDevc.ID = devc.ID;
                        pTempDevc.Model = devc.Model;
                        pTempDevc.IsCydalia = devc.IsCydalia;
                        pTempDevc.IpAddr = devc.IpAddr;
                        pTempDevc.MacAddr = devc.MacAddr;
                        pTempDevc.Version = devc.Version;
                        pTempDevc.Status = devc.Status;
                        pTempDevc.LoginName = devc.LoginName;
                        pTempDevc.LoginPSWD = devc.LoginPSWD;
                        pTempDevc.Logined = devc.Logined;
                        pTempDevc.HostName = devc.HostName;
                        pTempDevc.FirmwareVersion = devc.FirmwareVersion;
                        pTempDevc.ProgressStatus = devc.ProgressStatus;
                        pTempDevc.ProgressValue = devc.ProgressValue;
                        pTempDevc.ProgressStart = devc.ProgressStart;
                        pTempDevc.IsMotionSelected = devc.IsMotionSelected;
                        if (pTempDevc.IsMotionSelected)
                        {
                            iSelected++;
                        }
                        lsShowDevc.Add(pTempDevc);
                    }
                }
            }
            // Assigned after the lock is released, so property-changed handlers do not run while
            // the lock is held.
            ListDevices = lsShowDevc;
        }

        /// <summary>
        /// Removing before adding leaves each device with exactly one subscription, however many
        /// scans finish.
        /// </summary>
        private void BingProgressStatusChanged()
        {
            foreach (var item in DeviceList.devList)
            {
                item.ProgressStatusChanged -= Devc_ProgressStatusChanged;
                item.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }
        /// <summary>
        /// Can be raised off the UI thread, and each progress change rebuilds the whole filtered
        /// list.
        /// </summary>
        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            FilterAllDevice();
        }

        #region CheckedChange
        /// <summary>
        /// Makes the checkbox act as a single choice. The box whose Tag matches a device's
        /// upper-case MAC sets that device; every other device is cleared. This is done in the
        /// displayed copies and again in the shared list, since the two hold different objects.
        /// </summary>
        public void ChOneData(System.Object sender, System.EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }
            // Unchecking the current box clears every copy, leaving nothing selected.
            foreach (var list in _ListDevices)
            {
                if (list.MacAddrUpper == chk.Tag.ToString())
                {
                    list.IsMotionSelected = chk.IsChecked == false ? false : true;
                }
                else
                {
                    list.IsMotionSelected = false;
                }
            }
            // First throws when no shared device has the tagged MAC. The catch only writes the
            // message, so the shared list then stays fully cleared.
            if (DeviceList.devList != null && DeviceList.devList.Count > 0)
            {
                foreach (Module.BasicSetting.Device item in DeviceList.devList)
                {
                    item.IsMotionSelected = false;
                }
                try
                {
                    var first = DeviceList.devList.First(s => s.MacAddrUpper == chk.Tag.ToString());
                    if (first != null)
                    {
                        first.IsMotionSelected = chk.IsChecked == false ? false : true;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            // Recounts the selection and refreshes the label and button states. It also calls
            // FilterAllDevice again.
            UpdateSelected();
        }
        #endregion

        #region DeleteListViewItem
        /// <summary>
        /// Removes the clicked row from the view and every CSV record parsed from a file with that
        /// name. newListCount holds the count before RemoveAll and preListCount the count after it.
        /// </summary>
        public void DeleteListViewItem(object sender, RoutedEventArgs e)
        {
            int newListCount = 0;
            int preListCount = 0;
            object dataToRemove = ((FrameworkElement)sender).DataContext;
            if (dataToRemove != null)
            {
                // The row is found by reference among the list box items, so the DataContext must
                // be the same ListViewCollection that was added.
                var _selectedIndex = basview.AddFilesToListView.Items.IndexOf(((ListViewCollection)dataToRemove));
                basview.AddFilesToListView.Items.RemoveAt(_selectedIndex);
                SelectLabel = string.Format("{0} Files total", basview.AddFilesToListView.Items.Count);
                if (basview.AddFilesToListView.Items.Count == 0)
                {
                    NextEnable = false;
                }

                // Removal matches by file name alone, which is also what the add handlers use to
                // skip duplicates.
                if (Device.CSVDataList != null)
                {
                    newListCount = Device.CSVDataList.Count();
                    ListViewCollection fileNam = (ListViewCollection)dataToRemove;
                    Device.CSVDataList.RemoveAll(b => b.FileName.Equals(fileNam.FileName.ToString()));
                    preListCount = Device.CSVDataList.Count();
                    CountLicense = 0;
                }

                // Runs only when something was removed. It renumbers the remaining records 1..n
                // and leaves CountLicense at n. Example: A has serials 1 and 2 and B has 3;
                // deleting A renumbers B's record to 1.
                if (newListCount > preListCount && newListCount != 0)
                {
                    foreach (var item in Device.CSVDataList)
                    {
                        CountLicense = CountLicense == 0 ? 1 : CountLicense + 1;
                        item.SerialCount = CountLicense;

                    }
                }
            }
        }

        #endregion  
        #region AddFilesToListView_DragAndDrop
        /// <summary>
        /// Only file-drop data is handled. Each dropped path is added unless a row with the same
        /// file name is already listed, even if it came from another folder.
        /// </summary>
        public void AddFilesToListView_DragAndDrop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileList = ((string[])e.Data.GetData(DataFormats.FileDrop));
                foreach (string filePath in fileList)
                {
                    ListViewCollection listItem = new ListViewCollection();
                    listItem.FileName = System.IO.Path.GetFileName(filePath);
                    listItem.FilePath = System.IO.Path.GetFullPath(filePath);
                    // The file is parsed for this flag before the duplicate check, so a skipped
                    // duplicate is still opened once. A null result (no data rows) counts as
                    // false.
                    listItem.IsValidCSVlicense = IsValidCSVFile(listItem.FilePath) == true ? true : false;

                    if (basview.AddFilesToListView.Items.Count > 0)
                    {
                        // Both branches do the same three steps. The outer count test only decides
                        // whether a duplicate search is needed.
                        if (basview.AddFilesToListView.Items.OfType<ListViewCollection>().Where(b => b.FileName.Equals(listItem.FileName)).Count() <= 0)
                        {
                            basview.AddFilesToListView.Items.Add(listItem);
                            SelectLabel = string.Format("{0} Files total", basview.AddFilesToListView.Items.Count);
                            // The row is added to the view before parsing, so the flags GetCSVInfo
                            // sets on this object show up in the already-listed row.
                            GetCSVInfo(listItem.FilePath, listItem.FileName, ref listItem);
                        }
                    }

                    else
                    {
                        basview.AddFilesToListView.Items.Add(listItem);
                        SelectLabel = string.Format("{0} Files total", basview.AddFilesToListView.Items.Count);
                        GetCSVInfo(listItem.FilePath, listItem.FileName, ref listItem);
                    }
                }
            }
        }
        #endregion
        #region AddFiles
        /// <summary>
        /// Same flow as the drop handler, with the file picker as the source. It also updates the
        /// view's BasicSetToolTipText resource to the last added file name.
        /// </summary>
        public void AddFiles(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog()
            {
                Multiselect = true,
                Filter = "CSV File (*.csv)|*.csv|All files (*.*)|*.*",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
            openFileDlg.ShowDialog();
            // When the dialog is closed without a choice, FileNames is empty and nothing is added.
            foreach (string filePath in openFileDlg.FileNames)
            {
                ListViewCollection listItem = new ListViewCollection();
                listItem.FileName = System.IO.Path.GetFileName(filePath);
                listItem.FilePath = System.IO.Path.GetFullPath(filePath);
                listItem.IsValidCSVlicense = IsValidCSVFile(listItem.FilePath) == true ? true : false;

                if (basview.AddFilesToListView.Items.Count > 0)
                {
                    if (basview.AddFilesToListView.Items.OfType<ListViewCollection>().Where(b => b.FileName.Equals(listItem.FileName)).Count() <= 0)
                    {
                        basview.AddFilesToListView.Items.Add(listItem);
                        // Overwritten on each added file, so the resource ends up holding the last
                        // new name.
                        basview.Resources["BasicSetToolTipText"] = listItem.FileName;
                        SelectLabel = string.Format("{0} Files total", basview.AddFilesToListView.Items.Count);
                        GetCSVInfo(listItem.FilePath, listItem.FileName, ref listItem);
                    }
                }

                else
                {
                    basview.AddFilesToListView.Items.Add(listItem);
                    basview.Resources["BasicSetToolTipText"] = listItem.FileName;
                    SelectLabel = string.Format("{0} Files total", basview.AddFilesToListView.Items.Count);
                    GetCSVInfo(listItem.FilePath, listItem.FileName, ref listItem);
                }
            }
        }
        #endregion
        #region IsValidCSVFile
        /// <summary>
        /// Returns false at the first data row whose MAC does not match a motion-selected device in
        /// ListDevices, or whose third column is blank. Returns true when every row passes, and
        /// null when the file has no data rows. Lines starting with # are skipped as comments.
        /// </summary>
        public bool? IsValidCSVFile(string csvPath)
        {
            bool? csvstatus = null;
            using (TextFieldParser parser = new TextFieldParser(csvPath))
            {
                parser.CommentTokens = new string[] { "#" };
                parser.SetDelimiters(new string[] { "," });
                parser.HasFieldsEnclosedInQuotes = true;
                // The first line is read and discarded as a header.
                parser.ReadLine();

                while (!parser.EndOfData)
                {
                    string[] fields = parser.ReadFields();
                    // The MAC match ignores case and is checked against the displayed copies. With
                    // no device selected, every file with data rows returns false.
                    if (ListDevices.FirstOrDefault(s => s.MacAddrUpper.ToString().ToUpper().Equals(fields[0].ToString().ToUpper()) && s.IsMotionSelected) == null)
                    {
                        return csvstatus = false;
                    }

                    // String.Split always returns at least one element, so the two dash tests pass
                    // for any non-null field. The row's result therefore turns on fields[2] being
                    // non-blank.
                    if ((fields[0].ToString().Split('-').Count() > 0) && (fields[1].ToString().Split('-').Count() > 0) && !string.IsNullOrWhiteSpace(fields[2]))
                    {
                        csvstatus = true;
                    }
                    else
                    {
                        return csvstatus = false;
                    }
                }
            }
            return csvstatus;
        }
        #endregion
        #region GetCSVInfo
        /// <summary>
        /// Appends one CSVDataCollection per data row to Device.CSVDataList. Rows are read as MAC,
        /// package ID, package name and license, so each row needs at least four columns. A file
        /// with only a header still gets one placeholder record, so it shows in the record list.
        /// Once records exist, Next is enabled.
        /// </summary>
        public void GetCSVInfo(string csvPath, string fileName, ref ListViewCollection listItem)
        {
            using (TextFieldParser parser = new TextFieldParser(csvPath))
            {
                bool isRecord = false;
                parser.CommentTokens = new string[] { "#" };
                parser.SetDelimiters(new string[] { "," });
                parser.HasFieldsEnclosedInQuotes = true;
                // Skips the header line, as IsValidCSVFile does.
                parser.ReadLine();
                Dictionary<string, bool> isValidLicenseFileList = new Dictionary<string, bool>();
                while (!parser.EndOfData)
                {
                    isRecord = true;
                    string[] fields = parser.ReadFields();
                    string packageName = string.Empty;
                    // This MAC test compares MacAddrUpper exactly, without upper-casing fields[0],
                    // unlike the package helpers below. A lower-case MAC in the file counts as
                    // hardware not found.
                    bool IsMacFound = DeviceList.devList.Any(s => s.MacAddrUpper == fields[0].ToString());
                    bool IsGettedPackage = false;
                    // With any device motion-selected, the package lookup is limited to selected
                    // devices; otherwise every device with that MAC is searched. The package name
                    // is taken from the file only when the device reports the package ID.
                    if (DeviceList.devList.Any(s => s.IsMotionSelected == true))
                    {
                        IsGettedPackage = GetPackageName(fields);
                        packageName = IsGettedPackage.Equals(true) ? fields[2] : string.Empty;
                    }
                    else
                    {
                        IsGettedPackage = GetAllPackageName(fields);
                        packageName = IsGettedPackage.Equals(true) ? fields[2] : string.Empty;
                    }
                    // Package-not-found here covers both an unreported package ID and a blank name
                    // column.
                    bool IsPkgFound = !string.IsNullOrWhiteSpace(packageName) ? true : false;
                    // IsPackageActive looks only at selected devices, so with none selected this
                    // is false.
                    bool IsPkgActive = IsPackageActive(fields);
                    CountLicense = CountLicense == 0 ? 1 : CountLicense + 1;
                    // The five messages are looked up again for every row. The IsValidRecord test
                    // below compares ToolTipMesage with TheLicenseReady by value.
                    string TargetHWNotFound = System.Windows.Application.Current.Resources.MergedDictionaries[3]["TargetHWNotFoundRes"] as string;
                    string TargetPackageNotFound = System.Windows.Application.Current.Resources.MergedDictionaries[3]["TargetPackageNotFoundRes"] as string;
                    string TargetPackageActive = System.Windows.Application.Current.Resources.MergedDictionaries[3]["TargetPackageActiveRes"] as string;
                    string TheLicenseReady = System.Windows.Application.Current.Resources.MergedDictionaries[3]["TheLicenseReadyRes"] as string;
                    string TheInvalidLicenseReady = System.Windows.Application.Current.Resources.MergedDictionaries[3]["TheInvalidLicenseReadyRes"] as string;
                    string ToolTipMesage = string.Empty;

                    // Checks run in order and the first failure sets the message. Example: known
                    // MAC, package reported, not all packages valid, license present gives
                    // TheLicenseReady. The same row with a blank license gives
                    // TheInvalidLicenseReady.
                    if (!IsMacFound)
                    {
                        ToolTipMesage = TargetHWNotFound;
                        packageName = fields[2];
                    }
                    else if (!IsPkgFound)
                    {
                        ToolTipMesage = TargetPackageNotFound;
                        packageName = fields[2];
                    }
                    else if (IsPkgActive)
                    {
                        ToolTipMesage = TargetPackageActive;
                    }
                    else if (string.IsNullOrWhiteSpace(fields[3]))
                    {
                        ToolTipMesage = TheInvalidLicenseReady;
                    }
                    else
                    {
                        ToolTipMesage = TheLicenseReady;
                    }
                    // True when any of the four columns is blank. The message chain above sets its
                    // own text for each of these rows.
                    bool isAnyRecordEmpty = false;
                    if (!string.IsNullOrWhiteSpace(fields[0]) && !string.IsNullOrWhiteSpace(fields[1])
                        && !string.IsNullOrWhiteSpace(fields[2]) && !string.IsNullOrWhiteSpace(fields[3]))
                    {
                        isAnyRecordEmpty = false;
                    }
                    else
                    {
                        isAnyRecordEmpty = true;
                    }

                    // IsValidCSVlicense needs at least one '-' in the package ID (the MAC is written
                    // without separators, as exported), plus a non-blank name and licence. Because
                    // || short-circuits, AddSafe runs only for rows that fail this check, so the
                    // dictionary records only files with at least one such row.
                    CSVDataCollection csvData = new CSVDataCollection()
                    {
                        MACAddress = fields[0],
                        PackageID = fields[1],
                        IsAnyRecordsEmpty = isAnyRecordEmpty,
                        IsValidRecord = (ToolTipMesage.Equals(TheLicenseReady)) ? true : false,
                        PackageName = packageName,
                        License = fields[3],
                        FileName = fileName,
                        SerialCount = CountLicense,
                        IsReadyForUpload = (IsMacFound && IsPkgFound && !IsPkgActive && !string.IsNullOrWhiteSpace(fields[3])) ? true : false,
                        ToolTipMessage = ToolTipMesage,
                        IsValidCSVlicense = (fields[1].ToString().Split('-').Count() > 1) && !string.IsNullOrWhiteSpace(fields[3]) && !string.IsNullOrWhiteSpace(fields[2])
                                             || isValidLicenseFileList.AddSafe(fileName, false)
                    };
                    // IsReadyForUpload uses the same four conditions that lead to TheLicenseReady,
                    // so ready records and ready messages stay in step.
                    Device.CSVDataList.Add(csvData);

                    if (Device.CSVDataList.Count > 0)
                    {
                        NextEnable = true;
                    }
                }
                // isRecord is false only when no data row followed the header. The placeholder
                // takes the next serial number and is marked not ready and invalid.
                if (parser.EndOfData && isRecord == false)
                {
                    CountLicense = CountLicense == 0 ? 1 : CountLicense + 1;
                    CSVDataCollection csvData = new CSVDataCollection()
                    {
                        MACAddress = string.Empty,
                        PackageID = string.Empty,
                        PackageName = string.Empty,
                        License = string.Empty,
                        IsAnyRecordsEmpty = true,
                        IsValidRecord = false,
                        FileName = fileName,
                        SerialCount = CountLicense,
                        IsReadyForUpload = false,
                        ToolTipMessage = System.Windows.Application.Current.Resources.MergedDictionaries[3]["TargetHWNotFoundRes"] as string,
                        IsValidCSVlicense = false
                    };
                    Device.CSVDataList.Add(csvData);

                    if (Device.CSVDataList.Count > 0)
                    {
                        NextEnable = true;
                    }
                }
                // Runs after every row is read, so a single failing row marks the whole file
                // invalid.
                UpdateInValidLicenseFile(isValidLicenseFileList, ref listItem);
            }
        }
        #endregion
        /// <summary>
        /// Under the discovery lock, searches selected devices whose MAC matches ignoring case. The
        /// first device that returns a package array decides: true when one package GUID equals
        /// fields[1] exactly, false otherwise. Returns false when no device returns an array.
        /// </summary>
        private static bool GetPackageName(string[] fields)
        {
            lock (Discover.lockObj)
            {
                // The lock stops the shared list from changing while it is enumerated and while
                // GetLicenseStatus is queried.
                foreach (Module.BasicSetting.Device devc in DeviceList.devList.Where(s => s.MacAddrUpper.ToString().ToUpper().Equals(fields[0].ToString().ToUpper()) && s.IsMotionSelected))
                {
                    VAPackage[] vapkgList = (VAPackage[])devc.GetLicenseStatus(fields[0]);
                    if (vapkgList != null)
                    {
                        return vapkgList.Select(s => s.GUID).Contains(fields[1]);
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Same lookup as GetPackageName without the selection condition. GetCSVInfo uses it when
        /// nothing is selected.
        /// </summary>
        private static bool GetAllPackageName(string[] fields)
        {
            lock (Discover.lockObj)
            {
                foreach (Module.BasicSetting.Device devc in DeviceList.devList.Where(s => s.MacAddrUpper.ToString().ToUpper().Equals(fields[0].ToString().ToUpper())))
                {
                    VAPackage[] vapkgList = (VAPackage[])devc.GetLicenseStatus(fields[0]);
                    if (vapkgList != null)
                    {
                        return vapkgList.Select(s => s.GUID).Contains(fields[1]);
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Checks every package the first matching selected device reports, not only the one in
        /// fields[1]. Returns true only when all have status "valid". Example: 3 packages with 2
        /// valid gives false. An empty array gives 0 == 0, which is true.
        /// </summary>
        private static bool IsPackageActive(string[] fields)
        {
            string ValidConst = "valid";
            lock (Discover.lockObj)
            {
                foreach (Module.BasicSetting.Device devc in DeviceList.devList.Where(s => s.MacAddrUpper.ToString().ToUpper().Equals(fields[0].ToString().ToUpper()) && s.IsMotionSelected))
                {
                    VAPackage[] vapkgStatus = (VAPackage[])devc.GetLicenseStatus(fields[0]);
                    if (vapkgStatus != null)
                    {
                        // The Equals comparison is case-sensitive, so only the exact text "valid"
                        // counts.
                        if (vapkgStatus.Where(s => s.Status.Equals(ValidConst)).Count() == vapkgStatus.Count())
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// An empty dictionary marks the file row valid. Each recorded file name marks its records
        /// in Device.CSVDataList and the file row invalid. GetCSVInfo records only its own file
        /// name, so the loop runs at most once.
        /// </summary>
        static void UpdateInValidLicenseFile(Dictionary<string, bool> inValidLicenseFileList, ref ListViewCollection listItem)
        {
            if (inValidLicenseFileList.Count() == 0)
            {
                listItem.IsValidCSVFile = true;
            }
            // Updates records already in the shared list, so a record added before a later row
            // failed is also marked invalid.
            foreach (var keyValue in inValidLicenseFileList)
            {
                var selctedFiles = Device.CSVDataList.Where(w => w.FileName.Equals(keyValue.Key));
                foreach (var obj in selctedFiles)
                {
                    obj.IsValidCSVFile = false;
                }
                listItem.IsValidCSVFile = false;
            }
        }
        /// <summary>
        /// Counts selected devices in the current copies, then calls FilterAllDevice, so the total
        /// in the label is the size of the rebuilt list. Example: 1 checked, logged-in device out
        /// of 3 gives "1  selected 3 total" and enables both Refresh and Motion.
        /// </summary>
        public void UpdateSelected()
        {
            int iCnt = 0;
            int iRelogined = 0;
            // The count is taken before FilterAllDevice replaces _ListDevices, and it uses the
            // flags ChOneData has just set on the copies.
            foreach (Module.BasicSetting.Device devc in _ListDevices)
            {
                if (devc.IsMotionSelected)
                {
                    if (devc.Logined)
                    {
                        iRelogined++;
                    }
                    iCnt++;
                }
            }
            // The rebuilt copies carry IsMotionSelected from the shared list, which ChOneData has
            // already updated.
            FilterAllDevice();
            SelectLabel = string.Format("{0}  selected {1} total", iCnt, _ListDevices.Count);
            if (iCnt > 0)
            {
                RefreshEnable = true;
                if (iRelogined > 0)
                {
                    MotionEnable = true;
                }
                else
                {
                    MotionEnable = false;
                }
            }
            else
            {
                RefreshEnable = false;
                MotionEnable = false;
            }
        }
        #region UserDefines

        /// <summary>
        /// Set by the dialog host. SetDialogResult and therefore Cancel rely on it being non-null.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        #endregion
    }
}
