/*
 * Drives the camera list page. It builds a filtered list from the shared device list
 * DeviceList.devList, tracks which devices are selected, and turns that selection into enable
 * flags for the toolbar. Most actions first narrow the selection through a Multiple… or Single…
 * method. That method deselects devices that do not qualify and raises a flag on the Discover
 * singleton. The action may then show a note when not every selected device qualifies, and finally
 * opens its dialog through the IoC dialog manager. Filter setters, handlers and device progress
 * events call FilterAllDevice, which replaces ListDevices and then runs UpdateSelected, which
 * calls GetAuthorChngPSWDEnable and sets SelectAll on the grid's dispatcher. Status checks run on
 * background threads, one per device, and report into the log service; the filter and narrowing
 * loops take Discover.lockObj.
 */
using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Honeywell.Style.UiModel;
using System.Net;
using Honeywell.Style.Interfaces;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Core;
using Caliburn.Micro;
using Honeywell.Application.Helper;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;
using Honeywell.Application;
using Honeywell.Application.ViewModels;
using System.Threading.Tasks;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// A Screen with tab headers whose bindable properties raise change notifications through the
    /// PropertyChanged override declared here, not through the base class's own notifier.
    /// </summary>
    [ViewModel]
    public class BasicSettingViewModel : Screen, ITabHeader, INotifyPropertyChanged
    {
        /// <summary>
        /// OnPropertyChanged raises this override. The null-conditional call skips raising when
        /// nothing is subscribed, so setters work before any binding attaches.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The camera grid of the page showing this view model: BasicSettingView's, or that of
        /// another page built on it (Camera Manager), found by its name.
        /// </summary>
        private DataGrid libResult;
        /// <summary>
        /// Loop flag shared by WaitScanAsyncSecond and WaitScanBlockAsync. The countdown loop runs
        /// while it is true, so clearing it from either method ends a running countdown at its next
        /// one-second tick.
        /// </summary>
        private bool bWait;
        private System.Timers.Timer scanTimer = new System.Timers.Timer(500d);

        /// <summary>
        /// Built in the constructor with a single header, selected, whose text comes from the
        /// resources.
        /// </summary>
        public TabHeaderList TabHeaders { get; set; }

        /// <summary>
        /// Replaced as a whole by FilterAllDevice and FilterDevices, never edited in place, so each
        /// rebuild raises one notification. After FilterAllDevice its items are copies of the
        /// devList entries; after FilterDevices they are the entries themselves.
        /// </summary>
        private List<Device> _ListDevices;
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
        /// Written by UpdateSelected in the form "2  selected 5 total": selected devices in devList
        /// first, then listed devices.
        /// </summary>
        private string _selectLabel;
        public string selectLabel
        {
            get { return _selectLabel; }
            set
            {
                _selectLabel = value;
                OnPropertyChanged("selectLabel");
            }
        }

        private bool _isFactoryDef;
        public bool IsFactoryDef
        {
            get { return _isFactoryDef; }
            set
            {
                _isFactoryDef = value;
                OnPropertyChanged("IsFactoryDef");
            }
        }

        /// <summary>
        /// Selected devices in DeviceList.devList as of the last UpdateSelected. The actions
        /// compare it with counts they take themselves, so it can lag behind selection changes made
        /// since, such as those of the narrowing methods.
        /// </summary>
        public int CountSelected { get; set; }
        /// <summary>
        /// Log task created by the latest BtnRefresh. Each status thread receives it inside its
        /// argument string and files its detail under it.
        /// </summary>
        public Guid logguid { get; set; }

        /// <summary>
        /// Depth-first search below parent for the first T that matches predicate. Children that
        /// are not T are searched recursively, while a T that fails the predicate is not descended
        /// into. Returns null when nothing matches, so callers must check, as the SelectAll setter
        /// does.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is T childType))
                {
                    childType = GetVisualChild(child, predicate);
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
            return default(T);
        }

        private bool _SelectAll;
        public bool SelectAll
        {
            get { return _SelectAll; }
            // Pushes the value into the checkAll box of the result list on the UI thread. Invoke
            // is synchronous and throws while libResult is still null, that is, before OnLoaded.
            set
            {
                _SelectAll = value;
                System.Action a = new System.Action((delegate
                {
                    // The lookup runs inside the dispatched action because the grid's visual tree
                    // may only be walked on the grid's own thread.
                    CheckBox checkbox = GetVisualChild<CheckBox>(libResult, v => v.Name == "checkAll");
                    if (checkbox != null)
                    {
                        checkbox.IsChecked = _SelectAll;
                    }

                }));
                libResult.Dispatcher.Invoke(a);
            }
        }

        /// <summary>
        /// Reads the tab title from the fourth merged resource dictionary, so at least four must be
        /// loaded before any instance is built, including the static one created with the class. A
        /// missing key leaves BasicHeader0 null because the indexer yields null and the cast is an
        /// "as".
        /// </summary>
        public BasicSettingViewModel()
        {
            BasicHeader0 = System.Windows.Application.Current.Resources.MergedDictionaries[3]["BasicHeader0Res"] as string;
            TabHeaders = new TabHeaderList
            {
                new TabHeader { Header = BasicHeader0, IsSelected = true }
            };
        }

        /// <summary>
        /// Runs after the view is loaded, so the GetView call inside OnLoaded can reach the grid.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            OnLoaded();
        }

        /// <summary>
        /// Attaches the rebuilding progress handler to each device present at this moment; devices
        /// added later are covered through RefreshData instead.
        /// </summary>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            BingProgressStatusChanged();
        }

        /// <summary>
        /// Assigns libResult, which SelectAll and the dispatching progress handler need, and builds
        /// the first filtered list. The add dialogs' Back (DeviceList.OpenAdvance) reopens their
        /// settings through OpenAdvance, attached once for all pages.
        /// </summary>
        public void OnLoaded()
        {
            BusyScreenIndicator busyscreen = new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false);
            busyscreen.Dispose();
            // A page without an element named libResult, or no view, leaves libResult null; the
            // SelectAll setter and the dispatching progress handler then throw, and
            // FilterAllDevice below reaches the SelectAll setter through UpdateSelected.
            libResult = (this.GetView(null) as FrameworkElement).FindName("libResult") as DataGrid;

            // Starts with the same-subnet address panel shown and the different-subnet panel
            // hidden.
            IsSmNetShow = Visibility.Visible;
            IsSubnetShow = Visibility.Collapsed;
            // DataRefresh and OpenAdvanceSetting are static events of DeviceList. Removing before
            // adding keeps one subscription of this instance per event even when its view loads
            // again; each page instance holds its own RefreshData, while the static OpenAdvance
            // stays attached once.
            DeviceList.DataRefresh -= RefreshData;
            DeviceList.DataRefresh += RefreshData;
            DeviceList.OpenAdvanceSetting -= OpenAdvance;
            DeviceList.OpenAdvanceSetting += OpenAdvance;
            // Builds ListDevices at once, because UpdateSelected reads _ListDevices.Count and
            // would throw while it is still null.
            FilterAllDevice();
        }

        #region General Set
        /// <summary>
        /// Set by UpdateSelected: on for a selection not wholly on other subnets with at least one
        /// logged-in device.
        /// </summary>
        private bool _GeneralSetEnable;
        public bool GeneralSetEnable
        {
            get { return _GeneralSetEnable; }
            set
            {
                _GeneralSetEnable = value;
                OnPropertyChanged("GeneralSetEnable");
            }
        }

        /// <summary>
        /// Opens General Setup. Several selected devices are narrowed by
        /// MultipleDeviceGeneralSetting, and the note shows first unless every one was logged in on
        /// the same subnet; Cancel on it stops. Zero or one selected device takes the single path,
        /// which raises the single-device flag before SingleDeviceGeneralSetting runs, so the flag
        /// is set even if that device is then deselected.
        /// </summary>
        public void GeneralSet(object sender, EventArgs e)
        {
            var windowsManager = IoC.Get<IDialogManager>();
            // Records the running action in the static Device.EventName before any dialog opens.
            Device.EventName = "GeneralSet";
            string title = string.Empty;
            string info = string.Empty;
            // A resource lookup that throws leaves the text as it was instead of stopping the
            // action.
            try
            {
                title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                info = LogInterface.GetDynamicResByKey("NoteShowInfoResNormalConfigAction");
            }
            catch
            {
            }

            if (CountSelected > 1)
            {
                // Counts, before narrowing, the selected devices that are logged in and on the
                // same subnet. Example: 3 selected with 2 of them logged in on the same subnet
                // gives 2, which differs from 3, so the note appears.
                int devs = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(true))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();
                MultipleDeviceGeneralSetting();
                if (!CountSelected.Equals(devs))
                {
                    NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                    mypopup.ShowInfoMessage = info;
                    if (
                        windowsManager.ShowCustomDialog(title, mypopup).Result !=
                        DialogResult.OK)

                    {
                        return;
                    }
                }
                ShowGeneralSetupDialog(windowsManager);
            }
            else
            {
                // Raised here regardless of what SingleDeviceGeneralSetting decides for the
                // device.
                Discover.GetInstance().IsSingleDevsGeneralSetting = true;
                SingleDeviceGeneralSetting();
                ShowGeneralSetupDialog(windowsManager);
            }
        }

        /// <summary>
        /// The add dialog follows only when the settings dialog returns Yes (its Discover).
        /// </summary>
        public void AutoDiscoverSet(object sender, EventArgs e)
        {
            var windowsManager = IoC.Get<IDialogManager>();
            string titleName = "Add Camera - Auto Discover";
            var GotoAdvancedSet = windowsManager.ShowCustomDialog<AdSettingAutoDisViewModel>(titleName);
            // Other results end the flow here without the CloseAction call that OpenAdvance makes.
            if (GotoAdvancedSet.Result.Equals(DialogResult.Yes))
            {
                IoC.Get<IDialogManager>()
                    .ShowCustomDialog<AddCameraAutoDiscoverViewModel>(titleName);
            }
        }

        /// <summary>
        /// Opens the address settings dialog and, on OK only, the add-from-address dialog; any
        /// other result ends the flow.
        /// </summary>
        public void IPAddressSet(object sender, EventArgs e)
        {
            var windowsManager = IoC.Get<IDialogManager>();
            string titleName = "Add Camera - IP Address";
            var GotoAdvancedSet = windowsManager.ShowCustomDialog<AdSettingIPDisViewModel>(titleName);
            if (GotoAdvancedSet.Result.Equals(DialogResult.OK))
            {
                IoC.Get<IDialogManager>();
                windowsManager.ShowCustomDialog<AddCameraFromIPViewModel>(titleName);
            }
        }

        /// <summary>
        /// Opens the file import dialog and, on OK only, the add-from-file dialog.
        /// </summary>
        public void FromFileSet(object sender, EventArgs e)
        {
            var windowsManager = IoC.Get<IDialogManager>();
            string titleName = "Add Camera - From File";
            var GotoAdvancedSet = windowsManager.ShowCustomDialog<ImportCameraFileViewModel>(titleName);
            if (GotoAdvancedSet.Result.Equals(DialogResult.OK))
            {
                IoC.Get<IDialogManager>();
                windowsManager
                    .ShowCustomDialog<AddCameraFromFileViewModel>(titleName);
            }
        }

        /// <summary>
        /// Handler for DeviceList.DataRefresh. It reattaches the dispatching progress handler to
        /// each current device, removing an earlier attachment first, so devices added since load
        /// are covered exactly once, then rebuilds the list.
        /// </summary>
        private void RefreshData()
        {
            foreach (var dev in DeviceList.devList)
            {
                if (dev != null)
                {
                    // A device with a null Guid takes the all-devices branch of the overload,
                    // which adds without removing.
                    BingProgressStatusChanged(dev.Guid);
                }
            }

            FilterAllDevice();
        }

        /// <summary>
        /// State 0 opens auto discovery, 1 address entry, and anything else import from file. The
        /// add dialog opens only when the settings dialog gives its go-ahead (Yes for auto
        /// discovery, OK for the others); otherwise the settings dialog's CloseAction runs.
        /// </summary>
        private static void OpenAdvance(int state)
        {
            if (state == 0)
            {
                IDialogManager windowsManager = IoC.Get<IDialogManager>();
                string titleName = "Add Camera - Auto Discover";
                var GotoAdvancedSet = windowsManager.ShowCustomDialog<AdSettingAutoDisViewModel>(titleName);
                if (GotoAdvancedSet.Result.Equals(DialogResult.Yes))
                {
                    IoC.Get<IDialogManager>()
                        .ShowCustomDialog<AddCameraAutoDiscoverViewModel>(titleName);
                }
                else
                {
                    GotoAdvancedSet.CloseAction();
                }
            }

            else if (state == 1)
            {
                IDialogManager windowsManager = IoC.Get<IDialogManager>();
                string titleName = "Add Camera - IP Address";
                var GotoAdvancedSet = windowsManager.ShowCustomDialog<AdSettingIPDisViewModel>(titleName);
                if (GotoAdvancedSet.Result.Equals(DialogResult.OK))
                {
                    IoC.Get<IDialogManager>()
                        .ShowCustomDialog<AddCameraFromIPViewModel>(titleName);
                }
                else
                {
                    GotoAdvancedSet.CloseAction();
                }
            }
            else
            {
                IDialogManager windowsManager = IoC.Get<IDialogManager>();
                string titleName = "Add Camera - From File";
                var GotoAdvancedSet =
                    windowsManager.ShowCustomDialog<ImportCameraFileViewModel>(titleName);
                if (GotoAdvancedSet.Result.Equals(DialogResult.OK))
                {
                    IoC.Get<IDialogManager>()
                        .ShowCustomDialog<AddCameraFromFileViewModel>(titleName);
                }
                else
                {
                    GotoAdvancedSet.CloseAction();
                }

            }

        }
        #endregion

        #region Assignment
        /// <summary>
        /// Set by UpdateSelected; with every selected device on other subnets it is the only
        /// configuration action left on.
        /// </summary>
        private bool _IPAssignmentEnable;
        public bool IPAssignmentEnable
        {
            get { return _IPAssignmentEnable; }
            set
            {
                _IPAssignmentEnable = value;
                OnPropertyChanged("IPAssignmentEnable");
            }
        }

        /// <summary>
        /// Set by UpdateSelected when a listed, selected device has an IsOnVifMode value.
        /// </summary>
        private bool _HTTPSEnable;
        public bool HTTPSEnable
        {
            get { return _HTTPSEnable; }
            set
            {
                _HTTPSEnable = value;
                OnPropertyChanged("HTTPSEnable");
            }
        }

        /// <summary>
        /// Toolbar IP assignment; an empty selection does nothing. Several devices open the dialog
        /// directly when all are logged in on the same subnet, or all are not logged in on another
        /// subnet; any other mix shows the note first. A single device goes through
        /// SingleDeviceIPAssignment.
        /// </summary>
        public void IPAssignment()
        {
            var windowsManager = IoC.Get<IDialogManager>();
            if (CountSelected == 0)
            {
                return;
            }

            Device.EventName = "IPAssignment";
            string title = string.Empty;
            string info = string.Empty;
            try
            {
                title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                info = LogInterface.GetDynamicResByKey("NoteShowInfoResIPAssignment");
            }
            catch
            {
            }

            if (CountSelected > 1)
            {
                // devs1 counts logged-in same-subnet devices and devs2 not-logged-in
                // different-subnet devices. The two groups cannot overlap, so at most one of them
                // can equal a CountSelected above one.
                int devs1 = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(true))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();

                int devs2 = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(false))
                    .Where(s => s.IsSameSubnet.Equals(false)).Count();



                // Narrowing runs after the counts and may deselect devices, but CountSelected is
                // not recomputed here, so the checks below judge the selection as it was on entry.
                MultipleDeviceIPAssigment();

                if (CountSelected.Equals(devs1) && devs2.Equals(0) || CountSelected.Equals(devs2) && devs1.Equals(0))
                {
                    ShowIPAssignmentDialog(windowsManager);
                }
                else if (!CountSelected.Equals(devs1) || !CountSelected.Equals(devs2))
                {
                    // Any mix not accepted above shows the note, and only OK continues to the
                    // dialog.
                    NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                    mypopup.ShowInfoMessage = info;
                    if (windowsManager.ShowCustomDialog(title, mypopup).Result !=
                        DialogResult.OK)
                    {
                        return;
                    }
                    ShowIPAssignmentDialog(windowsManager);

                }
            }
            else
            {
                // The dialog opens even if SingleDeviceIPAssignment has just deselected the
                // device.
                SingleDeviceIPAssignment();
                ShowIPAssignmentDialog(windowsManager);
            }
        }

        //used for Rigth-Click (Single-Device)
        public void IPAssignment(object sender, string Guid)
        {
            // Makes the right-clicked device the only selected one and sets IPSameSubnet from that
            // device's subnet, so ShowIPAssignmentDialog picks the dialog without UpdateSelected.
            // A factory-default device returns mid-loop with no dialog, leaving devices before it
            // deselected and those after it unchanged. A Guid that matches nothing deselects every
            // device and still opens the dialog with IPSameSubnet as it was.
            foreach (var dev in DeviceList.devList)
            {
                if (dev.Guid == Guid)
                {
                    //Factory default devices cannot be operated by IP Assignment.
                    if (dev.IsFactoryDefault)
                    {
                        return;
                    }
                    if (!dev.IsSelected)
                    {
                        dev.IsSelected = true;
                    }
                    if (dev.IsSameSubnet)
                    {
                        IPSameSubnet = 1;
                    }
                    else
                    {
                        IPSameSubnet = 2;
                    }
                    Device.EventName = "IPAssignment";
                }
                else
                {
                    dev.IsSelected = false;
                }
            }

            IDialogManager windowsManager = IoC.Get<IDialogManager>();


            ShowIPAssignmentDialog(windowsManager);

            // Rebuilds after the dialog so the changed selection and counts are shown.
            FilterAllDevice();
        }

        #endregion

        #region Account

        /// <summary>
        /// Written only by GetAuthorChngPSWDEnable.
        /// </summary>
        private bool _AuthorEnable;
        public bool AuthorEnable
        {
            get { return _AuthorEnable; }
            set
            {
                _AuthorEnable = value;
                OnPropertyChanged("AuthorEnable");
            }
        }

        /// <summary>
        /// True when any selected device is factory default; written by GetAuthorChngPSWDEnable.
        /// </summary>
        private bool _InitializeEnable;
        public bool InitializeEnable
        {
            get { return _InitializeEnable; }
            set
            {
                _InitializeEnable = value;
                OnPropertyChanged("InitializeEnable");
            }
        }

        /// <summary>
        /// Sign-in action. Unlike its siblings, it records EventName before the empty-selection
        /// check. Several devices are narrowed by MultipleDeviceAuthenticate, and the note shows
        /// unless every selected device is not logged in and on the same subnet.
        /// </summary>
        public void BtnAuth()
        {
            var windowsManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnAuth";
            if (CountSelected == 0)
            {
                return;
            }

            string title = "Note";
            string info = string.Empty;
            try
            {
                title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                info = LogInterface.GetDynamicResByKey("NoteShowInfoResAuthenticate");
            }
            catch
            {
            }


            if (CountSelected > 1)
            {

                // Counted before narrowing. Example: 4 selected with 3 not logged in on the same
                // subnet gives 3, so the note shows.
                int devs = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(false))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();
                MultipleDeviceAuthenticate();
                if (!CountSelected.Equals(devs))
                {
                    NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                    mypopup.ShowInfoMessage = info;
                    if (
                        windowsManager.ShowCustomDialog(title, mypopup).Result !=
                        DialogResult.OK)
                    {
                        return;
                    }
                }
                ShowAuthenticateDialog(windowsManager);
            }
            else
            {
                SingleDeviceAuthentication();
                ShowAuthenticateDialog(windowsManager);
            }

        }

        /// <summary>
        /// Written only by GetAuthorChngPSWDEnable.
        /// </summary>
        private bool _ChgPSWDEnable;
        public bool ChgPSWDEnable
        {
            get { return _ChgPSWDEnable; }
            set
            {
                _ChgPSWDEnable = value;
                OnPropertyChanged("ChgPSWDEnable");
            }
        }

        /// <summary>
        /// Password change. Several devices go straight to the dialog when all are logged in on the
        /// same subnet, or all are not logged in on the same subnet. Other mixes show the note, and
        /// Cancel clears the shared multi-device flag that MultipleDeviceChangePassword may have
        /// raised.
        /// </summary>
        public void BtnChangePSWD()
        {
            var windowsManager = IoC.Get<IDialogManager>();
            if (CountSelected == 0)
            {
                return;
            }


            Device.EventName = "BtnChangePSWD";
            string title = "Note";
            string info = string.Empty;
            try
            {
                title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                info = LogInterface.GetDynamicResByKey("NoteShowInfoResChangePassword");
            }
            catch
            {
            }

            if (CountSelected > 1)
            {
                // devs1 counts logged-in and devs2 not-logged-in devices, both on the same subnet;
                // devices on other subnets fall in neither group.
                int devs1 = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(true))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();

                int devs2 = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(false))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();

                // Narrowing keeps every online selected device and also writes _IsSmSubnet; see
                // MultipleDeviceChangePassword.
                MultipleDeviceChangePassword();

                if (CountSelected.Equals(devs1) && devs2.Equals(0) || CountSelected.Equals(devs2) && devs1.Equals(0))
                {
                    ShowChangePwdDialog(windowsManager);
                    return;
                }

                {

                    // Reached for every selection not accepted by the test above.
                    NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                    mypopup.ShowInfoMessage = info;
                    if (
                        windowsManager.ShowCustomDialog(title, mypopup).Result !=
                        DialogResult.OK)
                    {
                        Discover.GetInstance().IsMultipleDevsChngPwd = false;
                        return;
                    }
                }

                ShowChangePwdDialog(windowsManager);
            }
            else
            {
                SingleDeviceChangePassword();
                ShowChangePwdDialog(windowsManager);
            }
        }

        /// <summary>
        /// Each Show…Dialog helper starts from an English title and replaces it with the resource
        /// text when the lookup succeeds, so a missing resource still gives a titled dialog.
        /// </summary>
        private static void ShowChangePwdDialog(IDialogManager dlg)
        {
            string title = "Change Password";

            try
            {
                title = LogInterface.GetDynamicResByKey("ChgPwdTitleinfoRes");
            }
            catch
            {
            }

            dlg.ShowCustomDialog<ChangePasswordViewModel>(title);
        }


        /// <summary>
        /// Same title fallback as ShowChangePwdDialog, opening the sign-in dialog.
        /// </summary>
        private static void ShowAuthenticateDialog(IDialogManager dlg)
        {
            string title = "Authenticate";

            try
            {
                title = LogInterface.GetDynamicResByKey("AuthenticateRes");
            }
            catch
            {
            }

            dlg.ShowCustomDialog<AuthenticateViewModel>(title);
        }
        #endregion




        #region Setting

        /// <summary>
        /// 1 means all selected devices are on the same subnet, 2 none, 0 mixed. UpdateSelected
        /// resets and recomputes it, and the right-click address path sets 1 or 2 for its one
        /// device. With 2 the IP assignment opens the different-subnet dialog.
        /// </summary>
        public Int32 IPSameSubnet = 1;
        /// <summary>
        /// Chooses the dialog from IPSameSubnet: 2 opens DiffNtIpAssignViewModel, while 0 or 1
        /// opens IpAssignmentViewModel.
        /// </summary>
        public void ShowIPAssignmentDialog(IDialogManager dlg)
        {
            string title = "IP Assignment";
            try
            {
                title = LogInterface.GetDynamicResByKey("IpassignRes");
            }
            catch
            {
            }

            // Only OK starts the 15-second countdown, after which each still-selected device is
            // rechecked on its own thread.
            if ((IPSameSubnet == 2 ? dlg.ShowCustomDialog<DiffNtIpAssignViewModel>(title) : dlg.ShowCustomDialog<IpAssignmentViewModel>(title)).Result ==
                DialogResult.OK)
            {
                WaitScanAsyncSecond(15);
            }
        }

        /// <summary>
        /// Background recheck started by WaitScanAsyncSecond with the Device itself as argument. A
        /// device whose ProgressStatus is Running is left alone; otherwise CheckLogin runs before
        /// RefreshDevice. Every exception is swallowed, because one escaping a thread's start
        /// method would end the process.
        /// </summary>
        private void ThdCheckDvcStatus1(object dvObj)
        {
            try
            {
                Device devObj = dvObj as Device;
                if (devObj == null)
                {
                    return;
                }

                if (devObj.ProgressStatus == "Running")
                {
                    return;
                }

                devObj.CheckLogin();
                devObj.RefreshDevice();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens General Setup with the resource title or the English fallback.
        /// </summary>
        public void ShowGeneralSetupDialog(IDialogManager dlg)
        {
            string title = "General Setup";
            try
            {
                title = LogInterface.GetDynamicResByKey("GeneralTirleRes");
            }
            catch
            {
            }

            dlg.ShowCustomDialog<GeneralSetupViewModel>(title);
        }

        /// <summary>
        /// Opens the video stream dialog with the resource title or the English fallback.
        /// </summary>
        public void ShowVideoStreamDialog(IDialogManager dlg)
        {
            string title = "Video Stream";

            try
            {
                title = LogInterface.GetDynamicResByKey("VideoStRes");
            }
            catch
            {
            }

            dlg.ShowCustomDialog<NewViedeoStreamViewModel>(title);
        }

        /// <summary>
        /// Passes the resource subtitle as the dialog's second argument. Once ShowCustomDialog
        /// returns, it calls BtnRefresh, which starts a status check for every device still
        /// selected.
        /// </summary>
        public void ShowHttpsDialog(IDialogManager dlg)
        {
            string title = "HTTPS";
            string info = string.Empty;

            try
            {
                title = LogInterface.GetDynamicResByKey("HttpsRes");
                info = LogInterface.GetDynamicResByKey("HttpsSubCaptionRes");
            }
            catch
            {
            }

            dlg.ShowCustomDialog<ONVIFHTTPViewModel>(title, info);

            //Refresh the view data after the configurations have been updated.
            this.BtnRefresh();
        }

        /// <summary>
        /// Initialize action. The note is considered only when AllLogined is false, and then only
        /// for several selected devices of which not all are factory default; a single device, or
        /// an all-factory-default selection, opens the dialog directly.
        /// </summary>
        public void BtnInitialize()
        {
            IDialogManager windowsManager = IoC.Get<IDialogManager>();
            if (CountSelected == 0)
            {
                return;
            }

            Device.EventName = "BtnInitialize";

            // AllLogined is written only by UpdateSelected, and only for a selection not wholly on
            // other subnets with a logged-in device; otherwise it keeps the value from an earlier
            // update.
            if (!this.AllLogined)
            {
                string title = "Note";
                string info = string.Empty;
                try
                {
                    title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                    info = LogInterface.GetDynamicResByKey("NoteShowInfoResInitialize");
                }
                catch
                {
                }

                if (CountSelected > 1)
                {
                    // Example: 3 selected of which 2 are factory default gives 2, which differs
                    // from 3, so the note appears.
                    int devs = DeviceList.devList.Where(s => s.IsSelected && s.IsFactoryDefault.Equals(true)).Count();
                    if (!CountSelected.Equals(devs))
                    {
                        NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                        mypopup.ShowInfoMessage = info;
                        if (
                            windowsManager.ShowCustomDialog(title, mypopup).Result !=
                            DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
            }

            // If the title lookup throws, the dialog opens with this initial value as its title.
            string titleName = string.Empty;

            try
            {
                titleName = LogInterface.GetDynamicResByKey("InitializeTitleinfoRes");
            }
            catch
            {
            }

            windowsManager.ShowCustomDialog<InitializeViewModel>(titleName);
        }


        /// <summary>
        /// Set by UpdateSelected whenever anything is selected.
        /// </summary>
        private bool _RefreshEnable;
        public bool RefreshEnable
        {
            get { return _RefreshEnable; }
            set
            {
                _RefreshEnable = value;
                OnPropertyChanged("RefreshEnable");
            }
        }

        /// <summary>
        /// Set by UpdateSelected and by BtnRemoveCamera once the device list is empty.
        /// </summary>
        private bool _RemoveEnable;
        public bool RemoveEnable

        {
            get { return _RemoveEnable; }
            set
            {
                _RemoveEnable = value;
                OnPropertyChanged("RemoveEnable");
            }
        }

        /// <summary>
        /// Status check for one device, run on its own thread by BtnRefresh. The device is looked
        /// up by the first part of the argument. A device no longer in the list ends the thread
        /// without a log detail, and any exception, including an unparsable log Guid, is swallowed.
        /// </summary>
        private void ThdCheckDvcStatus(object dvObj)
        {
            try
            {
                // The argument is the device Guid and the log Guid joined by a semicolon, as
                // BtnRefresh builds it.
                var strTmp = (dvObj as string).Split(';');
                var devObj = DeviceList.devList.FirstOrDefault(s => s.Guid == strTmp[0]);

                if (null == devObj)
                {
                    return;
                }

                // The log result is a failure when the device is busy or its login fails below.
                var logdetail = new LogDetail(devObj, LogInterface.GetInstance().RESULTE_SUCCESS,
                    LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes"));

                if (devObj.ProgressStatus == "Running")
                {
                    logdetail = new LogDetail(devObj, LogInterface.GetInstance().RESULTE_FAIL,
                        LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                }
                else
                {
                    // A GetStateDevice result of 0 takes the first branch and any other value the
                    // second; the two tests exclude each other.
                    var state = devObj.GetStateDevice();

                    if (state == 0)
                    {
                        // For state 0, a factory-default device skips the login and keeps the
                        // success entry; any other device succeeds only when ReLogin returns 0.
                        // Either way the device is then marked as on the same subnet and
                        // refreshed.
                        if (!devObj.IsFactoryDefault)
                        {
                            if (devObj.ReLogin("") == 0)
                            {
                                devObj.IsAuthenticateSuccess = true;
                            }
                            else
                            {
                                devObj.IsAuthenticateSuccess = false;
                                logdetail = new LogDetail(devObj, LogInterface.GetInstance().RESULTE_FAIL,
                                    LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                        }

                        devObj.IsSameSubnet = true;
                        devObj.RefreshDevice();
                    }

                    if (state != 0)
                    {
                        // For other states, a login with LoginName and the fixed string shown is
                        // tried first. When that fails, ReLogin is tried next and
                        // IsFactoryDefaultPassword is cleared whatever ReLogin returns.
                        if (devObj.Login(devObj.LoginName, "1234", false) == 0)
                        {
                            devObj.IsAuthenticateSuccess = true;
                        }
                        else
                        {
                            if (devObj.ReLogin("") == 0)
                            {
                                devObj.IsAuthenticateSuccess = true;
                            }
                            else
                            {
                                devObj.IsAuthenticateSuccess = false;
                                logdetail = new LogDetail(devObj, LogInterface.GetInstance().RESULTE_FAIL,
                                    LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }

                            devObj.IsFactoryDefaultPassword = false;
                        }
                        devObj.RefreshDevice();
                    }
                }

                // Marks the device as last touched by the refresh before its log detail is
                // written.
                devObj.LastOperate = "BtnRefresh";

                List<LogDetail> logDetailList = new List<LogDetail>();

                logDetailList.Add(logdetail);

                // Files a one-item detail list under the task that BtnRefresh created, found by
                // parsing the second part of the argument.
                LogInterface.GetInstance().AddLogDetails(Guid.Parse(strTmp[1]), logDetailList);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates one log task marked Success up front, then starts one thread per selected device
        /// and returns without waiting; each thread adds its own success or failure detail under
        /// logguid. With nothing selected, only the task is logged.
        /// </summary>
        public void BtnRefresh()
        {
            logguid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_CHECKSTATUS, "Success",
                LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes1"));
            foreach (var dev in DeviceList.devList)
            {
                if (dev.IsSelected)
                {
                    // Background threads do not keep the process alive when it exits.
                    var thdDel = new Thread(ThdCheckDvcStatus)
                    {
                        IsBackground = true
                    };
                    thdDel.Start(dev.Guid + ";" + logguid);
                }
            }
        }


        /// <summary>
        /// Set by UpdateSelected, under the same rule as GeneralSetEnable.
        /// </summary>
        private bool _VideoStreamEnable;
        public bool VideoStreamEnable
        {
            get { return _VideoStreamEnable; }
            set
            {
                _VideoStreamEnable = value;
                OnPropertyChanged("VideoStreamEnable");
            }
        }

        /// <summary>
        /// Video stream action, shaped like GeneralSet but returning early on an empty selection.
        /// Several devices are narrowed by MultipleDeviceVideoStream, with the note shown unless
        /// every one was logged in on the same subnet; a single device goes through
        /// SingleDeviceVideoStreaming.
        /// </summary>
        public void VideoStreamSet(object sender, EventArgs e)
        {
            var windowsManager = IoC.Get<IDialogManager>();
            if (CountSelected == 0)
            {
                return;
            }

            Device.EventName = "LiveViewSet";
            string title = string.Empty;
            string info = string.Empty;
            try
            {
                title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                info = LogInterface.GetDynamicResByKey("NoteShowInfoResNormalConfigAction");
            }
            catch
            {
            }

            if (CountSelected > 1)
            {
                int devs = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(true))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();
                MultipleDeviceVideoStream();
                if (!CountSelected.Equals(devs))
                {
                    NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                    mypopup.ShowInfoMessage = info;
                    if (windowsManager.ShowCustomDialog(title, mypopup).Result != DialogResult.OK)
                    {
                        return;
                    }
                }
                ShowVideoStreamDialog(windowsManager);
            }
            else
            {
                SingleDeviceVideoStreaming();
                ShowVideoStreamDialog(windowsManager);
            }
        }

        //used for Rigth-Click
        public void HTTPset(object sender, string Guid)
        {
            // Right-click HTTPS: makes the clicked device the only selected one, then narrows
            // through SingleDeviceHTTPS. When the Guid matched, a device is now selected, so
            // SingleDeviceHTTPS takes its selected-devices branch; the Tag string it receives is
            // used only when nothing is selected.
            foreach (var dev in DeviceList.devList)
            {
                if (dev.Guid == Guid)
                {
                    if (!dev.IsSelected)
                    {
                        dev.IsSelected = true;
                    }
                }
                else
                {
                    dev.IsSelected = false;
                }
            }

            IDialogManager windowsManager = IoC.Get<IDialogManager>();



            Device.EventName = "HTTPset";
            var textBlock = sender as TextBlock;
            if (textBlock == null)
            {
                this.SingleDeviceHTTPS(string.Empty);
            }
            else
            {
                // A TextBlock without a Tag returns after the selection has already changed, with
                // no dialog and no rebuild.
                if (textBlock.Tag == null)
                {
                    return;
                }

                this.SingleDeviceHTTPS(textBlock.Tag.ToString());
            }

            ShowHttpsDialog(windowsManager);
            FilterAllDevice();
        }


        /// <summary>
        /// Toolbar HTTPS. Like GeneralSet, several devices are narrowed by MultipleDeviceHTTPS,
        /// with the note unless every one was logged in on the same subnet. Zero or one selected
        /// device takes the single path, which reads the sender's Tag as HTTPset does.
        /// </summary>
        public void HTTPsets(object sender, EventArgs e)
        {
            var windowsManager = IoC.Get<IDialogManager>();

            Device.EventName = "HTTPset";
            string title = string.Empty;
            string info = string.Empty;
            try
            {
                title = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                info = LogInterface.GetDynamicResByKey("NoteShowInfoResHTTPsConfigAction");
            }
            catch
            {
            }

            if (CountSelected > 1)
            {
                int devs = DeviceList.devList.Where(s => s.IsSelected)
                    .Where(s => s.Logined.Equals(true))
                    .Where(s => s.IsSameSubnet.Equals(true)).Count();
                MultipleDeviceHTTPS();
                {
                    if (!CountSelected.Equals(devs))
                    {
                        NoteNotAllViewModel mypopup = new NoteNotAllViewModel();
                        mypopup.ShowInfoMessage = info;
                        if (
                            windowsManager.ShowCustomDialog(title, mypopup).Result !=
                            DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                ShowHttpsDialog(windowsManager);
            }
            else
            {
                // A sender that is not a TextBlock passes no Guid, so SingleDeviceHTTPS acts only
                // on the current selection.
                var textBlock = sender as TextBlock;
                if (textBlock == null)
                {
                    this.SingleDeviceHTTPS(string.Empty);
                }
                else
                {
                    if (textBlock.Tag == null)
                    {
                        return;
                    }

                    this.SingleDeviceHTTPS(textBlock.Tag.ToString());
                }

                ShowHttpsDialog(windowsManager);
            }
        }

        /// <summary>
        /// True when every selected device is logged in; see BtnInitialize for when it keeps a
        /// stale value.
        /// </summary>
        public Boolean AllLogined { get; set; }
        /// <summary>
        /// Recounts the selection in DeviceList.devList and derives every enable flag from it. It
        /// must run after ListDevices is first set and after libResult is found. Example: 3
        /// selected, 2 logged in, 2 on the same subnet gives IPSameSubnet 0, enables refresh, IP
        /// assignment, general setup and video stream, and sets AllLogined false.
        /// </summary>
        public void UpdateSelected()
        {
            CountSelected = 0;
            var log = 0;
            var sbm = 0;
            var Fdf = 0;

            // Device.DeviceCount is static and is read by GetAuthorChngPSWDEnable, so it has to
            // hold the final count before that call below.
            Device.DeviceCount = 0;
            IPSameSubnet = 1;
            lock (Discover.lockObj)
            {
                foreach (var item in DeviceList.devList)
                {
                    if (item.IsSelected)
                    {
                        if (item.Logined)
                        {
                            log += 1;
                        }

                        if (item.IsSameSubnet)
                        {
                            sbm += 1;
                        }

                        if (item.IsFactoryDefault)
                        {
                            Fdf += 1;
                        }

                        CountSelected += 1;
                        Device.DeviceCount = CountSelected;
                    }

                }
            }

            //multiple device
            if (CountSelected > 0)
            {
                // Example: 4 selected with sbm 4 gives 1, sbm 0 gives 2, and sbm 1 to 3 gives 0.
                if (sbm == CountSelected)
                {
                    IPSameSubnet = 1;
                }
                else if (sbm == 0)
                {
                    IPSameSubnet = 2;
                }
                else if (sbm != CountSelected && sbm != 0)
                {
                    IPSameSubnet = 0;
                }
                RemoveEnable = true;
            }
            else
            {
                RemoveEnable = false;
            }

            GetAuthorChngPSWDEnable();

            selectLabel = string.Format("{0}  selected {1} total", CountSelected, _ListDevices.Count);

            if (CountSelected > 0)
            {

                // A selection wholly on other subnets leaves only refresh and IP assignment on.
                // Otherwise the three configuration actions need at least one logged-in device.
                if (IPSameSubnet < 2)
                {
                    RefreshEnable = true;
                    if (log > 0)
                    {
                        IPAssignmentEnable = true;
                        GeneralSetEnable = true;
                        VideoStreamEnable = true;

                        if (CountSelected == log)
                            AllLogined = true;
                        else
                            AllLogined = false;
                    }
                    else
                    {
                        IPAssignmentEnable = false;
                        GeneralSetEnable = false;
                        VideoStreamEnable = false;
                    }
                }
                else
                {
                    IPAssignmentEnable = false;
                    GeneralSetEnable = false;
                    VideoStreamEnable = false;
                    IPAssignmentEnable = true;
                }

                RefreshEnable = true;
            }
            else
            {
                RefreshEnable = false;
                IPAssignmentEnable = false;
                GeneralSetEnable = false;
                VideoStreamEnable = false;
            }


            // Select-all follows the listed devices only. Setting SelectAll marshals to the view's
            // dispatcher, so libResult must already be set.
            if (CountSelected == _ListDevices.Count && CountSelected > 0)
            {
                // Example: 5 listed and 5 selected sets it; an empty list always clears it.
                SelectAll = true;
            }
            else
            {
                SelectAll = false;
            }

            // Reads the listed copies, so the IsOnVifMode value checked is the one taken at the
            // last rebuild; true and false both count.
            if (_ListDevices.Count(p => p.IsOnVifMode.HasValue && p.IsSelected) > 0)
            {
                HTTPSEnable = true;
            }
            else
            {
                HTTPSEnable = false;
            }
        }
        /// <summary>
        /// Header check box handler. It sets the devList entry of every listed device to the box
        /// state, treating an indeterminate box as checked, then rebuilds. Devices not listed are
        /// not touched here, and the rebuild keeps them deselected.
        /// </summary>
        public void ChkAll(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;

            foreach (var dvc in _ListDevices)
            {
                // First throws if a listed device has left devList since the last rebuild.
                var item = DeviceList.devList.First(s => s.Guid == dvc.Guid);
                item.IsSelected = chk.IsChecked != false;
            }

            FilterAllDevice();
        }

        /// <summary>
        /// Row check box handler; the box's Tag holds the device Guid. It updates both the listed
        /// copy and the devList entry and recomputes without rebuilding the list.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk.Tag == null) { return; }

            foreach (var item in _ListDevices)
            {
                if (item.Guid == chk.Tag.ToString())
                {
                    item.IsSelected = chk.IsChecked != false;
                    // Runs before the devList entry below is written, so it sees the old
                    // selection; the closing UpdateSelected calls it again with the new one.
                    GetAuthorChngPSWDEnable();
                }
            }

            var dm = DeviceList.devList.First(s => s.Guid == chk.Tag.ToString());
            dm.IsSelected = chk.IsChecked != false;

            UpdateSelected();
        }

        /// <summary>
        /// Sets the sign-in, password and initialize enables from the selected devices in devList;
        /// factory-default devices count only toward initialize. Example: one selected device,
        /// logged in and on the same subnet, gives sign-in off and password change on.
        /// </summary>
        public void GetAuthorChngPSWDEnable()
        {
            lock (Discover.lockObj)
            {
                AuthorEnable = false;
                ChgPSWDEnable = false;

                var anyNoLoginInSameSubnet = DeviceList.devList.Any(s => s.IsSelected && s.Logined.Equals(false) && s.IsSameSubnet.Equals(true) && s.IsFactoryDefault.Equals(false));

                var anyInDifferentSubnet = DeviceList.devList.Any(s => s.IsSelected && s.IsSameSubnet.Equals(false));

                var anyLoginInSameSubnet = DeviceList.devList.Any(s => s.IsSelected && s.Logined.Equals(true) && s.IsSameSubnet.Equals(true) && s.IsFactoryDefault.Equals(false));

                var anyFactoryDefault = DeviceList.devList.Any(s => s.IsSelected && s.IsFactoryDefault.Equals(true));

                InitializeEnable = anyFactoryDefault;
                // A not-logged-in same-subnet device enables both actions; failing that, a
                // logged-in same-subnet device enables only password change.
                if (anyNoLoginInSameSubnet)
                {
                    // With more than one device counted, the return skips the different-subnet
                    // check below, so both stay on even when other selected devices are on another
                    // subnet.
                    if (Device.DeviceCount > 1)
                    {
                        ChgPSWDEnable = true;
                        AuthorEnable = true;
                        return;
                    }
                    else
                    {
                        ChgPSWDEnable = true;
                        AuthorEnable = true;
                    }
                }
                else if (anyLoginInSameSubnet)
                {
                    AuthorEnable = false;
                    ChgPSWDEnable = true;
                }

                // Any selected device on another subnet turns both actions off, unless the early
                // return above was taken.
                if (anyInDifferentSubnet)
                {
                    AuthorEnable = false;
                    ChgPSWDEnable = false;
                }

            }
        }

        /// <summary>
        /// Shows a busy indicator until bWait is false, polling every two seconds. It clears bWait
        /// before its first test, which also ends a WaitScanAsyncSecond countdown at that
        /// countdown's next tick.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = false;
            BusyScreenIndicator busyscreen = new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false);
            while (bWait)
            {
                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2));
            }
            busyscreen.Dispose();
        }
        /// <summary>
        /// Shows a countdown of nDelay seconds, then starts ThdCheckDvcStatus1 on a background
        /// thread for each selected device. The first await returns control to the caller at once.
        /// With nDelay 15, the messages read 15 down to 0 one second apart; at nCount 15 the test
        /// clears bWait, and the loop ends after about sixteen seconds.
        /// </summary>
        public async void WaitScanAsyncSecond(int nDelay)
        {
            bWait = true;
            int nCount = 0;

            // The opening message is fixed text; the updates inside the loop follow nDelay.
            using (var busy = new BusyScreenIndicator(this, "System will automatically revalidate the network in 15 seconds...", false) )
            {
                while (bWait)
                {
                    await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
                    if (nCount >= nDelay)
                    {
                        bWait = false;
                    }

                    var info = string.Format("System will automatically revalidate the network in {0} seconds...", nDelay - nCount);
                    busy.UpdateStatus(info);
                    nCount++;
                }
            }

            // The indicator is disposed by the using block before these checks start; devices
            // selected at this moment are the ones checked.
            foreach (var dev in DeviceList.devList)
            {
                if (dev.IsSelected)
                {
                    var thdDel = new Thread(ThdCheckDvcStatus1)
                    {
                        IsBackground = true
                    };
                    thdDel.Start(dev);
                }
            }
        }
        #endregion

        #region Task
        /// <summary>
        /// Publishes a ShowCodeEvent titled Accordion with empty code; ExpanderAction does the same
        /// for Expander.
        /// </summary>
        public void AccordionAction()
        {
            new ShowCodeEvent
            {
                Title = "Accordion",
                Code = "",
                XamlCode = ""
            }.Publish();

        }

        public void ExpanderAction()
        {
            new ShowCodeEvent
            {
                Title = "Expander",
                XamlCode = ""
            }.Publish();
        }
        #endregion

        #region Menu
        /// <summary>
        /// The page last shown (activated), Basic Setup or Camera Manager, so the dialogs act on
        /// the page in front of the user. Until a page is shown it is an instance of its own,
        /// created when the class is first used, so Application.Current and its resources must
        /// exist by then.
        /// </summary>
        private static BasicSettingViewModel m_basicSetViewMdl = new BasicSettingViewModel();
        public static BasicSettingViewModel GetInstance()
        {
            return m_basicSetViewMdl;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            m_basicSetViewMdl = this;
        }

        /// <summary>
        /// Switching tabs rebuilds the list with the current filters.
        /// </summary>
        public void SelectTab(TabHeader header)
        {
            FilterAllDevice();
        }

        #endregion

        #region LivePlay

        /// <summary>
        /// Opens a live view for the device whose Guid matches after trimming both sides; a device
        /// that is not found or not logged in is ignored. PTZ devices get the PTZ view before any
        /// profile is read.
        /// </summary>
        public void ShowDevcLiveStream(object obj, string Guid)
        {
            var dev = DeviceList.devList.FirstOrDefault(x => x.Guid.Trim().Equals(Guid.Trim()));
            if (dev == null || !dev.Logined)
                return;

            IDialogManager windowsManager = IoC.Get<IDialogManager>();

            if (dev.IsPTZ)
            {
                LiveShowPTZViewModel vPtz = new LiveShowPTZViewModel(windowsManager);
                vPtz.LiveVwDevice = dev;
                windowsManager.ShowCustomDialog("PTZ Live View", vPtz);
                return;
            }
            // After GetProfile, a VideoProfileCurr length above 3, for example 4, gets the
            // multisensor view; 3 or less gets the single view.
            dev.GetProfile();
            if (dev.VideoProfileCurr.Length > 3)
            {

                LiveShowMultisensorViewModel vMuti = new LiveShowMultisensorViewModel(windowsManager);
                vMuti.LiveVwDevice = dev;
                windowsManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveMultisensorRes"), vMuti);
                return;
                

            }

            LiveShowViewModel vPtz2 = new LiveShowViewModel(windowsManager);
            vPtz2.LiveVwDevice = dev;
            windowsManager.ShowCustomDialog(LogInterface.GetDynamicResByKey("LiveViewRes"), vPtz2);
            return;
        }

        #endregion

        #region Settings

        public void ShowInitialize()
        {
        }

        #endregion

        #region Filter section
        /// <summary>
        /// Initialized before the constructor body runs, which then overwrites it with the resource
        /// title used for the tab.
        /// </summary>
        private string BasicHeader0 = "";
        private Int32 _devStatus = 1;

        /// <summary>
        /// Which subnet the address filter keeps: true for the same subnet. SelectSameSubnet,
        /// SelectDiffSubnet and MultipleDeviceChangePassword write the field directly, without
        /// notification.
        /// </summary>
        private bool _IsSmSubnet = true;
        public bool IsSmSubnet
        {
            get { return _IsSmSubnet; }
            set
            {
                _IsSmSubnet = value;
                OnPropertyChanged("IsSmSubnet");
            }
        }

        /// <summary>
        /// Visibility of the same-subnet and different-subnet address panels; OnLoaded shows the
        /// first and hides the second.
        /// </summary>
        private Visibility _smNetShow;
        public Visibility IsSmNetShow
        {
            get { return _smNetShow; }
            set
            {
                _smNetShow = value;
                OnPropertyChanged("IsSmNetShow");
            }
        }

        private Visibility _dfNetShow;
        public Visibility IsSubnetShow
        {
            get { return _dfNetShow; }
            set
            {
                _dfNetShow = value;
                OnPropertyChanged("IsSubnetShow");
            }
        }


        /// <summary>
        /// True while any of the type, status or address filters is on; CheckedFilter keeps it in
        /// step with those three switches.
        /// </summary>
        private bool _IsFilter;
        public bool IsFilter
        {
            get
            {
                return _IsFilter;
            }

            set
            {
                _IsFilter = value;
                OnPropertyChanged("IsFilter");
            }
        }

        /// <summary>
        /// While true, the address filter of FilterAllDevice applies only its subnet test, not the
        /// StrIpStart to StrIpEnd range.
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

        private void CheckedFilter()
        {
            if (_isFilterType)
            {
                IsFilter = true;
                return;
            }
            if (_isFilterStatus)
            {
                IsFilter = true;
                return;
            }
            if (_isIpStatus)
            {
                IsFilter = true;
                return;
            }

            IsFilter = false;
        }

        private bool _isFilterStatus;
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
        /// Which camera type the type filter keeps: devices whose IsHoneywill equals it. CamerType
        /// and CamerTypeHon set it without notification.
        /// </summary>
        private bool _isHoney = true;
        public bool IsHoney
        {
            get { return _isHoney; }
            set { _isHoney = value; }
        }

        /// <summary>
        /// While true, the type filter lets every device through; CamerTypeNull sets it.
        /// </summary>
        private bool _isHoneyNull = false;
        public bool IsHoneyNull
        {
            get { return _isHoneyNull; }
            set { _isHoneyNull = value; }
        }

        /// <summary>
        /// Online state the status filter keeps, compared with each device's Status. IsNOnline is
        /// its inverse over the same field, and SingleDeviceChangePassword and
        /// SingleDeviceAuthentication test against it too.
        /// </summary>
        private bool _isOnline = true;
        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; }
        }

        /// <summary>
        /// While true, the status filter skips its login test; SelectStatus clears it for every tag
        /// except UnSelectOnline.
        /// </summary>
        private bool selectOnlineStatus = true;
        /// <summary>
        /// When set, the status filter keeps only logged-in devices whose IsFactoryDefaultPassword
        /// is true.
        /// </summary>
        private bool _isFactoryDefaultPassword;

        /// <summary>
        /// While true, the status filter passes every device, in both FilterAllDevice and
        /// FilterDevices.
        /// </summary>
        private bool _selectAllCamera = false;
        public bool SelectAllCamera
        {
            get { return _selectAllCamera; }
            set { _selectAllCamera = value; }
        }

        /// <summary>
        /// IsUnInitialized and IsNetworkFailure are read only by FilterDevices; SelectStatus sets
        /// one of them and clears the other.
        /// </summary>
        public bool IsUnInitialized { get; set; }

        public bool IsNetworkFailure { get; set; }

        public bool IsNOnline
        {
            get { return !_isOnline; }
            set { _isOnline = !value; }
        }

        /// <summary>
        /// Login state the status filter keeps while selectOnlineStatus is false; IsNLogin is its
        /// inverse over the same field.
        /// </summary>
        private bool _isLogin = false;
        public bool IsLogin
        {
            get { return _isLogin; }
            set
            { _isLogin = value; }
        }
        public bool IsNLogin
        {
            get { return !_isLogin; }
            set { _isLogin = !value; }
        }

        /// <summary>
        /// Reads and writes _devStatus.
        /// </summary>
        public Int32 IsDtStatus
        {
            get { return _devStatus; }
            set
            {
                _devStatus = value;
                OnPropertyChanged("DtStatus");
            }
        }

        private bool _isIpStatus = false;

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
        /// Lower bound of the address range. Only a full dotted address accepted by
        /// BegIpTextChanged is stored, and FilterAllDevice skips the bound when it does not parse.
        /// </summary>
        private string _strIpStart = "";
        public string StrIpStart
        {
            get { return _strIpStart; }
            set
            {
                _strIpStart = value;
                OnPropertyChanged("StrIpStart");
            }
        }

        /// <summary>
        /// Upper bound of the address range, stored by EndTextChanged under the same rule.
        /// </summary>
        private string _strIpEnd = "";
        public string StrIpEnd
        {
            get { return _strIpEnd; }
            set
            {
                _strIpEnd = value;
                OnPropertyChanged("StrIpEnd");
            }
        }

        /// <summary>
        /// A value equal to the current one returns early, so a repeat raises no notification and
        /// no recheck.
        /// </summary>
        private bool _isFilterType;
        public bool IsFilterType
        {
            get { return _isFilterType; }
            set
            {
                if (value == _isFilterType)
                {
                    return;
                }

                _isFilterType = value;
                OnPropertyChanged("IsFilterType");
                CheckedFilter();
            }
        }

        /// <summary>
        /// Search text, upper-cased by FindTextChanged; the filters upper-case each device field
        /// too, so matching ignores case.
        /// </summary>
        public string FindText { get; set; }

        /// <summary>
        /// Turns off the three filter switches, each setter notifying and rechecking IsFilter, then
        /// rebuilds. The inner choices, such as IsHoney or the address bounds, are kept for when a
        /// switch is turned on again.
        /// </summary>
        public void CancelFilt()
        {
            IsFilterType = false;
            IsFilterStatus = false;
            IsIPStatus = false;
            FilterAllDevice();
        }

        /// <summary>
        /// Rebuilds the list from the filter properties as they stand.
        /// </summary>
        public void FiltType(bool bIscheck)
        {

            FilterAllDevice();
        }

        /// <summary>
        /// Makes the type filter pass every device, then rebuilds.
        /// </summary>
        public void CamerTypeNull()
        {
            this._isHoneyNull = true;

            FilterAllDevice();
        }
        /// <summary>
        /// While the type filter is on, keeps only devices with IsHoneywill false.
        /// </summary>
        public void CamerType()
        {
            this._isHoneyNull = false;
            this._isHoney = false;

            FilterAllDevice();
        }

        /// <summary>
        /// While the type filter is on, keeps only devices with IsHoneywill true.
        /// </summary>
        public void CamerTypeHon()
        {
            this._isHoneyNull = false;
            this._isHoney = true;

            FilterAllDevice();
        }

        /// <summary>
        /// Rebuilds the list from the filter properties as they stand.
        /// </summary>
        public void DeviceStatusChk(bool bIsCheck)
        {
            FilterAllDevice();

        }

        /// <summary>
        /// Maps a status menu tag onto the status filter fields. The uninitialized and
        /// network-failure tags rebuild with FilterDevices; the others use FilterAllDevice.
        /// Example: SelectLogin keeps online, logged-in devices; SelectFactoryDefault adds the
        /// factory-password test; UnSelectOnline keeps offline devices without a login test. An
        /// unknown tag only clears SelectAllCamera and does not rebuild.
        /// </summary>
        public void SelectStatus(object obj, string Tag)
        {
            switch (Tag)
            {
                case "SelectAllCamera":
                    SelectAllCamera = true;
                    FilterDevices();
                    break;
                case "SelectUnInitialized":
                    SelectAllCamera = false;
                    this._isOnline = true;
                    this.selectOnlineStatus = false;
                    IsUnInitialized = true;
                    IsNetworkFailure = false;
                    this._isFactoryDefaultPassword = false;
                    FilterDevices();
                    break;
                case "SelectNLoin":
                    SelectAllCamera = false;
                    this._isOnline = true;
                    _isLogin = false;
                    this.selectOnlineStatus = false;
                    _isFactoryDefaultPassword = false;
                    FilterAllDevice();
                    break;
                case "SelectNetworkFailure":
                    SelectAllCamera = false;
                    this._isOnline = true;
                    this.selectOnlineStatus = false;
                    IsNetworkFailure = true;
                    IsUnInitialized = false;
                    this._isFactoryDefaultPassword = false;
                    FilterDevices();
                    break;
                case "UnSelectOnline":
                    SelectAllCamera = false;
                    this._isOnline = false;
                    this.selectOnlineStatus = true;
                    this._isFactoryDefaultPassword = false;
                    FilterAllDevice();
                    break;
                case "SelectLogin":
                    SelectAllCamera = false;
                    this._isOnline = true;
                    _isLogin = true;
                    this.selectOnlineStatus = false;
                    _isFactoryDefaultPassword = false;
                    FilterAllDevice();
                    break;
                case "SelectFactoryDefault":
                    SelectAllCamera = false;
                    this._isOnline = true;
                    _isLogin = true;
                    this.selectOnlineStatus = false;
                    _isFactoryDefaultPassword = true;
                    FilterAllDevice();
                    break;
                default:
                    SelectAllCamera = false;
                    break;
            }
        }

        /// <summary>
        /// Writes the field without notification; the address filter of FilterAllDevice and
        /// FilterOneDevice reads IsSmSubnet.
        /// </summary>
        public void SelectSameSubnet(bool bisSmSubnet)
        {
            _IsSmSubnet = true;
            FilterAllDevice();
        }

        /// <summary>
        /// Switches the address filter to devices on other subnets, without notification, and
        /// rebuilds.
        /// </summary>
        public void SelectDiffSubnet(bool bisSmSubnet)
        {
            _IsSmSubnet = false;
            FilterAllDevice();
        }

        /// <summary>
        /// Turning the address filter off stops any pending delayed filter so it cannot fire after
        /// the switch; either way the list is rebuilt now.
        /// </summary>
        public void IPStatusChk(bool bipstatus)
        {
            if (!bipstatus)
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
        /// One-shot timers created on first use by the address text handlers. Each is restarted on
        /// a valid address, so the filter runs one second after typing stops.
        /// </summary>
        private System.Timers.Timer begIptim = null;
        private System.Timers.Timer endIptim = null;
        /// <summary>
        /// Elapsed is raised on a thread-pool thread when no synchronizing object is set, so these
        /// rebuilds run off the UI thread.
        /// </summary>
        public void TimeBegIpFilter(object source, System.Timers.ElapsedEventArgs e)
        {
            FilterAllDevice();
        }

        public void TimeEndIpFilter(object source, System.Timers.ElapsedEventArgs e)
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

            // Rejected text leaves StrIpStart as it was and the timer stopped, which cancels a
            // filter still pending from an earlier valid entry.
            if (Regex.IsMatch(strBegIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                StrIpStart = strBegIP;
                begIptim.Enabled = true;
            }
            else
            {
                if (strBegIP.Length > 0)
                {
                    strBegIP = strBegIP.Substring(0, strBegIP.Length - 1);
                }
            }
        }
        /// <summary>
        /// Same handling as BegIpTextChanged for the upper bound; only the IsMatch test below
        /// decides whether the text is stored.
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


            Regex r = new Regex(@"((25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)\\.){ 3}(25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)$");
            r.Match(strEndIP);
            if (Regex.IsMatch(strEndIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                StrIpEnd = strEndIP;
                endIptim.Enabled = true;
            }
        }

        #endregion

        #region 设备过滤
        /// <summary>
        /// The sender is taken to be the search TextBox; its text is upper-cased once here, not in
        /// each filter pass.
        /// </summary>
        public void FindTextChanged(object sender, EventArgs e)
        {
            this.FindText = (sender as TextBox).Text.ToUpper();
            FilterAllDevice();
        }

        /// <summary>
        /// Rebuilds ListDevices from DeviceList.devList under Discover.lockObj. Each device goes
        /// through the type, status, address and text filters in that order. A device that fails
        /// one is deselected as well as hidden, so the selection never holds a device the list does
        /// not show. UpdateSelected then recomputes the counts and enables.
        /// </summary>
        public void FilterAllDevice()
        {
            int selectCnt = 0;
            var tempDevList = new List<Device>();
            lock (Discover.lockObj)
            {
                foreach (var item in DeviceList.devList)
                {
                    if (IsFilterType)
                    {
                        // Skipped while IsHoneyNull is true; otherwise the device's IsHoneywill
                        // must equal IsHoney.
                        if (!IsHoneyNull && item.IsHoneywill != IsHoney)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;
                            }
                            continue;
                        }
                    }

                    if (IsFilterStatus)
                    {
                        if (!SelectAllCamera)
                        {
                            // Status must equal IsOnline. Then, unless selectOnlineStatus is set,
                            // Logined must equal IsLogin. Then, if the factory-password option is
                            // on, the device must be logged in with IsFactoryDefaultPassword true.
                            if (item.Status != IsOnline)
                            {
                                if (item.IsSelected)
                                {
                                    item.IsSelected = false;
                                }
                                continue;
                            }

                            if (!selectOnlineStatus)
                            {
                                if (item.Logined != IsLogin)
                                {
                                    if (item.IsSelected)
                                    {
                                        item.IsSelected = false;
                                    }
                                    continue;
                                }
                            }

                            if (_isFactoryDefaultPassword)
                            {
                                if (!(item.Logined && item.IsFactoryDefaultPassword))
                                {
                                    if (item.IsSelected)
                                    {
                                        item.IsSelected = false;
                                    }
                                    continue;
                                }
                            }

                        }
                    }

                    // The address filter keeps the devices of the chosen subnet (same or different,
                    // as in FilterOneDevice). CheckAllIp means no range limit even while it is on.
                    if (IsIPStatus)
                    {
                        // IsSmSubnet true keeps same-subnet devices; false keeps the others.
                        if (IsSmSubnet != item.IsSameSubnet)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;
                            }
                            continue;
                        }

                        if (!CheckAllIp)
                        {
                            var devIP =
                                BitConverter.ToUInt32(
                                    IPAddress.Parse(item.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);

                            IPAddress paramIP = null;
                            // A bound that does not parse is skipped, so only a set bound limits
                            // the range.
                            if (IPAddress.TryParse(StrIpStart, out paramIP))
                            {
                                var Start =
                                    BitConverter.ToUInt32(paramIP.GetAddressBytes().Reverse().ToArray(), 0);
                                if (devIP < Start)
                                {
                                    if (item.IsSelected)
                                    {
                                        item.IsSelected = false;
                                    }
                                    continue;
                                }
                            }

                            paramIP = null;
                            if (IPAddress.TryParse(StrIpEnd, out paramIP))
                            {
                                var End =
                                    BitConverter.ToUInt32(paramIP.GetAddressBytes().Reverse().ToArray(), 0);
                                if (devIP > End)
                                {
                                    if (item.IsSelected)
                                    {
                                        item.IsSelected = false;
                                    }
                                    continue;
                                }
                            }
                        }
                    }

                    //security devices condition for general purposes.
                    if (FindText != null && FindText.Length > 0)
                    {
                        // A device passes when any of host name, model, address, MAC or firmware
                        // version contains FindText after upper-casing. A null field does not
                        // match, because the lifted comparison of null with -1 is false.
                        bool valid = false;

                        if (item.HostName?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.Model?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;

                        if (!valid)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;
                            }

                            continue;
                        }
                    }

                    // A fresh Device for each listed entry. Fields not copied start from the
                    // Device defaults, and edits to the copy do not reach the devList entry.
                    Device devcTmp = new Device();
                    devcTmp.Guid = item.Guid;
                    devcTmp.ID = item.ID;
                    devcTmp.Model = item.Model;
                    devcTmp.IsHoneywill = item.IsHoneywill;
                    devcTmp.IpAddr = item.IpAddr;
                    devcTmp.MacAddr = item.MacAddr;
                    devcTmp.Version = item.Version;
                    devcTmp.Status = item.Status;
                    devcTmp.IsFactoryDefault = item.IsFactoryDefault;
                    devcTmp.LoginName = item.LoginName;
                    devcTmp.LoginPSWD = item.LoginPSWD;
                    devcTmp.Logined = item.Logined;
                    devcTmp.IsPTZ = item.IsPTZ;
                    devcTmp.HostName = item.HostName;
                    devcTmp.FirmwareVersion = item.FirmwareVersion;
                    devcTmp.ProgressStatus = item.ProgressStatus;
                    devcTmp.IsOnVifMode = item.IsOnVifMode;
                    devcTmp.ProgressValue = item.ProgressValue;
                    devcTmp.ProgressStart = item.ProgressStart;
                    devcTmp.IsSameSubnet = item.IsSameSubnet;
                    devcTmp.IsSelected = item.IsSelected;
                    devcTmp.IsMotionSelected = item.IsMotionSelected;
                    devcTmp.IsFactoryDefaultPassword = item.IsFactoryDefaultPassword;
                    devcTmp.LastOperate = item.LastOperate;

                    // Protocol text comes from IsOnVifMode only for logged-in devices. A device
                    // with a value but no login keeps the copy's default Protocol, and no value
                    // gives an empty one.
                    if (item.IsOnVifMode.HasValue)
                    {
                        var tmp = item.IsOnVifMode.Value;
                        if (tmp == true && item.Logined)
                        {
                            devcTmp.Protocol = "HTTPS only";
                        }
                        else if (tmp == false && item.Logined)
                        {
                            devcTmp.Protocol = "HTTP & HTTPS";
                        }
                    }
                    else
                    {
                        devcTmp.Protocol = "";
                    }

                    if (devcTmp.IsSelected)
                    {
                        selectCnt++;
                    }

                    tempDevList.Add(devcTmp);
                }

            }
            // Assigning the whole list raises one ListDevices notification before UpdateSelected
            // reads _ListDevices.
            ListDevices = tempDevList;
            UpdateSelected();
        }

        /// <summary>
        /// Applies the same tests as FilterAllDevice to one device but only deselects it; nothing
        /// is hidden. Its address test checks the range only in same-subnet mode.
        /// </summary>
        public void FilterOneDevice(ref Device devc)
        {
            int selectCnt = 0;
            // A null device returns at once. Each test below only clears IsSelected on the device
            // passed in, and the caller's reference is never replaced.
            if (devc == null)
            {
                return;
            }

            if (IsFilterType)
            {
                if (devc.IsHoneywill != IsHoney && devc.IsSelected)
                {
                    devc.IsSelected = false;
                }
            }

            if (IsFilterStatus)
            {
                if (!SelectAllCamera)
                {
                    if (devc.Status != IsOnline && devc.IsSelected)
                    {
                        devc.IsSelected = false;
                    }

                    if (!selectOnlineStatus)
                    {
                        if (devc.Logined != IsLogin && devc.IsSelected)
                        {
                            devc.IsSelected = false;
                        }
                    }
                }
            }

            if (IsIPStatus)
            {
                if (IsSmSubnet != devc.IsSameSubnet && devc.IsSelected)
                {
                    devc.IsSelected = false;
                }

                // The range is checked in same-subnet mode whatever CheckAllIp says.
                if (IsSmSubnet)
                {
                    var devIP = BitConverter.ToUInt32(IPAddress.Parse(devc.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);

                    IPAddress paramIP = null;
                    if (IPAddress.TryParse(StrIpStart, out paramIP))
                    {
                        var Start = BitConverter.ToUInt32(paramIP.GetAddressBytes().Reverse().ToArray(), 0);
                        if (devIP < Start && devc.IsSelected)
                        {
                            devc.IsSelected = false;
                        }
                    }

                    paramIP = null;
                    if (IPAddress.TryParse(StrIpEnd, out paramIP))
                    {
                        var End = BitConverter.ToUInt32(paramIP.GetAddressBytes().Reverse().ToArray(), 0);
                        if (devIP > End && devc.IsSelected)
                        {
                            devc.IsSelected = false;
                        }
                    }
                }
            }

            //security devices condition for general purposes.
            if (FindText != null && FindText.Length > 0)
            {
                bool valid = false;
                if (devc.HostName?.ToUpper().IndexOf(FindText) > -1)
                    valid = true;
                if (devc.Model?.ToUpper().IndexOf(FindText) > -1)
                    valid = true;
                if (devc.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                    valid = true;
                if (devc.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                    valid = true;
                if (devc.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                    valid = true;

                if (!valid && devc.IsSelected)
                {
                    devc.IsSelected = false;
                }
            }

            if (devc.IsSelected)
            {
                selectCnt++;
            }
        }


        /// <summary>
        /// Rebuild used by the uninitialized and network-failure status choices. The type and
        /// address filters are not applied here, while the text filter is. Listed items are the
        /// devList devices themselves, so the Protocol written below lands on the shared objects.
        /// </summary>
        public void FilterDevices()
        {
            int selectCnt = 0;
            var tempDevList = new List<Device>();

            lock (Discover.lockObj)
            {
                foreach (var item in DeviceList.devList)
                {
                    if (IsFilterStatus)
                    {
                        if (!SelectAllCamera)
                        {
                            // With the status filter on and SelectAllCamera off, a device stays
                            // listed only if it is an online factory-default device while
                            // IsUnInitialized is set, or a different-subnet device while
                            // IsNetworkFailure is set. Every device checked in this branch ends
                            // deselected, listed or not.
                            if (item.IsFactoryDefault.Equals(true) && (item.Status.Equals(true) && IsUnInitialized))
                            {
                                if (item.IsSelected)
                                    item.IsSelected = false;
                            }
                            else if (item.IsSameSubnet.Equals(false) && IsNetworkFailure)
                            {
                                if (item.IsSelected)
                                    item.IsSelected = false;
                            }
                            else
                            {
                                if (item.IsSelected)
                                {
                                    item.IsSelected = false;
                                }
                                continue;
                            }
                        }
                    }

                    //security devices condition for general purposes.
                    if (FindText != null && FindText.Length > 0)
                    {
                        bool valid = false;

                        if (item.HostName?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.Model?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;
                        if (item.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                            valid = true;

                        if (!valid)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;
                            }

                            continue;
                        }
                    }

                    // devcTmp is pointed at the devList entry itself, so the new Device made on
                    // the previous line is discarded.
                    var devcTmp = new Device();
                    devcTmp = item;
                    if (item.IsOnVifMode.HasValue)
                    {
                        var tmp = item.IsOnVifMode.Value;
                        if (tmp == true && item.Logined)
                        {
                            devcTmp.Protocol = "HTTPS only";
                        }
                        else if (tmp == false && item.Logined)
                        {
                            devcTmp.Protocol = "HTTP & HTTPS";
                        }
                    }
                    else
                    {
                        devcTmp.Protocol = "";
                    }

                    if (devcTmp.IsSelected)
                    {
                        selectCnt++;
                    }

                    tempDevList.Add(devcTmp);
                }
            }
            ListDevices = tempDevList;
            UpdateSelected();
        }

        #endregion

        #region 多设备处理，应该移到设备管理类
        /// <summary>
        /// Narrowing for several-device password change. Because Logined is always either true or
        /// false, a selected device passes whenever its Status is true, whatever its login or
        /// subnet; other devices are deselected. The shared flag is raised once any device passes.
        /// </summary>
        public void MultipleDeviceChangePassword()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    _IsSmSubnet = false;

                    // The _IsSmSubnet write above runs for every selected device and switches a
                    // later address filter to other subnets, without notification.
                    if (dev.IsSelected.Equals(true) && dev.Status.Equals(true) &&
                        (dev.Logined.Equals(false) || dev.Logined.Equals(true)) || dev.IsSelected.Equals(true) &&
                        dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                        dev.IsSameSubnet.Equals(false))
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsMultipleDevsChngPwd)
                        {
                            Discover.GetInstance().IsMultipleDevsChngPwd = true;
                        }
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
        }

        /// <summary>
        /// Keeps selected only the devices that pass one of the flags, and raises the shared
        /// multi-device sign-in flag when at least one passes. isFactoryDefault keeps factory-default devices
        /// regardless of status or login.
        /// </summary>
        public void MultipleDeviceAuthenticate()
        {
            // isNoLogin already covers not-logged-in devices on any subnet, so an online device is
            // dropped only when it is logged in on another subnet. An offline device is kept only
            // if it is factory default.
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isNoLogin = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false);
                    bool isLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) &&
                                 dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);

                    bool isNoLoginAndInDifferentSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                               dev.IsSameSubnet.Equals(false);

                    bool isFactoryDefault = dev.IsFactoryDefault.Equals(true);

                    if (isNoLogin || isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet || isFactoryDefault)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsMultipleDevsAuthenticate)
                        {
                            Discover.GetInstance().IsMultipleDevsAuthenticate = true;
                        }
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
        }

        /// <summary>
        /// Same three-way test as MultipleDeviceVideoStream, but it walks ListDevices instead of
        /// devList and does nothing before the first rebuild. After FilterAllDevice those items are
        /// copies, so deselecting one changes only the copy, not the devList entry that
        /// UpdateSelected counts.
        /// </summary>
        public void MultipleDeviceIPAssigment()
        {
            lock (Discover.lockObj)
            {
                if (ListDevices != null)
                {
                    foreach (var dev in ListDevices.Where(a => a.IsSelected))
                    {
                        bool isLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) &&
                                     dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);

                        bool isNoLoginAndInDifferentSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                     dev.IsSameSubnet.Equals(false);

                        bool isNoLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                     dev.IsSameSubnet.Equals(true);

                        if (isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet || isNoLoginAndInSameSubnet)
                        {
                            if (!dev.IsSelected)
                            {
                                dev.IsSelected = true;
                            }

                            if (!Discover.GetInstance().IsMultipleDevsIPAssignment)
                            {
                                Discover.GetInstance().IsMultipleDevsIPAssignment = true;
                            }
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
            }
        }

        /// <summary>
        /// Keeps an online selected device when it is logged in on the same subnet, or not logged
        /// in on either kind of subnet. Offline devices and logged-in devices on other subnets are
        /// deselected. The shared video flag is raised once any device passes and is never cleared
        /// here.
        /// </summary>
        public void MultipleDeviceVideoStream()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) &&
                                 dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);

                    bool isNoLoginAndInDifferentSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                 dev.IsSameSubnet.Equals(false);

                    bool isNoLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                 dev.IsSameSubnet.Equals(true);

                    if (isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet || isNoLoginAndInSameSubnet)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsMultipleDevsVideoStream)
                        {
                            Discover.GetInstance().IsMultipleDevsVideoStream = true;
                        }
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
        }

        /// <summary>
        /// Same test as MultipleDeviceVideoStream, raising the shared HTTPS flag instead.
        /// </summary>
        public void MultipleDeviceHTTPS()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) &&
                                 dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);

                    bool isNoLoginAndInDifferentSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                 dev.IsSameSubnet.Equals(false);

                    bool isNoLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                 dev.IsSameSubnet.Equals(true);

                    if (isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet || isNoLoginAndInSameSubnet)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsMultipleDevsHttps)
                        {
                            Discover.GetInstance().IsMultipleDevsHttps = true;
                        }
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
        }

        /// <summary>
        /// Same test as MultipleDeviceVideoStream, raising the shared general-setting flag instead.
        /// </summary>
        public void MultipleDeviceGeneralSetting()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) &&
                                 dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);

                    bool isNoLoginAndInDifferentSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                 dev.IsSameSubnet.Equals(false);

                    bool isNoLoginAndInSameSubnet = dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) &&
                                 dev.IsSameSubnet.Equals(true);

                    if (isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet || isNoLoginAndInSameSubnet)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsMultipleDevsGeneralSetting)
                        {
                            Discover.GetInstance().IsMultipleDevsGeneralSetting = true;
                        }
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
        }
        #endregion

        #region 单设备处理，应该移到设备管理类
        /// <summary>
        /// Keeps a selected device whose Status equals the status filter's IsOnline field, whatever
        /// its login, and raises the single-device flag. After UnSelectOnline has cleared IsOnline,
        /// only offline devices pass.
        /// </summary>
        public void SingleDeviceChangePassword()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    if (dev.Status.Equals(IsOnline) && (dev.Logined.Equals(true) || dev.Logined.Equals(false)))
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsSingleDevsChngPwd)
                        {
                            Discover.GetInstance().IsSingleDevsChngPwd = true;
                        }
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
        }

        /// <summary>
        /// Keeps a selected device that matches IsOnline and is not logged in; every other selected
        /// device is deselected.
        /// </summary>
        public void SingleDeviceAuthentication()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    if (dev.Status.Equals(IsOnline) && dev.Logined.Equals(false))
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsSingleDevsAuthenticate)
                        {
                            Discover.GetInstance().IsSingleDevsAuthenticate = true;
                        }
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
        }

        /// <summary>
        /// Keeps an online device that is logged in on the same subnet, or not logged in on another
        /// subnet. The other two combinations are deselected, as are offline devices.
        /// </summary>
        public void SingleDeviceIPAssignment()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isLoginAndInSameSubnet = dev.Status.Equals(true) && dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);
                    bool isNoLoginAndInDifferentSubnet = dev.Status.Equals(true) && dev.Logined.Equals(false) && dev.IsSameSubnet.Equals(false);

                    if (isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsSingleDevsIPAssignment)
                        {
                            Discover.GetInstance().IsSingleDevsIPAssignment = true;
                        }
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
        }

        /// <summary>
        /// Keeps only an online device logged in on the same subnet, raising the single-device flag
        /// that GeneralSet has already set.
        /// </summary>
        public void SingleDeviceGeneralSetting()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isLoginAndInSameSubnet = dev.Status.Equals(true) && dev.Logined.Equals(true) &&
                                 dev.IsSameSubnet.Equals(true);

                    if (isLoginAndInSameSubnet)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsSingleDevsGeneralSetting)
                        {
                            Discover.GetInstance().IsSingleDevsGeneralSetting = true;
                        }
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
        }

        /// <summary>
        /// Keeps only an online device logged in on the same subnet, raising the single-device
        /// video flag.
        /// </summary>
        public void SingleDeviceVideoStreaming()
        {
            lock (Discover.lockObj)
            {
                foreach (var dev in DeviceList.devList.Where(s => s.IsSelected))
                {
                    bool isLoginAndInSameSubnet = dev.Status.Equals(true) && dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true);
                    if (isLoginAndInSameSubnet)
                    {
                        if (!dev.IsSelected)
                        {
                            dev.IsSelected = true;
                        }

                        if (!Discover.GetInstance().IsSingleDevsVideoStream)
                        {
                            Discover.GetInstance().IsSingleDevsVideoStream = true;
                        }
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
        }

        /// <summary>
        /// With a selection, applies the online, logged-in, same-subnet test to each selected
        /// device and deselects those that fail. With no selection, the Guid branch below is used
        /// instead.
        /// </summary>
        public void SingleDeviceHTTPS(string Guid)
        {
            lock (Discover.lockObj)
            {
                var dvList = DeviceList.devList.Where(s => s.IsSelected);
                if (dvList.Count() > 0)
                {
                    foreach (var dev in dvList)
                    {
                        bool isLoginAndInSameSubnet = dev.Status.Equals(true) && dev.Logined.Equals(true) &&
                                     dev.IsSameSubnet.Equals(true);

                        if (isLoginAndInSameSubnet)
                        {
                            if (!dev.IsSelected)
                            {
                                dev.IsSelected = true;
                            }

                            if (!Discover.GetInstance().IsSingleDevsHttps)
                            {
                                Discover.GetInstance().IsSingleDevsHttps = true;
                            }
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
                else
                {
                    // Deselects nothing. When the device passes and the HTTPS flag is not yet set,
                    // it raises the flag and records the device's upper-case MAC address on
                    // Discover; a flag already set keeps the earlier address.
                    foreach (var dev in DeviceList.devList.Where(s => s.Guid.Equals(Guid)))
                    {
                        bool isLoginAndInSameSubnet = dev.Status.Equals(true) && dev.Logined.Equals(true) &&
                                     dev.IsSameSubnet.Equals(true);

                        if (isLoginAndInSameSubnet)
                        {
                            if (!Discover.GetInstance().IsSingleDevsHttps)
                            {
                                Discover.GetInstance().IsSingleDevsHttps = true;
                                Discover.GetInstance().SingleDevsHttpsMacAddress = dev.MacAddrUpper;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region 设备状态更新
        /// <summary>
        /// Attaches Devc_ProgressStatusChanged1 without removing it first, so each time a view
        /// becomes ready every device gains one more attachment and one more rebuild per event.
        /// </summary>
        private void BingProgressStatusChanged()
        {
            foreach (var item in DeviceList.devList)
            {
                item.ProgressStatusChanged += Devc_ProgressStatusChanged1;
            }
        }
        /// <summary>
        /// Rebuilds on the thread that raised the progress event; unlike
        /// Devc_ProgressStatusChanged, it does not go through the dispatcher.
        /// </summary>
        private void Devc_ProgressStatusChanged1(object sender, string progress)
        {
            FilterAllDevice();
        }

        /// <summary>
        /// With a Guid, finds the device under the lock and reattaches Devc_ProgressStatusChanged
        /// once; First throws when no device has that Guid. A null Guid attaches to every device
        /// without removing earlier attachments.
        /// </summary>
        private void BingProgressStatusChanged(string Guid)
        {
            if (Guid == null)
            {
                lock (Discover.lockObj)
                {
                    foreach (var item in DeviceList.devList)
                    {
                        item.ProgressStatusChanged += Devc_ProgressStatusChanged;
                    }
                }
            }
            else
            {
                Device dev = null;
                lock (Discover.lockObj)
                {
                    dev = DeviceList.devList.First(d => d.Guid == Guid);
                }

                if (dev != null)
                {
                    dev.ProgressStatusChanged -= Devc_ProgressStatusChanged;
                    dev.ProgressStatusChanged += Devc_ProgressStatusChanged;
                }
            }
        }

        /// <summary>
        /// Runs on libResult's dispatcher and waits for it. The refresh happens only when the
        /// raising device is among the listed ones, matched by Guid because the listed items may be
        /// copies.
        /// </summary>
        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            System.Action a = new System.Action((delegate
            {
                Device dev = sender as Device;
                if (this.ListDevices.Find(d => d.Guid == dev.Guid) != null)
                {
                    this.GetAuthorChngPSWDEnable();
                    this.FilterAllDevice();
                }
            }));
            libResult.Dispatcher.Invoke(a);

        }

        #endregion

        #region Remove Camera
        /// <summary>
        /// Asks for confirmation and, on OK, removes every selected device from devList. It logs
        /// one task whose message carries the count, then one success detail per device, then
        /// rebuilds. Any other result changes nothing.
        /// </summary>
        public void BtnRemoveCamera()
        {
            if (CountSelected > 0)
            {
                var windowsManager = IoC.Get<IDialogManager>();
                string titleName = "Remove Camera";
                var result = windowsManager.ShowCustomDialog(titleName, new ReMessageBoxViewModel { MessageInfo = "Are you sure you want to remove selected camera(s)?" });

                if (result.Result.Equals(DialogResult.OK))
                {
                    // The devices are collected into their own list first, so removing them from
                    // devList does not alter the sequence being walked.
                    var devs = DeviceList.devList.FindAll(x => x.IsSelected).ToList();
                    var msg = $"{devs.Count}cameras have been removed sucessfully.";
                    Guid guid = LogInterface.GetInstance().AddLogToSys(
                        LogInterface.GetInstance().TASK_INFO_REMOVEDEVICE,
                        "Success", msg);
                    foreach (var dev in devs)
                    {
                        DeviceList.devList.Remove(dev);

                        var logdetail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS,
                            LogInterface.GetDynamicResByKey("LogRemoveDeviceSuccessRes"));

                        List<LogDetail> logDetailList = new List<LogDetail>();

                        logDetailList.Add(logdetail);

                        LogInterface.GetInstance().AddLogDetails(guid, logDetailList);
                    }

                    FilterAllDevice();
                }

                // The rebuild's UpdateSelected already clears RemoveEnable, since nothing is left
                // selected; this check also covers an empty or null list.
                if (DeviceList.devList == null || DeviceList.devList.Count() == 0)
                {
                    RemoveEnable = false;
                }
            }
        }

        #endregion
    }
}
