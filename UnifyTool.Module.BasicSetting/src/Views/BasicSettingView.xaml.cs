/*
 * Code-behind for a device-list view: mouse handlers on per-row images and text find the row's
 * device in the shared static DeviceList.devList, matching the element's Tag to a device Guid or
 * its DataContext device's MAC address. Depending on the device's flags, a handler opens a dialog
 * through the IDialogManager resolved from Caliburn.Micro's IoC, opens a browser, or writes
 * localized text into this control's Resources under fixed tooltip keys. Before each dialog the
 * static Device.EventName is set to an operation name, and the status-icon hover maps a device's
 * LastOperate through the same names to a success or failure message. A filter panel built in the
 * constructor is shown or hidden from a button.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Honeywell.Application.Events;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Data;
using System.Net.NetworkInformation;
using Caliburn.Micro;
using UnifyTool.Module.BasicSetting.ViewModels;

using UnifyTool.Module.BasicSetting.Log;
using Honeywell.Application.Interfaces;

using System.Linq;
using UnifyTool.Module.BasicSetting;


namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// Interaction logic for BasicSettingView.xaml
    /// </summary>
    public partial class BasicSettingView : UserControl
    {
        /// <summary>
        /// Open state of the filter panel; it starts false because the constructor collapses the
        /// panel, and ImageMore_MouseDown flips it on each click.
        /// </summary>
        private bool m_bShowFilter = false;
        /// <summary>
        /// A single filter panel is created with the control and reused; later code changes only
        /// its Visibility.
        /// </summary>
        private DeviceFilterView dtFilter = new DeviceFilterView();
       
        public BasicSettingView()
        {
            InitializeComponent();
            // The panel is collapsed first, so it is in the layout but hidden until the first
            // toggle.
            dtFilter.Visibility = Visibility.Collapsed;
            dtFilter.Width = 368;
            // The panel is added after InitializeComponent because DatLayout is created there; it
            // is pinned top-right, 368 units wide, with a 2-unit top margin.
            DatLayout.Children.Add(dtFilter);
            dtFilter.HorizontalAlignment = HorizontalAlignment.Right;
            dtFilter.VerticalAlignment = VerticalAlignment.Top;
            dtFilter.Margin = new Thickness(0,2, 0,0);
        }

        /// <summary>
        /// Each click opens a new navigation window showing Page1.xaml, resolved relative to the
        /// application.
        /// </summary>
        private void TxtName1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Navigation.NavigationWindow nw = new System.Windows.Navigation.NavigationWindow();
            nw.Source = new Uri("Page1.xaml", UriKind.Relative);
            nw.Show();
         }
        private void LibResult_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            
        }
        /// <summary>
        /// Depth-first search returning the first descendant of type T that satisfies predicate, or
        /// null when none does or parent has no children. The search goes down only through
        /// children that are not a T: a T that fails the predicate ends that branch. For example,
        /// with T = Border, a failing outer Border hides any Border nested inside it.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            for (int i = 0, count = VisualTreeHelper.GetChildrenCount(parent); i < count; ++i)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T;
                if (result == null)
                {
                    // Recursion happens only for non-T children, so the search depth follows the
                    // visual tree.
                    result = GetVisualChild(child, predicate);
                    if (result != null)
                        return result;
                }
                else if (predicate(result))
                    return result;
            }

            return null;
        }

        private void LibResult_MouseUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void LibResult_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }
        
        private void LibResult_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ImageMore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each click flips the state, so two clicks bring the panel back to where it started.
            m_bShowFilter = !m_bShowFilter;

            if (m_bShowFilter)
            {
                dtFilter.Visibility = Visibility.Visible;
                // The filled background marks the button while the panel is open.
                Filterbutton.Background = new SolidColorBrush(Color.FromArgb(255, 11, 72, 114));
            }
            else
            {
                dtFilter.Visibility = Visibility.Collapsed;
                // A new SolidColorBrush has the default, fully transparent color, which clears the
                // highlight.
                Filterbutton.Background = new SolidColorBrush();
            }
        }
        /// <summary>
        /// Opens the device's web page at http plus IpAddr, and only for a device on the same
        /// subnet. The image's Tag must hold the device Guid; each device whose Guid matches gets
        /// its own browser call.
        /// </summary>
        private void Img_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            foreach (Device device in DeviceList.devList)
            {
                if (device.Guid == image.Tag.ToString() && device.IsSameSubnet)
                {
                    BrowserHelper.OpenBrowserUrl("http://" + device.IpAddr);
                }

            }

        }
        /// <summary>
        /// Selects the clicked device and shows the IP assignment dialog, or the different-subnet
        /// one for a device on another subnet. The handler returns early, without a dialog, for a
        /// factory-default device, or for a same-subnet device that is not logged in.
        /// </summary>
        private void Img1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            // The default is the same-subnet path, so when no device matches the Tag the
            // IpAssignment dialog is still shown.
            bool bssSubnet = true;
            foreach (Device device in DeviceList.devList)
            {
                if (device.Guid == image.Tag.ToString())
                {
                    if (device.IsFactoryDefault == true)
                    {
                        return;
                    }
                    else if (device.Logined == false)
                    {
                        if (device.IsSameSubnet == true)
                        {
                            return;
                        }
                        else
                        {
                            // A device that is not logged in gets this far only when it is on
                            // another subnet, so bssSubnet is false and the different-subnet
                            // dialog follows.
                            bssSubnet = device.IsSameSubnet;
                            // The device stays selected after the dialog; this handler never
                            // clears the selection.
                            if (device.IsSelected == false)
                                device.IsSelected = true;
                        }
                    }
                    else
                    {
                        bssSubnet = device.IsSameSubnet;
                        if (device.IsSelected == false)
                            device.IsSelected = true;
                    }
                }
            }

            var dialogManager = IoC.Get<IDialogManager>();
            // EventName is static, so it names the current operation for all devices, not only
            // this one.
            Device.EventName = "IPAssignment";
            if (bssSubnet)
            {
                dialogManager.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
            }
            else
            {
                dialogManager.ShowCustomDialog<DiffNtIpAssignViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
            }

        }
        /// <summary>
        /// Adds an inline hostname editor to the Grid that holds the clicked image. The editor is
        /// placed in column 1 and spans two columns. The handler returns early when the Tag is null
        /// or when a device with that Guid is not logged in. If no device matches, the editor is
        /// still shown.
        /// </summary>
        private void edticon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            HostnameEditView s1 = new HostnameEditView();
            Image image = sender as Image;
            // The image's parent must be a Grid, because the editor is added to its Children.
            Grid childGrid = image.Parent as Grid;
            if (image.Tag == null)
            {
                return;
            }
            foreach (Device device in DeviceList.devList)
            {
                if ((device.Guid == image.Tag.ToString()))
                {
                    if ((device.Logined == false))
                    {
                        return;
                    }
                }
            }

            // All tooltip keys are cleared first, so the edit hint is the only one left set.
            RemoveResource();
            this.Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("EditDeviceNameRes");
            // The editor receives the device Guid through its Tag, the same way the image carries
            // it.
            s1.Tag = image.Tag;
            // Each click adds another editor instance to the grid.
            childGrid.Children.Add(s1);
            s1.SetValue(Grid.ColumnProperty, 1);
            s1.SetValue(Grid.ColumnSpanProperty, 2);

            s1.Visibility = Visibility.Visible;
        }

        private void imgOnline_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Sets the edit-name tooltip only when the hovered row's device is logged in; otherwise
        /// the existing resources are left alone.
        /// </summary>
        private void edticon_MouseEnter(object sender, MouseEventArgs e)
        {

            Image image = sender as Image;
            foreach (Device device in DeviceList.devList)
            {
                if (device.Guid == image.Tag.ToString())
                {
                    if (device.Logined)
                    {
                        RemoveResource();
                        this.Resources["BasicSetToolTipText3"] = LogInterface.GetDynamicResByKey("EditDeviceNameRes");


                    }
                }
            }
        }

        /// <summary>
        /// Removes every tooltip key this view writes, ten in all, so the next value a handler
        /// stores is the only one present.
        /// </summary>
        public void RemoveResource()
        {
            this.Resources.Remove("BasicSetToolTipText");
            this.Resources.Remove("BasicSetToolTipText1A");
            this.Resources.Remove("BasicSetToolTipText1");
            this.Resources.Remove("BasicSetToolTipText2");
            this.Resources.Remove("BasicSetToolTipText3");
            this.Resources.Remove("BasicSetToolTipText4");
            this.Resources.Remove("BasicSetToolTipText5");
            this.Resources.Remove("StatusToolTipText1");
            this.Resources.Remove("StatusToolTipText2");
            this.Resources.Remove("FirmwareToolTipText");

        }
        /// <summary>
        /// Removes one key; the status helpers call it before storing a new value under the same
        /// key.
        /// </summary>
        public void RemoveSpecificResource(string resourcestr)
        {
            this.Resources.Remove(resourcestr);
        }
        /// <summary>
        /// Opens the live view of the row's camera; the image's Tag holds its Guid.
        /// </summary>
        private void liveview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The null-conditional call does nothing when the DataContext is not a
            // BasicSettingViewModel.
            Image image = sender as Image;
            (DataContext as BasicSettingViewModel)?.ShowDevcLiveStream(image, image.Tag.ToString());
        }
        /// <summary>
        /// Sets each tooltip from the whole list, not the hovered row: the live-view text appears
        /// if any device is logged in, and the PTZ text if any device is PTZ.
        /// </summary>
        private void liveview_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device device in DeviceList.devList)
            {
                if ((device.Logined))
                {
                    this.Resources["BasicSetToolTipText1"] = LogInterface.GetDynamicResByKey("OpenLiveWindowRes");
                }
            }

            foreach (Device device in DeviceList.devList)
            {
                if (device.IsPTZ)
                {
                    this.Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("OpenPTZLiveWindowRes");
                }
            }
        }
        /// <summary>
        /// The same text is stored once per listed device, so with an empty list nothing is set.
        /// </summary>
        private void img1_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device device in DeviceList.devList)
            {
                RemoveResource();
                this.Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("AssignIPRes");
            }
        }
        /// <summary>
        /// The web-page hint is set only when the row's device is on the same subnet; otherwise no
        /// key changes.
        /// </summary>
        private void img_MouseEnter(object sender, MouseEventArgs e)
        {
            Image image = sender as Image;
            foreach (Device device in DeviceList.devList)
            {
                if (device.Guid == image.Tag.ToString())
                {
                    if (device.IsSameSubnet == true)
                    {
                        this.Resources["BasicSetToolTipText3"] = LogInterface.GetDynamicResByKey("OpenInWebpageRes");

                    }
                }

            }
        }
        private void imgProgressStatus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as Image).Source.ToString().Contains(@"/Resource/Important@4x.png"))
            {
                // Publishes a CustomEvent with id "showtask" for whatever subscribes to it.
                new CustomEvent() { CustId = "showtask" }.Publish();
            }

        }
        /// <summary>
        /// Opens the IP assignment dialog unconditionally, without looking up the row's device.
        /// </summary>
        private void imgNetworkFailure_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "IPAssignment";
            dialogManager.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
        }
        private void imgNetworkFailure_MouseEnter(object sender, MouseEventArgs e)
        {

            foreach (Device device in DeviceList.devList)
            {
                // The hint is set when any listed device is online, not logged in and on the same
                // subnet.
                if ((device.Logined == false) && (device.IsSameSubnet == true) && (device.Status == true))
                {
                    RemoveResource();
                    this.Resources["BasicSetToolTipText5"] = LogInterface.GetDynamicResByKey("ClickForAssignIPRes");

                }
            }

        }
        /// <summary>
        /// Chooses the status tooltip from the last operation of each device whose MacAddr matches
        /// the hovered row. A null or empty LastOperate maps to "N/A", which changes nothing. A
        /// name with no matching case also changes nothing.
        /// </summary>
        private void imgProgressStatus_MouseEnter(object sender, MouseEventArgs e)
        {
            Image image = sender as Image;
            var selectedDev = image.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            foreach (Device device in DeviceList.devList.Where(s => s.MacAddr.Equals(selectedDev.MacAddr)))
            {
                // Hovering overwrites the shared static EventName with this device's last
                // operation.
                Device.EventName = device.LastOperate;
                // For example, LastOperate "BtnAuth" goes to AuthenticationStatus, which picks the
                // login success or failure text from IsAuthenticateSuccess.
                switch (String.IsNullOrEmpty(Device.EventName) ? "N/A" : Device.EventName)
                {

                    case "N/A":
                        Undefined(device);
                        break;

                    case "BtnRefresh":

                        CheckState(device);
                        break;
                    case "BtnInitialize":

                        InitizaliseStatus(device);
                        break;

                    case "BtnAuth":

                        AuthenticationStatus(device);
                        break;

                    case "BtnChangePSWD":

                        ChangePwdStatus(device);
                        break;

                    case "IPAssignment":

                        IPAssignmentStatus(device);
                        break;

                    case "GeneralSet":
                        GenSettingStatus(device);
                        break;

                    case "LiveViewSet":

                        VideoStreamStatus(device);
                        break;

                    case "HTTPset":

                        HttpStatus(device);
                        break;

                    case "BtnSubCertificate":

                        SubCertificatestatus(device);
                        break;

                    case "BtnUploadVAPackage":

                        UploadVAPackageStatus(device);
                        break;

                    case "BtnFirmwareUpgrade":

                        IsFirmwareUpgradeStatus(device);
                        break;
                    case "BtnDownloadLogs":

                        IsDownloadLogs(device);
                        break;


                }

            }
        }

        /// <summary>
        /// Copies a device's LastOperate into the shared static EventName.
        /// </summary>
        private static void RefereshEventNames(Device dvc)
        {
            Device.EventName = dvc.LastOperate;
        }
        private void Undefined(Device dvc)
        {
        }
        /// <summary>
        /// Each status helper follows this pattern: on success it rewrites StatusToolTipText1, on
        /// failure StatusToolTipText2. The other key keeps whatever it held before.
        /// </summary>
        private void CheckState(Device dvc)
        {
            if (dvc.IsAuthenticateSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogCheckStatusFailRes");
            }
        }

        private void InitizaliseStatus(Device dvc)
        {
            // Success text is shown when initialization succeeded or the device is not factory
            // default. For example, IsInitializeSuccess false with IsFactoryDefault false still
            // shows success.
            if ((dvc.IsInitializeSuccess == true) || (dvc.IsFactoryDefault == false))
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");

            }
            else if ((dvc.IsInitializeSuccess == false) || (dvc.IsFactoryDefault == true))
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
            }
        }
        private void ChangePwdStatus(Device dvc)
        {
            if (dvc.IsChangePwdSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogChangePSWDSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogChangePSWDFailRes");
            }
        }
        private void AuthenticationStatus(Device dvc)
        {
            if (dvc.IsAuthenticateSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes");
            }
        }
        /// <summary>
        /// The IP assignment result is reported with the different-subnet success and failure
        /// messages.
        /// </summary>
        private void IPAssignmentStatus(Device dvc)
        {
            if (dvc.IsIPAssignmentSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogSetDiffSubnetFailedRes");
            }
        }
        private void GenSettingStatus(Device dvc)
        {
            if (dvc.IsGeneralSettingSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogApplyGeneralSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogApplyGeneralFailedRes");
            }
        }
        private void VideoStreamStatus(Device dvc)
        {
            if (dvc.IsVideoStreamSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogApplyVideoStreamSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogApplyVideoStreamFailedRes");
            }
        }
        private void HttpStatus(Device dvc)
        {
            if (dvc.IsHttpsSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogApplyHTTPsSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogApplyHTTPsFailedRes");
            }
        }
        private void SubCertificatestatus(Device dvc)
        {
            // Certificate success is judged by IsIssueCertificateFinished.
            if (dvc.IsIssueCertificateFinished)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogIssCertificateSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogIssCertificateFailedRes");
            }
        }
        private void UploadVAPackageStatus(Device dvc)
        {
            // VA package success is judged by ISUploadVAPackage.
            if (dvc.ISUploadVAPackage)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogUploadVASuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogUploadVAFailedRes");
            }

        }
        private void IsFirmwareUpgradeStatus(Device dvc)
        {
            if (dvc.IsFirmwareUpgrade)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogUploadFirmwareSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogUploadFirmwareFailRes");
            }

        }
        private static void ProgressFailed(Device dvc)
        {

        }
        private static void ProgressSuccess(Device dvc)
        {

        }
        /// <summary>
        /// Opens the initialize dialog after setting EventName to "BtnInitialize", the name the
        /// status hover maps to InitizaliseStatus.
        /// </summary>
        private void imgInitialize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnInitialize";
            dialogManager.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeRes"));
        }
        /// <summary>
        /// Clears all keys on each pass through the list, so the last listed device alone decides
        /// which key holds text. A factory-default device gets the click-to-initialize hint; any
        /// other device gets the initialized text.
        /// </summary>
        private void imgInitialize_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device device in DeviceList.devList)
            {
                RemoveResource();
                if (device.IsFactoryDefault)
                {
                    this.Resources["BasicSetToolTipText1A"] = LogInterface.GetDynamicResByKey("ClickToInitializeRes");
                }
                else
                {
                    this.Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("InitializedDeviceRes");
                }
            }
        }
        private void IsDownloadLogs(Device dvc)
        {
            if (dvc.IsDownloadLogs)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("DownloadLogsSuccRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("DownloadLogsFailRes");
            }

        }
        private void imgAuthenticate_MouseEnter(object sender, MouseEventArgs e)
        {
            GetImgAuthenticateMouseEnter(sender);

        }

        /// <summary>
        /// Chooses tooltips from the icon's source path. Each path check is independent, and a path
        /// matching none of the four leaves resources unchanged. It returns early when the image
        /// has no Device DataContext.
        /// </summary>
        private void GetImgAuthenticateMouseEnter(object sender)
        {

            Image image = sender as Image;
            var selectedDev = image.DataContext as Device;

            if (selectedDev == null)
            {

                return;
            }

            if (image != null && image.Source != null)
            {
                bool Uninitialized = image.Source.ToString().Contains(@"/Resource/Uninitialized.png");

                bool NetworkFailure = image.Source.ToString().Contains(@"/Resource/network failure.png");

                bool UnAuthenticated = image.Source.ToString().Contains(@"/Resource/Unauthenticated.png");

                bool Authenticated = image.Source.ToString().Contains(@"/Resource/Ready.png");

                if (Uninitialized)
                {
                    GetUninitialized(selectedDev);
                }
                if (NetworkFailure)
                {
                    GetNetworkFailure(selectedDev);
                }
                if (UnAuthenticated)
                {
                    GetUnAuthenticated(selectedDev);
                }
                if (Authenticated)
                {
                    GetAuthenticated(selectedDev);
                }
            }
        }
        /// <summary>
        /// If the row's device was not selected, the handler selects every device with the same
        /// upper-case MAC before the dialog call and clears them again afterwards. The selection
        /// therefore brackets the dialog call without changing what the user had selected. The icon
        /// path decides which dialog opens.
        /// </summary>
        private void imgAuthenticate_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool isFirst = false;
            Image image = sender as Image;

            var selectedDev = image.DataContext as Device;

            if (selectedDev == null)
            {

                return;
            }

            // isFirst records that this handler made the selection, so only that case is undone
            // afterwards.
            if (selectedDev.IsSelected == false)
            {
                IEnumerable<Device> devies = DeviceList.devList.Where(s => s.MacAddrUpper.Equals(selectedDev.MacAddrUpper));
                if (devies != null)
                {
                    foreach (var dev in devies)
                    {
                        dev.IsSelected = true;
                    }
                }
                selectedDev.IsSelected = true;
                isFirst = true;
            }

            if (image != null && image.Source != null)
            {
                bool Uninitialized = image.Source.ToString().Contains(@"/Resource/Uninitialized.png");

                bool NetworkFailure = image.Source.ToString().Contains(@"/Resource/network failure.png");

                bool UnAuthenticated = image.Source.ToString().Contains(@"/Resource/Unauthenticated.png");

                bool Authenticated = image.Source.ToString().Contains(@"/Resource/Ready.png");

                bool AuthenticatedByDefault = image.Source.ToString().Contains(@"/Resource/passwordstatus.png");



                if (selectedDev.IsSelected)
                {
                    if (Uninitialized)
                    {

                        GetUninitializedMouseDown();
                    }
                    if (NetworkFailure)
                    {
                        GetNetworkFailureMouseDown();
                    }
                    // Both the unauthenticated and the ready icons lead to the authentication
                    // helper, which itself skips images whose Tag is "Ready".
                    if (UnAuthenticated || Authenticated)
                    {

                        GetUnAuthenticatedMouseDown(sender);
                    }
                    // The passwordstatus.png icon opens the change-password dialog.
                    if (AuthenticatedByDefault)
                    {

                        GetAuthenticatedViaFactoryDeafault();
                    }
                }
                // Clears the selection in the same order it was set, first the MAC matches and
                // then the row's device.
                if (isFirst)
                {
                    IEnumerable<Device> devies = DeviceList.devList.Where(s => s.MacAddrUpper.Equals(selectedDev.MacAddrUpper));
                    if (devies != null)
                    {
                        foreach (var dev in devies)
                        {
                            dev.IsSelected = false;
                        }
                    }
                    selectedDev.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Each static helper sets EventName before showing its dialog, naming the operation the
        /// dialog performs.
        /// </summary>
        private static void GetNetworkFailureMouseDown()
        {
            var dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "IPAssignment";
            dialogManager.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("LogIpAssiRes"));
        }

        private static void GetUninitializedMouseDown()
        {
            var dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnInitialize";
            dialogManager.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
        }

        private static void GetAuthenticatedViaFactoryDeafault()
        {
            var dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnChangePSWD"; ;
            dialogManager.ShowCustomDialog<ChangePasswordViewModel>(LogInterface.GetDynamicResByKey("ChgPwdTitleinfoRes"));
        }

        private static void GetUnAuthenticatedMouseDown(object sender)
        {
            Image cImage = sender as Image;
            // An image tagged "Ready" opens no dialog, even though its icon path reaches this
            // helper.
            if (cImage != null && cImage.Tag != null && cImage.Tag.Equals("Ready"))
            {
                return;
            }
            var dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnAuth";
            dialogManager.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));

        }

        /// <summary>
        /// First shows the last login result, then adds the click-to-authenticate hint only when
        /// the device is online, not logged in and on the same subnet.
        /// </summary>
        private void GetUnAuthenticated(Device dvc)
        {
            AuthenticationStatus(dvc);
            if ((dvc.Status == true) && (dvc.Logined == false) && (dvc.IsSameSubnet == true))
            {
                this.Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ClickToAuthenticateRes");
            }


        }
        private void GetAuthenticated(Device dvc)
        {
            // The ready hint requires the device to be online, logged in and on the same subnet;
            // otherwise only the login result is set.
            AuthenticationStatus(dvc);
            if ((dvc.Status == true) && (dvc.Logined == true) && (dvc.IsSameSubnet == true))
            {
                this.Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ReadyDeviceRes");
            }
        }
        private void GetNetworkFailure(Device dvc)
        {
            // Shows the last IP assignment result, then adds the assign-IP hint when the device is
            // online but not logged in.
            IPAssignmentStatus(dvc);
            if ((dvc.Logined == false) && (dvc.Status == true))
            {

                this.Resources["BasicSetToolTipText5"] = LogInterface.GetDynamicResByKey("ClickForAssignIPRes");
            }
        }
        private void GetUninitialized(Device dvc)
        {
            // The hint depends on IsFactoryDefault, the same rule imgInitialize_MouseEnter applies
            // to the list.
            InitizaliseStatus(dvc);
            if (dvc.IsFactoryDefault)
            {
                this.Resources["BasicSetToolTipText1A"] = LogInterface.GetDynamicResByKey("ClickToInitializeRes");
            }
            else
            {
                this.Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("InitializedDeviceRes");
            }

        }
        private void imglogin_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device device in DeviceList.devList)
            {
                // The hint is set when any listed device is online, not logged in and on the same
                // subnet, not only the hovered row's device.
                if ((device.Status == true) && (device.Logined == false) && (device.IsSameSubnet == true))
                {
                    RemoveResource();
                    this.Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ClickToAuthenticateRes");

                }
            }
        }

        private void MoreSet_Click(object sender, RoutedEventArgs e)
        {
            // Opens the cmImgButton menu anchored to the clicked button. FindResource throws when
            // the key is not found in any resource scope.
            ContextMenu contextMenu = this.FindResource("cmImgButton") as ContextMenu;
            contextMenu.PlacementTarget = (sender as Button);
            contextMenu.IsOpen = true;
        }


        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shows the firmware version of a logged-in device with the row's MAC. When none is
            // logged in, no key is cleared or set.
            TextBlock image = sender as TextBlock;
            var selectedDev = image.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            foreach (Device device in DeviceList.devList.Where(s => s.MacAddr.Equals(selectedDev.MacAddr) && s.Logined))
            {
                RemoveResource();
                this.Resources["FirmwareToolTipText"] = device.FirmwareVersion;
            }

        }
        /// <summary>
        /// Uses the same temporary selection as imgAuthenticate_MouseDown. It acts only on the
        /// passwordstatus.png icon, which opens the change-password dialog.
        /// </summary>
        private void FactoryDefault_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool isFirst = false;
            Image image = sender as Image;

            var selectedDev = image.DataContext as Device;

            if (selectedDev == null)
            {

                return;
            }

            if (selectedDev.IsSelected == false)
            {
                IEnumerable<Device> devies = DeviceList.devList.Where(s => s.MacAddrUpper.Equals(selectedDev.MacAddrUpper));
                if (devies != null)
                {
                    foreach (var dev in devies)
                    {
                        dev.IsSelected = true;
                    }
                }
                selectedDev.IsSelected = true;
                isFirst = true;
            }

            if (image != null && image.Source != null)
            {


                bool AuthenticatedByDefault = image.Source.ToString().Contains(@"/Resource/passwordstatus.png");



                if (selectedDev.IsSelected)
                {

                    if (AuthenticatedByDefault)
                    {

                        GetAuthenticatedViaFactoryDeafault();
                    }
                }
                if (isFirst)
                {
                    IEnumerable<Device> devies = DeviceList.devList.Where(s => s.MacAddrUpper.Equals(selectedDev.MacAddrUpper));
                    if (devies != null)
                    {
                        foreach (var dev in devies)
                        {
                            dev.IsSelected = false;
                        }
                    }
                    selectedDev.IsSelected = false;
                }
            }
        }

        private void AddCamera_Click(object sender, RoutedEventArgs e)
        {
            // Opens the AddCameraButton menu at the clicked button; its items are handled by
            // AddCamera1_Click.
            ContextMenu contextMenu = this.FindResource("AddCameraButton") as ContextMenu;
            contextMenu.PlacementTarget = (sender as Button);
            contextMenu.IsOpen = true;
        }

        /// <summary>
        /// The items of the AddCameraButton menu name the page's add method in their Tag.
        /// </summary>
        private void AddCamera1_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as BasicSettingViewModel;
            // A Tag that matches none of the three names does nothing.
            switch ((sender as MenuItem).Tag as string)
            {
                case "AutoDiscoverSet":
                    viewModel.AutoDiscoverSet(sender, e);
                    break;
                case "IPAddressSet":
                    viewModel.IPAddressSet(sender, e);
                    break;
                case "FromFileSet":
                    viewModel.FromFileSet(sender, e);
                    break;
            }
        }

        /// <summary>
        /// The header box selects or clears every listed camera, a row's box its camera (Tag is
        /// its Guid); the page recounts the selection.
        /// </summary>
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as BasicSettingViewModel).ChkAll(sender, e);
        }

        /// <summary>
        /// Passes the row checkbox click and its arguments straight to the view model.
        /// </summary>
        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as BasicSettingViewModel).ChOneData(sender, e);
        }


    }

}
