/*
 * Code-behind for a WPF user control that shows a device list with a pop-up filter panel and
 * per-device status tooltips. The constructor builds the filter panel in code and adds it to
 * DatLayout, and two handlers share the m_bShowFilter flag to show or hide it. Most other handlers
 * pass the event on to the SecurityViewModel found in DataContext. Hovering a status image reads
 * the device's LastOperate value, chooses a localized success or failure message from the matching
 * success flag, and stores it in this control's Resources under StatusToolTipText1 or
 * StatusToolTipText2. The live-view hover builds its tooltip text by scanning the shared
 * DeviceList.devList.
 */
using Honeywell.Application.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using UnifyTool.Module.Security.ViewModels;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting;

namespace UnifyTool.Module.Security.Views
{
    /// <summary>
    /// SecurityView.xaml 的交互逻辑
    /// </summary>
    public partial class SecurityView : UserControl
    {
        /// <summary>
        /// True while the filter panel is shown. It starts false to match the Hidden visibility set
        /// in the constructor, and each call to ImageMore_MouseDown inverts it.
        /// </summary>
        private bool m_bShowFilter;
        /// <summary>
        /// Created once with the control and added to DatLayout once in the constructor; after that
        /// only its Visibility changes.
        /// </summary>
        DeviceFilterSecurityView dtFilter = new DeviceFilterSecurityView();
        public SecurityView()
        {
            // Must come first, because DatLayout and Filterbutton are created here and would be
            // null before this call.
            this.InitializeComponent();

            // Starts hidden to agree with m_bShowFilter being false. Hidden, unlike Collapsed,
            // still keeps its layout space.
            dtFilter.Visibility = System.Windows.Visibility.Hidden;
            dtFilter.Width = 368;
            DatLayout.Children.Add(dtFilter);
            // With the fixed 368 width and the 2-unit top margin, this pins the panel to the top
            // right of its parent.
            dtFilter.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            dtFilter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            dtFilter.Margin = new Thickness(0, 2, 0, 0);
        }


        private void ImageMore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The first call turns false into true, so the first click shows the panel.
            m_bShowFilter = !m_bShowFilter;

