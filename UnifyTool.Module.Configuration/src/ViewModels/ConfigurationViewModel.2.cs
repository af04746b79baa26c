/*
 * Backs the camera list screen. It copies devices from the shared DeviceList.devList into a
 * filtered ListDevices snapshot, keeps the checkbox selection of that snapshot and of the shared
 * list in step, and works out from the selection which toolbar actions and license menus are
 * enabled. Network scans run through the Discover singleton: ScanBlock starts one,
 * WaitScanBlockAsync holds a busy indicator until the scan-finished event clears bWait, and a 500
 * ms timer re-enables the scan button once discovery is idle. Refresh starts one background thread
 * per selected device to re-probe login state, and writes all results under one log entry. Other
 * actions open dialogs through IDialogManager. OnViewReady must run first, since it stores the
 * view and builds the first snapshot.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Views;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class ConfigurationViewModel : Screen, ITabHeader
    {
        /// <summary>
        /// Status strings matched against VAPackage.Status. FilterAllDevice counts a package as
        /// activated only when its status equals ValidConst or FreeConst, and GetMapInfo maps these
        /// strings to display labels. The comparisons are case-sensitive, so ValidConst matches
        /// only the lowercase spelling.
        /// </summary>
        public const string InvalidConst = "Invalid";
        public const string ValidConst = "valid";
        public const string ExpiredConst = "Expired";
        public const string FreeConst = "Free";
        public const string ActiveConst = "Activated";
        public const string NotActiveConst = "Not activated";
        public const string EvalConst = "Eval";
        public const string NotAvailConst = "N/A";
        /// <summary>
        /// MotionDetectionConst labels the motion-detection polygon set that Motion builds.
        /// </summary>
        public const string MotionDetectionConst = "Motion detection";
        public const string BasicAnalyticsConst = "Basic analytics";
        public const string LicensePlateDetectionConst = "License Plate Detection";
        public const string LicensePlateRecognitionConst = "License plate recognition";

        /// <summary>
        /// Set in OnViewReady and null before it; every dispatcher call through libResult and the
        /// MockList lookup depend on it.
        /// </summary>
        private ConfigurationView basview;

        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler to a local before the null check, so an unsubscribe on another thread
        /// between the check and the call cannot leave a null delegate. Handlers run on the
        /// caller's thread, which may be a timer thread.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private List<Device> _ListDevices;
        /// <summary>
        /// Snapshot rebuilt by FilterAllDevice. Its items are new Device copies, so changing them
        /// does not change DeviceList.devList.
        /// </summary>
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

        private bool _exportLicenseMenuEnable;
        public bool ExportLicenseMenuEnable
        {
            get
            {
                return _exportLicenseMenuEnable;
            }
            set
            {
                _exportLicenseMenuEnable = value;
                OnPropertyChanged("ExportLicenseMenuEnable");
            }
        }

        private bool _uploadLicenseMenuEnable;
        public bool UploadLicenseMenuEnable
        {
            get
            {
                return _uploadLicenseMenuEnable;
            }
            set
            {
                _uploadLicenseMenuEnable = value;
                OnPropertyChanged("UploadLicenseMenuEnable");
            }
        }  
        /// <summary>
        /// Overwritten for each device that passes the filter in FilterAllDevice, so afterwards it
        /// holds the package array (or null) of the last such device.
        /// </summary>
        public VAPackage[] VAPackage { get; set; }

        public TabHeaderList TabHeaders { get; set; }
        public void SelectTab(TabHeader header)
        {
        }
        /// <summary>
        /// True while any of the type, status or IP filters is on; CheckedFilter recomputes it.
        /// </summary>
        public bool IsFilter { set; get; }
        private int counter { get; set; }
        public static System.Timers.Timer pseudoTimer { get; set; }

        public string FindText { get; set; }

        /// <summary>
        /// Ticks every 500 ms on a thread-pool thread. Its Elapsed handler is attached in the
        /// constructor, and the timer is started in OnViewReady.
        /// </summary>
        private System.Timers.Timer scanTimer = new System.Timers.Timer(500);

        /// <summary>
        /// Each of these setters calls CheckedFilter, so IsFilter ends false before the list is
        /// rebuilt with only the subnet, login and search rules applied.
        /// </summary>
        public void CancelFilt()
        {
            IsFilterType = false;
            IsFilterStatus = false;
            IsIPStatus = false;
            FilterAllDevice();
        }
        #region Resources
        private string ConfgHeader0 = "";
        #endregion

        public ConfigurationViewModel()
        {
            // Reads the header text from the fourth merged resource dictionary, so at least four
            // must be loaded when this view model is built. A non-string value leaves the header
            // null.
            ConfgHeader0 = System.Windows.Application.Current.Resources.MergedDictionaries[3]["AvailableCamerasRes"] as string;
            TabHeaders = new TabHeaderList { new TabHeader() { Header = ConfgHeader0, IsSelected = true } };

            scanTimer.Elapsed += ScanTimer_Elapsed;
        }

        /// <summary>
        /// Keeps ScanSetEnable equal to "discovery not running and no scan wait pending". It writes
        /// the flag only when it differs, so PropertyChanged is not raised on every 500 ms tick.
        /// </summary>
        private void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!Discover.GetInstance().devRunning && !bWait)
            {
                if (!ScanSetEnable)
                    ScanSetEnable = true;
            }
            else if (ScanSetEnable)
                ScanSetEnable = false;
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);

            // Subscribes before the first rebuild so that a scan finishing later refreshes the
            // list. The view is stored next because that handler dispatches through basview.
            Discover.GetInstance().ScanNetworkOrRefreshFinished += Discover_ScanNetworkOrRefreshFinished;
            basview = view as ConfigurationView;

            // Must come before UpdateSelected, which reads _ListDevices and would otherwise find
            // it null.
            FilterAllDevice();

            UpdateSelected();

            //for device change
            BingProgressStatusChanged();

            // The scan button is enabled before the timer's first tick; after that the poll keeps
            // it in step with discovery.
            ScanSetEnable = true;
            scanTimer.Start();
        }

        public void BtnFrmUpgr()
        {
            System.Console.WriteLine("BtnFrmUpgr");
        }
        public void ShowDevcLiveStream(Object obj, string strMac)
        {
            // Matches the shared device whose trimmed upper-case MAC equals strMac exactly, so
            // callers must pass the MAC in that form. A device that is not logged in gets no live
            // view.
            var device = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Trim().Equals(strMac));

            if (!device.Logined)
                return;

            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            // PTZ devices always get the PTZ dialog; the profile count is checked only for other
            // devices.
            if (device.IsPTZ)
            {
                LiveShowPTZViewModel obBasicDevicepage = new LiveShowPTZViewModel(dialogManager);
                obBasicDevicepage.LiveVwDevice = device;

                dialogManager.ShowCustomDialog("PTZ Live View", obBasicDevicepage);
                return;
            }

            // GetProfile is called before VideoProfileCurr is read. With more than three profiles
            // (for example four) the multisensor view opens; with three or fewer the single-stream
            // view opens.
            device.GetProfile();
            if (device.VideoProfileCurr.Length >3)
            {

                LiveShowMultisensorViewModel obBasicDevicepage = new LiveShowMultisensorViewModel(dialogManager);
                obBasicDevicepage.LiveVwDevice = device;

                dialogManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveMultisensorRes"), obBasicDevicepage);
            }
            else
            {

                LiveShowViewModel obBasicDevicepage = new LiveShowViewModel(dialogManager);
                obBasicDevicepage.LiveVwDevice = device;

                dialogManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveViewRes"), obBasicDevicepage);
            }

        }

        /// <summary>
        /// Runs on its own thread with an argument "deviceGuid;logGuid" built by BtnRefresh. It
        /// probes the device, updates its authentication flags, and appends one success or fail
        /// detail under the log entry named by the second Guid. A device missing from the shared
        /// list returns with no detail, and any exception, such as a bad log Guid, ends the thread
        /// with no detail.
        /// </summary>
        private void ThdCheckDvcStatus(Object dvObj)
        {
            try
            {
                string[] tmObjArr = ((string)dvObj).Split(';');
                var devie = DeviceList.devList.FirstOrDefault(s => s.Guid == tmObjArr[0]);
                if (devie == null)
                    return;

                LogDetail logDetails = new LogDetail(devie, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes"));
                // The success detail is created first and replaced when the device is busy
                // ("Running") or its login fails. A busy device is not probed.
                if (devie.ProgressStatus == "Running")
                    logDetails = new LogDetail(devie, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                else
                {
                    // GetStateDevice returning 0 takes the first branch and any other value takes
                    // the second. nRes does not change between the two tests, so exactly one
                    // branch runs.
                    int nRes = devie.GetStateDevice();

                    if (nRes == 0)
                    {
                        // A reachable device that is not factory default is checked with ReLogin.
                        // A factory-default device skips the credential check and is only marked
                        // as on the subnet and refreshed.
                        if (!devie.IsFactoryDefault)
                        {
                            //check password connection status.

                            if (devie.ReLogin("") == 0)
                                devie.IsAuthenticateSuccess = true;
                            else
                            {
                                devie.IsAuthenticateSuccess = false;
                                logDetails = new LogDetail(devie, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                        }

                        devie.IsSameSubnet = true;
                        devie.RefreshDevice();
                    }
                    if (nRes != 0)
                    {
                        // For a non-zero state it first tries the stored login name with a fixed
                        // password literal and then falls back to ReLogin. When the first try
                        // fails, IsFactoryDefaultPassword is cleared whatever ReLogin returns.
                        int nOK = devie.Login(devie.LoginName, "1234");
                        if (nOK == 0)
                            devie.IsAuthenticateSuccess = true;
                        else
                        {
                            if (devie.ReLogin("") == 0)
                                devie.IsAuthenticateSuccess = true;
                            else
                            {
                                devie.IsAuthenticateSuccess = false;
                                logDetails = new LogDetail(devie, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }

                            devie.IsFactoryDefaultPassword = false;
                        }

                        devie.RefreshDevice();
                    }
                }

                // Set whether or not the probe succeeded.
                devie.LastOperate = "BtnRefresh";

                var logstate = new List<LogDetail>();
                logstate.Add(logDetails);
                LogInterface.GetInstance().AddLogDetails(Guid.Parse(tmObjArr[1]), logstate);
            }
            catch
            { }
        }

        /// <summary>
        /// Creates one parent log entry, then starts a background thread for each shared device
        /// whose IsMotionSelected is set. The threads run in parallel and each adds its own detail,
        /// so details can arrive in any order.
        /// </summary>
        public void BtnRefresh()
        {
            var guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_CHECKSTATUS, "Success", LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes1"));

            foreach (var item in DeviceList.devList)
            {
                if (!item.IsMotionSelected)
                    continue;
                new Thread(ThdCheckDvcStatus) { IsBackground = true }.Start(item.Guid + ";" + guid);
            }
        }

        /// <summary>
        /// Discover raises this event, possibly off the UI thread, so the rebuild is marshalled
        /// with a blocking Invoke. Clearing bWait afterwards ends the wait loop in
        /// WaitScanBlockAsync and lets the scan button come back on.
        /// </summary>
        private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
            basview.libResult.Dispatcher.Invoke(
                () =>
                {
                    FilterAllDevice();
                }
            );
            bWait = false;
            if (!Discover.GetInstance().devRunning && !bWait)
                ScanSetEnable = true;

            // Subscribes the progress handler on the devices now in the shared list, so devices
            // found by this scan also trigger rebuilds.
            BingProgressStatusChanged();

        }

        /// <summary>
        /// Does nothing while an earlier scan's wait is pending or when StartDiscover returns
        /// false. Otherwise it disables the scan button, fills an empty CurrIP with the local
        /// address, and starts the busy wait without awaiting it, so the start log entry is written
        /// at once.
        /// </summary>
        public void ScanBlock()
        {
            if (bWait) return;

            if (!Discover.GetInstance().StartDiscover())
                return;

            ScanSetEnable = false;
            if (Discover.GetInstance().CurrIP == "")
                Discover.GetInstance().CurrIP = Discover.GetInstance().GetLocalIP();

            WaitScanBlockAsync();
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_SCAN, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("ScanDeviceStartRes"));
            return;
        }

        public void BtnRemoveCamera()
        {

            foreach (var item in DeviceList.devList)
            {
                if (item.IsMotionSelected && item.Logined)
                {
                    break;
                }
            }
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            var s = LogInterface.GetDynamicResByKey("RemoveVAPackageRes");

            var removeVAPackageVM = dialogManager.ShowCustomDialog<RemoveVaViewModel>(s);
        }

        public void BtnUpload()
        {
            foreach (var item in DeviceList.devList)
            {
                if (item.IsMotionSelected && item.Logined)
                {
                    break;
                }
            }
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            IDialogScreen uploadVaViewModel = null;

            uploadVaViewModel = new UploadVaViewModel();

            string v1 = LogInterface.GetDynamicResByKey("UploadVAPackageRes");

            dialogManager.ShowCustomDialog(v1, uploadVaViewModel);

        }

        /// <summary>
        /// A missing title resource is caught and leaves an empty title. After the dialog call
        /// returns, a 3-second timer runs one Refresh of the selected devices.
        /// </summary>
        public void UploadLicense(object sender, EventArgs e)
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();

            string tle = string.Empty;
            try
            {
                tle = LogInterface.GetDynamicResByKey("UploadLicenseTxtRes");
            }
            catch
            { }
            var uploadVaViewModel = dialogManager.ShowCustomDialog<UploadLicenseViewModel>(tle);
            GetTimerStart();
        }
        /// <summary>
        /// lockClock, check and clockTimer are static, so every instance of this view model shares
        /// them.
        /// </summary>
        private static Object lockClock = new Object();
        private static bool check = false;
        /// <summary>
        /// Creates the shared timer only when none exists. A second call before it fires only
        /// re-enables the same timer, so back-to-back uploads still give one refresh.
        /// </summary>
        internal void GetTimerStart()
        {
            if (clockTimer == null)
            {
                clockTimer = new System.Timers.Timer();
                clockTimer.Interval = 3000;
                clockTimer.Elapsed += Update;
                clockTimer.AutoReset = true;
            }
            clockTimer.Enabled = true;
        }
        static System.Timers.Timer clockTimer;
        /// <summary>
        /// Runs on a thread-pool thread. The first tick that finds check false sets it, calls
        /// BtnRefresh, and then disables, disposes and clears the timer inside the lock; a tick
        /// that finds check set returns at once. The second lock clears check so that a later
        /// GetTimerStart can start a new cycle.
        /// </summary>
        private void Update(Object sender, ElapsedEventArgs e)
        {
            lock (lockClock)
            {
                if (check == false)
                {
                    check = true;
                    BtnRefresh();
                    clockTimer.Enabled = false;
                    clockTimer.Dispose();
                    clockTimer = null;
                }
                else
                    return;
            }
            lock (lockClock)
            {
                check = false;
            }
        }

        /// <summary>
        /// Opens the motion-region dialog for the first shared device that is both selected and
        /// logged in, and opens none when there is no such device. The dialog type follows the
        /// token list from GetMotionToken: one of the two named tokens gives the tabbed inhouse
        /// view, four or more tokens give the multisensor view, and anything else gives the generic
        /// region view.
        /// </summary>
        public void Motion()
        {
            Device motionDevice = null;
            foreach (Device item in DeviceList.devList)
            {
                if (item.IsMotionSelected && item.Logined)
                {
                    motionDevice = item;
                    break;
                }
            }
            if (motionDevice == null)
                return;
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            IDialogScreen modelscreem = null;
            var res = motionDevice.GetMotionToken();
            // Reached when the list holds at least one of the two named tokens. With exactly two
            // tokens both tabs are shown; otherwise only the first token picks the branch.
            if (res != null && res.Count() > 0 && (res.Contains("VACBasicToken") || res.Contains("VACVMDToken")))
            {
                // Two-token case. VMD rule names feed the motion-detection tab, and the inhouse
                // smart-motion rule names feed the smart-motion tab, which also gets three mount
                // choices. Both polygon sets are listed and both tabs are visible.
                if (res.Count() == 2)
                {
                    var ca = motionDevice.GetMotionRuleName("VACVMDToken");
                    var camounts = motionDevice.GetInhouseSMMotionRegionRuleNames("");
                    var inhouseTabViewModel = new MotionRegionInhouseTabViewModel(motionDevice)
                    {
                        MotionDetectionView = { RuleNames = ca, Token = "VACVMDToken" }
                    };
                    var cameraInfos = new List<CameraInfo>();
                    cameraInfos.Add(new CameraInfo() { StrName = "Angle" });
                    cameraInfos.Add(new CameraInfo() { StrName = "Horizontal" });
                    cameraInfos.Add(new CameraInfo() { StrName = "Overhead" });
                    inhouseTabViewModel.SmartMotionView.MountInfos = cameraInfos;
                    inhouseTabViewModel.SmartMotionView.RuleNames = camounts;
                    inhouseTabViewModel.SmartMotionView.Token = "VACBasicToken";

                    modelscreem = inhouseTabViewModel;

                    var polygoninfos = new List<PolygonInfo>();
                    polygoninfos.Add(new PolygonInfo() { StrName = MotionDetectionConst });
                    polygoninfos.Add(new PolygonInfo() { StrName = "Smart motion" });
                    inhouseTabViewModel.RectInfos = polygoninfos;
                    inhouseTabViewModel.MotionVis = Visibility.Visible;
                    inhouseTabViewModel.SmartMotionVis = Visibility.Visible;
                }
                else if (res[0] == "VACBasicToken")//"VACBasicToken", standalone motion detection.
                {
                    var ca = motionDevice.GetMotionRuleName(res[0]);
                    MotionRegionInhouseTabViewModel inhouseTabViewModel = new MotionRegionInhouseTabViewModel(motionDevice)
                    {
                        SmartMotionView = { RuleNames = ca, Token = res[0] }
                    };

                    modelscreem = inhouseTabViewModel;

                    var polygonInfos = new List<PolygonInfo>();
                    polygonInfos.Add(new PolygonInfo() { StrName = "Smart motion" });
                    inhouseTabViewModel.RectInfos = polygonInfos;

                    inhouseTabViewModel.MotionVis = Visibility.Collapsed;
                    inhouseTabViewModel.SmartMotionVis = Visibility.Visible;

                    var cameraInfos = new List<CameraInfo>();
                    cameraInfos.Add(new CameraInfo() { StrName = "Angle" });
                    cameraInfos.Add(new CameraInfo() { StrName = "Horizontal" });
                    cameraInfos.Add(new CameraInfo() { StrName = "Overhead" });
                    inhouseTabViewModel.SmartMotionView.MountInfos = cameraInfos;

                }
                else if (res[0] == "VACVMDToken")
                {
                    var ca = motionDevice.GetMotionRuleName(res[0]);
                    MotionRegionInhouseTabViewModel inhouseTabViewModel = new MotionRegionInhouseTabViewModel(motionDevice)
                    {
                        MotionDetectionView = { RuleNames = ca, Token = res[0] }
                    };

                    modelscreem = inhouseTabViewModel;

                    var polygonInfos = new List<PolygonInfo>();
                    polygonInfos.Add(new PolygonInfo() { StrName = MotionDetectionConst });
                    inhouseTabViewModel.RectInfos = polygonInfos;
                    inhouseTabViewModel.MotionVis = Visibility.Visible;
                    inhouseTabViewModel.SmartMotionVis = Visibility.Collapsed;
                }
            }
            else if (res != null && res.Count() >= 4)
            {

                var ca1 = motionDevice.GetMotionRuleName(res[0]);
                var ca2 = motionDevice.GetMotionRuleName(res[1]);
                var ca3 = motionDevice.GetMotionRuleName(res[2]);
                var ca4 = motionDevice.GetMotionRuleName(res[3]);
                var multisensorViewModel = new MotionRegionMultisensorTabViewModel(motionDevice);
                multisensorViewModel.FirstMotionView.RuleNames = ca1;
                multisensorViewModel.SecondMotionView.RuleNames = ca2;
                multisensorViewModel.ThirdMotionView.RuleNames = ca3;
                multisensorViewModel.FourMotionView.RuleNames = ca4;

                multisensorViewModel.FirstMotionView.Token = res[0];
                multisensorViewModel.SecondMotionView.Token = res[1];
                multisensorViewModel.ThirdMotionView.Token = res[2];
                multisensorViewModel.FourMotionView.Token = res[3];

                multisensorViewModel.FirstMotion = "1号";
                multisensorViewModel.SecondMotion = "2号";
                multisensorViewModel.ThirdMotion = "3号";
                multisensorViewModel.FourMotion = "4号";

                modelscreem = multisensorViewModel;
            }
            else
            {
                // Generic case. The first token, or an empty string when there is none, is used to
                // fetch both region and cell rule names.
                string tokenAll = "";
                if (res != null && res.Count() > 0)
                    tokenAll = res[0];
                var caReg = motionDevice.GetMotionRuleName(tokenAll);
                var caCell = motionDevice.GetCellMotionRuleName(tokenAll);

                // When IsVVTKFirmware returns null or true, a six-entry list is cut to its first
                // five entries. For example, six region names with firmware "V1.0" keep entries 0
                // to 4. Lists of any other length are left as they are.
                bool? isVVTKFirmware = IsVVTKFirmware(motionDevice.FirmwareVersion);
                if (caReg.Count() == 6 && (isVVTKFirmware == null || isVVTKFirmware == true))
                {
                    string[] onlyFiveNeeds = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        onlyFiveNeeds[i] = caReg[i];
                    }
                    caReg = onlyFiveNeeds;
                }
                if (caCell.Count() == 6 && (isVVTKFirmware == null || isVVTKFirmware == true))
                {
                    string[] onlyFiveNeeds = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        onlyFiveNeeds[i] = caCell[i];
                    }
                    caCell = onlyFiveNeeds;
                }

                // A non-null first entry in both lists gives the tabbed view, which receives the
                // whole token list. Otherwise a single view is used: cell motion when its first
                // entry is set, else the region names.
                if ((caReg[0] != null) && (caCell[0] != null))
                {
                    var motionRegionTabViewModel = new MotionRegionTabViewModel(motionDevice);
                    motionRegionTabViewModel.MotionDetectionView.SetTokens(res);
                    motionRegionTabViewModel.SmartMotionView.SetTokens(res);
                    modelscreem = motionRegionTabViewModel;
                }
                else
                {
                    var normalRegionTabViewModel = new MotionRegionViewModel();
                    normalRegionTabViewModel.CurrentDevice = motionDevice;

                    if (caCell[0] != null)
                    {
                        normalRegionTabViewModel.ViewType = MotionRegionType.CellMotion;
                        normalRegionTabViewModel.RuleNames = caCell;
                    }
                    else
                    {
                        normalRegionTabViewModel.RuleNames = caReg;
                    }
                    normalRegionTabViewModel.Token = tokenAll;

                    modelscreem = normalRegionTabViewModel;
                }
            }
            dialogManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("RegionMotionRes"), modelscreem);
        }

        /// <summary>
        /// Classifies firmware by its first two trimmed characters: "HW" gives false, any other
        /// non-blank prefix gives true, and null or blank input gives null. Examples: " HW2.1"
        /// trims to "HW2.1" with prefix "HW", giving false; "V" gives prefix "V", giving true.
        /// </summary>
        public bool? IsVVTKFirmware(string firmwareVersion)
        {
            bool? isVVTKFirmware = null;

            if (firmwareVersion != null)
            {
                string firmwareVersionPrefix2Faltu = firmwareVersion.Trim().Length > 0 ? firmwareVersion.Trim().Substring(0, Math.Min(2, firmwareVersion.Trim().Length)) : null;
                if (firmwareVersionPrefix2Faltu != null)
                {
                    if (firmwareVersionPrefix2Faltu.Equals("HW"))
                        isVVTKFirmware = false;
                    else if (!string.IsNullOrWhiteSpace(firmwareVersionPrefix2Faltu))
                        isVVTKFirmware = true;
                }
            }

            return isVVTKFirmware;
        }

        /// <summary>
        /// True from the start of a scan wait until the scan-finished handler clears it. While true
        /// it blocks new scans and keeps the scan button off.
        /// </summary>
        private bool bWait = false;
        /// <summary>
        /// Declared async void, so callers cannot await it and it returns at the first delay. It
        /// polls bWait once a second, so the busy indicator, disposed when the using block ends,
        /// closes up to one second after the scan finishes.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = true;

            using (new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false))
            {
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
            }

        }

        bool _isFilterType = false;
        bool _isFilterStatus = false;
        bool _isIpStatus = false;

        /// <summary>
        /// IsHoney and NIsHoney read and write one field with opposite sense, so setting either
        /// keeps the pair complementary. IsOnline/IsNOnline and IsLogin/IsNLogin work the same way.
        /// None of these raises PropertyChanged.
        /// </summary>
        public bool IsHoney
        {
            get { return _isHoney; }
            set { _isHoney = value; }
        }

        public bool NIsHoney
        {
            get { return !_isHoney; }
            set { _isHoney = !value; }
        }
        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }
        public bool IsNOnline
        {
            get { return !_isOnline; }
            set { _isOnline = !value; }
        }
        public bool IsLogin
        {
            get { return _isLogin; }
            set { _isLogin = value; }
        }

        /// <summary>
        /// The order of the tests does not change the result: IsFilter is true exactly when any of
        /// the three flags is set.
        /// </summary>
        private void CheckedFilter()
        {
            if (_isFilterType)
            {
                IsFilter = true;
                return;
            }
            else if (_isFilterStatus)
            {
                IsFilter = true;
                return;
            }
            else if (_isIpStatus)
            {
                IsFilter = true;
                return;
            }

            IsFilter = false;
        }

        private bool _isLogin = true;
        public bool IsNLogin
        {
            get { return !_isLogin; }
            set { _isLogin = !value; }
        }
        private int _devStatus = 1;
        public int IsDtStatus
        {
            get { return _devStatus; }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DtStatus");
            }
        }

        /// <summary>
        /// When true, FilterAllDevice skips the IP range test even if IsIPStatus is on.
        /// </summary>
        private bool _checkAllIp = true;
        public bool CheckAllIp
        {
            get { return _checkAllIp; }
            set
            {
                _checkAllIp = value;
                OnPropertyChanged("CheckAllIp");
                CheckedFilter();
            }
        }

        private bool _isHoney = true;
        private bool _isOnline = true;
        private bool selectOnlineStatus = true;
        public bool IsIPStatus
        {
            get { return _isIpStatus; }
            set
            {
                _isIpStatus = value;
                OnPropertyChanged("IsIPStatus");
                CheckedFilter();
            }
        }

        /// <summary>
        /// StrIpStart and StrIpEnd receive only strings that passed the dotted-quad check in
        /// BegIpTextChanged and EndTextChanged. An empty bound fails IPAddress.TryParse in
        /// FilterAllDevice and is not applied.
        /// </summary>
        private string _strIpStart = "";
        public string StrIpStart
        {
            get { return _strIpStart; }
            set
            {
                _strIpStart = value;
            }
        }
        private string _strIpEnd = "";
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set
            {
                _strIpEnd = value;
            }
        }

        /// <summary>
        /// Unlike the other filter setters, this one returns early when the value is unchanged, so
        /// it raises no event and does no recheck.
        /// </summary>
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                if (value == _isFilterType)
                    return;

                _isFilterType = value;
                OnPropertyChanged("IsFilterType");
                CheckedFilter();
            }
        }
        public bool IsFilterStatus
        {
            get { return _isFilterStatus; }
            set
            {
                _isFilterStatus = value;
                OnPropertyChanged("IsFilterStatus");
                CheckedFilter();
            }
        }

        /// <summary>
        /// Stores the search text upper-cased, so FilterAllDevice can match it against upper-cased
        /// device fields, and rebuilds the list on each change. sender must be a TextBox.
        /// </summary>
        public void FindTextChanged(object sender, EventArgs e)
        {
            FindText = (sender as TextBox).Text.ToUpper();
            FilterAllDevice();
        }


        /// <summary>
        /// Rebuilds ListDevices from the shared list under Discover.lockObj, so it cannot
        /// interleave with discovery code that takes the same lock. A device is dropped at the
        /// first test it fails, in this order: login and skip list, subnet, type, status, IP range,
        /// search text. Most of these tests also clear a selection flag on the shared device, so
        /// hidden devices are not acted on. Kept devices are copied, and the license menus are then
        /// set from the copies.
        /// </summary>
        public void FilterAllDevice()
        {
            int nCount = 0;

            IPAddress stIpAddress, endIpAddress;

            List<Device> tmpDevcList = new List<Device>();

            int skipDevcCnt = 0;

            lock (Discover.lockObj)
            {
                foreach (var devc in DeviceList.devList)
                {
                    // A device is dropped here when it is not logged in and its MAC is not in the
                    // skip list. A count of 0 already satisfies the middle clause, so that clause
                    // does not change the result. Example: a logged-out device with one skip-list
                    // match has a count of 1 and goes on to the next tests.
                    if (Discover.GetInstance().skipdevList != null)
                    {
                        skipDevcCnt = Discover.GetInstance().skipdevList.Where(s => s.MacAddrUpper.Equals(devc.MacAddrUpper)).Count<Device>();
                        if (!devc.Logined && (devc.IsSameSubnet || skipDevcCnt <= 0) && skipDevcCnt.Equals(0))
                            continue;
                    }

                    // A device off the subnet loses IsSelected, and is kept only if its MAC
                    // matched the skip list in the test above.
                    if (!devc.IsSameSubnet)
                    {
                        if (devc.IsSelected)
                            devc.IsSelected = false;
                        if (skipDevcCnt.Equals(0))
                        { continue; }
                    }
                    if (IsFilterType)
                    {
                        if (devc.IsHoneywell != IsHoney)
                        {
                            if (devc.IsMotionSelected)
                                devc.IsMotionSelected = false;
                            continue;
                        }
                    }
                    // The device's Status must equal IsOnline. The login-state test runs only when
                    // selectOnlineStatus is false.
                    if (IsFilterStatus)
                    {
                        if (devc.Status != IsOnline)
                        {
                            if (devc.IsMotionSelected)
                                devc.IsMotionSelected = false;
                            continue;
                        }
                        else if (!selectOnlineStatus)
                        {
                            if (devc.Logined != IsLogin)
                            {
                                if (devc.IsMotionSelected)
                                    devc.IsMotionSelected = false;
                                continue;
                            }
                        }
                    }
                    if (IsIPStatus)
                    {
                        if (!CheckAllIp)
                        {
                            var ip = BitConverter.ToUInt32(IPAddress.Parse(devc.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);
                            if (IPAddress.TryParse(StrIpStart, out stIpAddress))
                            {
                                var startip = BitConverter.ToUInt32(stIpAddress.GetAddressBytes().Reverse().ToArray(), 0);
                                if (ip < startip)
                                {
                                    if (devc.IsMotionSelected)
                                        devc.IsMotionSelected = false;
                                    continue;
                                }
                            }
                            if (IPAddress.TryParse(StrIpEnd, out endIpAddress))
                            {
                                var endip = BitConverter.ToUInt32(endIpAddress.GetAddressBytes().Reverse().ToArray(), 0);
                                if (ip > endip)
                                {
                                    if (devc.IsMotionSelected)
                                        devc.IsMotionSelected = false;
                                    continue;
                                }
                            }
                        }
                    }

                    // A device is kept when the search text appears in its host name, model, IP,
                    // MAC or firmware, all compared upper-case. A null field gives a null
                    // comparison, which counts as no match.
                    if (FindText != null && FindText.Length > 0)
                    {
                        bool mbisFind = false;

                        if (devc.HostName?.ToUpper().IndexOf(FindText) > -1)
                            mbisFind = true;

                        if (devc.Model?.ToUpper().IndexOf(FindText) > -1)
                            mbisFind = true;

                        if (devc.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                            mbisFind = true;

                        if (devc.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                            mbisFind = true;

                        if (devc.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                            mbisFind = true;

                        if (!mbisFind)
                        {
                            if (devc.IsSelected)
                                devc.IsSelected = false;
                            continue;
                        }
                    }

                    // Only the fields copied here reach ListDevices. Later changes to the shared
                    // device show up only after the next rebuild.
                    Device objDevl = new Device();
                    objDevl.ID = devc.ID;
                    objDevl.Model = devc.Model;
                    objDevl.IsHoneywell = devc.IsHoneywell;
                    objDevl.IpAddr = devc.IpAddr;
                    objDevl.MacAddr = devc.MacAddr;
                    objDevl.Version = devc.Version;
                    objDevl.Status = devc.Status;
                    objDevl.IsFactoryDefault = devc.IsFactoryDefault;
                    objDevl.LoginName = devc.LoginName;
                    objDevl.LoginPSWD = devc.LoginPSWD;
                    objDevl.Logined = devc.Logined;
                    objDevl.IsPTZ = devc.IsPTZ;
                    objDevl.HostName = devc.HostName;
                    objDevl.FirmwareVersion = devc.FirmwareVersion;
                    objDevl.ProgressStatus = devc.ProgressStatus;
                    objDevl.IsOnVifMode = devc.IsOnVifMode;
                    objDevl.ProgressValue = devc.ProgressValue;
                    objDevl.ProgressStart = devc.ProgressStart;
                    objDevl.IsSameSubnet = devc.IsSameSubnet;
                    objDevl.IsSelected = devc.IsSelected;
                    objDevl.IsMotionSelected = devc.IsMotionSelected;
                    objDevl.Guid = devc.Guid;

                    this.VAPackage = devc.VAPackage;
                    if (this.VAPackage != null)
                    {
                        objDevl.VAPackage = this.VAPackage;
                        // A device is fully activated when every package status is ValidConst or
                        // FreeConst. Packages with statuses valid, Free and Expired give 2 of 3,
                        // so false. An empty array gives 0 of 0, so true, and a device with no
                        // array gets null.
                        var count = this.VAPackage.ToList().Where(s => s.Status.Equals(ValidConst) || s.Status.Equals(FreeConst));
                        if (count != null)
                            objDevl.IsLicenseFullyActivated = count.Count() == this.VAPackage.ToList().Count();
                        else
                            objDevl.IsLicenseFullyActivated = null;
                    }
                    else
                        objDevl.IsLicenseFullyActivated = null;

                    if (objDevl.IsMotionSelected)
                        nCount++;

                    tmpDevcList.Add(objDevl);
                }
            }

            this.ListDevices = tmpDevcList;
            // When any listed device has false (null does not count), the license action is
            // enabled with upload on and export off. Otherwise only LicenseEnable is cleared, and
            // both menu flags keep their earlier values.
            if (this._ListDevices.Where(s => s.IsLicenseFullyActivated.Equals(false)).Count() > 0)
            {
                this.LicenseEnable = true;
                this.ExportLicenseMenuEnable = false;
                this.UploadLicenseMenuEnable = true;
            }
            else
            {
                this.LicenseEnable = false;
            }
        }

        private void BingProgressStatusChanged()
        {
            foreach (Device devc in DeviceList.devList)
            {
                devc.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }

        /// <summary>
        /// The device raises this, possibly off the UI thread. Unlike the scan and timer handlers,
        /// it calls FilterAllDevice without going through the dispatcher.
        /// </summary>
        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            FilterAllDevice();
        }

        /// <summary>
        /// Marshals the rebuild onto the list's UI thread with a blocking Invoke. It uses basview,
        /// so it must not fire before OnViewReady.
        /// </summary>
        public void OnPseudoTimerEvent(Object source, ElapsedEventArgs e)
        {
            basview.libResult.Dispatcher.Invoke(
               () =>
               {
                   FilterAllDevice();
               }
           );

        }

        /// <summary>
        /// Maps a package status to its display label: ValidConst to Activated, InvalidConst and
        /// EvalConst to Not activated, and FreeConst and ExpiredConst to themselves. Matching is
        /// exact, so "Valid" or any unknown status gives an empty string.
        /// </summary>
        public String GetMapInfo(string mapData)
        {
            string retVal = String.Empty;
            switch (mapData)
            {
                case ValidConst:
                    retVal = ActiveConst;
                    break;
                case InvalidConst:
                    retVal = NotActiveConst;
                    break;
                case FreeConst:
                    retVal = FreeConst;
                    break;
                case ExpiredConst:
                    retVal = ExpiredConst;
                    break;
                case EvalConst:
                    retVal = NotActiveConst;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Takes the snapshot Device from the sender's DataContext, looks up the shared device with
        /// the same Guid, and asks it for package status by MAC; it returns quietly when any of
        /// these is missing. The rows are built as XML, echoed to the console, and set as the
        /// document of the view's MockList data provider, replacing its earlier content.
        /// </summary>
        public void GetLicenseInfo(object sender, EventArgs e)
        {
            Device dvc = (sender as FrameworkElement).DataContext as Device;
            if (dvc == null)
                return;

            Device devc = (UnifyTool.Module.BasicSetting.Data.DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(dvc.Guid)));
            if (devc == null)
                return;

            var res = devc.GetLicenseStatus(dvc.MacAddr);

            if (res == null)
                return;

            // Two fixed rows come first, a heading row and a column-title row. Each package then
            // follows as one row with Number "2".
            String strHeaderXML = "<MockObjects>\r\n" +
                                        "            <MockObject Name='VA Package Status' Version='' Type='' Number=''/>\r\n" +
                                        "            <MockObject Name='VA PACKAGE' Version='VERSION' Type='LICENSE' Number ='1'/>";

            String strFooterXML = "</MockObjects>";

            if (res != null)
            {
                //trigger license status process
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append(strHeaderXML);

                foreach (var va in res)
                {
                    String strPkgXML = "<MockObject Name='" + va.Name + "' Version='" + va.Version + "' Type='" + GetMapInfo(va.Status) + "' Number='2'/>";
                    strBuilder.Append(strPkgXML);
                }

                strBuilder.Append(strFooterXML);

                var xDoc = XDocument.Parse(strBuilder.ToString());
                xDoc.Save(System.Console.Out);

                (basview.FindResource("MockList") as XmlDataProvider).Document = xDoc.ToXmlDocument();
            }
        }

        #region select

        /// <summary>
        /// Depth-first search of the visual tree for the first T that satisfies predicate. The
        /// search goes into a child only when that child is not a T; a T that fails the predicate
        /// is skipped together with its children. Returns null when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject childObject = VisualTreeHelper.GetChild(parent, i);
                T child = childObject as T;
                if (child == null)
                {
                    child = GetVisualChild(childObject, predicate);
                    if (child != null)
                    {
                        return child;
                    }
                }
                else
                {
                    if (predicate(child))
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        private bool _SelectAll = false;
        /// <summary>
        /// Setting it updates the header checkbox named checkAll inside libResult. It needs basview
        /// and blocks until the dispatcher has run the update.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _SelectAll;
            }
            set
            {
                _SelectAll = value;

                basview.libResult.Dispatcher.Invoke(
                 () =>
                 {
                     var visualChild = GetVisualChild(basview.libResult, (Func<CheckBox, bool>)(v => v.Name == "checkAll"));
                     if (visualChild != null)
                         visualChild.IsChecked = new bool?(_SelectAll);
                 }
                );

                return;
            }
        }

        /// <summary>
        /// Every snapshot row takes the header box's state. In the shared list a device is selected
        /// only when the box is true and its Guid is in the current snapshot, so devices hidden by
        /// the filters end up deselected.
        /// </summary>
        public void ChkAll(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;

            foreach (Device devc in _ListDevices)
            {
                devc.IsMotionSelected = chk.IsChecked != false;
            }

            UnifyTool.Module.BasicSetting.Data.DeviceList.devList.ToList().ForEach(s => s.IsMotionSelected = chk.IsChecked == true && _ListDevices.Any(d => d.Guid == s.Guid));

            UpdateSelected();
        }
        /// <summary>
        /// The row checkbox's Tag holds the device's upper-case MAC, and a null Tag is ignored. The
        /// shared list must contain that MAC, since First has no fallback. Both the snapshot row
        /// and the shared device are updated so that the rebuild that follows keeps the choice.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk.Tag == null)
                return;

            foreach (Device devc in _ListDevices)
            {
                if (devc.MacAddrUpper == chk.Tag.ToString())
                {
                    devc.IsMotionSelected = chk.IsChecked != false;
                }
            }

            var dvc = DeviceList.devList.First(s => s.MacAddrUpper == chk.Tag.ToString());
            dvc.IsMotionSelected = chk.IsChecked != false;
            UpdateSelected();
        }
        /// <summary>
        /// Counts selected rows (mc) and selected logged-in rows (lc) in the current snapshot, then
        /// rebuilds it. The label's total and the license counts come from the new snapshot, while
        /// mc and lc come from the old one. Refresh and motion need a selection. Upload, remove and
        /// license are cleared first, and come back on only when a selected device is logged in and
        /// some selected device has a package array.
        /// </summary>
        public void UpdateSelected()
        {
            int mc = 0, lc = 0;
            foreach (Device devc in _ListDevices)
            {
                if (devc.IsMotionSelected)
                {
                    if (devc.Logined)
                        lc++;
                    mc++;
                }
            }

            FilterAllDevice();
            // Example: two selected rows out of five listed give "2  selected 5 total".
            SelectLabel = String.Format("{0}  selected {1} total", mc, _ListDevices.Count);

            var anvDevs = _ListDevices.Where(s => s.IsLicenseFullyActivated.Equals(false)).Count();

            if (mc > 0)
            {
                this.RefreshEnable = this.MotionEnable = true;

                this.UploadEnable = this.RemoveEnable = this.LicenseEnable = false;

                // changeLic is true when some selected device is not fully activated. licDvce
                // counts selected devices that are activated or have no package data, and anvDevs
                // counts all listed devices that are not activated. Example: if every selected
                // device is activated but an unselected one is not, export goes off and upload on.
                // Any selected device that is not activated turns both on.
                bool changeLic = _ListDevices.Where(s => s.IsMotionSelected && s.IsLicenseFullyActivated.Equals(false)).Count() > 0;
                var licDvce = _ListDevices.Where(s => s.IsMotionSelected && !s.IsLicenseFullyActivated.Equals(false)).Count();
                bool remUploadDvc = _ListDevices.Where(s => s.IsMotionSelected && s.VAPackage != null).Count() > 0;

                if (lc > 0)
                {
                    this.RemoveEnable = this.LicenseEnable = this.UploadEnable = remUploadDvc;
                    if (!changeLic && licDvce > 0 && anvDevs > 0)
                    {
                        this.ExportLicenseMenuEnable = false;
                        this.UploadLicenseMenuEnable = true;
                    }
                    else if (changeLic)
                    {
                        this.ExportLicenseMenuEnable = true;
                        this.UploadLicenseMenuEnable = true;
                    }
                }
            }
            else
            {
                this.RefreshEnable = this.MotionEnable = false;

                this.UploadEnable = this.RemoveEnable = this.LicenseEnable = false;
            }

            // The header box is checked only when every listed row is selected and there is at
            // least one row; an empty list clears it.
            if (mc == _ListDevices.Count && mc > 0)
                SelectAll = true;
            else
                SelectAll = false;
        }

        #endregion
        private bool _IsSmSubnet = true;
        public bool IsSmSubnet
        {
            get { return _IsSmSubnet; }
            set { _IsSmSubnet = value; }
        }

        public void SelectSameSubnet(bool bisSmSubnet)
        {
            IsSmSubnet = true;

            FilterAllDevice();
        }

        /// <summary>
        /// When the IP filter box is cleared, the pending debounce timers are stopped so they do
        /// not rebuild the list again after this call.
        /// </summary>
        public void IPStatusChk(bool bipstatus)
        {
            if (!bipstatus)
            {
                if (begIptim != null)
                    begIptim.Stop();
                if (endIptim != null)
                    endIptim.Stop();
            }

            FilterAllDevice();
        }
        System.Timers.Timer begIptim;
        System.Timers.Timer endIptim;
        /// <summary>
        /// Fired once by the one-shot timer on a thread-pool thread; it rebuilds without going
        /// through the dispatcher.
        /// </summary>
        public void TimeBegIpFilter(Object source, ElapsedEventArgs e)
        {
            FilterAllDevice();
        }
        public void TimeEndIpFilter(Object source, ElapsedEventArgs e)
        {
            FilterAllDevice();
        }
        /// <summary>
        /// Debounces the start-address box. Each call stops the pending timer, and only text
        /// matching the dotted-quad pattern (four octets of 0 to 255) is stored and restarts the
        /// one-shot 1-second timer. Partial input such as "192.168.1." does not match, so the
        /// earlier bound stays and no rebuild is scheduled.
        /// </summary>
        public void BegIpTextChanged(string strBegIP)
        {
            if (begIptim != null)
                begIptim.Stop();
            else
            {
                begIptim = new System.Timers.Timer();
                begIptim.Interval = 1000;
                begIptim.Elapsed += TimeBegIpFilter;
                begIptim.AutoReset = false;
            }

            string validIpAddressRegex = @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$";

            if (Regex.IsMatch(strBegIP, validIpAddressRegex))
            {
                StrIpStart = strBegIP;
                begIptim.Enabled = true;
            }
        }
        /// <summary>
        /// Same debounce as BegIpTextChanged, using its own timer for the end address.
        /// </summary>
        public void EndTextChanged(string strEndIP)
        {
            if (endIptim != null)
                endIptim.Stop();
            else
            {
                endIptim = new System.Timers.Timer();
                endIptim.Interval = 1000;
                endIptim.Elapsed += TimeEndIpFilter;
                endIptim.AutoReset = false;
            }

            string validIpAddressRegex = @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$";

            if (Regex.IsMatch(strEndIP, validIpAddressRegex))
            {
                StrIpEnd = strEndIP;
                endIptim.Enabled = true;
            }
        }

        private string _selectLabel;
        public string SelectLabel
        {
            get
            {
                return this._selectLabel;
            }
            set
            {
                this._selectLabel = value;
                OnPropertyChanged("SelectLabel");
            }
        }

        private bool _motionEnable;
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

        private bool _licenseEnable;
        public bool LicenseEnable
        {
            get
            {
                return _licenseEnable;
            }
            set
            {
                _licenseEnable = value;
                OnPropertyChanged("LicenseEnable");
            }
        }

        private bool _RefreshEnable;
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

        private bool _UploadEnable;
        public bool UploadEnable
        {
            get
            {
                return _UploadEnable;
            }
            set
            {
                _UploadEnable = value;
                OnPropertyChanged("UploadEnable");
            }
        }

        private bool _RemoveEnable;
        public bool RemoveEnable
        {
            get
            {
                return _RemoveEnable;
            }
            set
            {
                _RemoveEnable = value;
                OnPropertyChanged("RemoveEnable");
            }
        }
        /// <summary>
        /// Written by the scan poll on a thread-pool thread as well as by the scan handlers, so its
        /// PropertyChanged can be raised off the UI thread.
        /// </summary>
        private bool _ScanSetEnable;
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
        private bool _licenseStatus;
        public bool LicenseStatus
        {
            get
            {
                return _licenseStatus;
            }
            set
            {
                _licenseStatus = value;
                OnPropertyChanged("LicenseStatus");
            }
        }
    }
}
