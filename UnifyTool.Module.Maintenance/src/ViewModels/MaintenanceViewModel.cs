/*
 * Maintains a filtered, selectable copy of the shared device list for a maintenance screen and
 * starts device operations from it. FilterAllDevice is the hub: filter and search changes, the
 * IP-range debounce timers, discovery-finished events and per-device progress events all end
 * there, and it always ends by calling UpdateSelected to recount the selection and set the button
 * flags. OnViewReady must run before any path that touches basview, because it stores the view,
 * subscribes to discovery and starts the half-second timer that mirrors scan state into
 * ScanSetEnable. A scan sets bWait and polls until the discovery-finished handler clears it. The
 * operation buttons first fill Discover's skipdevList with every logged-in device, and that list
 * keeps those devices listed while they are being worked on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using UnifyTool.Module.BasicSetting.Data;
using LogInterface = UnifyTool.Module.BasicSetting.Log.LogInterface;
using Honeywell.Style.UiModel;
using UnifyTool.Module.Maintenance.Views;
using Honeywell.Style.Interfaces;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.ViewModels;
using UnifyTool.Module.BasicSetting.Log;
using System.Windows.Controls;
using System.Timers;
using System.Net;
using System.Threading.Tasks;
using System.Threading;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    [ViewModel]
    public class MaintenanceViewModel : Screen, ITabHeader, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Display list of Device copies built by FilterAllDevice. It is replaced as a whole on
        /// each pass, so a change to one of its items reaches DeviceList.devList only when mirrored
        /// there, as ChOneData does.
        /// </summary>
        private List<Device> _ListDevices = null;
        public List<Device> ListDevices
        {
            get => _ListDevices;
            set
            {
                _ListDevices = value;
                OnPropertyChanged(nameof(ListDevices));
            }
        }
        /// <summary>
        /// Text built by UpdateSelected; for example, 3 of 10 shown devices selected gives "3
        /// selected 10 total".
        /// </summary>
        private string _selectLabel = string.Empty;
        public string selectLabel
        {
            get => _selectLabel;
            set
            {
                _selectLabel = value;
                OnPropertyChanged(nameof(selectLabel));
            }
        }
        /// <summary>
        /// False while discovery runs or a scan wait is pending. ScanTimer_Elapsed re-derives it
        /// every 500 ms, so a value set elsewhere lasts at most until the next tick.
        /// </summary>
        private bool _ScanSetEnable = true;
        public bool ScanSetEnable
        {
            get => _ScanSetEnable;
            set
            {
                _ScanSetEnable = value;
                OnPropertyChanged(nameof(ScanSetEnable));
            }
        }

        public Guid logguid { get; set; }

        private MaintenanceView basview;

        /// <summary>
        /// Raises no PropertyChanged. Instead, the setter finds the checkbox named checkAll inside
        /// libResult's visual tree and sets it directly, so basview must already be set.
        /// </summary>
        private bool _SelectAll = false;
        public bool SelectAll
        {
            get => _SelectAll;
            set
            {
                _SelectAll = value;
                // Invoke runs the lookup on the list's UI thread and blocks until it finishes,
                // because UpdateSelected can be reached from timer or discovery threads.
                this.basview.libResult.Dispatcher.Invoke(new System.Action(() =>
                  {
                      var checkbox = GetVisualChild<CheckBox>(this.basview.libResult, v => v.Name == "checkAll");
                      if (checkbox != null)
                          checkbox.IsChecked = _SelectAll;
                  }));
            }
        }
        private int counter { get; set; }
        /// <summary>
        /// Ticks every 500 ms on a thread-pool thread. It is hooked in the constructor but only
        /// started in OnViewReady.
        /// </summary>
        private System.Timers.Timer scanTimer = new System.Timers.Timer(500);
        public static System.Timers.Timer pseudoTimer { get; set; }
        /// <summary>
        /// MaintHeader0 is loaded in the constructor and is the text SelectTab compares the clicked
        /// header against.
        /// </summary>
        string MaintHeader0 = "", MaintHeader1 = "";
        /// <summary>
        /// True after BtnRestore and false after the other operation buttons. This only changes
        /// when at least one logged-in device exists. While it is true, FilterAllDevice keeps
        /// finished devices on the skip list.
        /// </summary>
        public bool IsRestore { set; get; }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first T accepted by the
        /// predicate, or null when none matches. A child that is a T but fails the predicate is not
        /// searched further, so a match nested inside another T is not found.
        /// </summary>
        public  T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : System.Windows.Media.Visual
        {
            var count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);

                var target = child as T;

                if (target == null)
                {
                    target = GetVisualChild(child, predicate);
                    if (target != null)
                        return target;
                }

                else if (predicate(target))
                {
                    return target;
                }
            }

            return default(T);
        }
        /// <summary>
        /// Reads the first tab's header text from the fourth merged resource dictionary (index 3)
        /// and builds a single, pre-selected tab. The scan timer is wired here but not started.
        /// </summary>
        public MaintenanceViewModel()
        {
            MaintHeader0 = Application.Current.Resources.MergedDictionaries[3][@"AvailableCamerasRes"] as string;
            this.TabHeaders = new TabHeaderList { new Honeywell.Style.UiModel.TabHeader() { Header = MaintHeader0, IsSelected = true } };
            this.scanTimer.Elapsed += new System.Timers.ElapsedEventHandler(ScanTimer_Elapsed);
        }
        /// <summary>
        /// Turns the scan button on only when discovery is idle and no scan wait is pending. The
        /// value is written only when it actually changes, so PropertyChanged is not raised twice a
        /// second.
        /// </summary>
        private void ScanTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!Discover.GetInstance().devRunning && !bWait)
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

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// The order matters here. The view is stored before FilterAllDevice, because
        /// UpdateSelected reaches SelectAll, which uses basview. Progress events are hooked before
        /// the timer starts polling.
        /// </summary>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            Discover.GetInstance().ScanNetworkOrRefreshFinished += Discover_ScanNetworkOrRefreshFinished;
            basview = view as MaintenanceView;

            this.FilterAllDevice();
            this.BingProgressStatusChanged();
            ScanSetEnable = true;
            scanTimer.Start();
        }

        /// <summary>
        /// Discovery raises this event when a scan or refresh ends, possibly off the UI thread, so
        /// the list is rebuilt through the dispatcher. Clearing bWait ends the polling loop in
        /// WaitScanBlockAsync, which disposes the busy indicator. Rehooking progress events covers
        /// devices that were added by the scan.
        /// </summary>
        private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
            basview.libResult.Dispatcher.Invoke(new System.Action(()=> 
            {
                this.FilterAllDevice();
            }));

            bWait = false;
            if (!Discover.GetInstance().devRunning && !bWait)
            {
                ScanSetEnable = true;
            }
            this.BingProgressStatusChanged();
            return;
        }

        bool bWait = false;
        /// <summary>
        /// Does nothing while a wait is pending or when StartDiscover reports that it did not
        /// start. Otherwise it disables the scan button and starts the wait without awaiting it, so
        /// this method returns at once.
        /// </summary>
        public void ScanBlock()
        {
            if(bWait)
            {
                return;
            }
            if(!Discover.GetInstance().StartDiscover())
            {
                return;
            }
            ScanSetEnable = false;
            WaitScanBlockAsync();
        }

        private bool _RefreshEnable = false;
        public bool RefreshEnable
        {
            get => _RefreshEnable;
            set
            {
                _RefreshEnable = value;
                OnPropertyChanged(nameof(RefreshEnable));
            }
        }
        /// <summary>
        /// Adds one log entry for the whole check, then starts a background thread for each
        /// selected device in the shared list. Each thread receives "deviceGuid;logGuid" as a
        /// single string, which ThdCheckDvcStatus splits. Devices hidden by filters are deselected
        /// by FilterAllDevice, so in practice these are the shown selections.
        /// </summary>
        public void BtnRefresh()
        {
            logguid = UnifyTool.Module.BasicSetting.Log.LogInterface.GetInstance().AddLogToSys(UnifyTool.Module.BasicSetting.Log.LogInterface.GetInstance().TASK_INFO_CHECKSTATUS, "Success", UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes1"));
            foreach (UnifyTool.Module.BasicSetting.Device dvc in DeviceList.devList)
            {
                if (dvc.IsSelected)
                {
                    var th = new System.Threading.Thread(new ParameterizedThreadStart(ThdCheckDvcStatus));
                    th.IsBackground = true;
                    th.Start(dvc.Guid + ";" + logguid);
                }
            }
        }

        /// <summary>
        /// The log detail defaults to success and is downgraded to failure on any failed step. A
        /// device whose ProgressStatus is "Running" is not contacted at all and is logged as a
        /// failure. Any exception is swallowed, so that device adds no detail to the log entry.
        /// </summary>
        private void ThdCheckDvcStatus(object dvObj)
        {
            try
            {
                var arr = (dvObj as string).Split(';');
                Device devcTemp = DeviceList.devList.FirstOrDefault(s => s.Guid == arr[0]);
                if (null == devcTemp) return;
                var ldetail = new LogDetail(devcTemp, UnifyTool.Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_SUCCESS, UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes"));
                if (devcTemp.ProgressStatus == "Running")
                {
                    ldetail = new LogDetail(devcTemp, UnifyTool.Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_FAIL, UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                }
                else
                {
                    // A result of 0 means the device state was read. A device not at factory
                    // default is then re-logged in with an empty argument, and the outcome sets
                    // IsAuthenticateSuccess.
                    int ret = devcTemp.GetStateDevice();
                    if(ret == 0)
                    {
                        if (!devcTemp.IsFactoryDefault)
                        {
                            if (devcTemp.ReLogin("") == 0)
                            {
                                devcTemp.IsAuthenticateSuccess = true;
                            }
                            else
                            {
                                devcTemp.IsAuthenticateSuccess = false;
                                ldetail = new LogDetail(devcTemp, UnifyTool.Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_FAIL, UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                        }
                        devcTemp.IsSameSubnet = true;
                        devcTemp.RefreshDevice();
                    }
                    // ret is not reassigned, so exactly one of these two branches runs. Here a
                    // login with the stored name and a fixed password is tried first, then
                    // ReLogin. IsFactoryDefaultPassword is cleared only when that first login
                    // fails.
                    if(ret != 0)
                    {
                        if (devcTemp.Login(devcTemp.LoginName, "1234", false) == 0)
                        {
                            devcTemp.IsAuthenticateSuccess = true;
                        }
                        else
                        {
                            if(devcTemp.ReLogin("") == 0)
                            {
                                devcTemp.IsAuthenticateSuccess = true;
                            }
                            else
                            {
                                devcTemp.IsAuthenticateSuccess = false;
                                ldetail = new LogDetail(devcTemp, UnifyTool.Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_FAIL, UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                            devcTemp.IsFactoryDefaultPassword = false;
                        }
                        devcTemp.RefreshDevice();
                    }
                }
                // LastOperate is what OpenFolder inspects later. The single detail is attached to
                // the log entry created in BtnRefresh, whose Guid is the second part of the
                // argument.
                devcTemp.LastOperate = "BtnRefresh";
                var listLogDt = new List<LogDetail>();
                listLogDt.Add(ldetail);
                LogInterface.GetInstance().AddLogDetails(Guid.Parse(arr[1]), listLogDt);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Counts only devices in the display list, so hidden devices never enable the buttons.
        /// Example: 3 selected, none logged in, gives Refresh enabled and Firmware, Import and
        /// Restore disabled. With one of the three logged in, all four are enabled.
        /// </summary>
        public void UpdateSelected()
        {
            int selected = 0;
            int selectedLogin = 0;
            foreach (Device device in _ListDevices)
            {
                if (device.IsSelected)
                {
                    selected++;
                    if(device.Logined)
                    {
                        selectedLogin++;
                    }
                }
            }
            selectLabel = $@"{selected}  selected {_ListDevices.Count} total";

            if (selected > 0)
            {
                RefreshEnable = true;
                if (selectedLogin > 0)
                {
                    FrmUpgrEnable = true;
                    ImpCnfgEnable = true;
                    RestoreEnable = true;
                }
                else
                {
                    FrmUpgrEnable = false;
                    ImpCnfgEnable = false;
                    RestoreEnable = false;
                }
            }
            else
            {
                RefreshEnable = false;
                FrmUpgrEnable = false;
                ImpCnfgEnable = false;
                RestoreEnable = false;
            }
            // The header checkbox is ticked only when every shown device is selected and at least
            // one is shown, so an empty list leaves it unticked.
            if (selected == (_ListDevices.Count) && selected > 0)
            {
                SelectAll = true;
                return;
            }
            SelectAll = false;
        }

        /// <summary>
        /// Applies the header checkbox to the shared device that matches each shown row by MAC. An
        /// indeterminate (null) IsChecked counts as checked. It then refilters, so the rows and
        /// counts are rebuilt from the shared list.
        /// </summary>
        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            foreach (Device device in this._ListDevices)
            {
                var dd = DeviceList.devList.First(s => s.MacAddrUpper == device.MacAddrUpper);
                dd.IsSelected = (chk.IsChecked == false ? false : true);
            }
            FilterAllDevice();
        }
        /// <summary>
        /// Tag carries the row's uppercase MAC. The copy and the shared device are both updated, so
        /// the counts are correct without a full refilter. A checkbox without a Tag is ignored.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }
            foreach (Device device in this._ListDevices)
            {
                if (device.MacAddrUpper == chk.Tag.ToString())
                {
                    device.IsSelected = (chk.IsChecked == false ? false : true);
                }
            }

            var devcTemp = DeviceList.devList.First(s => s.MacAddrUpper == chk.Tag.ToString());
            devcTemp.IsSelected = (chk.IsChecked == false ? false : true);

            UpdateSelected();
        }
        /// <summary>
        /// Shows the busy indicator for as long as bWait stays true, checking once a second. The
        /// discovery-finished handler clears bWait, and leaving the using block disposes the
        /// indicator.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = true;
            using (var busy = new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false))
            {
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1.0));
                }
            }
        }
        /// <summary>
        /// Publishes a ShowCodeEvent titled "Accordion" with empty code and XAML.
        /// </summary>
        public void AccordionAction()
        {
            var name = "Accordion";

            new ShowCodeEvent
            {
                Title = name,
                Code = string.Empty,
                XamlCode = string.Empty
            }.Publish();
        }
        /// <summary>
        /// Same as AccordionAction but titled "Expander", and it sets only XamlCode.
        /// </summary>
        public void ExpanderAction()
        {
            var name = "Expander";

            new ShowCodeEvent
            {
                Title = name,
                XamlCode = string.Empty
            }.Publish();
        }
        public void OnLoaded()
        {
        }

        /// <summary>
        /// Matches the clicked header text against the stored header strings. The first one sets
        /// IsSmSubnet true and the second sets it false. Any other header is ignored.
        /// </summary>
        public void SelectTab(TabHeader header)
        {
            var content = header.Header;
            if (content == MaintHeader0)
            {
                IsSmSubnet = true;
                return;
            }
            else if (content == MaintHeader1)
            {
                IsSmSubnet = false;
                return;
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// The setter raises no PropertyChanged, so bound controls are not told about changes.
        /// </summary>
        private bool _IsSmSubnet = true;
        public bool IsSmSubnet
        {
            get => _IsSmSubnet;
            set
            {
                _IsSmSubnet = value;
            }
        }
        private bool _IsFilter = false;
        public bool IsFilter
        {
            get => _IsFilter;
            set
            {
                _IsFilter = value;
                OnPropertyChanged(nameof(IsFilter));
            }
        }
        /// <summary>
        /// IsFilter is true when any of the type, status or IP-range filters is on. It is
        /// recomputed by each of their setters and by CheckAllIp.
        /// </summary>
        private void CheckedFilter()
        {
            if(this._isFilterType)
            {
                IsFilter = true;
                return;
            }
            if (this._isFilterStatus)
            {
                IsFilter = true;
                return;
            }
            if (this._isIpStatus)
            {
                IsFilter = true;
                return;
            }
            IsFilter = false;
        }
        /// <summary>
        /// The backing fields are declared apart from their properties: this one backs
        /// IsFilterType, and _isFilterStatus, which is declared lower down, backs IsFilterStatus.
        /// </summary>
        private bool _isFilterType = false;
        public bool IsFilterStatus
        {
            get => _isFilterStatus;
            set
            {
                _isFilterStatus = value;
                OnPropertyChanged(nameof(IsFilterStatus));
                CheckedFilter();
            }
        }
        /// <summary>
        /// IsHoney and NIsHoney are two views of one field, so setting either one flips the other.
        /// FilterAllDevice reads it only while IsFilterType is on. Neither setter raises
        /// PropertyChanged.
        /// </summary>
        private bool _isHoney = true;
        public bool IsHoney
        {
            get => _isHoney;
            set
            {
                _isHoney = value;
            }
        }
        public bool NIsHoney
        {
            get => !_isHoney;
            set
            {
                _isHoney = !value;
            }
        }
        /// <summary>
        /// Online and offline share one field in the same way. FilterAllDevice compares it with
        /// each device's Status while IsFilterStatus is on.
        /// </summary>
        private bool _isOnline = true;
        public bool IsOnline
        {
            get => _isOnline;
            set
            {
                _isOnline = value;
            }
        }
        public bool IsNOnline
        {
            get => !_isOnline;
            set
            {
                _isOnline = !value;
            }
        }
        /// <summary>
        /// Login and not-logged-in share one field. This state is compared only when
        /// selectOnlineStatus is false, that is, after SelectLogin or SelectNLoin.
        /// </summary>
        private bool _isLogin = false;
        public bool IsLogin
        {
            get => _isLogin;
            set
            {
                _isLogin = value;
            }
        }
        public bool IsNLogin
        {
            get => !_isLogin;
            set
            {
                _isLogin = !value;
            }
        }
        private int _devStatus = 1;
        public int IsDtStatus
        {
            get => _devStatus;
            set
            {
                _devStatus = value;
                OnPropertyChanged("DtStatus");
            }
        }
        /// <summary>
        /// While true, the IP range is ignored even when IsIPStatus is on.
        /// </summary>
        private bool _checkAllIp = true;
        public bool CheckAllIp
        {
            get => _checkAllIp;
            set
            {
                _checkAllIp = value;
                OnPropertyChanged(nameof(CheckAllIp));
                CheckedFilter();
            }
        }
        private bool _isIpStatus = false;
        public bool IsIPStatus
        {
            get => _isIpStatus;
            set
            {
                _isIpStatus = value;
                OnPropertyChanged(nameof(IsIPStatus));
                CheckedFilter();
            }
        }

        /// <summary>
        /// Holds the last valid address typed. Invalid text leaves the previous value in place.
        /// </summary>
        private string _strIpStart = "";
        public string StrIpStart
        {
            get => _strIpStart;
            set
            {
                _strIpStart = value;
            }
        }
        private string _strIpEnd = "";
        public string StrIpEnd
        {
            get => _strIpEnd;
            set
            {
                _strIpEnd = value;
            }
        }
        private bool _isFilterStatus = false;
        /// <summary>
        /// The equality guard skips both the notification and the IsFilter recomputation when the
        /// value does not change.
        /// </summary>
        public bool IsFilterType
        {
            get => _isFilterType;
            set
            {
                if (value == _isFilterType)
                {
                    return;
                }
                _isFilterType = value;

                OnPropertyChanged(nameof(IsFilterType));
                CheckedFilter();
            }
        }
        public string FindText { get; set; }

        /// <summary>
        /// Turns off the three filter switches, each of which recomputes IsFilter, then rebuilds
        /// the list. The search text, IP bounds and radio choices are kept.
        /// </summary>
        public void CancelFilt()
        {
            IsFilterType = false;
            IsFilterStatus = false;
            IsIPStatus = false;

            FilterAllDevice();
        }

        /// <summary>
        /// The argument is not used. Filtering reads the current property values.
        /// </summary>
        public void FiltType(bool bIscheck)
        {

            FilterAllDevice();
        }

        public void CamerType(int nType)
        {

            FilterAllDevice();
        }
        public void DeviceStatusChk(bool bIsCheck)
        {

            FilterAllDevice();
        }
        /// <summary>
        /// True means the status filter checks only online versus offline. False means it also
        /// requires the login state to equal IsLogin.
        /// </summary>
        private bool selectOnlineStatus = true;
        public void SelectOnline(bool bIsCheck)
        {
            _isOnline = true;
            selectOnlineStatus = true;
            FilterAllDevice();
        }
        public void UnSelectOnline(bool bIschk)
        {
            _isOnline = false;
            selectOnlineStatus = true;
            FilterAllDevice();
        }
        /// <summary>
        /// Choosing logged-in or not-logged-in also forces the online flag on, so both choices show
        /// only online devices.
        /// </summary>
        public void SelectLogin(bool bIschk)
        {
            _isOnline = true;
            _isLogin = true;
            selectOnlineStatus = false;
            FilterAllDevice();
        }
        public void SelectNLoin(bool bischk)
        {
            _isOnline = true;
            _isLogin = false;
            selectOnlineStatus = false;
            FilterAllDevice();
        }
        /// <summary>
        /// Sets IsSmSubnet to true whatever the argument is, then refilters.
        /// </summary>
        public void SelectSameSubnet(bool bisSmSubnet)
        {
            IsSmSubnet = true;
            FilterAllDevice();
        }

        /// <summary>
        /// Turning the IP filter off stops any pending debounce timer, so a late tick cannot
        /// refilter again after the immediate pass below.
        /// </summary>
        public void IPStatusChk(bool bipstatus)
        {
            if (!bipstatus)
            {
                if (this.begIptim != null)
                {
                    begIptim.Stop();
                }
                if (this.endIptim != null)
                {
                    endIptim.Stop();
                }
            }
            FilterAllDevice();
        }

        /// <summary>
        /// Created on first use by BegIpTextChanged. Its one-shot tick calls FilterAllDevice on a
        /// thread-pool thread rather than through the dispatcher.
        /// </summary>
        System.Timers.Timer begIptim = null;
        public void TimeBegIpFilter(Object source, ElapsedEventArgs e)
        {
            FilterAllDevice();
        }
        System.Timers.Timer endIptim = null;
        public void TimeEndIpFilter(Object source, ElapsedEventArgs e)
        {
            FilterAllDevice();
        }

        public void BegIpTextChanged(string strBegIP)
        {
            if (begIptim != null)
            {
                begIptim.Stop();
            }
            else
            {
                begIptim = new System.Timers.Timer();
                begIptim.Interval = 1000;
                begIptim.Elapsed += TimeBegIpFilter;
                begIptim.AutoReset = false;
            }

            if (System.Text.RegularExpressions.Regex.IsMatch(strBegIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                StrIpStart = strBegIP;
                begIptim.Enabled = true;
            }
            
        }
        /// <summary>
        /// Same debounce as BegIpTextChanged, applied to the end of the range.
        /// </summary>
        public void EndTextChanged(string strEndIP)
        {
            if (endIptim != null)
            {
                endIptim.Stop();
            }
            else
            {
                endIptim = new System.Timers.Timer();
                endIptim.Interval = 1000;
                endIptim.Elapsed += TimeEndIpFilter;
                endIptim.AutoReset = false;
            }

            if (System.Text.RegularExpressions.Regex.IsMatch(strEndIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                StrIpEnd = strEndIP;
                endIptim.Enabled = true;
            }
            
        }

        /// <summary>
        /// The search text is upper-cased because FilterAllDevice compares it with upper-cased
        /// device fields, which makes the search case-insensitive.
        /// </summary>
        public void FindTextChanged(object sender, EventArgs e)
        {
            this.FindText = (sender as TextBox).Text.ToUpper();
            FilterAllDevice();
        }

        /// <summary>
        /// Rebuilds the display list from the shared list under Discover.lockObj, so discovery
        /// cannot change the shared list mid-pass. Each filter that rejects a device also clears
        /// IsSelected on the shared device, so hidden devices never stay selected. skipNum starts
        /// at 0 and stays 0 when skipdevList is null.
        /// </summary>
        public void FilterAllDevice()
        {
            int skipNum = 0;
            List<Device> fildeviceList = new List<Device>();
            lock (Discover.lockObj)
            {
                foreach (Device devc in DeviceList.devList)
                {
                    if(Discover.GetInstance().skipdevList != null)
                    {
                        // Skip-list membership is tested by MAC. A listed device is removed again
                        // by reference, and only once it is logged in, its upgrade is finished and
                        // no restore is in progress.
                        skipNum = Discover.GetInstance().skipdevList.Where(s => s.MacAddrUpper.Equals(devc.MacAddrUpper)).Count();
                        if(skipNum > 0)
                        {
                            if (devc.Logined && !IsRestore && devc.IsUpgradeFinished)
                            {
                                if(Discover.GetInstance().skipdevList.Contains(devc))
                                {
                                    Discover.GetInstance().skipdevList.Remove(devc);
                                }                            
                            }
                        }
                        // With a skip list present, devices that are not logged in are shown only
                        // when they are on it. That keeps devices that drop their login during an
                        // operation visible.
                        if(!devc.Logined)
                        {
                            if (skipNum == 0)
                            {
                                continue;
                            }
                        }
                    }
                    // Devices on another subnet are always deselected, and they are shown only
                    // when they are on the skip list.
                    if(!devc.IsSameSubnet)
                    {
                        if(devc.IsSelected)
                        {
                            devc.IsSelected = false;
                        }
                        if(skipNum == 0)
                        {
                            continue;
                        }                        
                    }
                    if (IsFilterType && devc.IsHoneywill != IsHoney)
                    {
                        if(devc.IsSelected)
                        {
                            devc.IsSelected = false;
                        }                      
                              continue;
                    }

                    if (IsFilterStatus && (devc.Status != IsOnline))
                    {
                        if (devc.IsSelected)
                        {
                            devc.IsSelected = false;
                        }
                        continue;
                    }

                    if (IsFilterStatus && (!selectOnlineStatus))
                    {
                        if (devc.Logined != IsLogin)
                        {
                            if (devc.IsSelected)
                            {
                                devc.IsSelected = false;
                            }
                            continue;
                        }
                    }
                    if (IsIPStatus && !CheckAllIp)
                    {
                        uint uip = BitConverter.ToUInt32(IPAddress.Parse(devc.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);
                        IPAddress IpBegin;
                        if (IPAddress.TryParse(StrIpStart, out IpBegin))
                        {
                            uint uIpb = BitConverter.ToUInt32(IpBegin.GetAddressBytes().Reverse().ToArray(), 0);
                            if (uip < uIpb)
                            {
                                if (devc.IsSelected)
                                {
                                    devc.IsSelected = false;
                                }
                                continue;
                            }
                        }
                        IPAddress IpEnd;
                        if (IPAddress.TryParse(StrIpEnd, out IpEnd))
                        {
                            uint uIpb = BitConverter.ToUInt32(IpEnd.GetAddressBytes().Reverse().ToArray(), 0);
                            if (uip > uIpb)
                            {
                                if (devc.IsSelected)
                                {
                                    devc.IsSelected = false;
                                }
                                continue;
                            }
                        }
                    }
                    // The search matches a substring of the host name, model, IP, MAC or firmware
                    // version. A null field yields a null comparison, which is false, so it never
                    // matches.
                    if (this.FindText != null && this.FindText.Length > 0)
                    {
                        bool dcFind = false;
                        if (devc.HostName?.ToUpper().IndexOf(this.FindText) > -1)
                        {
                            dcFind = true;
                        }
                        if (devc.Model?.ToUpper().IndexOf(this.FindText) > -1)
                        {
                            dcFind = true;
                        }
                        if(devc.IpAddr?.ToUpper().IndexOf(this.FindText)>-1)
                        {
                            dcFind = true;
                        }
                        if(devc.MacAddr?.ToUpper().IndexOf(this.FindText)>-1)
                        {
                            dcFind = true;
                        }
                        if(devc.FirmwareVersion?.ToUpper().IndexOf(this.FindText) > -1)
                        {
                            dcFind = true;
                        }
                        if (!dcFind)
                        {
                            continue;
                        }
                    }

                     // Each row is a detached copy of the listed fields. Anything not copied, such
                     // as Guid or LastOperate, is not carried over, which is why the row actions
                     // look up the shared device by MAC.
                     var devDisp = new Device
                   {
                        ID = devc.ID,
                        Model = devc.Model,
                        IsHoneywill = devc.IsHoneywill,
                        IpAddr = devc.IpAddr,
                        MacAddr = devc.MacAddr,
                        Version = devc.Version,
                        Status = devc.Status,
                        LoginName = devc.LoginName,
                        LoginPSWD = devc.LoginPSWD,
                        Logined = devc.Logined,
                        HostName = devc.HostName,
                        FirmwareVersion = devc.FirmwareVersion,
                        IsSelected = devc.IsSelected,
                        ProgressStatus = devc.ProgressStatus,
                        ProgressValue = devc.ProgressValue,
                        ProgressStart = devc.ProgressStart,
                        IsFactoryDefault = devc.IsFactoryDefault,
                        IsPTZ = devc.IsPTZ,
                        IsOnVifMode = devc.IsOnVifMode,
                        IsSameSubnet = devc.IsSameSubnet,   
                        IsMotionSelected = devc.IsMotionSelected,
                        ProgressFrom = devc.ProgressFrom
                    };
                    fildeviceList.Add(devDisp);
                }
            }
            
            // Assigned after the lock is released. UpdateSelected then recounts over the new list.
            ListDevices = fildeviceList;
            UpdateSelected();
        }

        /// <summary>
        /// Timer handler that marshals the rebuild onto the list's UI thread.
        /// </summary>
        public void OnPseudoTimerEvent(Object source, ElapsedEventArgs e)
        { 
            basview.libResult.Dispatcher.Invoke(new System.Action(() =>
            {
                this.FilterAllDevice();
            }));
        }
        /// <summary>
        /// Removing before adding leaves each device with exactly one subscription, however often
        /// this runs. Devices added later are hooked only on the next call.
        /// </summary>
        private void BingProgressStatusChanged()
        {
            foreach(var dvc in DeviceList.devList)
            {
                dvc.ProgressStatusChanged -= Devc_ProgressStatusChanged;
                dvc.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }
        public void OpenFolder(object obj, string strMac)
        {
            // strMac must equal the trimmed uppercase MAC exactly. Devices that are not logged in
            // are ignored.
            var devcitem = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Trim().Equals(strMac));
            if(!devcitem.Logined)
            {
                return;
            }
            string strEvt = string.IsNullOrEmpty(devcitem.LastOperate) ? "N/A" : devcitem.LastOperate;
            // The folder opens only when this device's last operation was a log download and it
            // has downloaded logs. A failure to start Explorer is ignored.
            if(strEvt == "BtnDownloadLogs" && devcitem.IsDownloadLogs)
            {
                string strOpenFold = devcitem.DownloadLogsFileName;
                if (strOpenFold != null)
                {
                    try
                    {
                        System.Diagnostics.Process.Start("explorer.exe", strOpenFold);
                    }
                    catch (Exception) { }
                }
            }
        }
        /// <summary>
        /// Opens a live view for a logged-in device found by MAC. PTZ devices get the PTZ dialog.
        /// Otherwise the profiles are fetched first, and a VideoProfileCurr length above 3 (for
        /// example 4) selects the multisensor dialog, while anything else gets the single-stream
        /// dialog.
        /// </summary>
        public void ShowDevcLiveStream(object obj,string strMac)
        {
            var devDisp = DeviceList.devList.FirstOrDefault(x =>x.MacAddrUpper.Trim().Equals(strMac));
            if(devDisp == null || !devDisp.Logined)
            {
                return;
            }
            var diagMag = IoC.Get<IDialogManager>();

            if (devDisp.IsPTZ)
            {
                var viewModelPtzLiveView = new LiveShowPTZViewModel(diagMag);
                viewModelPtzLiveView.LiveVwDevice = devDisp;
                diagMag.ShowCustomDialog("PTZ Live View",viewModelPtzLiveView);
            }
            else
            {
                devDisp.GetProfile();
                if(devDisp.VideoProfileCurr.Length >3)
                {
                    var viewModelLiveShow = new LiveShowMultisensorViewModel(diagMag);
                    viewModelLiveShow.LiveVwDevice = devDisp;
                    diagMag.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveMultisensorRes"),viewModelLiveShow);
                }
                else
                {
                    var viewModelLiveShow = new LiveShowViewModel(diagMag);
                    viewModelLiveShow.LiveVwDevice = devDisp;
                    diagMag.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveViewRes"), viewModelLiveShow);
                }
                
            }
        }
        /// <summary>
        /// Any progress change on any shared device rebuilds the whole list, on whichever thread
        /// the device raises the event.
        /// </summary>
        private void Devc_ProgressStatusChanged(object sender,string progress)
        {
            this.FilterAllDevice();
        }

        private bool _FrmUpgrEnable = false;
        public bool FrmUpgrEnable
        {
            get => _FrmUpgrEnable;
            set
            {
                _FrmUpgrEnable = value;
                OnPropertyChanged(nameof(FrmUpgrEnable));
            }
        }
        /// <summary>
        /// Replaces the skip list with every logged-in device, not just the selected ones, so they
        /// stay listed during the upgrade. The dialog opens even when no device is logged in, in
        /// which case the skip list and IsRestore are left unchanged.
        /// </summary>
        public void BtnFrmUpgr()
        {
            var clist = DeviceList.devList.Where(s => s.Logined.Equals(true));
            if (clist.Count() > 0)
            {
                if (Discover.GetInstance().skipdevList.Count() > 0)
                {
                    Discover.GetInstance().skipdevList.Clear();
                }
                foreach (Device dv in clist)
                {
                    Discover.GetInstance().skipdevList.Add(dv);
                    IsRestore = false;
                }
            }
            IoC.Get<IDialogManager>().ShowCustomDialog<FirmwareUpgradeViewModel>("Firmware Upgrade");
        }

        private bool _ImpCnfgEnable = false;
        public bool ImpCnfgEnable
        {
            get => _ImpCnfgEnable;
            set
            {
                _ImpCnfgEnable = value;
                OnPropertyChanged(nameof(ImpCnfgEnable));
            }
        }
        /// <summary>
        /// Same skip-list preparation as BtnFrmUpgr, followed by the log download dialog.
        /// </summary>
        public void BtnImpDoenload()
        {
            var clist = DeviceList.devList.Where(s => s.Logined.Equals(true));
            if (clist.Count() > 0)
            {
                if (Discover.GetInstance().skipdevList.Count() > 0)
                {
                    Discover.GetInstance().skipdevList.Clear();
                }
                foreach (Device dv in clist)
                {
                    Discover.GetInstance().skipdevList.Add(dv);
                    IsRestore = false;
                }
            }
            IoC.Get<IDialogManager>().ShowCustomDialog<DownloadLogViewModel>("Download Camera Logs");
        }

        /// <summary>
        /// Same skip-list preparation as BtnFrmUpgr, followed by the import configuration dialog.
        /// </summary>
        public void BtnImpCnfg()
        {
            var clist = DeviceList.devList.Where(s => s.Logined.Equals(true));
            if (clist.Count() > 0)
            {
                if (Discover.GetInstance().skipdevList.Count() > 0)
                {
                    Discover.GetInstance().skipdevList.Clear();
                }
                foreach (Device dv in clist)
                {
                    Discover.GetInstance().skipdevList.Add(dv);
                    IsRestore = false;
                }
            }
            IoC.Get<IDialogManager>().ShowCustomDialog<ImportConfigViewModel>("Import Config");
        }
        private bool _RestoreEnable = false;
        public bool RestoreEnable
        {
            get => _RestoreEnable;
            set
            {
                _RestoreEnable = value;
                OnPropertyChanged(nameof(RestoreEnable));
            }
        }
        /// <summary>
        /// Same pattern as the other operation buttons, but it sets IsRestore to true. That stops
        /// FilterAllDevice from dropping finished devices off the skip list.
        /// </summary>
        public void BtnRestore()
        {
            var clist = DeviceList.devList.Where(s=>s.Logined.Equals(true));
            if(clist.Count() > 0)
            {
                if (Discover.GetInstance().skipdevList.Count() > 0)
                {
                    Discover.GetInstance().skipdevList.Clear();
                }
                foreach (Device dv in clist)
                {
                    Discover.GetInstance().skipdevList.Add(dv);
                    IsRestore = true;
                }
            }
            IoC.Get<IDialogManager>().ShowCustomDialog<RestoreViewModel>("Restore");
        }
        #region Interface member
        /// <summary>
        /// Holds the single tab created in the constructor. SelectTab compares against its header
        /// text.
        /// </summary>
        public TabHeaderList TabHeaders { get; set; }
        #endregion
        #region INotifyPropertyChanged Implements
        /// <summary>
        /// OnPropertyChanged raises this overriding event, and every property in this class
        /// notifies through it.
        /// </summary>
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