            if (m_bShowFilter)
            {
                dtFilter.Visibility = System.Windows.Visibility.Visible;
                // A fully opaque colour (alpha 255) marks the filter button while the panel is
                // open.
                Filterbutton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 11, 72, 114));
            }
            else
            {
                dtFilter.Visibility = System.Windows.Visibility.Hidden;
                // A SolidColorBrush built with no arguments has the default Color, whose alpha is
                // 0, so the highlight is replaced by a transparent background.
                Filterbutton.Background = new System.Windows.Media.SolidColorBrush();
            }

        }


        private void Filter_Click(object sender, RoutedEventArgs e)
        {
            // The button and the image share one toggle and one m_bShowFilter state. Null is
            // passed for the event args because ImageMore_MouseDown never reads them.
            ImageMore_MouseDown(sender, null);
        }

        /// <summary>
        /// This and the forwarding handlers below use ?., so nothing happens when DataContext is
        /// null or is not a SecurityViewModel.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as SecurityViewModel)?.OnLoaded();
        }

        private void HTTPSetbtn_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as SecurityViewModel)?.HTTPset(sender, e);
        }

        /// <summary>
        /// The protocol label goes to the same HTTPset method as the HTTP set button, with its own
        /// sender and args.
        /// </summary>
        private void Protocol_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as SecurityViewModel)?.HTTPset(sender, e);
        }

        private void Find_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as SecurityViewModel)?.FindTextChanged(sender, e);
        }

        private void ChkAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as SecurityViewModel)?.ChkAll(sender, e);
        }

        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as SecurityViewModel)?.ChOneData(sender, e);
        }

        private void imgAuthenticate_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void imgInitialize_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void imgNetworkFailure_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Img_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void img_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Scans the whole shared device list, not only the hovered row. A logged-in device sets
        /// BasicSetToolTipText1, and a PTZ device sets BasicSetToolTipText2. Each match first runs
        /// RemoveResource, which clears every tooltip key in that list.
        /// </summary>
        private void liveview_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device itvalue in DeviceList.devList)
            {
                if (itvalue.Logined)
                {
                    RemoveResource();
                    Resources["BasicSetToolTipText1"] = LogInterface.GetDynamicResByKey("OpenLiveWindowRes");
                }
            }
            foreach (Device itvalue in DeviceList.devList)
            {
                if (itvalue.IsPTZ)
                {
                    RemoveResource();
                    Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("OpenPTZLiveWindowRes");
                }
            }
        }
        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Clears a fixed set of ten tooltip keys from this control's own Resources, not from
        /// application resources.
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
        /// Single-key form used by the status methods below before they write a new message.
        /// </summary>
        public void RemoveSpecificResource(string resourcestr)
        {
            this.Resources.Remove(resourcestr);
        }
        /// <summary>
        /// The hovered Image's DataContext is expected to be the row's Device. If it is not a
        /// Device, the method returns and no tooltip text changes.
        /// </summary>
        private void imgProgressStatus_MouseEnter(object sender, MouseEventArgs e)
        { 
            Image imgTemp = sender as Image;
            Device selectedDev = imgTemp.DataContext as Device;
            if (selectedDev == null) return;
            // Matching by MacAddr processes every list entry with the same MAC address. Each one
            // writes the same keys, so the last entry processed decides the text.
            foreach (Device itvalue in DeviceList.devList.Where(s => s.MacAddr.Equals(selectedDev.MacAddr)))
            {
                // EventName is static on Device, so this assignment replaces a value shared by all
                // devices, not just this one.
                Device.EventName = itvalue.LastOperate;
                // Null or empty LastOperate maps to "N/A", which does nothing. Any name with no
                // case also falls through and changes nothing.
                switch (string.IsNullOrEmpty(Device.EventName) ? "N/A" : Device.EventName)
                {
                    case "BtnRefresh": CheckState(itvalue); break;
                    case "BtnInitialize": InitizaliseStatus(itvalue); break;
                    case "BtnAuth": AuthenticationStatus(itvalue); break;
                    case "BtnChangePSWD": ChangePwdStatus(itvalue); break;
                    case "IPAssignment": IPAssignmentStatus(itvalue); break;
                    case "GeneralSet": GenSettingStatus(itvalue); break;
                    case "LiveViewSet": VideoStreamStatus(itvalue); break;
                    case "HTTPset":HttpStatus(itvalue);break;
                    case "BtnSubCertificate": SubCertificatestatus(itvalue); break;
                    case "BtnUploadVAPackage": UploadVAPackageStatus(itvalue); break;
                    case "BtnFirmwareUpgrade": IsFirmwareUpgradeStatus(itvalue);break;
                    case "BtnDownloadLogs": IsDownloadLogs(itvalue);break;
                    case "N/A":break;
                }
            }
        }

        /// <summary>
        /// Uses the same IsAuthenticateSuccess flag as AuthenticationStatus but picks the
        /// check-status messages.
        /// </summary>
        private void CheckState(Device dvc)
        { 
            if(dvc.IsAuthenticateSuccess)
            {
                // Success text always goes to StatusToolTipText1 and failure text to
                // StatusToolTipText2; the other key keeps whatever value it already had.
                RemoveSpecificResource("StatusToolTipText1");
                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogCheckStatusFailRes");
            }
        }

        private void InitizaliseStatus(Device dvc)
        {
            // Reports success if initialization succeeded or the device is not at factory default.
            // For example, IsInitializeSuccess false with IsFactoryDefault false still gives the
            // success message. Only a failed initialize on a factory-default device reaches the
            // failure text.
            if (dvc.IsInitializeSuccess||!dvc.IsFactoryDefault)
            {
                RemoveSpecificResource("StatusToolTipText1");
                Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");
            }
            else if (!dvc.IsInitializeSuccess||dvc.IsFactoryDefault)
            {
                RemoveSpecificResource("StatusToolTipText2");
                Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
            }
        }


        /// <summary>
        /// Chooses the message pair from IsChangePwdSuccess after a password change.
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

        private void AuthenticationStatus(Device dvc)
        {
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
        /// After an IP assignment, IsIPAssignmentSuccess chooses between the different-subnet
        /// success and failure messages.
        /// </summary>
        private void IPAssignmentStatus(Device dvc)
        {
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
        /// Message choice depends on the IsGeneralSettingSuceess flag as spelled on Device.
        /// </summary>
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

        /// <summary>
        /// Chooses the message from IsVideoStreamSuceess for the LiveViewSet operation.
        /// </summary>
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
        /// <summary>
        /// Reached through the "HTTPset" case. IsHttpsSuceess chooses the HTTPS apply message.
        /// </summary>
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
        /// Any true value of IsIssueCertificateFinished shows the success text; a false value shows
        /// the failure text.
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
        /// Uses the ISUploadVAPackage flag as named on Device to choose the upload message.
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
        /// IsFirmwareUpgrade true gives the firmware success text; false gives the fail text.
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
        /// Reached through the "BtnDownloadLogs" case. IsDownloadLogs chooses between the download
        /// success and failure texts.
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

        private void LibResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
