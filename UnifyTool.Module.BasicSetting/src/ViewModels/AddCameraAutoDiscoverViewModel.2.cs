/*
 * Runs a camera discovery dialog and adds the chosen cameras to the shared DeviceList.devList.
 * OnLoaded hooks two events on the Discover singleton and calls ScanBlock, which starts discovery
 * and leaves WaitScanBlockAsync polling bWait behind a busy overlay. Each device that is found
 * comes through Discover_ScanNetworkOrRefreshFinished and is checked against the stored list on
 * the UI dispatcher. When the scan ends, factory-default devices are initialized and eligible
 * devices are logged in on background threads, with every result written under a log task. Resolve
 * opens a status or conflict dialog for one row, and Add copies the selected devices into
 * DeviceList.devList; several methods lock Discover.lockObj while they walk Discover's devList.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Views;
using Log = UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using DeviceCLR;
namespace UnifyTool.Module.BasicSetting.ViewModels
{
   
    /// <summary>
    /// Caliburn.Micro screen for the dialog; it closes by passing a DialogResult to DialogParent
    /// and keeps all bound state in one AddCameraAutoDiscoverData instance.
    /// </summary>
    [ViewModel]
    public class AddCameraAutoDiscoverViewModel : Screen, IDialogScreen,INotifyPropertyChanged
    {
        /// <summary>
        /// SetDialogResult forwards to this without a null check, so it must be assigned before
        /// GoBack, Cancel or Add runs.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// View cached from GetView; later code uses it for the ColumnSelection binding, the
        /// libResult dispatcher and the Unloaded event.
        /// </summary>
        AddCameraAutoDiscoverView virew;
        /// <summary>
        /// Bound data for the dialog: the device list, the per-state counters, the selection text,
        /// the button label and ClickEnable.
        /// </summary>
        AddCameraAutoDiscoverData m_AddCameraAutoDiscoverViewData = new AddCameraAutoDiscoverData();
        /// <summary>
        /// MyDevice copies built by FilterAllDevice; Resolve looks up Guids here before it records
        /// a removal.
        /// </summary>
        List<MyDevice> mydevices = new List<MyDevice>();
        /// <summary>
        /// True while the busy overlay is up; ScanBlock returns early while it is set, so a second
        /// scan cannot start over a running one.
        /// </summary>
        bool bWait = false;
        /// <summary>
        /// Guids of discovered devices that FilterAllDevice leaves out; Resolve adds to it after
        /// the conflict dialog and nothing here clears it.
        /// </summary>
        List<string> Removedevices = new List<string>();
        /// <summary>
        /// IP addresses already queued for initialization, so DoRunsAsync starts at most one task
        /// per address between resets.
        /// </summary>
        List<string> InitDevice = new List<string>();
        public AddCameraAutoDiscoverViewModel()
        {
            // The list starts empty so bindings have a collection before any device is found.
            m_AddCameraAutoDiscoverViewData.ListDevices = new System.Collections.ObjectModel.ObservableCollection<Device>();
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The cast yields null if the view is another type, and the next line would then
            // throw.
            virew = this.GetView() as AddCameraAutoDiscoverView;
           
            // Only ColumnSelection gets the data object as DataContext here.
            virew.ColumnSelection.DataContext = m_AddCameraAutoDiscoverViewData;   
        }
        public void SetDialogResult(DialogResult result)
        {
            
            DialogParent.SetDialogResult(result);
        }
        protected override void OnViewReady(object view)
        {
           
        }
        /// <summary>
        /// Prepares the shared state for a fresh scan, subscribes to the discovery events and then
        /// starts the first scan.
        /// </summary>
        public void OnLoaded()
        {

            // ScanType is shared static state on DeviceList and is reset to 0 every time this
            // dialog loads.
            DeviceList.ScanType = 0;
            virew = this.GetView() as AddCameraAutoDiscoverView;
            // The handlers attach to the Discover singleton and are detached again when the view
            // unloads, however the dialog closes.
            Discover.GetInstance().ScanNetworkOrRefreshFinished += new Discover.DiscoverFinishedHandler(Discover_ScanNetworkOrRefreshFinished);
            // This event ends a scan; its handler clears bWait, which closes the busy overlay.
            Discover.GetInstance().ScanNetworkFinished += Discover_ScanNetworkFinished;
            virew.Unloaded += (sender, e) =>
            {
                Discover.GetInstance().ScanNetworkOrRefreshFinished -= Discover_ScanNetworkOrRefreshFinished;
                Discover.GetInstance().ScanNetworkFinished -= Discover_ScanNetworkFinished;
            };
        
            // The handlers must be attached before the scan starts, or the first results and the
            // finish event would be missed.
            ScanBlock();
          
        }
        /// <summary>
        /// Scan
        /// </summary>
        public void ScanBlock()
        {
            // The reset comes before the bWait check, so it also happens on a call that returns
            // early because a scan is still running.
            InitDevice = new List<string>();
            if (bWait) return;
            
            // The buttons stay disabled until WaitScanBlockAsync finishes its wait loop.
            m_AddCameraAutoDiscoverViewData.ClickEnable = false;

            // Rediscover compares this label text with the rediscover resource to decide whether
            // to start or stop a scan, so the label doubles as the scan state.
            m_AddCameraAutoDiscoverViewData.DiscoverContent = Log.LogInterface.GetDynamicResByKey("GenStopRes");
            m_AddCameraAutoDiscoverViewData.Reset();
            // The brand filter comes from the shared DeviceList and is applied before discovery
            // starts.
            Discover.GetInstance().SetFilter(DeviceList.FilterBrand);
            // When discovery does not start, the method returns at this point, so no busy overlay
            // is shown and no scan log entry is written.
            if (!Discover.GetInstance().StartDiscover())
                return;
            // CurrIP is filled with the local IP only when it is an empty string, so an address
            // set earlier is kept.
            if (Discover.GetInstance().CurrIP == "") Discover.GetInstance().CurrIP = Discover.GetInstance().GetLocalIP();
            // The async void call returns at its first await, so ScanBlock goes on at once while
            // the wait loop keeps running.
            WaitScanBlockAsync();
            // Writes a success entry for the scan task as soon as discovery has started, before
            // any results arrive.
            Log.LogInterface.GetInstance().AddLogToSys(Log.LogInterface.GetInstance().TASK_INFO_SCAN, Log.LogInterface.GetInstance().RESULTE_SUCCESS, Log.LogInterface.GetDynamicResByKey("LogScanningRes"));

        }
     
        /// <summary>
        /// Wait DarkScreen
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = true;
            m_AddCameraAutoDiscoverViewData.ClickEnable = false;

            // The using block disposes the indicator when the loop ends, and that removes the
            // overlay.
            using (var busy = new BusyScreenIndicator(this, Log.LogInterface.GetDynamicResByKey("ScanningRes"), false))
            {
                while (bWait) await Task.Delay(TimeSpan.FromSeconds(2));

            }

            // Runs only after the overlay is gone, so the buttons come back together with the
            // list.
            m_AddCameraAutoDiscoverViewData.ClickEnable = true;
        }
        /// <summary>
        /// Runs when a scan completes. Initialization blocks until its tasks end, then login
        /// threads are started but not awaited, and only then is bWait cleared, so the overlay
        /// covers initialization but not the logins.
        /// </summary>
        void Discover_ScanNetworkFinished()
        {

            // Initialization runs only if at least one discovered device is still factory default
            // and the shared SkipInitialize flag is false.
            if (Discover.GetInstance().devList.Any(s => s.IsFactoryDefault.Equals(true)) && !DeviceList.SkipInitialize)
                Init();
            // The login pass is skipped when DeviceList.SkipLogin is set.
            if (!DeviceList.SkipLogin)
              MultipleDeviceAuthenticate();
            this.bWait = false;
             // The label goes back to the rediscover text so the next click starts a new scan.
             m_AddCameraAutoDiscoverViewData.DiscoverContent = Log.LogInterface.GetDynamicResByKey("GenRediscoverRes");
            
        }   
        /// <summary>
        /// Runs once for each device reported by discovery. Only a MyDevice sender is handled; any
        /// other sender does nothing.
        /// </summary>
        void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
           var dev =sender as MyDevice;
           // Invoke runs FilterOneDevice on the UI thread and waits for it, because it replaces
           // the bound list and changes counters the view shows.
           virew.libResult.Dispatcher.Invoke(
           new Action(() =>
           {

               if (dev != null)
               {
                      FilterOneDevice(dev);
               }
           }));
            // The progress handler is attached after filtering, once the device is in the
            // displayed list.
            if (dev != null)
            {
                BingProgressStatusChanged(dev.MacAddr);

            }

        }
        /// <summary>
        /// Subscribes to the progress status changes of the devices
        /// </summary>
        /// <param name="macAddr"></param>
        void BingProgressStatusChanged(string macAddr)
        {

            if (macAddr == null)
            {
                // The lock keeps devList from changing while the handlers are attached.
                lock (Discover.lockObj)
                {
                    foreach (var device in Discover.GetInstance().devList)
                        device.ProgressStatusChanged += new Device.ProgressStatusChangedHandler(Devc_ProgressStatusChanged);

                }
            }
            else
            {
                Device dev = null;
                lock (Discover.lockObj)
                {
                    // The lookup runs under the lock; the handler is attached after the lock is
                    // released.
                    dev = Discover.GetInstance().devList.First(d => d.MacAddr == macAddr);

                }
                if (dev != null)
                    dev.ProgressStatusChanged += new Device.ProgressStatusChangedHandler(Devc_ProgressStatusChanged);

            }

        }

        /// <summary>
        /// When a device that is shown in the list reports progress, the whole bound list is
        /// rebuilt from Discover's devList so the row shows the new status.
        /// </summary>
        void Devc_ProgressStatusChanged(object sender, string progress)
        {
            var dev = sender as Device;
            var d = m_AddCameraAutoDiscoverViewData.ListDevices.FirstOrDefault(a => a.MacAddr == dev.MacAddr);

            if (d != null)
            {
                // Assigning a new collection replaces the list instead of editing it in place.
                m_AddCameraAutoDiscoverViewData.ListDevices = new System.Collections.ObjectModel.ObservableCollection<Device>(Discover.GetInstance().devList);

            }
        }
        /// <summary>
        /// 當指定設備掃描出來後過濾掃描出來的數據
        /// </summary>
        /// <param name="devc"></param>
        void FilterOneDevice(MyDevice devc)
        {
            // This subscription keeps CountSelected in step when a row's checkbox changes.
            devc.PropertyChanged += new PropertyChangedEventHandler(DevicePropertyChanged);
            if(DeviceList.devList != null && DeviceList.devList.Count > 0)
            {
                // MACs are compared in upper case, while IPs are compared as exact strings.
                var listRepeat = DeviceList.devList.FindAll(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr));
                if(listRepeat != null && listRepeat.Count > 0)
                {
                    // Any overlap, whether it is an existing entry or a conflict, disables the
                    // checkbox and clears the selection.
                    devc.IsAllowCheck = false;
                    devc.IsSelected = false;
                    List<string> conflictids = new List<string>();
                    foreach (var item in listRepeat)
                    {
                        if (item.Model.Equals(devc.Model) && item.MacAddrUpper.Equals(devc.MacAddrUpper) && item.IpAddr.Equals(devc.IpAddr))
                        {
                            devc.IsExists = true;
                            ++m_AddCameraAutoDiscoverViewData.ExitCount;
                            break;
                        }
                        else
                        {
                            
                            conflictids.Add(item.Guid);
                        }
                    }
                    devc.ConflictIds = conflictids;
                    if (conflictids != null && conflictids.Count > 0)
                    {
                        devc.IsConflict = true;
                        ++m_AddCameraAutoDiscoverViewData.ConflictCount;
                    }
                }   
            }
            // A factory-default device is counted as uninitialized only, never as a network
            // failure or as unauthenticated, so each of these checks excludes it.
            if (!devc.IsSameSubnet && !devc.IsFactoryDefault)
            {
                ++m_AddCameraAutoDiscoverViewData.NetWorkFaileCount;
            }

            if (devc.IsFactoryDefault)
            {
                ++m_AddCameraAutoDiscoverViewData.UninitializedCount;
            }

            if (!devc.Logined && !devc.IsFactoryDefault)
            {
                ++m_AddCameraAutoDiscoverViewData.UnauthenticatedCount;
            }
            // A fresh copy of Discover's devList replaces the bound list each time a device
            // arrives.
            m_AddCameraAutoDiscoverViewData.ListDevices = new System.Collections.ObjectModel.ObservableCollection<Device>(Discover.GetInstance().devList);
            // Placeholder {1} is the list size and {0} the selected count, so 2 selected out of 5
            // shows as "5 / 2".
            m_AddCameraAutoDiscoverViewData.SelectedCount = String.Format("{1} / {0}", m_AddCameraAutoDiscoverViewData.CountSelected, m_AddCameraAutoDiscoverViewData.ListDevices.Count);

        }
        /// <summary>
        /// Filter All Discovered Devices and Recount Their States
        /// </summary>
        void FilterAllDevice()
        {
            // Local totals are assigned to the data object in one step at the end, so the view
            // never sees a partial count.
            int exitCount = 0, conflictCount = 0, netWorkFaileCount = 0, unauthenticatedCount = 0, uninitializedCount = 0;
            mydevices = new List<MyDevice>();
            lock (Discover.lockObj)
            {
                foreach (Device devc in Discover.GetInstance().devList)
                {
                    // A null or empty Removedevices lets every device through.
                    if (Removedevices == null || Removedevices.Count == 0 || !Removedevices.Contains(devc.Guid))
                    {
                        // The flags set below, such as IsAllowCheck, IsExists and ConflictIds, go
                        // on this copy and not on the entry in devList.
                        MyDevice de = new MyDevice();
                        de.Guid = devc.Guid;
                        de.ID = devc.ID;
                        de.Model = devc.Model;
                      
                        de.IsHoneywell = devc.IsHoneywell;
                        de.IpAddr = devc.IpAddr;
                        de.MacAddr = devc.MacAddr;
                        de.Version = devc.Version;
                        de.Status = devc.Status;
                        de.IsFactoryDefault = devc.IsFactoryDefault;
                        de.LoginName = devc.LoginName;
                        de.LoginPSWD = devc.LoginPSWD;
                        de.Logined = devc.Logined;
                        de.IsPTZ = devc.IsPTZ;
                        de.HostName = devc.HostName;
                        de.FirmwareVersion = devc.FirmwareVersion;
                        de.ProgressStatus = devc.ProgressStatus;
                        de.IsOnVifMode = devc.IsOnVifMode;
                        de.ProgressValue = devc.ProgressValue;
                        de.ProgressStart = devc.ProgressStart;
                        de.IsSameSubnet = devc.IsSameSubnet;
                        de.IsSelected = devc.IsSelected;
                        de.IsMotionSelected = devc.IsMotionSelected;
                        de.IsFactoryDefaultPassword = devc.IsFactoryDefaultPassword;
                        de.XAddr = devc.XAddr;
                        de.PublicDevice = devc.PublicDevice;
                        de.VAPackage = devc.VAPackage;
                        if (DeviceList.devList != null && DeviceList.devList.Count > 0)
                        {
                            var listRepeat = DeviceList.devList.FindAll(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr));
                            if (listRepeat != null && listRepeat.Count > 0)
                            {
                                de.IsAllowCheck = false;
                                de.IsSelected = false;
                                List<string> conflictids = new List<string>();
                                foreach (var item in listRepeat)
                                {
                                    // The same exact-match rule as FilterOneDevice: the model, the
                                    // uppercase MAC and the IP must all match.
                                    if (item.Model.Equals(de.Model) && item.MacAddrUpper.Equals(devc.MacAddrUpper) && item.IpAddr.Equals(devc.IpAddr))
                                    {
                                        de.IsExists = true;
                                        exitCount++;
                                        break;
                                    }
                                    else
                                    {

                                        conflictids.Add(item.Guid);
                                    }
                                }
                                de.ConflictIds = conflictids;
                                if (conflictids != null && conflictids.Count > 0)
                                {
                                    de.IsConflict = true;
                                    conflictCount++;
                                }
                            }
                        }
                        // The copy is kept whether or not it conflicts; only a Guid in
                        // Removedevices leaves a device out.
                        mydevices.Add(de);
                        if (!devc.IsSameSubnet && !devc.IsFactoryDefault)
                        {
                            ++netWorkFaileCount;
                        }

                        if (devc.IsFactoryDefault)
                        {
                            ++uninitializedCount;
                        }

                        if (!devc.Logined && !devc.IsFactoryDefault)
                        {
                            ++unauthenticatedCount;
                        }
                    }
                }
            }
        
            m_AddCameraAutoDiscoverViewData.ExitCount = exitCount;
            m_AddCameraAutoDiscoverViewData.ConflictCount = conflictCount;
            m_AddCameraAutoDiscoverViewData.NetWorkFaileCount = netWorkFaileCount;
            m_AddCameraAutoDiscoverViewData.UninitializedCount = uninitializedCount;
            m_AddCameraAutoDiscoverViewData.UnauthenticatedCount = unauthenticatedCount;
                // The selected count is recomputed from devList rather than adjusted step by step.
                UpdateSelected();
        }
        /// <summary>
        ///When the Selected State of the Current item in the List Changes, Need to Call this method, which counts the selected and refresh the buttons' state 
        /// </summary>
        public void UpdateSelected()
        {
            m_AddCameraAutoDiscoverViewData.CountSelected = 0;
            // The reset comes first, so DeviceCount stays 0 when nothing is selected.
            Device.DeviceCount = 0;
            lock (Discover.lockObj)
            {
                foreach (Device d in Discover.GetInstance().devList)
                {
                    if (d.IsSelected)
                    {
                        m_AddCameraAutoDiscoverViewData.CountSelected++;
                        Device.DeviceCount = m_AddCameraAutoDiscoverViewData.CountSelected;
                    }
                }
            }
            m_AddCameraAutoDiscoverViewData.SelectedCount = String.Format("{1} / {0}", m_AddCameraAutoDiscoverViewData.CountSelected, m_AddCameraAutoDiscoverViewData.ListDevices.Count);
        }
        /// <summary>
        /// Select All Items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ChkAll(object sender, EventArgs e)
        {
            System.Windows.Controls.CheckBox chkAll = sender as System.Windows.Controls.CheckBox;
            foreach (MyDevice d in m_AddCameraAutoDiscoverViewData.ListDevices)
            {
                if (d.IsAllowCheck)
                    d.IsSelected = !(chkAll.IsChecked == false);
            }
            return;
        }
        /// <summary>
        /// 返回
        /// </summary>
        public void GoBack()
        {

            SetDialogResult(Honeywell.Application.DialogResult.No);
            DeviceList.OpenAdvance = 0;

          
        }
        /// <summary>
        /// Starts a scan when the label shows the rediscover text and stops the running scan
        /// otherwise.
        /// </summary>
        public void Rediscover()
        {
            if (m_AddCameraAutoDiscoverViewData.DiscoverContent == Log.LogInterface.GetDynamicResByKey("GenRediscoverRes"))
            {
                // If ScanBlock returns early because bWait is still set, the label below is set to
                // the stop text anyway.
                ScanBlock();
                m_AddCameraAutoDiscoverViewData.DiscoverContent = Log.LogInterface.GetDynamicResByKey("GenStopRes");
            }
            else
            {
                //stop scan
                Discover.GetInstance().StopDiscover();
                m_AddCameraAutoDiscoverViewData.DiscoverContent = Log.LogInterface.GetDynamicResByKey("GenRediscoverRes");
                // Clearing bWait lets the polling loop end on its next 2-second check, which
                // closes the overlay.
                this.bWait = false;
            }
          

        }
        /// <summary>
        /// 返回Cancel
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(Honeywell.Application.DialogResult.No);

        }
        /// <summary>
        /// 添加选项至数据中
        /// </summary>      
        public void Add()
        {

          List<Device>  listDbs = new List<Device>();
          // listDbs becomes DeviceList.devList itself, so the Add calls below grow the shared list
          // directly, and the list created on the line above is never used.
          listDbs =   DeviceList.devList;
            string Loginfo = string.Format("{0}",  Log.LogInterface.GetDynamicResByKey("LogCamerasAddRes"));
            var taskID = Log.LogInterface.GetInstance().AddLogToSys(Log.LogInterface.GetInstance().TASK_INFO_ADDDEVICEAUTO,"Success", Loginfo);
            foreach (Device dev in Discover.GetInstance().devList)
            {
                // A plain Device is added whenever it is selected; a MyDevice is added only if its
                // checkbox is enabled, which keeps existing and conflicting entries out.
                if (dev.IsSelected && !(dev is MyDevice && !((MyDevice)dev).IsAllowCheck))
                {
                    Device de = new Device();
                    de.Guid = dev.Guid;
                    de.ID = dev.ID;
                    de.Model = dev.Model;
                    de.IsHoneywell = dev.IsHoneywell;
                    de.IpAddr = dev.IpAddr;
                    de.MacAddr = dev.MacAddr;
                    de.Version = dev.Version;
                    de.Status = dev.Status;
                    de.IsFactoryDefault = dev.IsFactoryDefault;
                    de.LoginName = dev.LoginName;
                    de.LoginPSWD = dev.LoginPSWD;
                    de.Logined = dev.Logined;
                    de.IsPTZ = dev.IsPTZ;
                    de.HostName = dev.HostName;
                    de.FirmwareVersion = dev.FirmwareVersion;
                    de.ProgressStatus = dev.ProgressStatus;
                    de.IsOnVifMode = dev.IsOnVifMode;
                    de.ProgressValue = dev.ProgressValue;
                    de.ProgressStart = dev.ProgressStart;
                    de.IsSameSubnet = dev.IsSameSubnet;
                    // The stored copy is saved unselected, whatever the discovered device's state.
                    de.IsSelected = false;
                    de.IsMotionSelected = dev.IsMotionSelected;
                    de.IsFactoryDefaultPassword = dev.IsFactoryDefaultPassword;
                    de.XAddr = dev.XAddr;
                    de.PublicDevice = dev.PublicDevice;
                    de.currOperate = dev.currOperate;
                    de.VAPackage = dev.VAPackage;
                    listDbs.Add(de);
                    string loginfoDev = string.Format("{0}", Log.LogInterface.GetDynamicResByKey("LogAddDeviceSuccessRes"));
                    var logdet = new Log.LogDetail(de, Log.LogInterface.GetInstance().RESULTE_SUCCESS, loginfoDev);
                    List<Log.LogDetail> listLogDet = new List<Log.LogDetail>();
                    listLogDet.Add(logdet);
                    // Each device gets its own one-item detail list under the same task ID.
                    Log.LogInterface.GetInstance().AddLogDetails(taskID,listLogDet);   
                }


            }
            // This reassigns the same list reference when it has entries; the appends above have
            // already changed the shared list.
            if(listDbs != null &&listDbs.Count >0)
            {
                DeviceList.devList = listDbs;
            }

            SetDialogResult(Honeywell.Application.DialogResult.OK);
        }
        /// <summary>
        /// 点击图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Resolve(object sender, EventArgs e)
        {
            Image image = sender as Image;
            // The row's bound item; any other type makes the method return without action.
            MyDevice selectedDevice = image.DataContext as MyDevice;
            bool IsSelected = false;
            if (selectedDevice == null)
                return;
            foreach (Device d in Discover.GetInstance().devList)
            {

                // Exclusive selection, so a dialog that acts on the selected devices sees only
                // this one.
                if (d.Guid.Equals(selectedDevice.Guid))
                    d.IsSelected = true;
                else
                    d.IsSelected = false;
            }
            selectedDevice.IsSelected = true;
            IsSelected = true;

            if (image != null)
            {
                if (image.Source != null)
                {

                    // The state is read from the image URI by matching resource file names, so
                    // renaming those image files would change which dialog opens.
                    bool IsUninitialized = image.Source.ToString().Contains("/Resource/Uninitialized.png");
                    bool IsNetWorkFile = image.Source.ToString().Contains("/Resource/network failure.png");
                    bool IsUnauthenticatedOrReady = image.Source.ToString().Contains("/Resource/Unauthenticated.png");
                    bool IsReady = image.Source.ToString().Contains("/Resource/Ready.png");

                    if (selectedDevice.IsSelected)
                    {
                        if (IsUninitialized)
                        {
                            IDialogManager manager = IoC.Get<IDialogManager>();
                            // The static Device.EventName is set before each dialog opens, giving
                            // the dialog the flow name it should run.
                            Device.EventName = "InitializeNew";
                            manager.ShowCustomDialog<InitializeViewModel>(Log.LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
                        }
                        if (IsNetWorkFile)
                        {
                            IDialogManager manager = IoC.Get<IDialogManager>();
                            Device.EventName = "IPAssignmentNew";
                            manager.ShowCustomDialog<IpAssignmentViewModel>(Log.LogInterface.GetDynamicResByKey("IpassignRes"));
                        }
                        // The non-short-circuit | gives the same result as || here, because both
                        // values are already computed.
                        if (IsUnauthenticatedOrReady | IsReady)
                        {
                            // A Ready tag returns from Resolve entirely, so the conflict handling
                            // and the final deselection below do not run.
                            if (image != null && image.Tag != null && image.Tag.Equals("Ready"))
                                return;
                            IDialogManager manager = IoC.Get<IDialogManager>();
                            Device.EventName = "AuthenticateNew";
                            manager.ShowCustomDialog<AuthenticateViewModel>(Log.LogInterface.GetDynamicResByKey("AuthenticateRes"));
                        }
                    }
                }
            }
            // Builds DeviceList.ResolvedevList with the discovered device first and then one entry
            // for each stored device it conflicts with, marked IndataBase, all with Status true.
            if (selectedDevice!=null && selectedDevice.ConflictIds != null && selectedDevice.ConflictIds.Count > 0)
            {
                DeviceList.ResolvedevList.Clear();
                selectedDevice.Status = true;
                selectedDevice.IsConflict = true;
                DeviceList.ResolvedevList.Add(selectedDevice);
                foreach (var con in selectedDevice.ConflictIds)
                {
                    // A conflict ID with no matching stored device is skipped.
                    Device dev = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(con));
                    if (dev != null)
                    {
                        MyDevice item = new MyDevice();
                        item.ID = dev.ID;
                        item.Guid = dev.Guid;
                        item.Model = dev.Model;
                        item.IpAddr = dev.IpAddr;
                        item.MacAddr = dev.MacAddr;
                        item.Status = true;
                        item.IndataBase = true;
                        item.IsConflict = true;
                        DeviceList.ResolvedevList.Add(item);
                    }
                }
                // Result blocks until the conflict dialog closes; the changes below happen only on
                // OK.
                if (IoC.Get<IDialogManager>().ShowCustomDialog<ConflictingCameraViewModel>(Log.LogInterface.GetDynamicResByKey("AddCameraAutoDiscoverTip")).Result.Equals(DialogResult.OK))
                {
                    foreach (MyDevice item in DeviceList.ResolvedevList)
                    {
                        // After OK, every discovered entry, that is one not from the database,
                        // whose Status is false is marked for removal.
                        if (!item.IndataBase && !item.Status)
                        {
                            // Only Guids found in the mydevices copies from an earlier
                            // FilterAllDevice run are recorded.
                            var myRemoveItem = mydevices.FirstOrDefault(x => x.Guid.Equals(item.Guid));
                            if (myRemoveItem != null)
                                Removedevices.Add(item.Guid);
                        }
                    }
                    // The counters are rebuilt without the removed devices before the shared list
                    // is cleared for the next use.
                    FilterAllDevice();
                    DeviceList.ResolvedevList.Clear();
                    System.Threading.Thread.Sleep(1);
                }

            }
            // IsSelected was set true before the dialogs, so this cleanup runs whenever the method
            // gets this far.
            if (IsSelected)
            {
                var selectList = Discover.GetInstance().devList.Where(s => s.Guid.Equals(selectedDevice.Guid));
                if (selectList != null)
                {
                    foreach (Device dev in selectList)
                    {
                        dev.IsSelected = false;
                    }
                  

                }
                selectedDevice.IsSelected = false;
            }
        }
        /// <summary>
        /// Authenticate the selected device.
        /// </summary>
        public void MultipleDeviceAuthenticate()
        {
            var taskID = Log.LogInterface.GetInstance().AddLogToSys(Log.LogInterface.GetInstance().TASK_INFO_AUTHORIZATION, "",  Log.LogInterface.GetDynamicResByKey("LogAuthenticateRes"));
            // The credentials come from the shared DeviceList and are read once, before the loop.
            string _Password = DeviceList.LoginPassword;
            string _UserName = DeviceList.LoginUserName;
             lock (Discover.lockObj)
             {
                 foreach (Device dev in Discover.GetInstance().devList)
                 {
                     // The third clause is already covered by the first, since both require Status
                     // true and Logined false.
                     if ((dev.Status.Equals(true) && dev.Logined.Equals(false)||
                         (dev.Status.Equals(true) && dev.Logined.Equals(true)&& dev.IsSameSubnet.Equals(true))||
                         (dev.Status.Equals(true) && dev.Logined.Equals(false) && dev.IsSameSubnet.Equals(false))|| dev.IsFactoryDefault.Equals(true)))
                     {
                         if (!dev.IsSelected)
                         {
                             dev.IsSelected = true;
                         }
                         // The Discover flag is raised when at least one device qualifies, and it
                         // is cleared again at the end of the method.
                         if (!Discover.GetInstance().IsMultipleDevsAuthenticate)
                             Discover.GetInstance().IsMultipleDevsAuthenticate = true;
                     }
                     else
                     {
                         if (dev.IsSelected)
                         {
                             dev.IsSelected = false;
                         }
                     }   
                 }
             }

            if (Discover.GetInstance().IsMultipleDevsAuthenticate)
            {
                // The three queries do not overlap, so no device gets two login threads; a
                // factory-default device whose Status is false is in none of them.
                var SelectedDevNoLnAndSamesubnet = Discover.GetInstance().devList.Where(s => { if (s.IsSelected) { if (s.Status.Equals(true)) { if (s.Logined.Equals(false)) { return s.IsSameSubnet.Equals(true); } } } return false; });
                var SelectedDevLnAndSamesubnet = Discover.GetInstance().devList.Where(s => { if (s.IsSelected) { if (s.Status.Equals(true)) { if (s.Logined.Equals(true)) { return s.IsSameSubnet.Equals(true); } } } return false; });
                var SelectedDevNoLnAndNotSamesubnet = Discover.GetInstance().devList.Where(s => { if (s.IsSelected) { if (s.Status.Equals(true)) { if (s.Logined.Equals(false)) { return s.IsSameSubnet.Equals(false); } } } return false; });

                if (SelectedDevNoLnAndSamesubnet.Count() > 0 || SelectedDevLnAndSamesubnet.Count() > 0 || SelectedDevNoLnAndNotSamesubnet.Count() > 0)
                {
                    // Concat is lazy, so the selection is evaluated only when the loop runs.
                    IEnumerable<Device> devices = SelectedDevNoLnAndSamesubnet.Concat(SelectedDevLnAndSamesubnet).Concat(SelectedDevNoLnAndNotSamesubnet);

                    try
                    {
                        foreach (var device in devices)
                        {
                            ChangeAuthenticateThread(taskID, _UserName, _Password, device);
                        }
                      


                    }
                    catch
                    {
                    }

                }
                // The flag is cleared once every thread has been started, not when the logins
                // finish.
                Discover.GetInstance().IsMultipleDevsAuthenticate = false;
            }
        }
        /// <param name="guid">Task Number</param>
        /// <param name="_UserName">UserName</param>
        /// <param name="_Password">Password</param>
        /// <param name="dvc">Device</param>
        private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
        {
            
                 Thread WebServiceThread = new Thread(new ParameterizedThreadStart(DeviceLogin));// 创建线程对象
                 WebServiceThread.Name = dvc.MacAddr;
                 WebServiceThread.IsBackground = true;
                 WebServiceThread.Start(new string[] { dvc.MacAddr, _UserName, _Password, guid.ToString() });// 启动线程，并传入参数
            

            return guid;
        }
        /// <summary>
        /// device login
        /// </summary>
        /// <param name="obj"></param>
        void DeviceLogin(object obj)
        {         
            string[] strs = (string[])obj;
            // The MAC is the first array element; if no device has that MAC, the thread ends
            // without doing anything.
            Device dev = Discover.GetInstance().devList.FirstOrDefault(s => s.MacAddr == strs[0]);
            if (dev != null)
            {
                if (dev.Login(strs[1], strs[2], true).Equals(0))
                {
                    dev.LoginName = strs[1];
                    dev.LoginPSWD = Device.Encrypt(strs[2], dev.MacAddrUpper, dev.IpAddr);
                    if (strs[2].Equals("1234"))
                        dev.IsFactoryDefaultPassword = true;
                    else
                        dev.IsFactoryDefaultPassword = false;
                    string loginfo = Log.LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes");
                    var logdet = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_SUCCESS, loginfo);
                    List<Log.LogDetail> listLogDet = new List<Log.LogDetail>();
                    listLogDet.Add(logdet);
                    // The task ID is carried through as a string and parsed back into a Guid to
                    // attach the detail entry.
                    Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[3]), listLogDet);
                    

                    dev.RefreshDevice();
                    dev.ProgressStatus = "Success";
                    dev.IsAuthenticateSuccess = true;
                    if (dev.IsInitializeSuccess)
                        dev.IsInitializeSuccess = false;
                }
                else
                {
                    string loginfo = Log.LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes");
                    var logdet = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_FAIL, loginfo);
                    List<Log.LogDetail> listLogDet = new List<Log.LogDetail>();
                    listLogDet.Add(logdet);
                    Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[3]), listLogDet);
                    dev.IsAuthenticateSuccess = false;
                    dev.ProgressStatus = "Failed";
                }
                // Set on both paths, so LastOperate records the attempt whatever the outcome.
                dev.LastOperate = "BtnAuth";
            }

        }
        /// <summary>
        ///Initialize The Selected Device.
        /// </summary>
        void Init()
        {
            var taskID = Log.LogInterface.GetInstance().AddLogToSys(Log.LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD, Log.LogInterface.GetInstance().RESULTE_SUCCESS, Log.LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
            bool  isChkOneDt=true, isHTTPSOnly = DeviceList.IsHTTPSOnly;
            List<Device> devices = Discover.GetInstance().devList.Where(s => s.IsFactoryDefault.Equals(true)).ToList();
            if (devices != null && devices.Count > 0)
            {
                DoRunsAsync(devices, taskID, isHTTPSOnly, isChkOneDt).Wait();
            }
        }
        /// <summary>
        /// Starts one Task.Run for each device that is factory default, not logged in and whose IP
        /// is not yet in InitDevice, then waits for all of them and returns an empty string. Two
        /// devices that share an IP get only one task.
        /// </summary>
        private async Task<string> DoRunsAsync(List<Device> list, Guid guid, bool isHTTPSOnly, bool isChkOneDt)
        {
            List<Task> dts = new List<Task>();
            foreach (Device dvc in list)
            {
                if (dvc.IsFactoryDefault && !dvc.Logined && !InitDevice.Contains(dvc.IpAddr))
                {
                    // Since C# 5, each foreach iteration has its own dvc, so every task captures
                    // its own device.
                    dts.Add(Task.Run(() =>
                    {
                        InitializeDevice(new string[] { dvc.MacAddr, DeviceList.InitializeUser, guid.ToString(), DeviceList.InitializePassWord, isHTTPSOnly.ToString(), isChkOneDt.ToString() });
                    }));
                    // The IP is recorded on the calling thread right after the task is queued, so
                    // no task writes to InitDevice.
                    InitDevice.Add(dvc.IpAddr);
                }
            }
            await Task.WhenAll(dts.ToArray());
            return string.Empty;
        }
        /// <summary>
        /// Initializes one device with the args [mac, user, task ID, password, HTTPS-only,
        /// HTTPS-step], then logs in. When the HTTPS step is "True" it applies port 443 and mode 1,
        /// logging in again if that succeeds. Every step writes a log detail and updates
        /// ProgressStatus.
        /// </summary>
        void InitializeDevice(object obj)
        {
            string[] strs = (string[])obj;
            Device dev = Discover.GetInstance().devList.FirstOrDefault(s => s.MacAddr == strs[0]);
            if (dev != null)
            {
                // Initialization and login use the DeviceList credentials read here, while the
                // stored LoginName and password come from the array values.
                string UserName = DeviceList.InitializeUser;
                string PSWD = DeviceList.InitializePassWord;
                if (dev.InitializeDevice(UserName, PSWD).Equals(0))
                {
                    string loginfoInit = Log.LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");
                    var logdetInit = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_SUCCESS, loginfoInit);

                    List<Log.LogDetail> listLogDetInit = new List<Log.LogDetail>();
                    listLogDetInit.Add(logdetInit);
                    Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[2]), listLogDetInit);
                    dev.ProgressStatus = "Success";
                    dev.IsInitializeSuccess = true;
                    // On success the device stops being factory default, so later checks count it
                    // as initialized.
                    dev.IsFactoryDefault = false;
                    if (dev.Login(UserName, PSWD, false).Equals(0))
                    {
                        dev.LoginName = strs[1];
                        dev.LoginPSWD = Device.Encrypt(strs[3], dev.MacAddrUpper, dev.IpAddr);

                        if (strs[5].Equals("True"))
                        {

                            HttpsMode listviewItemHttpsMode = new HttpsMode();
                            listviewItemHttpsMode.port = 443;
                            listviewItemHttpsMode.mode = 1;
                            // A "True" HTTPS-only flag sets both the ONVIF and stream modes to 1;
                            // otherwise both are 0.
                            listviewItemHttpsMode.onvifMode = strs[4].Equals("True") ? 1 : 0;
                            listviewItemHttpsMode.streamMode = strs[4].Equals("True") ? 1 : 0;

                            if (dev.SetHttpsSettings(listviewItemHttpsMode, dev.MacAddr).Equals(0))
                            {
                                // The login is repeated after the HTTPS change, and its result is
                                // not checked.
                                dev.Login(UserName, PSWD, false);
                                string mesHttp = Log.LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes");
                                var logdetHttp = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_SUCCESS, mesHttp);
                                List<Log.LogDetail> listLogDetHttp = new List<Log.LogDetail>();
                                listLogDetHttp.Add(logdetHttp);
                                Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[2]), listLogDetHttp);
                                dev.ProgressStatus = "Success";
                                dev.IsHttpsSuceess = true;
                            }
                            else
                            {
                                string mesHttp = Log.LogInterface.GetDynamicResByKey("LogHTTPSFailRes");
                                var logdetHttp = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_FAIL, mesHttp);
                                List<Log.LogDetail> listLogDetHttp = new List<Log.LogDetail>();
                                listLogDetHttp.Add(logdetHttp);
                                Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[2]), listLogDetHttp);
                                dev.ProgressStatus = "Failed";
                                dev.IsHttpsSuceess = false;

                            }
                        }

                        // The login success is logged here whatever the HTTPS step returned.
                        string loginfoDev = Log.LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes");
                        var logdet = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_SUCCESS, loginfoDev);
                        List<Log.LogDetail> listLogDet = new List<Log.LogDetail>();

                        listLogDet.Add(logdet);
                        Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[2]), listLogDet);
                        dev.RefreshDevice();
                        // A Failed status from the HTTPS switch just before it is kept.
                        dev.ProgressStatus = dev.ProgressStatus == "Failed" ? "Failed" : "Success";
                        dev.IsAuthenticateSuccess = true;
                        // IsInitializeSuccess was set true just after initialization, so a
                        // successful login always clears it here.
                        if (dev.IsInitializeSuccess)
                            dev.IsInitializeSuccess = false;
                    }
                    else
                    {

                        string loginfoFail = Log.LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes");
                        var logdetfail = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_FAIL, loginfoFail);
                        List<Log.LogDetail> listLogDetfail = new List<Log.LogDetail>();
                        listLogDetfail.Add(logdetfail);
                        Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[2]), listLogDetfail);
                        dev.IsAuthenticateSuccess = false;
                        dev.IsInitializeSuccess = false;
                        dev.ProgressStatus = "Failed";
                    }
                }
                else
                {
                    string loginfo = Log.LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
                    var logdet = new Log.LogDetail(dev, Log.LogInterface.GetInstance().RESULTE_FAIL, loginfo);
                    List<Log.LogDetail> listLogDet = new List<Log.LogDetail>();
                    listLogDet.Add(logdet);
                    Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[2]), listLogDet);
                    dev.ProgressStatus = "Failed";
                    dev.IsInitializeSuccess = false;
                    // An initialization failure leaves the device marked factory default, so a
                    // later scan can queue it again.
                    if (!dev.IsFactoryDefault)
                        dev.IsFactoryDefault = true;
                }
                // Set on every path where the device was found, success or failure.
                dev.LastOperate = "BtnInitialize";
            }
        }
        /// <summary>
        /// Keeps CountSelected in step when a row's IsSelected changes and ignores all other
        /// properties; with 5 rows and 2 selected, selecting a third gives 3 and the text "5 / 3".
        /// </summary>
        void DevicePropertyChanged(object dev, PropertyChangedEventArgs e)
        {
            var device = dev as Device;
            // A sender that is not a Device returns here without changing the count.
            if (device == null) return;
            switch (e.PropertyName)
            {
                case "IsSelected":
                    if (device.IsSelected)
                    {
                        m_AddCameraAutoDiscoverViewData.CountSelected++;
                    }
                    else
                    {
                        m_AddCameraAutoDiscoverViewData.CountSelected--;
                    }
                    m_AddCameraAutoDiscoverViewData.SelectedCount = String.Format("{1} / {0}", m_AddCameraAutoDiscoverViewData.CountSelected, m_AddCameraAutoDiscoverViewData.ListDevices.Count);

                    break;

                default:

                    break;
            }

        }
    }
}
