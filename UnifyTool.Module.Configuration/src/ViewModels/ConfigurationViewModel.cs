/*
 * Shows the cameras found on the network as a filtered, copied list and enables the toolbar
 * actions according to what is selected and licensed. FilterAllDevice walks the shared
 * DeviceList.devList under Discover.lockObj and builds new Device copies into ListDevices for
 * binding. Selection lives on the shared devices' IsMotionSelected flag, so the check-box handlers
 * write it there and then refilter. Scans go through the Discover singleton: ScanBlock starts
 * discovery and a busy loop that waits on bWait, which the discovery-finished event clears, while
 * a 500 ms timer keeps ScanSetEnable in step. OnViewReady must run first, because handlers that
 * marshal to the UI reach the dispatcher through basview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Net;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Honeywell.Application.Core;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Modules;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;

using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;


using UnifyTool.Module.BasicSetting.ViewModels;
using System.Windows.Threading;
using System.Timers;
using Honeywell.Application.Helper;
using System.Xml.Linq;
using System.Windows.Media;
using UnifyTool.Module.BasicSetting.Log;
using System.Threading;
using DeviceCLR;
using UnifyTool.Module.Configuration.Views;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class ConfigurationViewModel : Screen,ITabHeader
    {
        /// <summary>
        /// Status strings a device reports for its packages. GetMapInfo turns them into display
        /// text, and FilterAllDevice counts a package as activated only when its status equals
        /// ValidConst exactly, lower case included.
        /// </summary>
        public const string InvalidConst = "Invalid";
        public const string ValidConst = "valid";
        public const string ExpiredConst = "Expired";
        public const string FreeConst = "Free";
        public const string ActiveConst = "Activated";
        public const string NotActiveConst = "Not activated";
        public const string EvalConst = "Eval";
        public const string NotAvailConst = "N/A";

        public const string MotionDetectionConst = "Motion detection";
        public const string BasicAnalyticsConst = "Basic analytics";
        public const string LicensePlateDetectionConst = "License Plate Detection";
        public const string LicensePlateRecognitionConst = "License plate recognition";

        /// <summary>
        /// Polls discovery state every 500 ms once OnViewReady starts it. Its Elapsed handler runs
        /// on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer scanTimer = new System.Timers.Timer(500);
        private bool _checkAllIp = true;
        private bool _isHoney = true;
        private bool _isOnline = true;
        private bool _isLogin = false;
        /// <summary>
        /// Chooses how the status filter compares devices. SelectOnline and UnSelectOnline set it
        /// true, and the two login choices set it false.
        /// </summary>
        bool selectOnlineStatus = true;
        private string _strIpStart = "";
        private string _strIpEnd = "";
        private int _devStatus = 1;
        private bool _IsSmSubnet = true;
        string ConfgHeader0 = "";

        /// <summary>
        /// Notifications for this class are raised through OnPropertyChanged below, which passes
        /// property names as plain strings.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        List<Device> _ListDevices;
        /// <summary>
        /// Each refilter replaces this with a brand-new list of copies, so items edited here never
        /// reach DeviceList.devList on their own.
        /// </summary>
        public List<Device> ListDevices
        {
            get { return _ListDevices; }
            set
            {
                _ListDevices = value;
                OnPropertyChanged("ListDevices");
            }
        }

        /// <summary>
        /// FilterAllDevice and UpdateSelected set this and UploadLicenseMenuEnable from the
        /// selected devices' license state.
        /// </summary>
        private bool _exportLicenseMenuEnable = false;

        public bool ExportLicenseMenuEnable
        {
            get { return _exportLicenseMenuEnable; }
            set
            {
                _exportLicenseMenuEnable = value;
                OnPropertyChanged("ExportLicenseMenuEnable");
            }
        }

        private bool _uploadLicenseMenuEnable = false;

        public bool UploadLicenseMenuEnable
        {
            get { return _uploadLicenseMenuEnable; }
            set
            {
                _uploadLicenseMenuEnable = value;
                OnPropertyChanged("UploadLicenseMenuEnable");
            }
        }


        /// <summary>
        /// True while the scan busy screen is up. WaitScanBlockAsync sets it, the
        /// discovery-finished handler clears it, and ScanBlock and the scan timer read it to refuse
        /// or disable a second scan.
        /// </summary>
        bool bWait = false;
        /// <summary>
        /// FilterAllDevice overwrites this for every device it keeps, so after a pass it holds the
        /// packages of the last device it examined.
        /// </summary>
        public VAPackage[] VAPackage { get; set; }

        private int counter { get; set; }

        public ConfigurationViewModel()
        {
            // Reads the tab title from the fourth merged resource dictionary (index 3), so the
            // order of the application's merged dictionaries matters, and this throws if there are
            // fewer than four.
            ConfgHeader0 = Application.Current.Resources.MergedDictionaries[3]["AvailableCamerasRes"] as string;
            TabHeaderList headers = new TabHeaderList();
            headers.Add(new TabHeader() { Header = ConfgHeader0, IsSelected = true });
        
            TabHeaders = headers;
            // The timer is only wired here; OnViewReady starts it.
            scanTimer.Elapsed += ScanTimer_Elapsed;          
        }

        private void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // Scanning is disabled while discovery runs or the busy wait is active. The value is
            // only written when it changes, so the 500 ms ticks raise no repeat notifications.
            if (Discover.GetInstance().devRunning == true || bWait == true)
            {
                if (ScanSetEnable)
                    ScanSetEnable = false;
            }
            else
            {
                if (ScanSetEnable == false)
                    ScanSetEnable = true;
            }
        }
        /// <summary>
        /// The loaded view, set in OnViewReady. It stays null until then, and every
        /// Dispatcher.Invoke here goes through basview.libResult.
        /// </summary>
        ConfigurationView basview = null;
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);

            Discover.GetInstance().ScanNetworkOrRefreshFinished += Discover_ScanNetworkOrRefreshFinished;
            basview = view as ConfigurationView;
            // FilterAllDevice must run before UpdateSelected, because UpdateSelected iterates
            // _ListDevices, which is null until the first filter pass.
            FilterAllDevice();
            UpdateSelected();
            // Hooks progress events so that each device's progress change refreshes the list.
            BingProgressStatusChanged();
            ScanSetEnable = true;
            scanTimer.Start();
        }
        public void BtnFrmUpgr()
        {
            Console.WriteLine("BtnFrmUpgr");
        }

        public void ShowDevcLiveStream(object obj, string strMac)
        {
            // The MAC is compared against the trimmed, upper-cased address with a case-sensitive
            // Equals, so the caller has to pass it in upper case. Devices that are not logged in
            // are ignored.
            var device = DeviceList.devList.FirstOrDefault<Device>(x => x.MacAddrUpper.Trim().Equals(strMac));
            if (!device.Logined) return;

            var dMgr = IoC.Get<IDialogManager>();

            if (device.IsPTZ)
            {
                var vmLiveShow = new LiveShowPTZViewModel(dMgr);
                vmLiveShow.LiveVwDevice = device;
                dMgr.ShowCustomDialog("PTZ Live View", vmLiveShow);
            }
            else
            {
                device.GetProfile();
                // The profile count picks the viewer. For example, four video profiles open the
                // multisensor view and one profile opens the single view. PTZ devices skip the
                // profile query entirely.
                if (device.VideoProfileCurr.Length > 3)
                {
                    var vmLiveShow = new LiveShowMultisensorViewModel(dMgr);
                    vmLiveShow.LiveVwDevice = device;
                    dMgr.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveMultisensorRes"), vmLiveShow);
                }
                else
                {
                    var vmLiveShow = new LiveShowViewModel(dMgr);
                    vmLiveShow.LiveVwDevice = device;
                    dMgr.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveViewRes"), vmLiveShow);
                }
            }

           
        }

        /// <summary>
        /// Runs on its own background thread for one device. The argument has the form
        /// "deviceGuid;taskGuid", as BtnRefresh builds it. Any exception is swallowed, so a failing
        /// device ends its thread with no log entry written.
        /// </summary>
        private void ThdCheckDvcStatus(object dvObj)
        {
            try
            {
                string[] dvProg = (dvObj as string).Split(';');
                Device dv = DeviceList.devList.FirstOrDefault<Device>(s => s.Guid == dvProg[0]);
                if (dv == null)
                {
                    return;
                }
                // Success is assumed. A device with an operation still running is logged as a
                // failure and left untouched; a failed login below is logged as a failure too.
                LogDetail logDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes"));

                if (dv.ProgressStatus == "Running")
                {
                    logDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                }
                else
                {
                    // A return of 0 takes the first branch, where only devices that are not
                    // factory default re-authenticate and the device is marked as on the same
                    // subnet. Any other value takes the second branch, which logs in afresh.
                    int iNetStatus = dv.GetStateDevice();
                    if (iNetStatus == 0)
                    {
                        if (dv.IsFactoryDefault == false)
                        {
                            if (dv.ReLogin("") == 0)
                                dv.IsAuthenticateSuccess = true;
                            else
                            {
                                dv.IsAuthenticateSuccess = false;
                                logDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                        }
                        dv.IsSameSubnet = true;
                        dv.RefreshDevice();
                    }
                    if (iNetStatus != 0)
                    {

                        // First tries Login with the stored login name and a fixed password
                        // argument. If that fails, it falls back to ReLogin and clears
                        // IsFactoryDefaultPassword whichever way ReLogin ends.
                        if (dv.Login(dv.LoginName, "1234", false) == 0)
                        {
                            dv.IsAuthenticateSuccess = true;
                        }
                        else
                        {
                            if (dv.ReLogin("") == 0)
                            {
                                dv.IsAuthenticateSuccess = true;
                            }
                            else
                            {
                                dv.IsAuthenticateSuccess = false;
                                logDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                            dv.IsFactoryDefaultPassword = false;
                        }
                        dv.RefreshDevice();
                    }
                }
                // Records the operation on the shared device, then appends the single result to
                // the task log that BtnRefresh opened.
                dv.LastOperate = "BtnRefresh";


                List<LogDetail> lstLogdtl = new List<LogDetail>();
                lstLogdtl.Add(logDetail);
                LogInterface.GetInstance().AddLogDetails(Guid.Parse(dvProg[1]), lstLogdtl);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens one log task and starts one background thread per selected device, then returns at
        /// once. Results arrive through the log and through each device's refresh. Background
        /// threads do not keep the process alive on exit.
        /// </summary>
        public void BtnRefresh()
        {
            Guid tskID = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_CHECKSTATUS, "Success", "Check Status action has started sucessfully.");
            foreach (Device dv in DeviceList.devList)
            {
                if (dv.IsMotionSelected == true)
                {
                    Thread thdCheckDvc = new Thread(ThdCheckDvcStatus) { IsBackground = true };
                    thdCheckDvc.Start(dv.Guid + ";" + tskID);
                }
            }
        }


        private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
           // The event can come from a non-UI thread, so rebuilding the bound list is marshalled
           // onto the view's dispatcher.
           basview.libResult.Dispatcher.Invoke(() =>
            {
                FilterAllDevice();
            });
            // Clearing bWait ends WaitScanBlockAsync's polling loop within about a second, which
            // disposes the busy screen.
            bWait = false;
            if (Discover.GetInstance().devRunning == false && bWait == false)
            {
                ScanSetEnable = true;
            }

            // Hooks any devices the scan added. The handler is removed before it is added, so
            // existing devices keep one subscription each.
            BingProgressStatusChanged();
        }

        public void ScanBlock()
        {
            // Does nothing while a scan wait is active, or when Discover refuses to start.
            if (bWait == true) return;
            if (Discover.GetInstance().StartDiscover() == false) return;

            ScanSetEnable = false;
            // An empty CurrIP is filled with the local address before the scan proceeds.
            if (Discover.GetInstance().CurrIP == "")
            {
                Discover.GetInstance().CurrIP = Discover.GetInstance().GetLocalIP();
            }
            // This async void call is not awaited, so the start entry is logged right after the
            // busy screen appears, not after the scan ends.
            WaitScanBlockAsync();
            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_SCAN, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("ScanDeviceStartRes"));
        }


        public void BtnRemoveCamera()
        {
           
            bool bdvSelected = false;

            foreach (Device dvc in DeviceList.devList)
            {
                if (dvc.IsMotionSelected == true && dvc.Logined == true)
                {
                    bdvSelected = true;
                    break;
                }
            }
            var dMgr = IoC.Get<IDialogManager>();
            string titleName = LogInterface.GetDynamicResByKey("RemoveVAPackageRes");
            // Reading Result makes this call wait for the dialog task to complete.
            var dlgResult = dMgr.ShowCustomDialog<RemoveVaViewModel>(titleName).Result;
        }

        public void BtnUpload()
        {
            bool bdvSelected = false;

            foreach (Device dvc in DeviceList.devList)
            {
                if (dvc.IsMotionSelected == true && dvc.Logined == true)
                {
                    bdvSelected = true;
                    break;
                }
            }
            var dMgr = IoC.Get<IDialogManager>();
            IDialogScreen vmUpload = null;
            // Every click opens the upload dialog with a fresh view model.
            vmUpload = new UploadVaViewModel();
            string titleName = LogInterface.GetDynamicResByKey("UploadVAPackageRes");
            dMgr.ShowCustomDialog(titleName, vmUpload);
           
        }

        public void UploadLicense(object sender, EventArgs e)
        {
            var dMgr = IoC.Get<IDialogManager>();
            string titleName = string.Empty;
            // If the title lookup throws, the dialog opens with an empty title.
            try
            {
                titleName = LogInterface.GetDynamicResByKey("UploadLicenseTxtRes");
            }
            catch { }
            dMgr.ShowCustomDialog<UploadLicenseViewModel>(titleName);

            // Schedules one BtnRefresh about 3 s later, so the selected devices' status and
            // license state are checked again after the upload dialog.
            GetTimerStart();
            


        }

        /// <summary>
        /// Static, so it is shared by every instance. GetTimerStart creates it lazily, and Update
        /// disposes it and sets it back to null after its first tick.
        /// </summary>
        private static System.Timers.Timer clockTimer;
        internal void GetTimerStart()
        {
            // A timer that has not fired yet is reused, not replaced, so a second call before the
            // tick schedules no extra refresh.
            if (clockTimer == null)
            {
                clockTimer = new System.Timers.Timer();
                clockTimer.Interval = 3000;
                clockTimer.Elapsed += new ElapsedEventHandler(Update);
                clockTimer.AutoReset = true;
            }
            clockTimer.Enabled = true;

        }
        private static object lockClock = new object();
        private static Boolean check = false;
        private void Update(Object sender, ElapsedEventArgs e)
        {
            // The check flag under lockClock makes a tick that overlaps a running one return
            // without a second refresh. AutoReset is true, but the first tick disables and
            // disposes the timer, so each GetTimerStart yields one refresh.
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
                {
                    return;
                }
            }
            // Reset in a separate lock after the refresh, so a timer started later can fire again.
            lock (lockClock)
            {
                check = false;
            }

        }

        public void Motion()
        {
            Device motionDevice = null;
            // Acts on the first selected, logged-in device in devList order, even when several are
            // selected.
            foreach (Device dvc in DeviceList.devList)
            {
                if (dvc.IsMotionSelected == true && dvc.Logined == true)
                {
                    motionDevice = dvc;
                    break;
                }
            }

            var dMgr = IoC.Get<IDialogManager>();
            IDialogScreen vmMotion = null;
            string[] tokens = motionDevice.GetMotionToken();
            // Four or more tokens mean a multisensor device. Each of the first four tokens gets
            // its own view, rule names and a fixed label; any extra tokens are ignored.
            if (tokens != null && tokens.Length >= 4)
            {
                string[] firstRuleNames = motionDevice.GetMotionRuleName(tokens[0]);
                string[] secondRuleNames = motionDevice.GetMotionRuleName(tokens[1]);
                string[] thirdRuleNames = motionDevice.GetMotionRuleName(tokens[2]);
                string[] fourRuleNames = motionDevice.GetMotionRuleName(tokens[3]);

                var vmMultisensor = new MotionRegionMultisensorTabViewModel(motionDevice);
                vmMultisensor.FirstMotionView.RuleNames = firstRuleNames;
                vmMultisensor.SecondMotionView.RuleNames = secondRuleNames;
                vmMultisensor.ThirdMotionView.RuleNames = thirdRuleNames;
                vmMultisensor.FourMotionView.RuleNames = fourRuleNames;
                vmMultisensor.FirstMotionView.Token = tokens[0];
                vmMultisensor.SecondMotionView.Token = tokens[1];
                vmMultisensor.ThirdMotionView.Token = tokens[2];
                vmMultisensor.FourMotionView.Token = tokens[3];
                vmMultisensor.FirstMotion = "1号";
                vmMultisensor.SecondMotion = "2号";
                vmMultisensor.ThirdMotion = "3号";
                vmMultisensor.FourMotion = "4号";
                vmMotion = vmMultisensor;
            }
            else
            {
                // With fewer than four tokens, only the first is used, or an empty string when
                // there are none.
                string token = "";
                if (tokens != null && tokens.Length > 0)
                {
                    token = tokens[0];
                }
                string[] ruleNames = motionDevice.GetMotionRuleName(token);
                string[] cellRuleNames = motionDevice.GetCellMotionRuleName();
                System.Nullable<bool> isVvtkFirmware = motionDevice.IsVVTKFirmware(motionDevice.FirmwareVersion);

                // isVvtkFirmware != false treats an unknown (null) result like true. In that case
                // a six-entry rule list is cut to its first five; for example, names 0 to 5 become
                // names 0 to 4.
                if (ruleNames.Length == 6 && isVvtkFirmware != false)
                {
                    string[] trimmedNames = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        trimmedNames[i] = ruleNames[i];
                    }
                    ruleNames = trimmedNames;
                }

                if (cellRuleNames.Length == 6 && isVvtkFirmware != false)
                {
                    string[] trimmedNames = new string[5];
                    for (int i = 0; i < 5; i++)
                    {
                        trimmedNames[i] = cellRuleNames[i];
                    }
                    cellRuleNames = trimmedNames;
                }

                // When both lists have a first entry, a tab view shows cell motion and smart
                // motion together. Otherwise a single region view shows cell motion if that list
                // has a first entry, and video motion if not.
                if (ruleNames[0] != null && cellRuleNames[0] != null)
                {
                    vmMotion = new MotionRegionTabViewModel(motionDevice)
                    {
                        MotionDetectionView = { RuleNames = cellRuleNames },
                        SmartMotionView = { RuleNames = ruleNames, Token = token }
                    };
                }
                else
                {
                    var vmRegion = new MotionRegionViewModel();
                    vmRegion.CurrentDevice = motionDevice;
                    if (cellRuleNames[0] != null)
                    {
                        vmRegion.ViewType = MotionRegionType.CellMotion;
                        vmRegion.RuleNames = cellRuleNames;
                    }
                    else
                    {
                        vmRegion.ViewType = MotionRegionType.Video;
                        vmRegion.RuleNames = ruleNames;
                    }
                    vmRegion.Token = token;
                    vmMotion = vmRegion;
                }
            }

            dMgr.ShowCustomDialog(LogInterface.GetDynamicResByKey("RegionMotionRes"), vmMotion);
        }







        /// <summary>
        /// async void, so callers cannot await it. The using block disposes the busy indicator once
        /// bWait turns false. Each one-second await resumes on the context that called it, and that
        /// is where bWait is polled.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            
            bWait = true;
            using (var splashScr = new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false))
            {
                while (bWait == true)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
            }
        }

        


        public void FindTextChanged(object sender, EventArgs e)
        {
            // Upper-cased once here, so FilterAllDevice can match it against upper-cased device
            // fields and make the search case-insensitive.
            FindText = ((TextBox)sender).Text.ToUpper();
            FilterAllDevice();
        }
        public string FindText { get; set; }

        /// <summary>
        /// Turns off the type, status and IP filters. The search text and the stored IP bounds are
        /// kept.
        /// </summary>
        public void CancelFilt()
        {
            IsFilterType = false;
            IsFilterStatus = false;
            IsIPStatus = false;
            FilterAllDevice();
        }

        public bool IsFilter { get; set; }

        public void FilterAllDevice()
        {
            List<Device> fdevList = new List<Device>();
            List<object> selectList = new List<object>();

            int iSelItem = 0;
            // Holds Discover.lockObj while walking devList, so code that takes the same lock
            // cannot change the list mid-pass.
            lock (Discover.lockObj)
            {
                foreach (Device devc in DeviceList.devList)
                {
                    int skipCount = 0;
                    if (Discover.GetInstance().skipdevList != null)
                    {
                        skipCount = Discover.GetInstance().skipdevList.Where(s => s.MacAddrUpper.Equals(devc.MacAddrUpper)).Count();
                        // With skipCount required to be 0, the condition reduces to "not logged in
                        // and MAC not in skipdevList". For example, a logged-out camera on the
                        // same subnet with no skip entry is dropped. This test is skipped entirely
                        // when skipdevList is null.
                        if (devc.Logined == false && ((devc.IsSameSubnet || skipCount <= 0) && skipCount.Equals(0)))
                        {
                            continue;
                        }
                    }
                    // Devices off the subnet lose IsSelected and are kept only when their MAC is
                    // in skipdevList. With a null skipdevList, skipCount stays 0, so every
                    // off-subnet device is dropped.
                    if (!devc.IsSameSubnet)
                    {
                        if (devc.IsSelected == true)
                            devc.IsSelected = false;

                        if (skipCount.Equals(0))
                        {
                            continue;
                        }

                    }

                    // Each filter that rejects a device also clears IsMotionSelected on the shared
                    // device, so hidden devices fall out of the bulk actions and the selection
                    // counts.
                    if (IsFilterType == true)
                    {
                        // With the type filter on, only devices whose IsHoneywill matches IsHoney
                        // are kept.
                        if (devc.IsHoneywill != IsHoney)
                        {
                            if (devc.IsMotionSelected == true)
                                devc.IsMotionSelected = false;
                            continue;
                        }
                    }
                    if (IsFilterStatus == true)
                    {
                        if (devc.Status != IsOnline)
                        {
                            if (devc.IsMotionSelected == true)
                                devc.IsMotionSelected = false;
                            continue;
                        }
                        // With a login choice active, an online device must also match IsLogin.
                        if (selectOnlineStatus == false && devc.Logined != IsLogin)
                        {
                            if (devc.IsMotionSelected == true)
                                devc.IsMotionSelected = false;
                            continue;
                        }

                    }
                    if (IsIPStatus == true)
                    {
                        if (CheckAllIp == false)
                        {
                            uint ipAddrU32 = BitConverter.ToUInt32(IPAddress.Parse(devc.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);
                            // A bound that does not parse is skipped, so a start with no end, or
                            // an end with no start, gives a one-sided range. CheckAllIp true turns
                            // the range check off completely.
                            if (IPAddress.TryParse(StrIpStart, out IPAddress iptemp))
                            {
                                uint strIpStartU32 = BitConverter.ToUInt32(iptemp.GetAddressBytes().Reverse().ToArray(), 0);
                                if (ipAddrU32 < strIpStartU32)
                                {
                                    if (devc.IsMotionSelected == true)
                                        devc.IsMotionSelected = false;
                                    continue;
                                }
                            }
                            if (IPAddress.TryParse(StrIpEnd, out iptemp))
                            {
                                uint strIpEndU32 = BitConverter.ToUInt32(iptemp.GetAddressBytes().Reverse().ToArray(), 0);
                                if (ipAddrU32 > strIpEndU32)
                                {

                                    if (devc.IsMotionSelected == true)
                                        devc.IsMotionSelected = false;
                                    continue;
                                }

                            }
                        }

                    }

                    if (FindText != null && FindText.Length > 0)
                    {
                        bool bLike = false;
                        // Substring match on host name, model, IP, MAC or firmware. A null field
                        // yields a null int?, and null > -1 is false, so that field simply does
                        // not match.
                        if (devc.HostName?.ToUpper().IndexOf(FindText) > -1)
                        {
                            bLike = true;
                        }

                        if (devc.Model?.ToUpper().IndexOf(FindText) > -1)
                        {
                            bLike = true;
                        }

                        if (devc.IpAddr?.ToUpper().IndexOf(FindText) > -1)

                        {
                            bLike = true;
                        }
                        if (devc.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                        {
                            bLike = true;
                        }
                        if (devc.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                        {
                            bLike = true;
                        }
                        if (bLike == false)
                        {
                            if (devc.IsSelected == true)
                                devc.IsSelected = false;
                            continue;
                        }
                    }


                    // The copy keeps the shown list separate from devList, so ChkAll and ChOneData
                    // must write selections back to the shared devices.
                    Device fDevc = new Device();
                    fDevc.ID = devc.ID;

                    fDevc.Model = devc.Model;
                    fDevc.IsHoneywill = devc.IsHoneywill;
                    fDevc.IpAddr = devc.IpAddr;
                    fDevc.MacAddr = devc.MacAddr;

                    fDevc.Version = devc.Version;
                    fDevc.Status = devc.Status;

                    fDevc.IsFactoryDefault = devc.IsFactoryDefault;
                    fDevc.LoginName = devc.LoginName;
                    fDevc.LoginPSWD = devc.LoginPSWD;
                    fDevc.Logined = devc.Logined;
                    fDevc.IsPTZ = devc.IsPTZ;

                    fDevc.HostName = devc.HostName;
                    fDevc.FirmwareVersion = devc.FirmwareVersion;
                    fDevc.ProgressStatus = devc.ProgressStatus;
                    fDevc.IsOnVifMode = devc.IsOnVifMode;
                    fDevc.ProgressValue = devc.ProgressValue;
                    fDevc.ProgressStart = devc.ProgressStart;
                    fDevc.IsSameSubnet = devc.IsSameSubnet;

                    fDevc.IsSelected = devc.IsSelected;
                    fDevc.IsMotionSelected = devc.IsMotionSelected;
                    fDevc.Guid = devc.Guid;
                    this.VAPackage = devc.VAPackage;
                    if (this.VAPackage != null)
                    {
                        fDevc.VAPackage = this.VAPackage;
                        var validSwiches = this.VAPackage.ToList().Where(s => s.Status.Equals(ValidConst));
                        // True when every package status equals "valid" and false otherwise, while
                        // a device with no packages gets null. For example, three packages with
                        // two valid give false; an empty array gives 0 == 0, which is true.
                        fDevc.IsLicenseFullyActivated =( validSwiches != null) ?(validSwiches.Count() == this.VAPackage.ToList().Count())? true: false:(bool?)null;
                    }
                    else
                        fDevc.IsLicenseFullyActivated = (bool?)null;

                    if (fDevc.IsMotionSelected == true)
                    {
                        iSelItem++;
                    }

                    fdevList.Add(fDevc);

                }
            }

            ListDevices = fdevList;


            // Counts only devices whose license flag is false; null is not counted. If any exists,
            // the license button and upload menu are enabled and export is disabled. Otherwise
            // only LicenseEnable is cleared and the menu flags keep their previous values.
            int count = _ListDevices.Where(s => s.IsLicenseFullyActivated.Equals(false)).Count();
            if (count > 0)
            {
                LicenseEnable = true;
                ExportLicenseMenuEnable = false;
                UploadLicenseMenuEnable = true;
            }
            else
                LicenseEnable = false;

            
        }


        public void OnPseudoTimerEvent(Object source, ElapsedEventArgs e)
        {
           
            // A timer callback runs off the UI thread, so refiltering is marshalled to the view's
            // dispatcher.
            basview.libResult.Dispatcher.Invoke(() =>
            {
                FilterAllDevice();
            });
        }


        public string GetMapInfo(String mapData)
        {
            string DatJoined = string.Empty;

            // For example, "valid" gives "Activated", and "Eval" or "Invalid" give "Not
            // activated". Any other value, including "Valid" in a different case, gives an empty
            // string.
            switch (mapData)
            {
                case ValidConst:
                    DatJoined = ActiveConst;
                    break;
                case InvalidConst:
                case EvalConst:
                    DatJoined = NotActiveConst;
                    break;
                case FreeConst:
                    DatJoined = FreeConst;
                    break;
                case ExpiredConst:
                    DatJoined = ExpiredConst;
                    break;
            }

            return DatJoined;
        }

        public static System.Timers.Timer pseudoTimer { get; set; }
        private void BingProgressStatusChanged()
        {
            foreach (Device dv in DeviceList.devList)
            {
                // Removing before adding leaves exactly one subscription per device however often
                // this runs. Removing a handler that was never added does nothing.
                dv.ProgressStatusChanged -= Devc_ProgressStatusChanged;
                dv.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }

        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            // Any device's progress change rebuilds the list, so the copied progress fields pick
            // up the new values.
            FilterAllDevice();
        }

        public void GetLicenseInfo(object sender, EventArgs e)
        {

            // The sender's DataContext is one of the copies, so the shared device is looked up by
            // Guid before it is queried.
            Device dvc = (((FrameworkElement)sender).DataContext as Device);
            if (dvc == null)
                return;
            var device = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(dvc.Guid));
            if (device == null)
            {
                return;
            }

            VAPackage[] vaPackage = device.GetLicenseStatus(dvc.MacAddr);
            if (vaPackage == null)
                return;
            // Two fixed entries head the XML. One entry per package follows, with its Type taken
            // from GetMapInfo, and the document is then given to the view's MockList
            // XmlDataProvider.
            const string xmlHeader1 = "<MockObjects>\r\n" +
                                        "            <MockObject Name='VA Package Status' Version='' Type='' Number=''/>\r\n" +
                                        "            <MockObject Name='VA PACKAGE' Version='VERSION' Type='LICENSE' Number ='1'/>";

            const string xmlHeader2 = "</MockObjects>";
            if (vaPackage != null)
            {

                var sb = new StringBuilder();
                sb.Append(xmlHeader1);
                foreach (VAPackage objVaPackage in vaPackage)
                {
                    string xmlStr = "<MockObject Name='" + objVaPackage.Name + "' Version='" + objVaPackage.Version + "' Type='" + GetMapInfo(objVaPackage.Status) + "' Number='2'/>";
                    sb.Append(xmlStr);
                }


                sb.Append(xmlHeader2);



                XDocument doc = XDocument.Parse(sb.ToString());
                // Also writes the XML to the console.
                doc.Save(Console.Out);



                XmlDataProvider dataProvider = basview.FindResource("MockList") as XmlDataProvider;
                dataProvider.Document = doc.ToXmlDocument();
            }
        }


        private bool _SelectAll = false;

        /// <summary>
        /// A depth-first search in child order. A child of type T that fails the predicate is not
        /// searched further, so matches nested inside it are never found. Returns null when nothing
        /// matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T;
                if (result is null)
                {
                    result = GetVisualChild(child, predicate);
                    if (result != null)
                        return result;
                }
                else
                {
                    if (predicate(result))
                        return result;
                }
            }
            return null;
        }
        /// <summary>
        /// The setter pushes the value into the checkAll box inside the list through the
        /// dispatcher. It raises no property notification, so this push is how the header box
        /// updates.
        /// </summary>
        public bool SelectAll
        {
            get { return _SelectAll; }
            set
            {
                _SelectAll = value;

                basview.libResult.Dispatcher.Invoke(() =>
                {
                    CheckBox box = GetVisualChild<CheckBox>(basview.libResult, v => v.Name == "checkAll");
                    if (box is object)
                        box.IsChecked = _SelectAll;
                });

            }
        }


        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            foreach (Device dv in _ListDevices)
            {
                dv.IsMotionSelected = chk.IsChecked == false ? false : true;
            }

            // Shared devices outside the current filtered list are deselected, so select-all
            // covers only what is shown. UpdateSelected then refilters, which rebuilds the copies
            // from the shared flags.
            DeviceList.devList.ToList().ForEach(s => s.IsMotionSelected = chk.IsChecked == true && _ListDevices.Any(d => d.Guid == s.Guid));

            UpdateSelected();
        }

        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // The box's Tag carries the device's upper-case MAC.
            if (chk.Tag == null) return;
            foreach (Device dv in _ListDevices)
            {
                if (dv.MacAddrUpper == chk.Tag.ToString())
                {
                    dv.IsMotionSelected = chk.IsChecked == false ? false : true;
                }
            }
            // First throws InvalidOperationException when no shared device has that MAC.
            Device dv_Select = DeviceList.devList.First(s => s.MacAddrUpper == chk.Tag.ToString());
            dv_Select.IsMotionSelected = chk.IsChecked == false ? false : true;
            UpdateSelected();
        }

        private string _selectLabel;
        public string SelectLabel
        {
            get { return _selectLabel; }
            set
            {
                _selectLabel = value;
                OnPropertyChanged("SelectLabel");
            }
        }

        public void UpdateSelected()
        {
            int iSelItem = 0;
            int selectLic = 0;
            // Counts selected devices, and the logged-in ones among them, from the current list
            // before FilterAllDevice replaces it. The label and the counts below then use the
            // refreshed list.
            foreach (Device dv in _ListDevices)
            {
                if (dv.IsMotionSelected == true)
                {
                    if (dv.Logined)
                        selectLic++;
                    iSelItem++;
                }                
            }

            FilterAllDevice();

            // For example, two of five listed devices selected gives "2  selected 5 total".
            SelectLabel = string.Format("{0}  selected {1} total", iSelItem, _ListDevices.Count);


            // Devices in the list whose license is not fully activated. This decides the license
            // button when nothing is selected and the menu choice when something is.
            int licCount = _ListDevices.Where(s => s.IsLicenseFullyActivated.Equals(false)).Count(); 
            if (iSelItem > 0)
            {
                RefreshEnable = true;
                MotionEnable = true;
                UploadEnable = true;               
                RemoveEnable = true;
                bool bMotionSelected = _ListDevices.Where(s => s.IsMotionSelected && s.IsLicenseFullyActivated.Equals(false)).Count() > 0;
                int motionSelectCount = _ListDevices.Where(s => s.IsMotionSelected == true).Count();
                int activeSelectCount = _ListDevices.Where(s => s.IsMotionSelected == true && !s.IsLicenseFullyActivated.Equals(false)).Count(); 

                // A selected, logged-in device enables licensing. If a selected device is not
                // fully activated, both menus are enabled. If the selected devices are activated
                // or unknown while some listed device is not, only upload is enabled. In any other
                // case the menu flags keep their previous values.
                if (selectLic > 0)
                {
                    LicenseEnable = true;
                    if (!bMotionSelected && activeSelectCount > 0 && licCount > 0)
                    {
                        ExportLicenseMenuEnable = false;
                        UploadLicenseMenuEnable = true;
                    }
                    else if(bMotionSelected)
                    {
                        ExportLicenseMenuEnable = true;
                        UploadLicenseMenuEnable = true;
                    }

                }
                else
                {
                    // With a selection but no logged-in device in it, license and motion stay
                    // disabled while refresh, upload and remove are enabled.
                    LicenseEnable = false;
                    MotionEnable = false;
                 
                }
            }
            else
            {
                RefreshEnable = false;
                MotionEnable = false;
                UploadEnable = false;              
                RemoveEnable = false;
                if(licCount>0)
                    LicenseEnable = true;
                else
                    LicenseEnable = false;
            }
            // The header box is checked only when every listed device is selected and the list is
            // not empty.
            if (iSelItem == _ListDevices.Count && iSelItem > 0)
            {
                SelectAll = true;
            }
            else
            {
                SelectAll = false;
            }

               
        }


        bool _isFilterType = false;
        bool _isFilterStatus = false;
        bool _isIpStatus = false;
        /// <summary>
        /// Ignores its argument, sets IsSmSubnet to true and refilters.
        /// </summary>
        public void SelectSameSubnet(bool bisSmSubnet)
        {
            IsSmSubnet = true;
            FilterAllDevice();
        }

        /// <summary>
        /// The filter panel's type and status boxes are bound to IsFilterType, IsHoney and
        /// IsFilterStatus, so these only refilter.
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
        /// selectOnlineStatus true compares only the online state; the login choices set it false,
        /// so the device must be online and its login state is compared too.
        /// </summary>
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

        public void SelectLogin(bool bIschk)
        {
            // For example, SelectLogin keeps online devices that are logged in, and SelectNLoin
            // keeps online devices that are not.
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
        /// The setter recomputes IsFilter but does not refilter. True makes FilterAllDevice skip
        /// the IP range test even while the IP filter is on.
        /// </summary>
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

        public void IPStatusChk(bool bipstatus)
        {
            // Turning the IP filter off stops any pending debounce tick, so a late tick does not
            // refilter, and then refilters at once.
            if (bipstatus == false)
            {
                if (begIptim != null)
                {
                    begIptim.Stop();
                }
                if (endIptim != null)
                {
                    endIptim.Stop();
                }
            }

            FilterAllDevice();
        }

        /// <summary>
        /// One-shot debounce timers for the IP boxes. Each keystroke stops the timer, and a
        /// complete address re-arms it, so the list refilters one second after the last valid
        /// entry. Their Elapsed handlers call FilterAllDevice on a thread-pool thread.
        /// </summary>
        System.Timers.Timer begIptim;
        System.Timers.Timer endIptim;
        public void TimeBegIpFilter(Object source, ElapsedEventArgs e)
        {

            FilterAllDevice();
        }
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
                begIptim.Elapsed += new ElapsedEventHandler(TimeBegIpFilter);
                begIptim.AutoReset = false;
            }
            Regex regEx = new Regex(@"((25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)\\.){ 3}(25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)$");
            regEx.Match(strBegIP);

            if (System.Text.RegularExpressions.Regex.IsMatch(strBegIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {

                StrIpStart = strBegIP;
                begIptim.Enabled = true;

            }

        }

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
                endIptim.Elapsed += new ElapsedEventHandler(TimeEndIpFilter);
                endIptim.AutoReset = false;
            }

            Regex regEx = new Regex(@"((25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)\\.){ 3}(25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)$");
            regEx.Match(strEndIP);
            // Same rule as BegIpTextChanged, applied to the end bound.
            if (System.Text.RegularExpressions.Regex.IsMatch(strEndIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {

                StrIpEnd = strEndIP;
                endIptim.Enabled = true;

            }
        }



        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                // Unlike the other filter switches, this one notifies only when the value actually
                // changes.
                if (value == _isFilterType) return;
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
        /// IsHoney and NIsHoney write the same field, one inverted, so either of a pair of bound
        /// options sets the flag. Neither notifies, and FilterAllDevice reads the flag when the
        /// next refilter runs.
        /// </summary>
        public bool IsHoney
        {
            get { return _isHoney; }
            set
            {
                _isHoney = value;
            }
        }

        public bool NIsHoney
        {
            get { return !_isHoney; }
            set
            {
                _isHoney = !value;
            }
        }

        /// <summary>
        /// IsOnline and IsNOnline share _isOnline in the same inverted way, as IsLogin and IsNLogin
        /// share _isLogin.
        /// </summary>
        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                _isOnline = value;
            }
        }

        public bool IsNOnline
        {
            get { return !_isOnline; }
            set
            {
                _isOnline = !value;
            }
        }
        public bool IsLogin
        {
            get { return _isLogin; }
            set
            {
                _isLogin = value;
            }
        }

        /// <summary>
        /// IsFilter is true when any of the type, status or IP filters is on, whatever their order.
        /// </summary>
        private void CheckedFilter()
        {
            if (_isFilterType == true)
            {
                IsFilter = true;
                return;
            }
            if (_isFilterStatus == true)
            {
                IsFilter = true;
                return;
            }
            if (_isIpStatus == true)
            {
                IsFilter = true;
                return;
            }
            IsFilter = false;
        }

        public bool IsNLogin
        {
            get { return !_isLogin; }
            set
            {
                _isLogin = !value;
            }

        }



        public int IsDtStatus
        {
            get { return _devStatus; }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DtStatus");
            }
        }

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

        public bool IsSmSubnet
        {
            get { return _IsSmSubnet; }
            set
            {
                _IsSmSubnet = value;
            }
        }

        public string StrIpStart
        {
            get { return _strIpStart; }
            set
            {
                _strIpStart = value;
            }
        }

        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set
            {
                _strIpEnd = value;
            }
        }

        /// <summary>
        /// MotionEnable, LicenseEnable, RefreshEnable, UploadEnable and RemoveEnable are recomputed
        /// by UpdateSelected, and LicenseEnable also by FilterAllDevice.
        /// </summary>
        private bool _motionEnable = false;
        public bool MotionEnable
        {
            get { return _motionEnable; }
            set
            {
                _motionEnable = value;
                OnPropertyChanged("MotionEnable");
            }
        }

        private bool _licenseEnable = false;
        public bool LicenseEnable
        {
            get { return _licenseEnable; }
            set
            {
                _licenseEnable = value;
                OnPropertyChanged("LicenseEnable");
            }
        }


        private bool _RefreshEnable = false;
        public bool RefreshEnable
        {
            get { return _RefreshEnable; }
            set
            {
                _RefreshEnable = value;
                OnPropertyChanged("RefreshEnable");
            }
        }

        private bool _UploadEnable = false;
        public bool UploadEnable
        {
            get { return _UploadEnable; }
            set
            {
                _UploadEnable = value;
                OnPropertyChanged("UploadEnable");
            }
        }

        private bool _RemoveEnable = false;
        public bool RemoveEnable
        {
            get { return _RemoveEnable; }
            set
            {
                _RemoveEnable = value;
                OnPropertyChanged("RemoveEnable");
            }
        }





        private bool _ScanSetEnable = false;
        /// <summary>
        /// Written both from the scan timer thread and from UI handlers.
        /// </summary>
        public bool ScanSetEnable
        {
            get { return _ScanSetEnable; }
            set
            {
                _ScanSetEnable = value;
                OnPropertyChanged("ScanSetEnable");
            }
        }

        private bool _licenseStatus = false;
        public bool LicenseStatus
        {
            get { return _licenseStatus; }
            set
            {
                _licenseStatus = value;
                OnPropertyChanged("LicenseStatus");
            }
        }

        #region ITabHeader
        /// <summary>
        /// Holds the single header built in the constructor. SelectTab has no body, so choosing a
        /// header changes nothing here.
        /// </summary>
        public TabHeaderList TabHeaders { get; set; }
        public void SelectTab(TabHeader header)
        {
        }
        #endregion
    }
}
