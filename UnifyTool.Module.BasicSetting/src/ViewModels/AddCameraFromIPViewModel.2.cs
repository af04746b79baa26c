/*
 * Discovers cameras on the network, lists them in a grid with counts of existing, conflicting,
 * uninitialized and unauthenticated devices, and copies the ones the user selects into the shared
 * DeviceList.devList. OnLoaded subscribes to the Discover singleton's events and starts a scan,
 * and WaitScanBlockAsync keeps a busy indicator up until bWait is cleared. Each device found
 * during the scan arrives through Discover_ScanNetworkOrRefreshFinished and is appended to the
 * grid by FilterOneDevice on the UI thread. When the scan ends, factory-default devices may be
 * initialized and others logged in on background threads, and FilterAllDevice then rebuilds every
 * row from Discover's devList. Selection lives on the Discover devices, the grid rows are MyDevice
 * copies, and UpdateSelected recounts from the Discover list.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Config;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UIEditor.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Implements IDialogScreen, so the hosting dialog sets DialogParent, and every close path
    /// (Back, Cancel, Add) reports its result through it.
    /// </summary>
    [ViewModel]
    public class AddCameraFromIPViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Set in OnViewLoaded and again in OnLoaded. Its Dispatcher marshals per-device scan
        /// callbacks onto the UI thread, and its Unloaded event removes the Discover subscriptions.
        /// </summary>
        private AddCameraFromIPView virew;
        /// <summary>
        /// True while a scan is being awaited. ScanBlock returns early while it is set, and
        /// clearing it (scan finished, or the stop branch of Rediscover) ends the polling loop in
        /// WaitScanBlockAsync.
        /// </summary>
        private bool bWait;//Waitasync

        #region   retrun
        public IDialogParentScreen DialogParent { get; set; }
        #endregion
        /// <summary>
        /// Binding object for the view: grid rows, status counters, the selected-count label, the
        /// discover button text and whether buttons are enabled.
        /// </summary>
        AddCameraFromIPData m_AddCameraFromIPData = new AddCameraFromIPData();
        public AddCameraFromIPViewModel()
        {
            // Starts with an empty collection because FilterOneDevice builds each new collection
            // by copying the current one.
            m_AddCameraFromIPData.ListDevices = new ObservableCollection<MyDevice>();
        }
        /// <summary>
        /// Rows produced by the last FilterAllDevice run. Resolve checks against it and uses it to
        /// refill the grid after a conflict is resolved.
        /// </summary>
        List<MyDevice> mydevices = new List<MyDevice>();
        Dictionary<string, int> devIndexs = new Dictionary<string, int>();

        /// <summary>
        /// Guids the user dropped in the conflict dialog; FilterAllDevice skips them. Nothing in
        /// this class clears the list, so dropped rows stay hidden after Rediscover.
        /// </summary>
        List<string> Removedevices = new List<string>();

        /// <summary>
        /// IP addresses for which Init has already started an initialize thread. It is reset by
        /// every ScanBlock call, so a new scan may initialize the same address again.
        /// </summary>
        List<string> InitDevice = new List<string>();
       
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            virew = this.GetView() as AddCameraFromIPView;
            // Only the ColumnSelection element gets the data object as its DataContext here.
            virew.ColumnSelection.DataContext = m_AddCameraFromIPData;
            InitDevice = new List<string>();
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Subscriptions made here are removed in the view's Unloaded handler, so each load and
        /// unload pair leaves Discover's handler lists as they were; the scan starts only after
        /// both handlers are attached.
        /// </summary>
        public void OnLoaded()
        {
            DeviceList.ScanType = 1;
            virew = this.GetView() as AddCameraFromIPView;
            Discover.GetInstance(false).ScanNetworkOrRefreshFinished += Discover_ScanNetworkOrRefreshFinished;
            Discover.GetInstance(false).ScanNetworkFinished += Discover_ScanNetworkFinished;
            virew.Unloaded += (sender, e) =>
            {
                Discover.GetInstance(false).ScanNetworkOrRefreshFinished -= Discover_ScanNetworkOrRefreshFinished;
                Discover.GetInstance(false).ScanNetworkFinished -= Discover_ScanNetworkFinished;
            };
            ScanBlock();
        }
        /// <summary>
        /// Header checkbox: sets IsSelected on the Discover device behind every row that allows
        /// checking, then rebuilds the rows so they show the new selection and recount. Rows with
        /// IsAllowCheck false, which are already in devList, are left unselected. First requires
        /// each such row's Guid to be present in devList.
        /// </summary>
        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            foreach (var dvc in m_AddCameraFromIPData.ListDevices)
            {
                if (dvc.IsAllowCheck)
                {
                    var it = Discover.GetInstance(false).devList.First(s => s.Guid == dvc.Guid);
                    // IsChecked is a nullable bool, and only an explicit false gives false: an
                    // indeterminate (null) checkbox selects the device.
                    it.IsSelected = chk.IsChecked == false ? false : true;
                }
            }
            FilterAllDevice();
        }
        /// <summary>
        /// Row checkbox, whose Tag carries the device Guid. It updates both the row copy and the
        /// Discover device, then UpdateSelected recounts from the Discover list; with no Tag
        /// nothing changes.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk.Tag==null)
            {
                return;
            }
            foreach (var item in m_AddCameraFromIPData.ListDevices)
            {
                if (item.Guid==chk.Tag.ToString())
                {
                    item.IsSelected = chk.IsChecked == false ? false : true;
                }
            }
           var DiscoverItem= Discover.GetInstance(false).devList.FirstOrDefault(s => s.Guid == chk.Tag.ToString());
            if (DiscoverItem!=null)
            {
                DiscoverItem.IsSelected = chk.IsChecked == false ? false : true;
            }
            UpdateSelected();
        }
        /// <summary>
        /// InitDevice is reset before the bWait check, so even a call refused because a scan is
        /// running clears it. If StartDiscover returns false, the method returns without waiting,
        /// and the button state set above is left as set.
        /// </summary>
        public void ScanBlock()
        {
            InitDevice = new List<string>();
            if (this.bWait) return;

            m_AddCameraFromIPData.ClickEnable = false;
            m_AddCameraFromIPData.DiscoverContent = "STOP";
            if (!Discover.GetInstance(true).StartDiscover())
                return;
            if (Discover.GetInstance(false).CurrIP == "")
            {
                Discover.GetInstance(false).CurrIP = Discover.GetInstance(false).GetLocalIP();
            }
            WaitScanBlockAsync();
        }
       
        /// <summary>
        /// async void, so ScanBlock does not wait for it. It polls bWait every two seconds, and the
        /// busy indicator is removed when the using block disposes it. Example: if bWait is cleared
        /// half a second into a delay, the indicator stays up for about 1.5 seconds more.
        /// </summary>
        public async void WaitScanBlockAsync()
        {

            bWait = true;
            m_AddCameraFromIPData.ClickEnable = false;
            using (new BusyScreenIndicator(this, "Scanning...", false))
            {
                while (this.bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    
                }
            }
            // Re-enabled only after the indicator is gone, in addition to the earlier enable in
            // Discover_ScanNetworkFinished.
            m_AddCameraFromIPData.ClickEnable = true;
        }
        /// <summary>
        /// Order on scan end: initialize factory-default devices (unless SkipInitialize),
        /// authenticate with the stored password (unless SkipLogin or the password is empty),
        /// rebuild the grid, then release the wait. Init and MultipleDeviceAuthenticate only start
        /// threads, so FilterAllDevice may capture states before those threads finish.
        /// </summary>
        private void Discover_ScanNetworkFinished()
        {
            // True when at least one discovered device is still factory default.
            var FactoryDeviceCount = Discover.GetInstance(false).devList.Any(s => s.IsFactoryDefault.Equals(true));
            if (FactoryDeviceCount && !DeviceList.SkipInitialize)
            {
                Init();
            }
            if (!DeviceList.SkipLogin)
            {
                if (!string.IsNullOrEmpty(DeviceList.LoginPassword))
                {
                    MultipleDeviceAuthenticate();
                }
            }
            FilterAllDevice();
            this.bWait = false;
            m_AddCameraFromIPData.ClickEnable = true;
            m_AddCameraFromIPData.DiscoverContent = "REDISCOVER";
        }

        /// <summary>
        /// Raised per device during a scan, with the MyDevice as sender; divceCount is not used.
        /// Dispatcher.Invoke runs FilterOneDevice synchronously on the UI thread because it
        /// replaces the bound collection. A sender that is not a MyDevice is ignored.
        /// </summary>
        private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
            var dev = sender as MyDevice;

            virew.libResult.Dispatcher.Invoke(() =>
            {
                if (dev != null)
                {
                    this.FilterOneDevice(dev);
                }
            });
        }
        /// <summary>
        /// A null Guid attaches the progress handler to every device in devList under lockObj;
        /// otherwise only to the device with that Guid.
        /// </summary>
        private void BingProgressStatusChanged(string Guid)
        {
            if (Guid == null)
            {
                lock (Discover.lockObj)
                {
                    foreach (var item in Discover.GetInstance(false).devList)
                    {
                        item.ProgressStatusChanged += Devc_ProgressStatusChanged;
                    }
                }
                return;
            }
            Device dev = null;
            lock (Discover.lockObj)
            {
                 dev = Discover.GetInstance(false).devList.First(d => d.Guid == Guid);
            }

            if (dev != null)
            {
                dev.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }
        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
        }
        #region ---------------Init
        /// <summary>
        /// Creates one system log entry per call, whose id is the parent for every per-device
        /// detail entry. It starts one background thread per device that is factory default, not
        /// logged in, and whose IP is not yet in InitDevice. FirmwareUpdate is fixed at true, so
        /// the array always carries "True" at index 5 and InitializeDevice1 always runs its HTTPS
        /// step after a successful login.
        /// </summary>
        private void Init()
        {

            bool FirmwareUpdate = true;
            bool httpOnly = DeviceList.IsHTTPSOnly;
           
           // A snapshot list, so the loop below is not affected by devList changing while threads
           // start.
           var  devices = Discover.GetInstance(false).devList.Where(s => s.IsFactoryDefault.Equals(true)).ToList();
            #region AddData to SystemLog
            var systemMID = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD,
              LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));

            #endregion

            #region InitandFirmwareUpdate
            // InitDevice keeps a second ScanNetworkFinished in the same scan session from starting
            // another thread for an address already being initialized.
            foreach (var devc in devices)
            {
                if (!devc.Logined && devc.IsFactoryDefault && !InitDevice.Contains(devc.IpAddr))
                {
                    var thread = new System.Threading.Thread(InitializeDevice1);
                    thread.Name = devc.MacAddr;
                    thread.IsBackground = true;
                    // The thread gets one string array, and InitializeDevice1 reads it by
                    // position: [0] Guid, [1] login name, [2] system log id, [3] password, [4]
                    // HTTPS-only flag, [5] firmware flag. A change to the order here needs the
                    // same change there. bool.ToString gives "True" or "False", which is what the
                    // checks on the other side compare against.
                    thread.Start(new string[] { devc.Guid, devc.LoginName, systemMID.ToString(), DeviceList.InitializePassWord, httpOnly.ToString(), FirmwareUpdate.ToString() });
                    InitDevice.Add(devc.IpAddr);
                }
            }
            #endregion
        }

        private void InitializeDevice1(object obj)
        {
            // Fields are positional, matching the array built in Init: Guid; login name; log id;
            // password; HTTPS-only; firmware flag.
            string[] strArray = obj as string[];
            // The device is found again by Guid on this thread; if it is no longer in devList,
            // nothing happens, not even the LastOperate update.
            var devc = Discover.GetInstance(false).devList.FirstOrDefault(s => s.Guid == strArray[0]);

            if (devc != null)
            {
                // A return of 0 is treated as success; any other value goes to the failure branch,
                // which restores IsFactoryDefault.
                if (devc.InitializeDevice(strArray[1], strArray[3]) == 0)
                {

                    #region Initialized and logined
                    LogDetail devlogInit = new LogDetail(devc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
                    List<LogDetail> devmIdLogInit = new List<LogDetail>();
                    devmIdLogInit.Add(devlogInit);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[2]), devmIdLogInit);

                    devc.ProgressStatus = "Success";
                    devc.IsInitializeSuccess = true;
                    // Cleared right after a successful initialize, so later Init calls and the
                    // uninitialized counter no longer treat the device as factory default.
                    devc.IsFactoryDefault = false;
                    if (devc.Login(strArray[1], strArray[3], false) == 0)
                    {
                        devc.LoginName = strArray[1];
                        // The stored password is encrypted with the device's upper-case MAC and
                        // IP, and it is computed again after RefreshDevice with the values current
                        // at that point.
                        devc.LoginPSWD = Device.Encrypt(strArray[3], devc.MacAddrUpper, devc.IpAddr);

                        if (strArray[5].Equals("True"))
                        {
                            DeviceCLR.HttpsMode httpsMode = new DeviceCLR.HttpsMode();
                            httpsMode.port = 443;
                            httpsMode.mode = 1;
                            // Both ONVIF and stream modes follow the HTTPS-only flag: "True" gives
                            // 1, anything else 0. Example: httpOnly false arrives as "False", so
                            // both are 0 while port 443 and mode 1 are still sent.
                            httpsMode.onvifMode = strArray[4].Equals("True") ? 1 : 0;
                            httpsMode.streamMode = strArray[4].Equals("True") ? 1 : 0;

                            var result = devc.SetHttpsSettings(httpsMode, devc.MacAddr);
                            // After a one-second pause the device is logged into and refreshed
                            // again whatever SetHttpsSettings returned; only the log entry and the
                            // flags below depend on the result.
                            Thread.Sleep(1 * 1000);
                            devc.Login(strArray[1], strArray[3], false);
                            devc.RefreshDevice();

                            if (result.Equals(0))
                            {
                                LogDetail httpsLog = new LogDetail(devc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));//"Set HTTPS Succeeded"
                                List<LogDetail> httpsList_new = new List<LogDetail>();
                                httpsList_new.Add(httpsLog);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[2]), httpsList_new);

                                devc.ProgressStatus = "Success";
                                devc.IsHttpsSuceess = true;
                            }
                            else
                            {
                                LogDetail httpsLog = new LogDetail(devc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));//"Set HTTPS Failed"
                                List<LogDetail> httpsList_new = new List<LogDetail>();
                                httpsList_new.Add(httpsLog);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[2]), httpsList_new);

                                devc.ProgressStatus = "Failed";
                                devc.IsHttpsSuceess = false;
                            }
                        }

                        #region Device Login
                        LogDetail loginLog = new LogDetail(devc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));//"Login Succeeded"
                        List<LogDetail> devLoginmIdLog = new List<LogDetail>();
                        devLoginmIdLog.Add(loginLog);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[2]), devLoginmIdLog);

                        devc.RefreshDevice();

                        // Keeps "Failed" if the HTTPS step set it, otherwise "Success". Example:
                        // HTTPS result non-zero gives "Failed" here even though login succeeded.
                        devc.ProgressStatus = devc.ProgressStatus == "Failed" ? "Failed" : "Success";
                        devc.IsAuthenticateSuccess = true;
                        // IsInitializeSuccess is true only between initialize and the end of a
                        // successful login; both login outcomes leave it false.
                        if (devc.IsInitializeSuccess)
                        {
                            devc.IsInitializeSuccess = false;
                           
                        }
                        devc.LoginPSWD = Device.Encrypt(strArray[3], devc.MacAddrUpper, devc.IpAddr);
                      
                        #endregion

                    }
                    else
                    {
                        #region Device Login Failed
                        LogDetail loginLog = new LogDetail(devc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
                        List<LogDetail> devLoginmIdLog = new List<LogDetail>();
                        devLoginmIdLog.Add(loginLog);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[2]), devLoginmIdLog);

                        devc.IsAuthenticateSuccess = false;
                        devc.IsInitializeSuccess = false;
                        devc.ProgressStatus = "Failed";
                        #endregion
                    }
                    #endregion

                }
                else
                {
                    #region Device Initialized Failed
                    LogDetail devlogInit = new LogDetail(devc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));//"Device Initialize Failed"
                    List<LogDetail> devmIdLogInit = new List<LogDetail>();
                    devmIdLogInit.Add(devlogInit);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[2]), devmIdLogInit);

                    devc.ProgressStatus = "Failed";
                    devc.IsInitializeSuccess = false;
                    // Restores the factory-default flag so the row and counters show the device as
                    // uninitialized again.
                    if (!devc.IsFactoryDefault)
                    {
                        devc.IsFactoryDefault = true;
                    }
                    #endregion
                }
             
                // Recorded on every path where the device was found, whatever the outcome.
                devc.LastOperate = "BtnInitialize";
            }
        }
        #endregion


        /// <summary>
        /// Incremental version of FilterAllDevice for one device arriving during a scan: it
        /// subscribes to selection changes, checks devList for entries sharing the MAC or IP, and
        /// increments the counters instead of recomputing them. Devices already in devList are made
        /// uncheckable and unselected.
        /// </summary>
        private void FilterOneDevice(MyDevice devc)
        {
            devc.PropertyChanged += DevicePropertyChanged;
            if (DeviceList.devList != null && DeviceList.devList.Count > 0)
            {
                var list = DeviceList.devList.FindAll(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr));
                if (list != null && list.Count > 0)
                {
                    devc.IsAllowCheck = false;
                    devc.IsSelected = false;
                    List<string> ids = new List<string>();
                    foreach (var item in list)
                    {
                        // An entry with the same model, MAC and IP marks the device as existing
                        // and stops the loop; entries met before it are recorded as conflicts.
                        // Example: list [A with same IP but another MAC, B exact] gives ids [A]
                        // and sets both IsExists and IsConflict.
                        if (item.Model.Equals(devc.Model) && item.MacAddrUpper.Equals(devc.MacAddrUpper) && item.IpAddr.Equals(devc.IpAddr))
                        {
                            devc.IsExists = true;
                            m_AddCameraFromIPData.ExitCount++;
                            break;
                        }
                        ids.Add(item.Guid);
                    }

                    devc.ConflictIds = ids;
                    if (ids != null && ids.Count > 0)
                    {
                        devc.IsConflict = true;
                        m_AddCameraFromIPData.ConflictCount++;
                    }
                }
            }
            // A factory-default device counts only as uninitialized; any other device can count as
            // both a network failure and unauthenticated.
            if (!devc.IsSameSubnet && !devc.IsFactoryDefault) m_AddCameraFromIPData.NetWorkFaileCount++;
            if (devc.IsFactoryDefault) m_AddCameraFromIPData.UninitializedCount++;
            if (!devc.Logined && !devc.IsFactoryDefault) m_AddCameraFromIPData.UnauthenticatedCount++;
            // A new collection is built and assigned, rather than adding to the existing one.
            var devs = new ObservableCollection<MyDevice>(m_AddCameraFromIPData.ListDevices);
            devs.Add(devc);
            m_AddCameraFromIPData.ListDevices = devs;
            // The total goes first: with 5 rows and 2 selected the label reads "5 / 2".
            m_AddCameraFromIPData.SelectedCount = string.Format("{1} / {0}", m_AddCameraFromIPData.CountSelected, m_AddCameraFromIPData.ListDevices.Count);
        }

        /// <summary>
        /// Rebuilds all rows from Discover's devList under lockObj, skipping Guids in Removedevices
        /// and copying each device's fields into a new MyDevice. Devices matching devList by MAC or
        /// IP are made uncheckable, and the Discover device itself is deselected too, so they
        /// cannot be added again. The counters are recomputed from zero, then UpdateSelected
        /// refreshes the selection count.
        /// </summary>
        private void FilterAllDevice()
        {
            int ExitCount = 0;
            int ConflictCount = 0;
            int NetWorkFaileCount = 0;
            int UnAuthenticatedCount = 0;
            int UnInitializedCount = 0;
            mydevices = new List<MyDevice>();
            lock (Discover.lockObj)
            { 

                foreach (var devc in Discover.GetInstance(false).devList)
                {

                    // The null and empty tests short-circuit before Contains, so an empty
                    // Removedevices keeps every device.
                    if (Removedevices == null || Removedevices.Count == 0 || !Removedevices.Contains(devc.Guid))
                    {
                        MyDevice myDevice = new MyDevice();
                        myDevice.ID = devc.ID;
                        myDevice.Guid = devc.Guid;
                        myDevice.Model = devc.Model;
                        myDevice.IsHoneywell = devc.IsHoneywell;
                        myDevice.IpAddr = devc.IpAddr;
                        myDevice.MacAddr = devc.MacAddr;
                        myDevice.Version = devc.Version;
                        myDevice.Status = devc.Status;
                        myDevice.IsFactoryDefault = devc.IsFactoryDefault;
                        myDevice.LoginName = devc.LoginName;
                        myDevice.LoginPSWD = devc.LoginPSWD;
                        myDevice.Logined = devc.Logined;
                        myDevice.IsPTZ = devc.IsPTZ;
                        myDevice.HostName = devc.HostName;
                        myDevice.FirmwareVersion = devc.FirmwareVersion;
                        myDevice.ProgressStatus = devc.ProgressStatus;
                        myDevice.IsOnVifMode = devc.IsOnVifMode;
                        myDevice.ProgressValue = devc.ProgressValue;
                        myDevice.ProgressStart = devc.ProgressStart;
                        myDevice.IsSameSubnet = devc.IsSameSubnet;
                        myDevice.IsSelected = devc.IsSelected;
                        myDevice.IsMotionSelected = devc.IsMotionSelected;
                        myDevice.IsFactoryDefaultPassword = devc.IsFactoryDefaultPassword;
                        myDevice.XAddr = devc.XAddr;
                        myDevice.PublicDevice = devc.PublicDevice;
                        myDevice.VAPackage = devc.VAPackage;
                        if (DeviceList.devList != null && DeviceList.devList.Count > 0)
                        {
                            var list = DeviceList.devList.FindAll(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr));
                            if (list != null && list.Count > 0)
                            {
                                myDevice.IsAllowCheck = false;
                                myDevice.IsSelected = false;
                                devc.IsSelected = false;
                                List<string> ids = new List<string>();
                                foreach (var item in list)
                                {
                                    if (item.Model.Equals(item.Model) && item.MacAddrUpper.Equals(devc.MacAddrUpper) && item.IpAddr.Equals(devc.IpAddr))
                                    {
                                        myDevice.IsExists = true;
                                        ExitCount++;
                                        break;
                                    }
                                    // When the discovered device has no MAC, an entry sharing its
                                    // IP is not a conflict, while entries with a matching empty
                                    // MAC but another IP are. With a MAC, every matched entry
                                    // before an exact match is a conflict.
                                    if (string.IsNullOrEmpty(devc.MacAddrUpper))
                                    {
                                        if (!item.IpAddr.Equals(devc.IpAddr))
                                        {
                                            ids.Add(item.Guid);
                                        }
                                    }
                                    else
                                    {
                                        ids.Add(item.Guid);

                                    }
                                }

                                myDevice.ConflictIds = ids;
                                if (ids != null && ids.Count > 0)
                                {
                                    myDevice.IsConflict = true;
                                    ConflictCount++;
                                }
                            }
                        }
                        mydevices.Add(myDevice);
                        if (!devc.IsSameSubnet && !devc.IsFactoryDefault) NetWorkFaileCount++;
                        if (devc.IsFactoryDefault) UnInitializedCount++;
                        if (!devc.Logined && !devc.IsFactoryDefault) UnAuthenticatedCount++;
                    }

                }
            }
           

            // Assigned after the lock is released, as one new collection.
            m_AddCameraFromIPData.ListDevices = new ObservableCollection<MyDevice>(mydevices);
            m_AddCameraFromIPData.ExitCount = ExitCount;
            m_AddCameraFromIPData.ConflictCount = ConflictCount;
            m_AddCameraFromIPData.UninitializedCount = UnInitializedCount;
            m_AddCameraFromIPData.UnauthenticatedCount = UnAuthenticatedCount;
            UpdateSelected();
        }

        /// <summary>
        /// Recounts from Discover's devList under lockObj rather than from the grid rows. The
        /// static Device.DeviceCount ends equal to the count, and stays 0 when nothing is selected.
        /// </summary>
        public void UpdateSelected()
        {
            m_AddCameraFromIPData.CountSelected = 0;
            Device.DeviceCount = 0;
            lock (Discover.lockObj)
            { 
            foreach (var devc in Discover.GetInstance(false).devList)
            {
                if (devc.IsSelected)
                {
                    m_AddCameraFromIPData.CountSelected++;
                    Device.DeviceCount = m_AddCameraFromIPData.CountSelected;
                }
            }
            }

            m_AddCameraFromIPData.SelectedCount = string.Format("{1} / {0}", m_AddCameraFromIPData.CountSelected, m_AddCameraFromIPData.ListDevices.Count);
        }

        /// <summary>
        /// The result is set before OpenAdvance is changed.
        /// </summary>
        public void Back()
        {
            SetDialogResult(DialogResult.No);
            DeviceList.OpenAdvance = 1;
        }
        /// <summary>
        /// The button text chooses the branch: "REDISCOVER" clears the rows and starts a new scan;
        /// otherwise the running scan is stopped and clearing bWait ends the wait loop at its next
        /// poll. LoginDevices is reset in both branches, so every IP may be authenticated again
        /// when the next scan finishes.
        /// </summary>
        public void Rediscover()
        {
            LoginDevices = new Dictionary<string, string>();
            if (m_AddCameraFromIPData.DiscoverContent == "REDISCOVER")
            {
                m_AddCameraFromIPData.ListDevices = new ObservableCollection<MyDevice>();
                mydevices = new List<MyDevice>();

                ScanBlock();
                m_AddCameraFromIPData.DiscoverContent = "STOP";
            }
            else
            {
                Discover.GetInstance(false).StopDiscover();
                m_AddCameraFromIPData.DiscoverContent = "REDISCOVER";
                this.bWait = false;
            }
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.No);
        }
        /// <summary>
        /// exsitDevList ends as the same list object as DeviceList.devList, so the copies are
        /// appended to it directly, and DeviceList.devList must be non-null here. One parent log
        /// entry is created with result "Success", and each selected device gets its own detail
        /// entry under it; the copies are stored unselected.
        /// </summary>
        public void Add()
        {
            var exsitDevList = new List<Device>();
            exsitDevList = DeviceList.devList;
            var systemMID = string.Format("{0}", LogInterface.GetDynamicResByKey("LogCamerasAddRes"));
            var exsitLogMID = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_ADDDEVICEIP,
                     "Success", systemMID);
            foreach (var devc in Discover.GetInstance(false).devList)
            {
                if (devc.IsSelected)
                {
                    Device dev = new Device();
                    dev.ID = devc.ID;
                    dev.Guid = devc.Guid;
                    dev.Model = devc.Model;
                    dev.IsHoneywell = devc.IsHoneywell;
                    dev.IpAddr = devc.IpAddr;
                    dev.Version = devc.Version;
                    dev.Status = devc.Status;
                    dev.IsFactoryDefault = devc.IsFactoryDefault;
                    dev.LoginName = devc.LoginName;
                    dev.LoginPSWD = devc.LoginPSWD;
                    dev.Logined = devc.Logined;
                    dev.IsPTZ = devc.IsPTZ;
                    dev.HostName = devc.HostName;
                    dev.FirmwareVersion = devc.FirmwareVersion;
                    dev.ProgressStatus = devc.ProgressStatus;
                    dev.IsOnVifMode = devc.IsOnVifMode;
                    dev.ProgressValue = devc.ProgressValue;
                    dev.ProgressStart = devc.ProgressStart;
                    dev.IsSameSubnet = devc.IsSameSubnet;
                    dev.IsSelected = false;
                    dev.IsMotionSelected = devc.IsMotionSelected;
                    dev.IsFactoryDefaultPassword = devc.IsFactoryDefaultPassword;
                    dev.XAddr = devc.XAddr;
                    dev.PublicDevice = devc.PublicDevice;
                    dev.currOperate = devc.currOperate;
                    dev.VAPackage = devc.VAPackage;
                    dev.MacAddr = devc.MacAddr;

                    exsitDevList.Add(dev);

                    #region AddData to DeviceLog
                    LogDetail exsitDevLog = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogAddDeviceSuccessRes"));
                    List<LogDetail> devLogList = new List<LogDetail>();
                    devLogList.Add(exsitDevLog);
                    LogInterface.GetInstance().AddLogDetails(exsitLogMID, devLogList);
                    #endregion
                }
            }

            if (exsitDevList != null && exsitDevList.Count > 0)
            {
                DeviceList.devList = exsitDevList;
            }
            SetDialogResult(DialogResult.Yes);
        }

        /// <summary>
        /// IPs for which an authentication thread was started since the last Rediscover; only the
        /// keys are used.
        /// </summary>
        Dictionary<string, string> LoginDevices = new Dictionary<string, string>();
        /// <summary>
        /// Creates one authorization log entry, then under lockObj selects online devices not
        /// logged in, logged-in devices on the same subnet, and factory-default devices, and
        /// deselects the rest. Example: an online, logged-in device on another subnet that is not
        /// factory default ends deselected. It then starts a login thread for each selected online
        /// device that is either not logged in, or logged in on the same subnet.
        /// </summary>
        public void MultipleDeviceAuthenticate()
        {
            var systemMID = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_AUTHORIZATION,
                    string.Empty, LogInterface.GetDynamicResByKey("LogAuthenticateRes"));

            string _Password = DeviceList.LoginPassword;
            string _UserName = DeviceList.LoginUserName;

             lock (Discover.lockObj)
            { 
            foreach (var Device in Discover.GetInstance(false).devList)
            {
                bool IsMul = Device.Status.Equals(true) && Device.Logined.Equals(false);
                bool Isselected = (Device.Status.Equals(true) && Device.Logined.Equals(true)) ? (Device.IsSameSubnet.Equals(true)) : false;
                bool IsSameSubnet = (Device.Status.Equals(true) && Device.Logined.Equals(false)) ? Device.IsSameSubnet.Equals(false) : false;
                bool IsFactoryDefault = Device.IsFactoryDefault.Equals(true);

                if (IsMul || Isselected || IsSameSubnet || IsFactoryDefault)
                {
                    if (!Device.IsSelected)
                    {
                        Device.IsSelected = true;
                    }

                    if (!Discover.GetInstance(false).IsMultipleDevsAuthenticate)
                    {
                        Discover.GetInstance(false).IsMultipleDevsAuthenticate = true;
                    }
                }
                else if (Device.IsSelected)
                {
                    Device.IsSelected = false;
                }
            }
            } 
            // The flag is raised in the selection pass when at least one device qualifies and is
            // lowered again once the threads are started.
            if (Discover.GetInstance(false).IsMultipleDevsAuthenticate)
            {
                var list1 = (from ls in Discover.GetInstance(false).devList where ls.IsSelected && ls.Status.Equals(true) && ls.Logined.Equals(false) && ls.IsSameSubnet.Equals(true) select ls);
                var list2 = (from ls in Discover.GetInstance(false).devList where ls.IsSelected && ls.Status.Equals(true) && ls.Logined.Equals(true) && ls.IsSameSubnet.Equals(true) select ls);
                var list3 = (from ls in Discover.GetInstance(false).devList where ls.IsSelected && ls.Status.Equals(true) && ls.Logined.Equals(false) && ls.IsSameSubnet.Equals(false) select ls);
                if (list1.Count() > 0 || list2.Count() > 0 || list3.Count() > 0)
                {
                    var doDevices = (list1.Concat(list2)).Concat(list3);
                    foreach (var device in doDevices)
                    {
                        var vs = "";

                        // One thread per IP: an address already in LoginDevices is skipped until
                        // Rediscover resets the dictionary.
                        if (!LoginDevices.TryGetValue(device.IpAddr, out vs))
                        {
                            LoginDevices.Add(device.IpAddr, "");
                            ChangeAuthenticateThread(systemMID, _UserName, _Password, device);
                        }

                    }
                }
                Discover.GetInstance(false).IsMultipleDevsAuthenticate = false;
            }
        }
        #region-----------------singeDevices

        /// <summary>
        /// Starts a background thread named after the MAC that runs DeviceLogin with [MAC, user
        /// name, password, log id], and returns the given log id unchanged.
        /// </summary>
        private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
        {
            var thread = new System.Threading.Thread(DeviceLogin);
            thread.Name = dvc.MacAddr;
            thread.IsBackground = true;
            thread.Start(new string[] { dvc.MacAddr, _UserName, _Password, guid.ToString() });
            return guid;
        }

        /// <summary>
        /// Finds the device by MAC, not by Guid as InitializeDevice1 does; when several share a
        /// MAC, the first one is used. On success it stores the name and encrypted password and
        /// logs under the parent id. The factory-default-password flag is set only when the
        /// password equals the fixed literal compared below.
        /// </summary>
        private void DeviceLogin(object obj)
        {
            string[] strArray = obj as string[];
            var devc = Discover.GetInstance(false).devList.FirstOrDefault(s => s.MacAddr == strArray[0]);

            if (devc != null)
            {
                if (devc.Login(strArray[1], strArray[2], true) == 0)
                {

                    devc.LoginName = strArray[1];
                    devc.LoginPSWD = Device.Encrypt(strArray[2], devc.MacAddrUpper, devc.IpAddr);
                    if (strArray[2].Equals("1234"))
                    {
                        devc.IsFactoryDefaultPassword = true;
                    }
                    else
                    {
                        devc.IsFactoryDefaultPassword = false;
                    }
                    #region  Add Log
                    LogDetail devlogInit = new LogDetail(devc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));//"Login Succeeded"
                    List<LogDetail> devmIdLogInit = new List<LogDetail>();
                    devmIdLogInit.Add(devlogInit);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[3]), devmIdLogInit);

                    devc.RefreshDevice();
                    devc.ProgressStatus = "Success";
                    devc.IsAuthenticateSuccess = true;

                    if (devc.IsInitializeSuccess)
                    {
                        devc.IsInitializeSuccess = false;

                    }

                    #endregion
                }
                else
                {
                    #region  Add Log failed

                    LogDetail devlogInit = new LogDetail(devc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));//"Login Failed"
                    List<LogDetail> devmIdLogInit = new List<LogDetail>();
                    devmIdLogInit.Add(devlogInit);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(strArray[3]), devmIdLogInit);

                    devc.IsAuthenticateSuccess = false;
                    devc.ProgressStatus = "Failed";

                    #endregion
                }
                devc.LastOperate = "BtnAuth";
            }

        }
        #endregion
        #region DataGrid Button click

        /// <summary>
        /// Click on a row's status image. It makes that row's device the only selected one in
        /// Discover's list, opens the dialog that matches the image's resource path, and then
        /// handles conflicts. The dialogs find their mode in the static Device.EventName set just
        /// before each one opens.
        /// </summary>
        public void Resolve(object sender, EventArgs e)
        {
            Image btn = sender as Image;
            var selectedDevice = btn.DataContext as MyDevice;
            #region Flag
            if (selectedDevice == null) return;
            foreach (var item in Discover.GetInstance(false).devList)
            {
                if (item.Guid.Equals(selectedDevice.Guid))
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
           
            #endregion

            #region  dataGrid Ouput
            if (btn != null && btn.Source != null)
            {
                bool Uninitialized = btn.Source.ToString().Contains("/Resource/Uninitialized.png");
                bool networkFailure = btn.Source.ToString().Contains("/Resource/network failure.png");
                bool UnAuthenticated = btn.Source.ToString().Contains("/Resource/Unauthenticated.png");
                bool Ready = btn.Source.ToString().Contains("/Resource/Ready.png");
                // This check reads the row object's own IsSelected, not the Discover device
                // updated by the loop above.
                if (selectedDevice.IsSelected)
                {
                    if (Uninitialized)
                    {
                        var dialogMgr = IoC.Get<IDialogManager>();
                        Device.EventName = "InitializeNew";
                        dialogMgr.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
                    }
                    if (networkFailure)
                    {
                        var dialogMgr = IoC.Get<IDialogManager>();
                        Device.EventName = "IPAssignmentNew";
                        dialogMgr.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
                    }
                    if (UnAuthenticated || Ready)
                    {
                        // An image tagged "Ready" returns from the whole method, so neither the
                        // authenticate dialog nor the conflict handling below runs.
                        if (btn.Tag != null && btn.Tag.Equals("Ready"))
                        { return; };
                        var dialogMgr = IoC.Get<IDialogManager>();
                        Device.EventName = "AuthenticateNew";
                        dialogMgr.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));
                    }
                }
            }
          
            #endregion

            #region   ResolveConflict
            // ResolvedevList holds the discovered row first, then a copy of each conflicting
            // devList entry flagged IndataBase, all marked online and conflicting. This also runs
            // after any status dialog above, so one click can open two dialogs.
            if (selectedDevice != null && selectedDevice.ConflictIds != null && selectedDevice.ConflictIds.Count > 0)
            {
               
                    DeviceList.ResolvedevList.Clear();
                    selectedDevice.Status = true;
                    selectedDevice.IsConflict = true;
                    DeviceList.ResolvedevList.Add(selectedDevice);
                    foreach (var Guid in selectedDevice.ConflictIds)
                    {
                        var mdevice = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(Guid));
                        if (mdevice != null)
                        {
                            MyDevice dev = new MyDevice();
                            dev.ID = mdevice.ID;
                            dev.Guid = mdevice.Guid;
                            dev.Model = mdevice.Model;
                            dev.IpAddr = mdevice.IpAddr;
                            dev.MacAddr = mdevice.MacAddr;
                            dev.Status = true;
                            dev.IndataBase = true;
                            dev.IsConflict = true;
                            DeviceList.ResolvedevList.Add(dev);
                        }
                    }
                    var dialogMgr = IoC.Get<IDialogManager>();
                    var res = dialogMgr.ShowCustomDialog<ConflictingCameraViewModel>(LogInterface.GetDynamicResByKey("AddCameraIPDiscoverTip"));
                    if (res.Result.Equals(DialogResult.Yes))
                    {
                        // After Yes, entries not in the database whose Status is false and that
                        // are still shown are added to Removedevices, so FilterAllDevice leaves
                        // them out.
                        foreach (var item in DeviceList.ResolvedevList)
                        {
                            if (!item.IndataBase)
                            {
                                if (!item.Status)
                                {
                                    if (mydevices.FirstOrDefault(x => x.Guid.Equals(item.Guid)) != null)
                                    {
                                        Removedevices.Add(item.Guid);
                                    }
                                }
                            }
                        }

                        FilterAllDevice();
                        DeviceList.ResolvedevList.Clear();
                            // The grid is given an empty collection and then a fresh one built
                            // from the rows FilterAllDevice just produced.
                            m_AddCameraFromIPData.ListDevices = new ObservableCollection<MyDevice>();
                            Thread.Sleep(1);
                            m_AddCameraFromIPData.ListDevices = new ObservableCollection<MyDevice>(mydevices);


                    }
                
               

            }


            #endregion
        }
        #endregion

        /// <summary>
        /// Attached in FilterOneDevice. It adjusts CountSelected by one on each IsSelected change
        /// instead of recounting, and UpdateSelected later overwrites it with a full recount.
        /// Example: 2 selected of 5 rows, one unchecked, gives "5 / 1".
        /// </summary>
        private void DevicePropertyChanged(object dev, PropertyChangedEventArgs e)
        {
            Device device = dev as Device;
            string propertyName = e.PropertyName;
            if (propertyName == "IsSelected")
            {
                if (device.IsSelected)
                {
                    m_AddCameraFromIPData.CountSelected++;
                }
                else
                {
                    m_AddCameraFromIPData.CountSelected--;
                }
                m_AddCameraFromIPData.SelectedCount = string.Format("{1} / {0}", m_AddCameraFromIPData.CountSelected, m_AddCameraFromIPData.ListDevices.Count);
            }
        }
    }
}
