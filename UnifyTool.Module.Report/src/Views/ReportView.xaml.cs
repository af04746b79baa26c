/*
 * A report view's code-behind: it builds a device filter panel in code, and its mouse-enter
 * handlers fill this control's resource keys (BasicSetToolTipText*, StatusToolTipText*) with
 * localized text from LogInterface.GetDynamicResByKey, so tooltips that use those keys show text
 * that matches the hovered device. Which text is picked depends on the device's flags, its status
 * image and its last operation. The status helpers share one pattern: on success they rewrite
 * StatusToolTipText1, on failure StatusToolTipText2. The copy and export menu items turn the
 * selected devices into DeviceReport rows in a static list, set a static processing type and then
 * open the column-selection dialog. Three converters turn a bound Device into progress visibility,
 * percent text and elapsed-time text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using UnifyTool.Module.Report.Data;
using System.Net.NetworkInformation;
using Honeywell.Application.Interfaces;
using Caliburn.Micro;
using UnifyTool.Module.Report.ViewModels;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Report.Views
{
    public partial class ReportView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The filter panel is added to DatLayout here, after InitializeComponent, because
        /// DatLayout exists only once the XAML has been loaded.
        /// </summary>
        public ReportView()
        {
            InitializeComponent();

            // The panel starts hidden to match m_bShowFilter being false. Hidden, unlike
            // Collapsed, keeps its layout space, so showing it later does not move the rest of the
            // grid.
            dtFilter.Visibility = Visibility.Hidden;
            dtFilter.Width = 368;
            DatLayout.Children.Add(dtFilter);
            // Right and top alignment with a 2-pixel top margin pins the 368-wide panel to the
            // top-right corner of DatLayout, over the other content.
            dtFilter.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            dtFilter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            dtFilter.Margin = new Thickness(0, 2, 0, 0);
        }

        #region The filter for Cscfiles
        /// <summary>
        /// Selected fiter control.
        /// </summary>
        Module.BasicSetting.Views.DeviceFilterView dtFilter = new Module.BasicSetting.Views.DeviceFilterView();

        #endregion

        /// <summary>
        /// Tracks whether the filter panel is shown. Only ImageMore_MouseDown flips it, so it must
        /// stay in step with dtFilter.Visibility.
        /// </summary>
        bool m_bShowFilter;

        private void MoreSet_Click(object sender, RoutedEventArgs e)
        {
            // FindResource searches this control's resources and then its ancestors, and throws if
            // "cmImgButton" is found nowhere. The `as` cast yields null if the resource is not a
            // ContextMenu.
            ContextMenu cm = this.FindResource("cmImgButton") as ContextMenu;
            cm.PlacementTarget = sender as System.Windows.Controls.Button;
            // A menu opened through IsOpen does not inherit the button's DataContext (ReportData),
            // which the menu's Click handlers read.
            cm.DataContext = (sender as System.Windows.Controls.Button).DataContext;
            cm.IsOpen = true;
        }

        /// <summary>
        /// The three forwarders below pass the raw event on to the view model. When DataContext is
        /// not a ReportViewModel, the null-conditional call does nothing.
        /// </summary>
        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ReportViewModel)?.ChkAll(sender, e);
        }

        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ReportViewModel)?.ChOneData(sender, e);
        }

        private void FindText_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as ReportViewModel)?.FindTextChanged(sender, e);
        }

        /// <summary>
        /// Each click flips the flag, so two clicks bring the panel and the button background back
        /// to their starting state.
        /// </summary>
        private void ImageMore_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_bShowFilter = !m_bShowFilter;

            if (m_bShowFilter)
            {
                dtFilter.Visibility = Visibility.Visible;
                // ARGB (255, 11, 72, 114) is an opaque blue that marks the filter button as active
                // while the panel is open.
                Filterbutton.Background = new SolidColorBrush(Color.FromArgb(255, 11,72,114));
            }
            else
            {
                dtFilter.Visibility = Visibility.Hidden;
                // A SolidColorBrush made without arguments uses the default Color, which is fully
                // transparent, so the highlight is cleared.
                Filterbutton.Background = new SolidColorBrush();
            }
        }
        #region Display Resources
        private void Img_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (sender is Image imgname)
            {
                foreach (var item in DeviceList.devList)
                {
                    if (item.MacAddrUpper == imgname.Tag.ToString().ToUpper() && item.IsSameSubnet)
                    {
                        BrowserHelper.OpenBrowserUrl("http://" + item.IpAddr);

                    }
                }
            }
        }

        /// <summary>
        /// This only writes the key when a matching device is in the same subnet. Otherwise
        /// BasicSetToolTipText3 keeps whatever text it had before.
        /// </summary>
        private void img_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender is Image imgname)
            {
                foreach (var item in DeviceList.devList)
                {
                    if (item.MacAddrUpper == imgname.Tag.ToString().ToUpper() && item.IsSameSubnet)
                    {
                        Resources["BasicSetToolTipText3"] = LogInterface.GetDynamicResByKey("OpenInWebpageRes");
                    }
                }
            }
        }

        private void TextBlock_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        /// <summary>
        /// This checks every device in DeviceList.devList, not just the hovered row.
        /// BasicSetToolTipText1 is set if any device is logged in, and BasicSetToolTipText2 if any
        /// device is PTZ.
        /// </summary>
        private void liveview_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            foreach (var item in DeviceList.devList)
            {
                if (item.Logined)
                {

                    Resources["BasicSetToolTipText1"] = LogInterface.GetDynamicResByKey("OpenLiveWindowRes");

                }
            }

            foreach (var item in DeviceList.devList)
            {
                if (item.IsPTZ)
                {

                    Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("OpenPTZLiveWindowRes");
                }
            }

        }

        private void imgAuthenticate_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            GetImgAuthenticateMouseEnter(sender);

        }

        /// <summary>
        /// The hovered image's DataContext must be a Device, and the image source URI decides the
        /// state: each known status image path leads to the helper for that state. An image with no
        /// Device or no Source is ignored.
        /// </summary>
        private void GetImgAuthenticateMouseEnter(object sender)
        {
            if (sender is Image img)
            {
                var hasUninitialized = img.DataContext as Device;

                if (hasUninitialized == null)
                {
                    return;
                }

                if (img != null && img.Source != null)
                {

                    bool isUninitialized = img.Source.ToString().Contains("/Resource/Uninitialized.png");
                    bool isNetworkFailed = img.Source.ToString().Contains("/Resource/network failure.png");
                    bool isUnAuthenticated = img.Source.ToString().Contains("/Resource/Unauthenticated.png");
                    bool isReady = img.Source.ToString().Contains("/Resource/Ready.png");
                    if (isUninitialized)
                    {
                        GetUninitialized(hasUninitialized);
                    }
                    if (isNetworkFailed)
                    {
                        GetNetworkFailure(hasUninitialized);
                    }
                    if (isUnAuthenticated)
                    {
                        GetUnAuthenticated(hasUninitialized);
                    }
                    if (isReady)
                    {
                        GetAuthenticated(hasUninitialized);
                    }

                }
            }
        }

        /// <summary>
        /// AuthenticationStatus runs first, so the status key is refreshed even when the condition
        /// below fails and BasicSetToolTipText4 is left alone.
        /// </summary>
        private void GetUnAuthenticated(Device dvc)
        {
            AuthenticationStatus(dvc);
            if (dvc.Status && !dvc.Logined && dvc.IsSameSubnet)
            {
                Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ClickToAuthenticateRes");
            }
        }

        /// <summary>
        /// This is the same as GetUnAuthenticated except that it needs Logined to be true, so
        /// exactly one of the two texts for key 4 can be written for a given device state.
        /// </summary>
        private void GetAuthenticated(Device dvc)
        {
            AuthenticationStatus(dvc);
            if (dvc.Status && dvc.Logined && dvc.IsSameSubnet)
            {

                Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ReadyDeviceRes");

            }
        }


        /// <summary>
        /// The IP-assignment outcome text is refreshed first. Key 5 is written only when the device
        /// is not logged in and its Status flag is true.
        /// </summary>
        private void GetNetworkFailure(Device dvc)
        {
            IPAssignmentStatus(dvc);
            if (!dvc.Logined && dvc.Status)
            {

                Resources["BasicSetToolTipText5"] = LogInterface.GetDynamicResByKey("ClickForAssignIPRes");
            }

        }

        /// <summary>
        /// A factory-default device gets the "click to initialize" text under
        /// BasicSetToolTipText1A, and any other device gets the "initialized" text under
        /// BasicSetToolTipText. These are two different keys, so both can hold text at once.
        /// </summary>
        private void GetUninitialized(Device dvc)
        {
            InitizaliseStatus(dvc);
            if (dvc.IsFactoryDefault)
            {

                Resources["BasicSetToolTipText1A"] = LogInterface.GetDynamicResByKey("ClickToInitializeRes");
            }

            else
            {

                Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("InitializedDeviceRes");

            }
        }

        /// <summary>
        /// Existing authentication mode
        /// </summary>
        /// <param name="dvc"></param>
        private void AuthenticationStatus(Device dvc)
        {

            // Only one of the two status keys is touched on each call. For example, a failed login
            // rewrites StatusToolTipText2 and leaves StatusToolTipText1 as it was.
            if (dvc.IsAuthenticateSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes");
            }
        }

        /// <summary>
        /// Existing IP Assignment mode
        /// </summary>
        /// <param name="dvc"></param>
        private void IPAssignmentStatus(Device dvc)
        {
            // This uses the same success/failure key pair, with IsIPAssignmentSuccess choosing
            // between them.
            if (dvc.IsIPAssignmentSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogSetDiffSubnetFailedRes");
            }
        }

        /// <summary>
        /// Existing Initizalise mode
        /// </summary>
        /// <param name="dvc"></param>
        private void InitizaliseStatus(Device dvc)
        {

            // A device counts as initialized when initialization succeeded or it is no longer
            // factory default. Any other device gets the failure text: for example,
            // IsInitializeSuccess false and IsFactoryDefault true writes StatusToolTipText2.
            if (dvc.IsInitializeSuccess || !dvc.IsFactoryDefault)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");
            }
            else if (!dvc.IsInitializeSuccess || dvc.IsFactoryDefault)
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
            }
        }

        /// <summary>
        /// Every status helper calls this before writing, so each key is re-added rather than
        /// changed in place.
        /// </summary>
        public void RemoveSpecificResource(string resourcestr)
        {
            Resources.Remove(resourcestr);
        }
        /// <summary>
        /// This finds the hovered device in DeviceList.devList by exact MacAddr and picks the
        /// status text from its LastOperate value. The value is also stored in the static
        /// Device.EventName, which every hover overwrites.
        /// </summary>
        private void imgProgressStatus_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender is Image img)
            {
                Device selectdev = img.DataContext as Device;
                if (selectdev == null)
                {
                    return;
                }
                foreach (var item in DeviceList.devList.Where(s => s.MacAddr.Equals(selectdev.MacAddr)))
                {
                    Device.EventName = item.LastOperate;
                    // A null or empty LastOperate maps to "N/A", which changes nothing, and names
                    // not listed match no case either. For example, "BtnAuth" runs
                    // AuthenticationStatus and "IPAssignment" runs IPAssignmentStatus.
                    switch (string.IsNullOrEmpty(Device.EventName) ? "N/A" : Device.EventName)
                    {
                        case "BtnRefresh"://Check
                            CheckState(item);
                            break;

                        case "BtnInitialize"://Initialize
                            InitizaliseStatus(item);
                            break;

                        case "BtnAuth"://Authenticate
                            AuthenticationStatus(item);
                            break;

                        case "BtnChangePSWD"://Change Password
                            ChangePwdStatus(item);
                            break;

                        case "IPAssignment"://IP Assignment
                            IPAssignmentStatus(item);
                            break;

                        case "GeneralSet"://SetUp
                            GenSettingStatus(item);
                            break;

                        case "LiveViewSet"://VideoStream
                            VideoStreamStatus(item);
                            break;

                        case "HTTPset"://HTTPs
                            HttpStatus(item);
                            break;

                        case "BtnSubCertificate"://Subscribe Certificate
                            SubCertificatestatus(item);
                            break;

                        case "BtnUploadVAPackage"://Upload VA Package
                            UploadVAPackageStatus(item);
                            break;

                        case "BtnFirmwareUpgrade"://Firmware Upgrade
                            IsFirmwareUpgradeStatus(item);
                            break;

                        case "BtnDownloadLogs"://Download Logs
                            IsDownloadLogs(item);
                            break;

                        case "N/A":
                            break;
                    }


                }
            }
        }

        /// <summary>
        /// The result of the Check (refresh) operation is read from IsAuthenticateSuccess, so a
        /// failed login also shows as a failed check.
        /// </summary>
        private void CheckState(Device dvc)
        {
            if (dvc.IsAuthenticateSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogCheckStatusFailRes");
            }
        }

        /// <summary>
        /// Each helper from here on has the same shape and differs only in the Device flag it reads
        /// and the two text keys it looks up.
        /// </summary>
        private void ChangePwdStatus(Device dvc)
        {
            if (dvc.IsChangePwdSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogChangePSWDSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogChangePSWDFailRes");
            }
        }

        private void GenSettingStatus(Device dvc)
        {
            if (dvc.IsGeneralSettingSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogApplyGeneralSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogApplyGeneralFailedRes");
            }
        }


        private void VideoStreamStatus(Device dvc)
        {
            if (dvc.IsVideoStreamSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogApplyVideoStreamSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogApplyVideoStreamFailedRes");
            }
        }

        private void HttpStatus(Device dvc)
        {
            if (dvc.IsHttpsSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogApplyHTTPsSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogApplyHTTPsFailedRes");
            }
        }

        /// <summary>
        /// The certificate result is read from IsIssueCertificateFinished: true shows the success
        /// text, false the failure text.
        /// </summary>
        private void SubCertificatestatus(Device dvc)
        {
            if (dvc.IsIssueCertificateFinished)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogIssCertificateSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogIssCertificateFailedRes");
            }
        }

        /// <summary>
        /// The VA package upload result comes from ISUploadVAPackage.
        /// </summary>
        private void UploadVAPackageStatus(Device dvc)
        {

            if (dvc.ISUploadVAPackage)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogUploadVASuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogUploadVAFailedRes");
            }
        }

        /// <summary>
        /// The firmware upgrade result comes from IsFirmwareUpgrade.
        /// </summary>
        private void IsFirmwareUpgradeStatus(Device dvc)
        {
            if (dvc.IsFirmwareUpgrade)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogUploadFirmwareSuccessRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogUploadFirmwareFailRes");
            }
        }

        /// <summary>
        /// The log download result comes from IsDownloadLogs.
        /// </summary>
        private void IsDownloadLogs(Device dvc)
        {
            if (dvc.IsDownloadLogs)
            {
                RemoveSpecificResource("StatusToolTipText1");

                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("DownloadLogsSuccRes");
            }
            else
            {

                RemoveSpecificResource("StatusToolTipText2");

                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("DownloadLogsFailRes");
            }
        }

        /// <summary>
        /// Clears every tooltip key that this view writes, plus FirmwareToolTipText, so that no
        /// stale text stays behind.
        /// </summary>
        public void RemoveResource()
        {
            Resources.Remove("BasicSetToolTipText");
            Resources.Remove("BasicSetToolTipText1A");
            Resources.Remove("BasicSetToolTipText1");
            Resources.Remove("BasicSetToolTipText2");
            Resources.Remove("BasicSetToolTipText3");
            Resources.Remove("BasicSetToolTipText4");
            Resources.Remove("BasicSetToolTipText5");
            Resources.Remove("StatusToolTipText1");
            Resources.Remove("StatusToolTipText2");
            Resources.Remove("FirmwareToolTipText");
        }

        /// <summary>
        /// Like the other hover handlers, this scans the whole device list. For each device that is
        /// not logged in, is in the same subnet and has Status true, it clears all keys and then
        /// writes key 5, so at most key 5 is left set after a match.
        /// </summary>
        private void imgNetworkFailure_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            foreach (var item in DeviceList.devList)
            {
                if (!item.Logined && item.IsSameSubnet && item.Status)
                {
                    RemoveResource();
                    Resources["BasicSetToolTipText5"] = LogInterface.GetDynamicResByKey("ClickForAssignIPRes");
                }
            }
        }
        #endregion

        /// <summary>
        /// The menu's DataContext is the ReportData that MoreSet_Click copied from the button. Only
        /// devices with IsSelected true are copied.
        /// </summary>
        private void CopyClipboardClick(object sender, RoutedEventArgs e)
        {
            ReportData rs = (sender as MenuItem).DataContext as ReportData;
            if (rs == null)
                return;
            List<Device> devices = rs.ListDevices.Where(s => s.IsSelected == true).ToList();


            IDialogManager dialogManager = IoC.Get<IDialogManager>();

            var dialogResult = LogInterface.GetDynamicResByKey("CopyClipboardRes");
            // Both static fields of ColumnSelectionViewModel (DataProcessingType and the devices
            // list filled by CopySelectDate) are set before ShowCustomDialog, so the dialog opens
            // with the current choice already stored.
            ColumnSelectionViewModel.DataProcessingType = "Copy";
            CopySelectDate(devices);
            dialogManager.ShowCustomDialog<ColumnSelectionViewModel>(dialogResult);
        }

        /// <summary>
        /// This works like CopyClipboardClick but with the "Export" processing type and a different
        /// text key. The selected rows are stored before the dialog opens.
        /// </summary>
        private void ExportCSVClick(object sender, RoutedEventArgs e)
        {
            ReportData rs = (sender as MenuItem).DataContext as ReportData;
            if (rs == null)
                return;
            List<Device> devices = rs.ListDevices.Where(s => s.IsSelected == true).ToList();
            CopySelectDate(devices);
            IDialogManager dialogManager = IoC.Get<IDialogManager>();

            var dialogResult = LogInterface.GetDynamicResByKey("SuccessExportCSV");
            ColumnSelectionViewModel.DataProcessingType = "Export";
            dialogManager.ShowCustomDialog<ColumnSelectionViewModel>(dialogResult);


        }
        /// <summary>
        /// Builds one DeviceReport per selected device and then replaces the static
        /// ColumnSelectionViewModel.devices list. An empty selection stores an empty list.
        /// </summary>
        private void CopySelectDate(List<Device> devices)
        {
            List<DeviceReport> idrs = new List<DeviceReport>();
            foreach (var item in devices)
            {
                DeviceReport report = new DeviceReport();
                report.HostName = item.HostName;
                report.Model = item.Model;
                report.IpAddr = item.IpAddr;
                report.MacAddrUpper = item.MacAddrUpper;
                report.FirmwareVersion = item.FirmwareVersion;
                string ONVIFText = string.Empty;
                // The ONVIF text is filled only for logged-in devices; a device that is not logged
                // in keeps an empty string.
                if (item.IsOnVifMode == true && item.Logined)
                {
                    ONVIFText = "HTTPS only";
                }
                else if (item.IsOnVifMode == false && item.Logined)
                {
                    ONVIFText = "HTTP & HTTPS";
                }
                report.ONVIFText = ONVIFText;
                string Status = string.Empty;
                // Worked example: a device that is not factory default, is logged in and is
                // outside the subnet, with ONVIF text "HTTPS only", gets "Ready; network failure".
                // The same device when not logged in has empty ONVIF text, so "Unauthenticated" is
                // replaced by "network failure".
                if (item.IsFactoryDefault)
                {
                    Status = "Uninitialized";
                }
                else
                {
                    if (!item.Logined)
                    {
                        Status = "Unauthenticated";
                    }
                    else if (item.Logined)
                    {
                        Status = "Ready";
                    }

                    if (!item.IsSameSubnet)
                    {
                        if (string.IsNullOrEmpty(ONVIFText))
                        {
                            Status = "network failure";
                        }
                        else
                        {
                            Status = Status + "; network failure";
                        }
                    }
                }
                report.Status = Status;
                string VAlicenseStatus = string.Empty;
                var vAPackage = item.VAPackage;
                if (vAPackage != null)
                {


                    // An entry counts as valid only if its Status equals "valid" exactly, case
                    // included. For example, 2 valid out of 3 gives "Not fully activated" and 3
                    // out of 3 gives "Fully activated". An empty package list gives 0 == 0, which
                    // is "Fully activated". A null package gives "N/A".
                    var judge = vAPackage.ToList().Where(s => s.Status.Equals("valid"));
                    if (judge != null)
                    {
                        var Actived = judge.Count() == vAPackage.ToList().Count();
                        VAlicenseStatus = Actived == false ? "Not fully activated" : "Fully activated";
                    }
                    else
                    {
                        VAlicenseStatus = "N/A";
                    }
                }
                else
                {
                    VAlicenseStatus = "N/A";
                }
                report.VAlicenseStatus = VAlicenseStatus;
                idrs.Add(report);
            }


            ColumnSelectionViewModel.devices = idrs;
        }
    }

    /// <summary>
    /// The binding source is expected to be a Device. A null value returns UnsetValue, so the
    /// binding falls back to its fallback or default value.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class VisableConvert : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {


            if (value == null) { return System.Windows.DependencyProperty.UnsetValue; }
            string Progress = (value as Device).ProgressStatus;
            Visibility vis = Visibility.Collapsed;
            // Only the exact string "Running" shows the element; any other progress status
            // collapses it.
            if (Progress.Equals("Running"))
            {
                vis = Visibility.Visible;
            }
            else
            {
                vis = Visibility.Collapsed;
            }
            return vis;
        }


        /// <summary>
        /// This converter and the two below only convert one way: ConvertBack always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class PercentConvert : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {

            if (value == null) { return System.Windows.DependencyProperty.UnsetValue; }
            // ProgressValue is followed by a percent sign, so 45 becomes "45%".
            return (value as Device).ProgressValue.ToString() + "%";
        }


        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class TimesConvert : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null) { return System.Windows.DependencyProperty.UnsetValue; }
            // The elapsed time is measured from ProgressStart to the local clock each time the
            // binding is evaluated. It does not update on its own between evaluations.
            DateTime date = (value as Device).ProgressStart;
            TimeSpan ts1 = DateTime.Now.Subtract(date);
            // TimeSpan.Minutes and Seconds are components (0–59), not totals: 75 seconds gives
            // "1m15s".
            return ts1.Minutes + "m" + ts1.Seconds + "s";
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
