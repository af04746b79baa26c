/*
 * Code-behind for a camera list page that reacts to mouse events on the images in each row and
 * overlays a filter panel. Handlers find the row's Device in the shared DeviceList.devList, either
 * by comparing the image's Tag with Device.Guid or by matching the MAC of the Device in the
 * image's DataContext. Hover handlers store localized strings in this control's Resources under
 * fixed keys (BasicSetToolTipText*, StatusToolTipText*, FirmwareToolTipText), usually after
 * RemoveResource has cleared them. Click handlers set the static Device.EventName to an operation
 * name before opening a dialog through IDialogManager. imgProgressStatus_MouseEnter later maps a
 * device's LastOperate back onto one of the status methods, which each choose a success or a
 * failure text; selection and add actions are passed to the BasicSettingViewModel held in
 * DataContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.ViewModels;
using UnifyTool.Module.BasicSetting;
using System.Reflection;
using UnifyTool.Module.BasicSetting.Views;
using System.Windows.Data;
using Honeywell.Application.Events;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
namespace UnifyTool.Module.CameraManage.Views
{
    /// <summary>
    /// Interaction logic for CameraManageView.xaml
    /// </summary>
    public partial class CameraManageView : UserControl
    {
        /// <summary>
        /// One filter panel serves the whole life of the view: the constructor adds it to DatLayout
        /// once, and ImageMore_MouseDown only changes its Visibility, so whatever is entered in it
        /// stays between toggles.
        /// </summary>
        private DeviceFilterView dtFilter = new DeviceFilterView();
        /// <summary>
        /// Tracks whether the filter panel is shown. Its default false matches the Hidden state set
        /// in the constructor, so the first toggle shows the panel.
        /// </summary>
        private bool m_bShowFilter;
        public CameraManageView()
        {
            InitializeComponent();
            // Starting Hidden keeps the panel in sync with m_bShowFilter being false; with any
            // other start state the first click would appear to do nothing.
            this.dtFilter.Visibility = Visibility.Hidden;
            this.dtFilter.Width = 368;
            // This runs after InitializeComponent because DatLayout only exists once the XAML has
            // been loaded.
            DatLayout.Children.Add(this.dtFilter);
            // Right and top alignment, with a 2-pixel top margin, pin the 368-wide panel to the
            // top-right corner of its container so that it does not stretch across it.
            this.dtFilter.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            this.dtFilter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            this.dtFilter.Margin = new Thickness(0, 2, 0, 0);    
        }
        private void TxtName1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A new NavigationWindow is created on every click and nothing keeps a reference to
            // it, so repeated clicks open several windows.
            NavigationWindow win = new NavigationWindow(); 
            //设置初始化渲染窗体的Uri: 
            win.Source = new Uri("Page1.xaml", UriKind.Relative); 
            // Show is non-modal, so the handler returns while the window stays open.
            win.Show();
        }

        private void LibResult_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
      
        }
        /// <summary>
        /// Depth-first search below parent that returns the first child of type T accepted by
        /// predicate, or null when there is none. The parent itself is never tested. If a child is
        /// a T but fails the predicate, the search does not go into that child's subtree. For
        /// example, with T as Border, a non-matching outer Border hides a matching Border nested
        /// inside it.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T,bool> predicate) where T :Visual
        {
            int count =  VisualTreeHelper.GetChildrenCount(parent);
            for (int i=0;i<count;i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent,i);
                T ptzChild = child as T;

                if (ptzChild == null)
                {
                    // The search recurses only through children that are not a T, and it stops at
                    // the first match returned from that branch.
                    ptzChild = GetVisualChild(child, predicate);                  
                    if (ptzChild != null)
                    {
                        return ptzChild;
                    }
                }
                else
                {
                    // A T child that fails the predicate is skipped together with its whole
                    // subtree, and the loop moves on to the next sibling.
                    if(predicate(ptzChild))
                    {
                        return ptzChild;
                    }        
                }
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

        /// <summary>
        /// Each click flips m_bShowFilter and then applies it, so the visibility of the panel and
        /// the highlight of the button change together.
        /// </summary>
        private void ImageMore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            m_bShowFilter = !m_bShowFilter;

            if (m_bShowFilter == true)
            {
                this.dtFilter.Visibility = Visibility.Visible;
                // An opaque colored background marks the filter button as active. The else branch
                // sets a default SolidColorBrush, whose color is transparent, which removes the
                // highlight.
                Filterbutton.Background = new SolidColorBrush(Color.FromArgb(255, 11, 72, 114));
            }        
            else
            {
                this.dtFilter.Visibility = Visibility.Hidden;
                Filterbutton.Background = new SolidColorBrush();
            }             
           
        }

        /// <summary>
        /// The image's Tag holds the row's device Guid. A plain http page is opened at the device's
        /// IP address, but only when the device is flagged as being on the same subnet.
        /// </summary>
        private void Img_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image img = sender as Image;
            // Every device in the list is checked and none is skipped, so each device with a
            // matching Guid that passes the subnet test opens its own browser page.
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Guid == img.Tag.ToString())
                {
                    if (dev.IsSameSubnet)
                    {
                        BrowserHelper.OpenBrowserUrl("http://" + dev.IpAddr);
                    }
                }
            }

        }
        /// <summary>
        /// Places an inline hostname editor over the row, using the clicked image's parent Grid.
        /// Nothing happens when the image has no Tag, or when any device with that Guid is not
        /// logged in. The editor's Tag gets the Guid so that it knows which device to rename.
        /// </summary>
        private void edticon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            HostnameEditView txtParentsName = new HostnameEditView();
            Image img = (sender as Image);
            Grid gtParents = (img.Parent as Grid);
            if (img.Tag == null)
                return;
            // If no device in the list has the Guid, the loop does not return and the editor is
            // still shown.
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Guid == img.Tag.ToString() && !dev.Logined)
                {
                    return;
                }
            }

            // All tooltip keys are cleared before the edit-name text is set, so stale text from
            // other icons does not stay in Resources.
            RemoveResource();
            this.Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("EditDeviceNameRes");
            txtParentsName.Tag = img.Tag;
                 
            // A new editor is added on each accepted click. It is placed in column 1 of the parent
            // Grid and spans two columns.
            gtParents.Children.Add(txtParentsName);
            txtParentsName.SetValue(Grid.ColumnProperty, 1);
            txtParentsName.SetValue(Grid.ColumnSpanProperty, 2);
            txtParentsName.Visibility = Visibility.Visible;
        }


        private void imgOnline_MouseEnter(object sender, MouseEventArgs e)
        {                  
            
        }

        /// <summary>
        /// The edit-icon tooltip text is only written when a logged-in device has the hovered Guid.
        /// In every other case the old value of BasicSetToolTipText3 is left as it was.
        /// </summary>
        private void edticon_MouseEnter(object sender, MouseEventArgs e)
        {
            Image img = sender as Image;
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Guid == img.Tag.ToString() && dev.Logined)
                {
                    RemoveResource();
                    this.Resources["BasicSetToolTipText3"] = LogInterface.GetDynamicResByKey("EditDeviceNameRes");
                }
            }
        }

        /// <summary>
        /// Clears every tooltip key that the hover handlers write, both the action texts and the
        /// status and firmware texts. Removing a key that is not present is ignored by the
        /// ResourceDictionary.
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
        /// Removes a single key. The status methods call it just before writing that same key
        /// again.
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
            // The ?. operator makes the call a no-op when DataContext is not a
            // BasicSettingViewModel.
            Image image = sender as Image;
            (DataContext as BasicSettingViewModel)?.ShowDevcLiveStream(image, image.Tag.ToString());
        }

        /// <summary>
        /// Both texts depend on the whole list, not on the hovered row. The live-view text is set
        /// if any device is logged in, and the PTZ text is set if any device is PTZ. RemoveResource
        /// is not called, so other keys keep their values.
        /// </summary>
        private void liveview_MouseEnter(object sender, MouseEventArgs e)
        {    
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Logined)
                {  
                    this.Resources["BasicSetToolTipText1"] = LogInterface.GetDynamicResByKey("OpenLiveWindowRes");
                }          
            }

            foreach(Device dev in DeviceList.devList)
            {
                if(dev.IsPTZ)
                {
                    this.Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("OpenPTZLiveWindowRes");
                }
            }
        }

        /// <summary>
        /// RemoveResource runs and the assign-IP text is set once for each device, so the result is
        /// the same as doing it once. With an empty list nothing is cleared and nothing is set.
        /// </summary>
        private void img1_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device dev in DeviceList.devList)
            {
                RemoveResource();
                this.Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("AssignIPRes");
            }
        }

        /// <summary>
        /// Writes the open-in-webpage text only when the device with the hovered Guid is on the
        /// same subnet. Nothing is cleared first.
        /// </summary>
        private void img_MouseEnter(object sender, MouseEventArgs e)
        {
            Image img = sender as Image;
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Guid == img.Tag.ToString() && dev.IsSameSubnet)
                {
                    this.Resources["BasicSetToolTipText3"] = LogInterface.GetDynamicResByKey("OpenInWebpageRes");
                }
            }
         
        }
        private void imgProgressStatus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as Image).Source.ToString().Contains("/Resource/Important@4x.png"))
            {
                CustomEvent CusEvent = new CustomEvent() { CustId = "showtask" };
                CusEvent.Publish();
            }
        }

        /// <summary>
        /// EventName is set before the dialog opens. "IPAssignment" is the same string that
        /// imgProgressStatus_MouseEnter uses to pick IPAssignmentStatus.
        /// </summary>
        private void imgNetworkFailure_MouseDown(object sender, MouseButtonEventArgs e)
        {

            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "IPAssignment";
            dialogManager.ShowCustomDialog<IpAssignmentViewModel>(UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("IpassignRes"));


        }
        /// <summary>
        /// Sets the assign-IP hint when any device is not logged in, is on the same subnet and has
        /// Status true. When no device matches, the earlier keys are not cleared.
        /// </summary>
        private void imgNetworkFailure_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Logined == false && dev.IsSameSubnet && dev.Status)
                {
                    RemoveResource();
                    this.Resources["BasicSetToolTipText5"] = LogInterface.GetDynamicResByKey("ClickForAssignIPRes");
                }
            }
        }


        /// <summary>
        /// Chooses the status tooltip from the last operation of each device that shares the
        /// hovered row's MacAddr. For example, if LastOperate is "BtnAuth" and
        /// IsAuthenticateSuccess is true, AuthenticationStatus writes the login-success text to
        /// StatusToolTipText1. A null or empty LastOperate becomes "N/A" and changes nothing. A
        /// value that matches no case falls through the switch.
        /// </summary>
        private void imgProgressStatus_MouseEnter(object sender, MouseEventArgs e)
        {
            //显示当前行操作的状态：
            Image img = sender as Image;
            var selectedDev = img.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            var result = from s in DeviceList.devList where s.MacAddr.Equals(selectedDev.MacAddr) select s;
            foreach (Device dvc in result)
            {
                // Hovering overwrites the static Device.EventName with the device's LastOperate,
                // so any value stored there by an earlier click is replaced.
                Device.EventName = dvc.LastOperate;

                switch (string.IsNullOrEmpty(Device.EventName) ? "N/A" : Device.EventName)
                {
                    case "N/A":
                        Undefined(dvc);
                        break;
                    case "BtnRefresh":
                        CheckState(dvc);
                        break;
                    case "BtnInitialize":
                        InitizaliseStatus(dvc);
                        break;
                    case "BtnAuth":
                        AuthenticationStatus(dvc);
                        break;
                    case "BtnChangePSWD":
                        ChangePwdStatus(dvc);
                        break;
                    case "IPAssignment":
                        IPAssignmentStatus(dvc);
                        break;
                    case "GeneralSet":
                        GenSettingStatus(dvc);
                        break;
                    case "LiveViewSet":
                        VideoStreamStatus(dvc);
                        break;
                    case "HTTPset":
                        HttpStatus(dvc);
                        break;
                    case "BtnSubCertificate":
                       SubCertificatestatus(dvc);
                        break;
                    case "BtnUploadVAPackage":
                       UploadVAPackageStatus(dvc);
                        break;
                    case "BtnFirmwareUpgrade":
                        IsFirmwareUpgradeStatus(dvc);
                        break;
                    case "BtnDownloadLogs":
                        IsDownloadLogs(dvc);
                        break;
                }
            }
        }
        /// <summary>
        /// Copies the device's LastOperate into the shared static Device.EventName, which is the
        /// same assignment made inside the hover loop.
        /// </summary>
        private static void RefereshEventNames(Device dvc)
        {
            Device.EventName = dvc.LastOperate;
        }
        private void Undefined(Device dvc)
        {

        }
        /// <summary>
        /// The refresh status uses the authentication flag. Like every status method below, it
        /// removes and rewrites just one of the two keys, so the other key keeps its earlier text.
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
        /// <summary>
        /// The success text is shown when initialization succeeded or when the device is not
        /// factory default. For example, IsInitializeSuccess false with IsFactoryDefault false
        /// still gives the success text. The else branch is only reached when IsInitializeSuccess
        /// is false and IsFactoryDefault is true.
        /// </summary>
        private void InitizaliseStatus(Device dvc)
        {
            if (dvc.IsInitializeSuccess || !dvc.IsFactoryDefault)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");
            }
            else if (!dvc.IsInitializeSuccess || dvc.IsFactoryDefault)
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
            }
        }
        /// <summary>
        /// Success text goes to StatusToolTipText1 and failure text to StatusToolTipText2,
        /// according to IsChangePwdSuccess.
        /// </summary>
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
        /// <summary>
        /// Shared by the BtnAuth case and by the hover helpers for the unauthenticated and ready
        /// icons.
        /// </summary>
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
        /// Shared by the IPAssignment case and by GetNetworkFailure.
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
        /// <summary>
        /// Uses IsIssueCertificateFinished to choose between the success and failure texts of
        /// certificate issuing.
        /// </summary>
        private void SubCertificatestatus(Device dvc)
        {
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
        /// <summary>
        /// Uses ISUploadVAPackage to choose between the success and failure texts of the VA package
        /// upload.
        /// </summary>
        private void UploadVAPackageStatus(Device dvc)
        {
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
        /// <summary>
        /// Uses IsFirmwareUpgrade to choose between the firmware upload success and failure texts.
        /// </summary>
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
        /// <summary>
        /// Uses IsDownloadLogs to choose between the log download success and failure texts.
        /// </summary>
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
        private static void ProgressFailed(Device dvc)
        {

        }
        private static void ProgressSuccess(Device dvc)
        {
 
        }
        /// <summary>
        /// Tags the operation as "BtnInitialize", the case label that later selects
        /// InitizaliseStatus, and then opens the initialize dialog.
        /// </summary>
        private void imgInitialize_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnInitialize";
            dialogManager.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeRes"));
        }

        /// <summary>
        /// RemoveResource runs for every device, so only the last device in the list decides the
        /// result. For example, with [A factory default, B not], B's pass clears the 1A text that A
        /// set and leaves only BasicSetToolTipText. With an empty list nothing changes.
        /// </summary>
        private void imgInitialize_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device dev in DeviceList.devList)
            {
                RemoveResource();
                if (dev.IsFactoryDefault)
                {
                    this.Resources["BasicSetToolTipText1A"] = LogInterface.GetDynamicResByKey("ClickToInitializeRes");
                }
                else
                {
                    this.Resources["BasicSetToolTipText"] = LogInterface.GetDynamicResByKey("InitializedDeviceRes");
                }
            }
        }

        private void imgAuthenticate_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hands the image to the shared helper, which picks texts from the row's device and
            // the current icon.
            GetImgAuthenticateMouseEnter(sender);
        }

        /// <summary>
        /// Reads which status icon the image currently shows from its source URI, then sets both
        /// the status text and the hint for that state. It returns early when the image has no
        /// Device in its DataContext.
        /// </summary>
        private void GetImgAuthenticateMouseEnter(object sender)
        {
            Image img = sender as Image;
            var selectedDev = img.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            if (img != null && img.Source != null)
            {
                bool uninitialized = img.Source.ToString().Contains("/Resource/Uninitialized.png");
                bool networkfailure = img.Source.ToString().Contains("/Resource/network failure.png");
                bool unAuthenticated = img.Source.ToString().Contains("/Resource/Unauthenticated.png");
                bool authenticated = img.Source.ToString().Contains("/Resource/Ready.png");
                // These are separate ifs, not else-ifs. A source URI names one file, so in
                // practice only one branch runs.
                if (uninitialized)
                {
                    GetUninitialized(selectedDev);
                }
                if (networkfailure)
                {
                    GetNetworkFailure(selectedDev);
                }
                if (unAuthenticated)
                {
                    GetUnAuthenticated(selectedDev);
                }
                if (authenticated)
                {
                    GetAuthenticated(selectedDev);
                }
            }
        }

        /// <summary>
        /// When the clicked row is not selected, every device with the same upper-case MAC is
        /// selected for the duration of the dialog call, so that a dialog working on selected
        /// devices includes this row. The selection is cleared again afterwards. An existing
        /// selection is used and left as it is.
        /// </summary>
        private void imgAuthenticate_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool ismutil = false;
            Image img = sender as Image;
            var selectedDevice = img.DataContext as Device;
            if (selectedDevice == null)
            {
                return;
            }
            if (!selectedDevice.IsSelected)
            {
                //批量：
                var result = from s in DeviceList.devList where s.MacAddrUpper.Equals(selectedDevice.MacAddrUpper) select s;
                if (result != null)
                {
                    foreach (Device dvc in result)
                    {
                        dvc.IsSelected = true;
                    }
                }
                selectedDevice.IsSelected = true;
                // Records that the selection was added here, so that only this handler's own
                // temporary selection is undone at the end.
                ismutil = true;
            }
            if (img != null && img.Source != null)
            {
                bool uninitialized = img.Source.ToString().Contains("/Resource/Uninitialized.png");
                bool networkfailure = img.Source.ToString().Contains("/Resource/network failure.png");
                bool unAuthenticated = img.Source.ToString().Contains("/Resource/Unauthenticated.png");
                bool authenticated = img.Source.ToString().Contains("/Resource/Ready.png");
                bool passtatus = img.Source.ToString().Contains("/Resource/passwordstatus.png");
                if (selectedDevice.IsSelected)
                {
                    if (uninitialized)
                    {
                        GetUninitializedMouseDown();
                    }
                    if (networkfailure)
                    {
                        GetNetworkFailureMouseDown();
                    }
                    // The unauthenticated and Ready icons share one handler.
                    // GetUnAuthenticatedMouseDown returns without a dialog when the image's Tag is
                    // "Ready".
                    if (unAuthenticated || authenticated)
                    {
                        GetUnAuthenticatedMouseDown(sender);
                    }
                    if (passtatus)
                    {
                        GetAuthenticatedViaFactoryDeafault();
                    }
                }
                // Deselection happens only after the dialog call has returned, and only for
                // devices selected by this click.
                if (ismutil)
                {
                    //批量：
                    var result1 = from s in DeviceList.devList where s.MacAddrUpper.Equals(selectedDevice.MacAddrUpper) select s;
                    if(result1!=null)
                    {
                        foreach (Device dvc in result1)
                        {
                            dvc.IsSelected = false;
                        }
                    }                 
                    selectedDevice.IsSelected = false;
                }
            } 
        }

        /// <summary>
        /// Sets EventName to "IPAssignment" so that the status tooltip can later be mapped to
        /// IPAssignmentStatus, then opens the IP assignment dialog.
        /// </summary>
        private static void GetNetworkFailureMouseDown()
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "IPAssignment";
            dialogManager.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("LogIpAssiRes"));
        }

        /// <summary>
        /// Sets EventName to "BtnInitialize" before opening the initialize dialog with its
        /// localized title.
        /// </summary>
        private static void GetUninitializedMouseDown()
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnInitialize";
            dialogManager.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
        }


        /// <summary>
        /// Used for the password-status icon. "BtnChangePSWD" maps the later status tooltip to
        /// ChangePwdStatus.
        /// </summary>
        private static void GetAuthenticatedViaFactoryDeafault()
        {
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnChangePSWD";
            dialogManager.ShowCustomDialog<ChangePasswordViewModel>(LogInterface.GetDynamicResByKey("ChgPwdTitleinfoRes"));
        }
        private static void GetUnAuthenticatedMouseDown(object sender)
        {
            Image img = sender as Image;
            // A Tag equal to the string "Ready" means the device needs no authentication, so no
            // dialog is opened.
            if (img != null && img.Tag != null && img.Tag.Equals("Ready"))
            {
                return;
            }
            IDialogManager dialogManager = IoC.Get<IDialogManager>();
            Device.EventName = "BtnAuth";
            dialogManager.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));
        }




        /// <summary>
        /// First writes the login success or failure status, then adds the click-to-authenticate
        /// hint only when Status is true, the device is not logged in and it is on the same subnet.
        /// </summary>
        private void GetUnAuthenticated(Device dvc)
        {
            AuthenticationStatus(dvc);
            if (dvc.Status && dvc.Logined == false && dvc.IsSameSubnet)
            {
                this.Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ClickToAuthenticateRes");
            }
        }

        /// <summary>
        /// Writes the authentication status, then the ready hint, which needs Status true, a
        /// logged-in device and the same subnet.
        /// </summary>
        private void GetAuthenticated(Device dvc)
        {
            AuthenticationStatus(dvc);
            if (dvc.Status && dvc.Logined && dvc.IsSameSubnet)
            {
                this.Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ReadyDeviceRes");
            }
        }

        /// <summary>
        /// Writes the IP assignment status, then the assign-IP hint when the device is not logged
        /// in and Status is true. The subnet is not checked here.
        /// </summary>
        private void GetNetworkFailure(Device dvc)
        {
            IPAssignmentStatus(dvc);
            if (!dvc.Logined && dvc.Status)
            {
                this.Resources["BasicSetToolTipText5"] = LogInterface.GetDynamicResByKey("ClickForAssignIPRes");
            }
        }

        /// <summary>
        /// Writes the initialize status, then either the click-to-initialize hint for a
        /// factory-default device or the already-initialized text.
        /// </summary>
        private void GetUninitialized(Device dvc)
        {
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

        /// <summary>
        /// Sets the authenticate hint if any device in the whole list qualifies, clearing all keys
        /// first. When no device qualifies, nothing is cleared.
        /// </summary>
        private void imglogin_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.Status && dev.Logined == false && dev.IsSameSubnet)
                {
                    RemoveResource();
                    this.Resources["BasicSetToolTipText4"] = LogInterface.GetDynamicResByKey("ClickToAuthenticateRes");
                }
            }
        }

        private void MoreSet_Click(object sender, RoutedEventArgs e)
        {
            // FindResource throws when "cmImgButton" cannot be found in the resource lookup chain.
            // The menu is anchored to the clicked button before it opens.
            ContextMenu obj = (ContextMenu)this.FindResource("cmImgButton");
            obj.PlacementTarget = sender as Button;
            obj.IsOpen = true;
        }


        /// <summary>
        /// Puts the firmware version of the logged-in device with the row's MAC into
        /// FirmwareToolTipText. If several match, the last one wins. If none match, the old value
        /// stays.
        /// </summary>
        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock textblk = sender as TextBlock;
            var selectedDev = textblk.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            var result = from s in DeviceList.devList where s.MacAddr.Equals(selectedDev.MacAddr) && s.Logined == true select s;
            foreach (Device dvc in result)
            {
                RemoveResource();
                this.Resources["FirmwareToolTipText"] = dvc.FirmwareVersion;
            }
        }

        /// <summary>
        /// Uses the same temporary selection by upper-case MAC as imgAuthenticate_MouseDown. Only
        /// the password-status icon opens the change-password dialog.
        /// </summary>
        private void FactoryDefault_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool ismutil = false;
            Image img = sender as Image;
            var selectedDevice = img.DataContext as Device;
            if (selectedDevice == null)
            {
                return;
            }
            if (!selectedDevice.IsSelected)
            {
                var result = from s in DeviceList.devList where s.MacAddrUpper.Equals(selectedDevice.MacAddrUpper) select s;
                if (result != null)
                {
                    foreach (Device dvc in result)
                    {
                        dvc.IsSelected = true;
                    }
                }
                selectedDevice.IsSelected = true;
                ismutil = true;
            }
            if (img != null && img.Source != null)
            {
                bool passtatus = img.Source.ToString().Contains("/Resource/passwordstatus.png");
                if (selectedDevice.IsSelected)
                {
                    if (passtatus)
                    {
                        GetAuthenticatedViaFactoryDeafault();
                    }
                }
                // Undoes only the selection that this click added, after the dialog call has
                // returned.
                if (ismutil)
                {
                    var result1 = from s in DeviceList.devList where s.MacAddrUpper.Equals(selectedDevice.MacAddrUpper) select s;
                    if (result1 != null)
                    {
                        foreach (Device dvc in result1)
                        {
                            dvc.IsSelected = false;
                        }
                    }
                    selectedDevice.IsSelected = false;
                }
            } 
        }
        private void AddCamera_Click(object sender, RoutedEventArgs e)
        {
            // Opens the add-camera context menu under the clicked button. Its items are handled by
            // AddCamera1_Click.
            ContextMenu obj = (ContextMenu)this.FindResource("AddCameraButton");
            obj.PlacementTarget = sender as Button;
            obj.IsOpen = true;
        }
        /// <summary>
        /// The items of the AddCameraButton menu name the page's add method in their Tag.
        /// </summary>
        private void AddCamera1_Click(object sender, RoutedEventArgs e)
        {
            BasicSettingViewModel viewModel = DataContext as BasicSettingViewModel;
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

        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as BasicSettingViewModel).ChOneData(sender, e);
        }

        private void CheckAll_Checked(object sender, RoutedEventArgs e)
        {
            // ToList takes a snapshot before any IsSelected is changed. OfType skips any item in
            // libResult that is not a Device.
            libResult.Items.OfType<Device>().ToList().ForEach(x => x.IsSelected = true);
        }

        private void CheckAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears IsSelected on every Device among libResult's items, the opposite of
            // CheckAll_Checked.
            libResult.Items.OfType<Device>().ToList().ForEach(x => x.IsSelected = false);
        }

    
    }
}
