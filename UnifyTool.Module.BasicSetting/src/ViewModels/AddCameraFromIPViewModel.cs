/*
 * Runs a network discovery of devices, shows the results with their state and counts, and adds the
 * selected devices to the shared DeviceList.devList. OnLoaded subscribes to the Discover
 * singleton's scan events and starts a scan through ScanBlock. WaitScanBlockAsync then keeps a
 * busy screen up until Discover_ScanNetworkFinished clears bWait. When a scan finishes,
 * factory-default devices can be initialized (Init, InitializeDevice1) and devices logged in
 * (MultipleDeviceAuthenticate, DeviceLogin) on background threads, and each result is written
 * under one task log entry per batch. FilterAllDevice rebuilds the bound MyDevice copies from
 * Discover's device list under Discover.lockObj, and runs again on scan, progress, selection and
 * resolve events. Add merges the stored devices with the selected copies into a new
 * DeviceList.devList and closes the dialog.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Caliburn.Micro screen used as a dialog; Back, Cancel and Add close it through the dialog
    /// parent.
    /// </summary>
    [ViewModel]
    public class AddCameraFromIPViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Set by the hosting dialog; SetDialogResult dereferences it, so it must be set before
        /// Back, Cancel or Add is called.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// True while a scan is being waited on. WaitScanBlockAsync polls it, and
        /// Discover_ScanNetworkFinished and the STOP branch of Rediscover clear it. ScanBlock
        /// returns early while it is set, so only one wait loop runs at a time.
        /// </summary>
        private bool bWait = false;
        /// <summary>
        /// The loaded view. Scan and progress callbacks use its libResult dispatcher to reach the
        /// UI thread, so it must be set before those events arrive.
        /// </summary>
        private AddCameraFromIPView virew;
        //设备列表数据
        private AddCameraFromIPData m_AddCameraFromIPData = new AddCameraFromIPData();

        /// <summary>
        /// Result of the last FilterAllDevice pass; it is the same list object handed to
        /// ListDevices, and Add, Resolve and Rediscover read or replace it.
        /// </summary>
        private List<MyDevice> mydevices = new List<MyDevice>();

        //排序结果集
        private Dictionary<string, int> devIndexs = new Dictionary<string, int>();

        //被过滤的设备列表
        private List<string> Removedevices = new List<string>();




        //已经初始化的设备列表
        List<string> InitDevice = new List<string>();

        //已经尝试连接的设备记录


        Dictionary<string, string> LoginDevices = new Dictionary<string, string>();
        /// <summary>
        /// ListDevices starts as an empty list, so ChkAll, UpdateSelected and the count text work
        /// before any scan result exists.
        /// </summary>
        public AddCameraFromIPViewModel()
        {
            m_AddCameraFromIPData.ListDevices = new List<MyDevice>();
        }

        /// <summary>
        /// Runs when Caliburn has attached the view. Resetting InitDevice lets devices whose IPs
        /// were initialized during an earlier load be initialized again.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            virew = GetView() as AddCameraFromIPView;
            // Only the ColumnSelection element gets the data object as its DataContext here.
            virew.ColumnSelection.DataContext = m_AddCameraFromIPData;
            InitDevice = new List<string>();
        }
        /// <summary>
        /// Passes the result to DialogParent, which closes the dialog with it.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        /// <summary>
        /// 初始化页面
        /// </summary>
        public void OnLoaded()
        {
            // Set before ScanBlock starts the discovery below, so that run already sees the value.
            DeviceList.ScanType = 1;
            virew = GetView() as AddCameraFromIPView;
            // These subscriptions are added on every OnLoaded; the closed dialog lets go of them and
            // of its range (ScanType 1), so a later scan neither reaches it nor keeps to its range.
            Discover.GetInstance().ScanNetworkOrRefreshFinished += Discover_ScanNetworkOrRefreshFinished;
            // ScanNetworkFinished drives the end-of-scan work (initialize, log in, rebuild), while
            // ScanNetworkOrRefreshFinished refreshes the list for each device that is found or
            // refreshed.
            Discover.GetInstance().ScanNetworkFinished += Discover_ScanNetworkFinished;
            virew.Unloaded += (sender, e) =>
            {
                Discover.GetInstance().ScanNetworkOrRefreshFinished -= Discover_ScanNetworkOrRefreshFinished;
                Discover.GetInstance().ScanNetworkFinished -= Discover_ScanNetworkFinished;
                DeviceList.ScanType = 0;
            };
            // Starts the first scan as soon as the page loads, without a button click.
            ScanBlock();
        }

        //全选搜索出来的设备列表
        public void ChkAll(object sender, EventArgs e)
        {
            // Only rows with IsAllowCheck are changed, which are devices not already in
            // DeviceList.devList. The flag is set on the Discover device rather than on the
            // MyDevice copy, and FilterAllDevice then rebuilds the copies so the rows show it.
            CheckBox chkAll = sender as CheckBox;
            foreach (MyDevice dvc in m_AddCameraFromIPData.ListDevices)
            {
                if (dvc.IsAllowCheck)
                {
                    Device d = Discover.GetInstance().devList.First(s => s.Guid == dvc.Guid);
                    // A three-state box in its null state counts as checked: !(null == false)
                    // gives true, as does true; only false clears the selection.
                    d.IsSelected = !(chkAll.IsChecked == false);
                }
            }
            FilterAllDevice();

        }
        /// <summary>
        /// 选择单个设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ChOneData(object sender, EventArgs e)
        {
            // The checkbox Tag carries the device Guid; without a Tag the click changes nothing.
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null)
            {
                return;
            }

            // The flag is set on both the shown copy and the Discover device, because
            // UpdateSelected counts the Discover list and the next FilterAllDevice pass rebuilds
            // the copies from it.
            foreach (Device device in m_AddCameraFromIPData.ListDevices)
            {
                if (device.Guid == chk.Tag.ToString())
                {
                    device.IsSelected = !(chk.IsChecked == false);
                }
            }

            Device devc1 = Discover.GetInstance().devList.FirstOrDefault(s => s.Guid == chk.Tag.ToString());
            if (devc1 != null)
            {
                devc1.IsSelected = !(chk.IsChecked == false);
            }
            // Only the selection count is refreshed here; the rows are not rebuilt.
            UpdateSelected();
        }
        /// <summary>
        /// 主页面中的扫描结果没有返回之前，界面显示block
        /// </summary>
        public void ScanBlock()
        {
            // Cleared on every scan request, even one that returns because a wait is already
            // running, so devices initialized in an earlier scan are eligible again.
            InitDevice = new List<string>();
            if (bWait)
            {
                return;
            }
            // Disables the button and sets the caption to STOP; Rediscover branches on this
            // caption to decide between stopping and restarting.
            m_AddCameraFromIPData.ClickEnable = false;
            m_AddCameraFromIPData.DiscoverContent = "STOP";

            // When StartDiscover returns false, no wait loop starts and bWait stays false.
            if (!Discover.GetInstance(true).StartDiscover())
            {
                return;
            }
            // Only an empty string is replaced with the local address; a null CurrIP is left as
            // is.
            if (Discover.GetInstance().CurrIP == "")
            {
                Discover.GetInstance().CurrIP = Discover.GetInstance().GetLocalIP();
            }
            // This async void call is not awaited, so ScanBlock returns at once and the busy
            // screen stays up on its own until the scan ends.
            WaitScanBlockAsync();
        }
        /// <summary>
        /// 搜索设备网络列表是异步操作，
        /// 点击添加按钮，需要阻塞界面，等待扫描完成后再显示添加界面
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            // Set here and not in ScanBlock. An async void method runs synchronously up to its
            // first await, so bWait is already true when ScanBlock returns.
            bWait = true;
            m_AddCameraFromIPData.ClickEnable = false;
            // Disposing the indicator closes the busy screen. The flag is checked every 2 seconds,
            // so the screen can stay up to 2 seconds after bWait clears: if it clears 0.5 s after
            // a check, the screen closes about 1.5 s later.
            using (new BusyScreenIndicator(this, "Scanning...", false))
            {
                while (bWait)
                {
                    await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
            // Re-enables the button after the busy screen closes; Discover_ScanNetworkFinished has
            // usually set it already.
            m_AddCameraFromIPData.ClickEnable = true;
        }

        /// <summary>
        /// 扫描结果完成
        /// </summary>
        private void Discover_ScanNetworkFinished()
        {

            List<Device> devlist = Discover.GetInstance().devList;
            // Init runs only when at least one discovered device reports factory default and
            // DeviceList.SkipInitialize is false.
            bool flag = Discover.GetInstance().devList.Any(s => s.IsFactoryDefault.Equals(true));
            List<Device> dvList = Discover.GetInstance().devList;
            if (flag && DeviceList.SkipInitialize == false)
            {
                Init();
            }
            // Logins start only when SkipLogin is false and a login password is configured. Init's
            // worker threads may still be running at this point.
            if (DeviceList.SkipLogin == false && !string.IsNullOrEmpty(DeviceList.LoginPassword))
            {
                MultipleDeviceAuthenticate();
            }
            // The list is rebuilt before bWait is cleared, so the busy screen closes onto current
            // results.
            FilterAllDevice();

            // Clearing the flag ends the polling loop in WaitScanBlockAsync at its next 2-second
            // check.
            bWait = false;
            m_AddCameraFromIPData.ClickEnable = true;
            // With the caption back to REDISCOVER, the next Rediscover click starts a new scan
            // instead of stopping one.
            m_AddCameraFromIPData.DiscoverContent = "REDISCOVER";
        }

        /// <summary>搜索设备</summary>
        /// <param name="sender"></param>
        /// <param name="divceCount"></param>
        private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
            // The sender is a Device for per-device events; for any other sender only the list is
            // refreshed.
            Device dev = sender as Device;
            // Dispatcher.Invoke is synchronous, so the raising thread waits until the UI thread
            // has rebuilt the list.
            virew.libResult.Dispatcher.Invoke(new Action(() =>
            {
                FilterAllDevice();

            }));

            if (dev != null)
            {
                // Attaches the progress handler to that device so later progress changes refresh
                // the rows.
                BingProgressStatusChanged(dev.Guid);

            }
        }
        /// <summary>
        /// With a null Guid, every device in Discover's list gets the handler under the lock.
        /// Otherwise only the device with that Guid gets it.
        /// </summary>
        private void BingProgressStatusChanged(string Guid)
        {
            if (Guid == null)
            {

                lock (Discover.lockObj)
                {

                    foreach (var dev in Discover.GetInstance().devList)
                    {
                        dev.ProgressStatusChanged += Devc_ProgressStatusChanged;
                    }

                }
            }
            else
            {
                Device devc = null;

                lock (Discover.lockObj)
                {
                    // The lock covers only the lookup; the handler is attached after the lock is
                    // released.
                    devc = Discover.GetInstance().devList.First(d => d.Guid == Guid);
                }
                if (devc != null)
                {
                    devc.ProgressStatusChanged += Devc_ProgressStatusChanged;
                }
            }
        }
        /// <summary>添加设备</summary>
        /// <param name="sender"></param>
        /// <param name="progress"></param>
        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            //更改进度条的状态

            virew.libResult.Dispatcher.Invoke(new Action(() =>
            {
                // Runs on the UI thread through the dispatcher. The list is rebuilt only when the
                // device has a row, so devices hidden through Resolve do not trigger a rebuild.
                Device dev = sender as Device;
                if (m_AddCameraFromIPData.ListDevices.Find(a => a.Guid == dev.Guid) != null)
                {
                    FilterAllDevice();
                }
            }));
        }


        /// <summary>
        /// 批量初始化设备(添加线程中，使扫描速度更快)
        /// </summary>
        private void Init()
        {
            //网络搜索中有未初始化的摄像机， 则初始化此设备的密码
            bool isHTTPSOnly = DeviceList.IsHTTPSOnly;


            // A separate list of the factory-default devices, taken with ToList, so the loop below
            // does not enumerate Discover's list directly.
            List<Device> unInitedDev = Discover.GetInstance().devList.Where(s => s.IsFactoryDefault.Equals(true)).ToList();

            // One task log entry covers the whole batch and is written as a success up front. Its
            // Guid goes to each thread so the per-device details attach to this entry.
            Guid g_InitTask = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD,
                    LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
            foreach (Device devc in unInitedDev)
            {
                //设备初始化
                if (!devc.Logined && devc.IsFactoryDefault && !InitDevice.Contains(devc.IpAddr))
                {
                    // One background thread per device, named after its MAC. Background threads do
                    // not keep the process alive when it exits.
                    Thread t = new Thread(new ParameterizedThreadStart(InitializeDevice1))
                    {
                        Name = devc.MacAddr,
                        IsBackground = true
                    };
                    // The thread argument is one string array read by InitializeDevice1: [0]
                    // Guid, [1] initialize user, [2] log task Guid, [3] new password, [4] HTTPS-only
                    // flag, [5] the literal true. For example { g1, admin, t1, pw, False, True }
                    // initializes the device and applies the HTTPS settings with onvifMode and
                    // streamMode 0.
                    t.Start(new string[] { devc.Guid, DeviceList.InitializeUser, g_InitTask.ToString(), DeviceList.InitializePassWord, isHTTPSOnly.ToString(), true.ToString() });
                    // Recording the IP stops a second thread from starting for the same IP if the
                    // scan-finished event fires again before ScanBlock clears InitDevice.
                    InitDevice.Add(devc.IpAddr);
                }
            }
        }
        /// <summary>
        /// Worker-thread body started by Init. It finds the device by Guid, initializes it and then
        /// logs in with the new credentials; when _es[5] is "True" it also sets HTTPS. Every step
        /// adds a detail under the batch log entry, and LastOperate is set to BtnInitialize
        /// whichever path is taken. Nothing happens if the Guid is no longer in the list.
        /// </summary>
        private void InitializeDevice1(Object obj)
        {
            string[] _es = obj as string[];
            Device dvc = Discover.GetInstance().devList.FirstOrDefault(s => s.Guid == _es[0]);
            if (dvc != null)
            {
                // A return value of 0 is success; any other value takes the failure branch below.
                int result = dvc.InitializeDevice(_es[1], _es[3]);
                if (result == 0)
                {
                    //log 设备初始化
                    LogDetail InitDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
                    List<LogDetail> init_devs = new List<LogDetail>();
                    init_devs.Add(InitDev);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[2]), init_devs);

                    // Clearing IsFactoryDefault stops FilterAllDevice from counting the device as
                    // uninitialized and stops later Init calls from picking it up.
                    dvc.ProgressStatus = "Success";
                    dvc.IsInitializeSuccess = true;
                    dvc.IsFactoryDefault = false;

                    //设备初始化成功以后，需要登录一次修改设备密码
                    int loginResult = dvc.Login(_es[1], _es[3],false);
                    if (loginResult == 0)
                    {
                        dvc.LoginName = _es[1];
                        // The stored password is encrypted with the upper-case MAC and the IP. It
                        // is computed again after RefreshDevice below, with the values current at
                        // that point.
                        dvc.LoginPSWD = Device.Encrypt(_es[3], dvc.MacAddrUpper, dvc.IpAddr);
                        // bool.ToString gives "True", and Init always passes true here, so from
                        // Init the HTTPS step runs whenever the login succeeded.
                        if (_es[5].Equals("True"))
                        {
                            // Port 443 and mode 1 are fixed. With the HTTPS-only flag "True", both
                            // onvifMode and streamMode are 1; otherwise both are 0.
                            HttpsMode httpsMode = new HttpsMode();
                            httpsMode.port = 443;
                            httpsMode.mode = 1;
                            httpsMode.onvifMode = _es[4].Equals("True") ? 1 : 0;
                            httpsMode.streamMode = _es[4].Equals("True") ? 1 : 0;


                            int sethttpsResult = dvc.SetHttpsSettings(httpsMode, dvc.MacAddr);

                            //HTTPS 协议设置生效时间
                            Thread.Sleep(1000);
                            // Logs in again after the one-second pause and refreshes the device,
                            // whether or not the HTTPS call returned 0. This login's result is not
                            // checked.
                            dvc.Login(_es[1], _es[3], false);
                            dvc.RefreshDevice();
                            // Only the HTTPS call result picks the success or failure detail and
                            // sets IsHttpsSuceess.
                            if (sethttpsResult.Equals(0))
                            {
                                LogDetail SetHTTPSDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
                                List<LogDetail> httpslogs = new List<LogDetail>();
                                httpslogs.Add(SetHTTPSDev);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[2]), httpslogs);


                                dvc.ProgressStatus = "Success";


                                dvc.IsHttpsSuceess = true;
                            }
                            else
                            {
                                LogDetail SetHTTPSDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
                                List<LogDetail> httpslogs = new List<LogDetail>();
                                httpslogs.Add(SetHTTPSDev);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[2]), httpslogs);

                                dvc.ProgressStatus = "Failed";
                                dvc.IsHttpsSuceess = false;

                            }
                        }
                        //设备登陆成功之后，获取设备的信息
                        LogDetail LoginDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
                        List<LogDetail> login_devs = new List<LogDetail>();
                        login_devs.Add(LoginDev);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[2]), login_devs);
                        // Refreshes the device information after the login detail has been logged.
                        dvc.RefreshDevice();
                        // This is reached whether or not the HTTPS step succeeded; a Failed status
                        // set above is kept.
                        dvc.ProgressStatus = dvc.ProgressStatus == "Failed" ? "Failed" : "Success";
                        // IsInitializeSuccess is true only from the end of initialization until
                        // this point; once login succeeds, IsAuthenticateSuccess replaces it.
                        dvc.IsAuthenticateSuccess = true;
                        if (dvc.IsInitializeSuccess)
                        {
                            dvc.IsInitializeSuccess = false;
                        }
                        // Computed again after RefreshDevice, so it uses the MAC and IP as they
                        // are now.
                        dvc.LoginPSWD = Device.Encrypt(_es[3], dvc.MacAddrUpper, dvc.IpAddr);
                    }
                    else
                    {
                        //log 设备登录失败
                        LogDetail LoginDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
                        List<LogDetail> login_devs = new List<LogDetail>();
                        login_devs.Add(LoginDev);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[2]), login_devs);
                        // The device stays out of the factory-default state even though this login
                        // failed, so it now counts as unauthenticated rather than uninitialized.
                        dvc.IsAuthenticateSuccess = false;
                        dvc.IsInitializeSuccess = false;
                        dvc.ProgressStatus = "Failed";
                    }
                }
                else
                {
                    //log 设备初始化失败
                    LogDetail InitDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));
                    List<LogDetail> init_devs = new List<LogDetail>();
                    init_devs.Add(InitDev);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[2]), init_devs);
                    // On failure, IsFactoryDefault is forced back to true so the device still
                    // counts as uninitialized. Its IP stays in InitDevice, so it is not retried
                    // until the next ScanBlock.
                    dvc.ProgressStatus = "Failed";
                    dvc.IsInitializeSuccess = false;
                    if (!dvc.IsFactoryDefault)
                    {
                        dvc.IsFactoryDefault = true;
                    }
                }
                // Set on both success and failure once the device was found.
                dvc.LastOperate = "BtnInitialize";
            }
        }


        /// <summary>
        /// 单个设备属性更改之后，状态判断
        /// </summary>
        /// <param name="devc"></param>
        private void FilterOneDevice(Device devc)
        {
            // Looks up the device's stored index when the device has not been removed.
            if (Removedevices == null || Removedevices.Count == 0 || !Removedevices.Contains(devc.Guid))
            {
                int index = 0;
                devIndexs.TryGetValue(devc.Guid, out index);
            }
        }

        /// <summary>
        /// 搜索完成以后，对所有搜索结果进行排序和一些前台显示状态的控制
        /// </summary>
        private void FilterAllDevice()
        {
            // Rebuilds the row list from scratch on every call and recounts. Existing means a
            // stored device with the same MAC and IP. Conflict means stored devices matching by
            // MAC or IP but not both. Uninitialized means factory default. Unauthenticated means
            // not logged in and not factory default.
            int existCount = 0;
            int conflictCount = 0;
            int differentnetsegmentCount = 0;
            int loginFail = 0;




            int unInitCount = 0;
            // A new list object every time, so earlier references such as a previous ListDevices
            // keep their old contents.
            mydevices = new List<MyDevice>() { };
            // Held for the whole pass so no other code that takes lockObj changes Discover's list
            // while rows are copied.
            lock (Discover.lockObj)
            {
                foreach (Device devc in Discover.GetInstance().devList)
                {
                    //设置设备所处当前显示界面的第几行
                    if (Removedevices == null || Removedevices.Count == 0 || !Removedevices.Contains(devc.Guid))
                    {
                        // Field-by-field copy. A new Device field that should reach the rows must
                        // be added here, and in Add for it to be kept.
                        MyDevice md = new MyDevice();
                        md.ID = devc.ID;
                        md.Guid = devc.Guid;
                        md.Model = devc.Model;
                        md.IsCydalia = devc.IsCydalia;
                        md.IpAddr = devc.IpAddr;
                        md.MacAddr = devc.MacAddr;
                        md.Version = devc.Version;
                        md.Status = devc.Status;
                        md.IsFactoryDefault = devc.IsFactoryDefault;
                        md.LoginName = devc.LoginName;
                        md.LoginPSWD = devc.LoginPSWD;
                        md.Logined = devc.Logined;
                        md.IsPTZ = devc.IsPTZ;
                        md.HostName = devc.HostName;
                        md.FirmwareVersion = devc.FirmwareVersion;
                        md.ProgressStatus = devc.ProgressStatus;
                        md.IsOnVifMode = devc.IsOnVifMode;
                        md.ProgressValue = devc.ProgressValue;
                        md.ProgressStart = devc.ProgressStart;
                        md.IsSameSubnet = devc.IsSameSubnet;
                        md.IsSelected = devc.IsSelected;
                        md.IsMotionSelected = devc.IsMotionSelected;
                        md.IsFactoryDefaultPassword = devc.IsFactoryDefaultPassword;
                        md.XAddr = devc.XAddr;
                        md.PublicDevice = devc.PublicDevice;

                        md.VAPackage = devc.VAPackage;
                        // Compares with devices already added: any stored entry whose upper-case
                        // MAC or IP equals the discovered one.
                        if (DeviceList.devList != null && DeviceList.devList.Count > 0)
                        {
                            List<Device> devlist = DeviceList.devList.FindAll(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr));
                            if (devlist != null && devlist.Count > 0)
                            {
                                // Any match makes the row uncheckable and unselected. Only the
                                // copy changes; the Discover device keeps its IsSelected, which
                                // UpdateSelected counts.
                                md.IsAllowCheck = false;
                                md.IsSelected = false;
                                List<string> ids = new List<string>();
                                foreach (Device v in devlist)
                                {
                                    // A stored entry with both the same MAC and the same IP marks
                                    // the row as existing, and the search stops there.
                                    if (v.Model.Equals(v.Model) && v.MacAddrUpper.Equals(devc.MacAddrUpper) && v.IpAddr.Equals(devc.IpAddr))
                                    {
                                        md.IsExists = true;
                                        existCount++;
                                        break;
                                    }
                                    else
                                    {
                                        // With a MAC, every non-exact match is a conflict. With an
                                        // empty MAC, entries with the same IP are not counted and
                                        // only entries matched by another route are: a stored
                                        // entry with the same IP but a different MAC is skipped,
                                        // while one with an empty MAC and another IP is added.
                                        if (string.IsNullOrEmpty(devc.MacAddrUpper))
                                        {
                                            if (!v.IpAddr.Equals(devc.IpAddr))
                                            {
                                                ids.Add(v.Guid);
                                            }
                                        }
                                        else
                                        {
                                            ids.Add(v.Guid);
                                        }
                                    }
                                }
                                md.ConflictIds = ids;
                                // A row is a conflict when at least one stored Guid was collected
                                // for it.
                                if (ids != null && ids.Count > 0)
                                {
                                    md.IsConflict = true; conflictCount++;
                                }
                            }
                        }


                        // Existing and conflicting devices still get a row; only devices listed in
                        // Removedevices are skipped.
                        mydevices.Add(md);
                        ///网段冲突
                        if (!devc.IsSameSubnet && !devc.IsFactoryDefault)
                        {
                            differentnetsegmentCount++;
                        }
                        ///未初始化
                        if (devc.IsFactoryDefault == true)
                        {
                            unInitCount++;
                        }
                        ///未认证
                        if ((!devc.Logined) && (!devc.IsFactoryDefault))
                        {
                            loginFail++;
                        }

                    }
                }
            }
            // Replaces the bound list with the new list object rather than changing the old one.
            m_AddCameraFromIPData.ListDevices = mydevices;
            m_AddCameraFromIPData.ExitCount = existCount;
            m_AddCameraFromIPData.ConflictCount = conflictCount;
            m_AddCameraFromIPData.UninitializedCount = unInitCount;
            m_AddCameraFromIPData.UnauthenticatedCount = loginFail;
            // Called last so the count text uses the new list's length.
            UpdateSelected();
        }

        /// <summary>
        /// Counts selected devices in Discover's list, not in the rows, so hidden and uncheckable
        /// devices still count when their flag is set. With none selected, both counters stay 0.
        /// </summary>
        public void UpdateSelected()
        {
            m_AddCameraFromIPData.CountSelected = 0;

            // A static counter shared by all Device users and reset on each call.
            Device.DeviceCount = 0;

            lock (Discover.lockObj)
            {
                foreach (Device devc in Discover.GetInstance().devList)
                {
                    if (devc.IsSelected)
                    {
                        m_AddCameraFromIPData.CountSelected = m_AddCameraFromIPData.CountSelected + 1;
                        Device.DeviceCount = m_AddCameraFromIPData.CountSelected;
                    }
                }
            }
            // The argument order is swapped in the format: 2 selected of 5 rows gives "5 / 2".
            m_AddCameraFromIPData.SelectedCount = string.Format("{1} / {0}", m_AddCameraFromIPData.CountSelected, m_AddCameraFromIPData.ListDevices.Count);
        }
        /// <summary>
        /// 手动输入添加设备界面的返回按钮（关闭当前对话框）
        /// </summary>
        public void Back()
        {
            // The dialog result is set first, and then OpenAdvance is set to 1.
            SetDialogResult(DialogResult.Canceled);
            DeviceList.OpenAdvance = 1;
        }
        /// <summary>重新发现 点击Rediscover按钮时，清空列表显示的设备，并进行扫描</summary>
        public void Rediscover()
        {
            // Clearing the record lets every device get a new login thread after the next scan.
            LoginDevices = new Dictionary<string, string>();
            // The caption shows whether a scan is running: REDISCOVER means idle, so a new scan
            // starts; any other caption stops the current one.
            if (m_AddCameraFromIPData.DiscoverContent == "REDISCOVER")
            {
                // Both the bound list and the snapshot become the same empty list until the next
                // FilterAllDevice pass.
                m_AddCameraFromIPData.ListDevices = mydevices = new List<MyDevice> { };
                ScanBlock();

                // Also set here because ScanBlock returns before setting it while a wait is
                // already running.
                m_AddCameraFromIPData.DiscoverContent = "STOP";
            }
            else
            {
                // Stops discovery and clears bWait so the busy screen closes at the next poll.
                Discover.GetInstance().StopDiscover();

                m_AddCameraFromIPData.DiscoverContent = "REDISCOVER";
                bWait = false;
            }
        }
        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Canceled);
        }
        /// <summary>
        /// 点击添加按钮
        /// </summary>
        public void Add()
        {
            // Rebuilds the rows first so the selection reflects the current Discover state.
            FilterAllDevice();

            // Rows for stored devices were unselected during the rebuild, so only new devices are
            // picked.
            List<MyDevice> md1 = mydevices.FindAll(x => x.IsSelected);
            // 获取设备信息
            List<Device> dvcs = new List<Device>();
            // Every stored device is copied into a new Device object; the selected devices are
            // then appended to the same list.
            foreach (Device d in DeviceList.devList)
            {
                Device devc = new Device();
                devc.ID = d.ID;
                devc.Guid = d.Guid;
                devc.Model = d.Model;
                devc.IsCydalia = d.IsCydalia;
                devc.IpAddr = d.IpAddr;
                devc.Version = d.Version;
                devc.Status = d.Status;
                devc.IsFactoryDefault = d.IsFactoryDefault;
                devc.LoginName = d.LoginName;
                devc.LoginPSWD = d.LoginPSWD;
                devc.Logined = d.Logined;
                devc.IsPTZ = d.IsPTZ;
                devc.HostName = d.HostName;
                devc.FirmwareVersion = d.FirmwareVersion;
                devc.ProgressStatus = d.ProgressStatus;
                devc.IsOnVifMode = d.IsOnVifMode;
                devc.ProgressValue = d.ProgressValue;
                devc.ProgressStart = d.ProgressStart;
                devc.IsSameSubnet = d.IsSameSubnet;
                devc.IsSelected = d.IsSelected;
                devc.IsMotionSelected = d.IsMotionSelected;
                devc.IsFactoryDefaultPassword = d.IsFactoryDefaultPassword;
                devc.XAddr = d.XAddr;
                devc.PublicDevice = d.PublicDevice;
                devc.currOperate = d.currOperate;
                devc.VAPackage = d.VAPackage;
                devc.MacAddr = d.MacAddr;
                dvcs.Add(devc);
            }


            // The message starts with the count: 3 selected devices give "3" followed by the
            // resource text.
            string d2  = string.Format("{0}{1}", md1.Count, LogInterface.GetDynamicResByKey("LogCamerasAddRes"));
            // One task entry for the whole add, with one detail per added device below.
            Guid g = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_ADDDEVICEIP, "Success", d2);

            foreach (MyDevice md2 in md1)
            {
                Device devc = new Device();
                devc.ID = md2.ID;
                devc.Guid = md2.Guid;
                devc.Model = md2.Model;
                devc.IsCydalia = md2.IsCydalia;
                devc.IpAddr = md2.IpAddr;
                devc.Version = md2.Version;
                devc.Status = md2.Status;
                devc.IsFactoryDefault = md2.IsFactoryDefault;
                devc.LoginName = md2.LoginName;
                devc.LoginPSWD = md2.LoginPSWD;
                devc.Logined = md2.Logined;
                devc.IsPTZ = md2.IsPTZ;
                devc.HostName = md2.HostName;
                devc.FirmwareVersion = md2.FirmwareVersion;
                devc.ProgressStatus = md2.ProgressStatus;
                devc.IsOnVifMode = md2.IsOnVifMode;
                devc.ProgressValue = md2.ProgressValue;
                devc.ProgressStart = md2.ProgressStart;
                devc.IsSameSubnet = md2.IsSameSubnet;
                devc.IsSelected = md2.IsSelected;
                devc.IsMotionSelected = md2.IsMotionSelected;
                devc.IsFactoryDefaultPassword = md2.IsFactoryDefaultPassword;
                devc.XAddr = md2.XAddr;
                devc.PublicDevice = md2.PublicDevice;
                devc.currOperate = md2.currOperate;
                devc.VAPackage = md2.VAPackage;
                devc.MacAddr = md2.MacAddr;
                dvcs.Add(devc);

                //添加日志
                LogDetail ADDDev = new LogDetail(devc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogAddDeviceSuccessRes"));
                List<LogDetail> add_devs = new List<LogDetail>();
                add_devs.Add(ADDDev);
                LogInterface.GetInstance().AddLogDetails(g, add_devs);

            }

            // The shared list is replaced only when it has at least one entry. With no stored and
            // no selected devices, DeviceList.devList is left untouched, but the dialog still
            // closes with SUCCESS.
            if (dvcs != null && dvcs.Count > 0)
            {
                DeviceList.devList = dvcs;
            }

            SetDialogResult(DialogResult.SUCCESS);
        }
        /// <summary>
        /// 选择设备，执行“授权”操作
        /// </summary>
        public void MultipleDeviceAuthenticate()
        {
            // One task log entry for this login batch, created with an empty result string.
            Guid g_Job = LogInterface.GetInstance().AddLogToSys(
              LogInterface.GetInstance().TASK_INFO_AUTHORIZATION, string.Empty, LogInterface.GetDynamicResByKey("LogAuthenticateRes"));

            #region 多选
            string password = DeviceList.LoginPassword;
            string Name = DeviceList.LoginUserName;
            List<Device> devclist = Discover.GetInstance().devList;
            List<MyDevice> existdevs = mydevices;
            // The selection pass runs under the lock and overwrites any user selection in
            // Discover's list.
            lock (Discover.lockObj)
            {

                foreach (Device devc in Discover.GetInstance().devList)
                {
                    // Online devices are selected when not logged in (in either subnet), when
                    // logged in and on the same subnet, or when factory default; all others are
                    // deselected.
                    bool IsNoLoginAndInSameSubnet = devc.Status.Equals(true) && devc.Logined.Equals(false);
                    bool IsLoginAndInSameSubnet = devc.Status.Equals(true) && devc.Logined.Equals(true) ? devc.IsSameSubnet.Equals(true) : false;
                    bool IsNoLoginAndInDefferentSubnet = devc.Status.Equals(true) && devc.Logined.Equals(false) ? devc.IsSameSubnet.Equals(false) : false;
                    bool IsFactoryDefault = devc.IsFactoryDefault.Equals(true);
                    if (IsNoLoginAndInSameSubnet || IsLoginAndInSameSubnet || IsNoLoginAndInDefferentSubnet || IsFactoryDefault)
                    {
                        if (devc.IsSelected == false)
                        {
                            devc.IsSelected = true;
                        }
                        // Set when at least one device matches; the thread section below runs only
                        // then.
                        if (Discover.GetInstance().IsMultipleDevsAuthenticate == false)
                        {
                            Discover.GetInstance().IsMultipleDevsAuthenticate = true;
                        }
                        continue;
                    }
                    else
                    {
                        if (devc.IsSelected == true)
                        {
                            devc.IsSelected = false;
                        }
                    }
                }
            }
            #endregion

            #region 创建线程
            if (Discover.GetInstance().IsMultipleDevsAuthenticate == true)
            {
                // The three groups filter on IsSelected, Status, Logined and IsSameSubnet but not
                // on IsFactoryDefault, so an online factory-default device that is not logged in
                // also gets a login thread.
                var noLoginDevs = Discover.GetInstance().devList.Where(s => s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(true));
                var LoginDevs = Discover.GetInstance().devList.Where(s => s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(true) && s.IsSameSubnet.Equals(true));
                var NoSubnetDevcs = Discover.GetInstance().devList.Where(s => s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(false));

                if (noLoginDevs.Count() > 0 || LoginDevs.Count() > 0 || NoSubnetDevcs.Count() > 0)
                {
                    // Threads start in group order: not logged in on the same subnet, then logged
                    // in on the same subnet, then not logged in on another subnet.
                    foreach (var dvc in noLoginDevs.Concat(LoginDevs).Concat(NoSubnetDevcs))
                    {
                        string s = "";
                        // Keyed by IP, so a device gets at most one login thread until Rediscover
                        // clears the record.
                        if (!LoginDevices.TryGetValue(dvc.IpAddr, out s))
                        {
                            LoginDevices.Add(dvc.IpAddr, "");
                            ChangeAuthenticateThread(g_Job, Name, password, dvc);
                        }
                    }
                }
                // Reset after starting the threads so the next call starts again from false.
                Discover.GetInstance().IsMultipleDevsAuthenticate = false;
            }
            #endregion
        }
        /// <summary>
        /// Starts one background login thread for the device and returns the Guid it was given,
        /// unchanged.
        /// </summary>
        private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
        {
            Thread t = new Thread(new ParameterizedThreadStart(DeviceLogin))
            {
                Name = dvc.MacAddr,
                IsBackground = true
            };
            // The thread argument is { MAC, user, password, logGuid }, read in DeviceLogin.
            t.Start(new string[] { dvc.MacAddr, _UserName, _Password, guid.ToString() });
            return guid;
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="obj"></param>
        private void DeviceLogin(Object obj)
        {
            string[] _es = obj as string[];
            // Found by MAC rather than Guid, so with duplicate MACs the first match in the list is
            // used.
            Device dvc = Discover.GetInstance().devList.FirstOrDefault(s => s.MacAddr == _es[0]);
            if (dvc != null)
            {
                int result = dvc.Login(_es[1], _es[2],true);
                if (result == 0)
                {

                    dvc.LoginName = _es[1];
                    dvc.LoginPSWD = Device.Encrypt(_es[2], dvc.MacAddrUpper, dvc.IpAddr);
                    // IsFactoryDefaultPassword is true only when the password used equals the
                    // literal tested here, and false otherwise.
                    if (_es[2].Equals("1234"))
                    {
                        dvc.IsFactoryDefaultPassword = true;
                    }
                    else
                    {
                        dvc.IsFactoryDefaultPassword = false;
                    }
                    LogDetail LoginDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
                    List<LogDetail> login_devs = new List<LogDetail>();
                    login_devs.Add(LoginDev);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[3]), login_devs);
                    // Refreshes the device information after the success detail has been logged.
                    dvc.RefreshDevice();

                    dvc.ProgressStatus = "Success";
                    dvc.IsAuthenticateSuccess = true;
                    // A successful login clears the flag left by a successful initialization.
                    if (dvc.IsInitializeSuccess)
                    {
                        dvc.IsInitializeSuccess = false;
                    }
                }
                else
                {
                    //记录登录失败日志
                    LogDetail LoginDev = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
                    List<LogDetail> login_devs = new List<LogDetail>();
                    login_devs.Add(LoginDev);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(_es[3]), login_devs);
                    // On failure, login name, password and selection are left unchanged.
                    dvc.IsAuthenticateSuccess = false;
                    dvc.ProgressStatus = "Failed";
                }
                dvc.LastOperate = "BtnAuth";
            }
        }
        /// <summary>
        /// ConflictResolution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Resolve(object sender, EventArgs e)
        {
            // The sender is the status image in a row, and its DataContext is that row's MyDevice.
            Image _img = sender as Image;
            MyDevice selectedDevice = _img.DataContext as MyDevice;
            if (selectedDevice == null)
            {
                //列表为空，此操作无意义
                return;
            }
            // Only the clicked device stays selected in Discover's list; every other device is
            // deselected.
            foreach (var dev in Discover.GetInstance().devList)
            {
                if (dev.Guid.Equals(selectedDevice.Guid))
                {
                    dev.IsSelected = true;
                    continue;
                }
                dev.IsSelected = false;
            }

            if (_img != null && _img.Source != null)
            {
                // The row's state is read from the image source path by substring match on the
                // resource file name.
                bool isUninitied = _img.Source.ToString().Contains("/Resource/Uninitialized.png");
                bool isDiff = _img.Source.ToString().Contains("/Resource/network failure.png");
                bool isUnLogin = _img.Source.ToString().Contains("/Resource/Unauthenticated.png");
                bool isReady = _img.Source.ToString().Contains("/Resource/Ready.png");
                // This is the row copy's flag, set by the last FilterAllDevice pass, not by the
                // loop above. An unchecked row therefore opens none of these dialogs.
                if (selectedDevice.IsSelected)
                {
                    if (isUninitied)//选中了未初始化的设备
                    {
                        IDialogManager dg = IoC.Get<IDialogManager>();
                        // The static EventName is set before each dialog opens.
                        Device.EventName = "InitializeNew";
                        dg.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
                    }
                    if (isDiff)//选中了ip地址不在同一网段的设备
                    {
                        IDialogManager dg = IoC.Get<IDialogManager>();
                        Device.EventName = "IPAssignmentNew";
                        dg.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
                    }
                    if (isUnLogin || isReady)//选中了未认证的设备
                    {
                        // A Ready image whose Tag is "Ready" returns here, which also skips the
                        // conflict handling below.
                        if (_img != null && _img.Tag != null && _img.Tag.Equals("Ready"))
                        {
                            return;
                        }
                        IDialogManager dg = IoC.Get<IDialogManager>();
                        Device.EventName = "AuthenticateNew";
                        dg.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));
                    }

                }
            }

            // Conflict handling runs after, and apart from, the status dialogs above.
            if (selectedDevice != null && selectedDevice.ConflictIds != null && selectedDevice.ConflictIds.Count > 0)
            {
                // The resolve list is rebuilt: the clicked row first, marked as not in the
                // database, then a copy of each conflicting stored device marked IndataBase.
                DeviceList.ResolvedevList.Clear();
                selectedDevice.Status = true;
                selectedDevice.IsConflict = true;
                DeviceList.ResolvedevList.Add(selectedDevice);
                foreach (var Guid in selectedDevice.ConflictIds)
                {
                    Device devc = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(Guid));
                    if (devc != null)
                    {
                        MyDevice md = new MyDevice();
                        md.ID = devc.ID;
                        md.Guid = devc.Guid;
                        md.Model = devc.Model;
                        md.IpAddr = devc.IpAddr;
                        md.MacAddr = devc.MacAddr;
                        md.Status = true;
                        md.IndataBase = true;
                        md.IsConflict = true;
                        DeviceList.ResolvedevList.Add(md);
                    }
                }
                IDialogManager dg = IoC.Get<IDialogManager>();
                var ba = dg.ShowCustomDialog<ConflictingCameraViewModel>(LogInterface.GetDynamicResByKey("AddCameraIPDiscoverTip"));
                // On SUCCESS, each non-database entry whose Status became false and that still has
                // a row goes into Removedevices, so later passes hide it.
                if (ba.Result.Equals(DialogResult.SUCCESS))
                {
                    foreach (MyDevice item in DeviceList.ResolvedevList)
                    {
                        if (!item.IndataBase)
                        {
                            if (!item.Status)
                            {

                                MyDevice m = mydevices.FirstOrDefault(x => x.Guid.Equals(item.Guid));
                                if (m != null)
                                {
                                    Removedevices.Add(item.Guid);
                                }

                            }
                        }
                    }
                    // Rebuilds without the removed devices, then clears the shared resolve list.
                    FilterAllDevice();
                    DeviceList.ResolvedevList.Clear();
                    // The bound list is set to an empty list and then back to the rebuilt list
                    // object.
                    m_AddCameraFromIPData.ListDevices = new List<MyDevice> { };
                    Thread.Sleep(1);
                    m_AddCameraFromIPData.ListDevices = mydevices;

                }
            }

        }

    }
}
