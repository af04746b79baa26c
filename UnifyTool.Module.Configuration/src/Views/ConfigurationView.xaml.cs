/*
 * Code-behind for a device grid (libResult) with a collapsible filter panel, license menus and
 * per-device status tooltips, plus three converters that turn a Device's progress fields into
 * display values. Checkbox and license handlers either forward to the ConfigurationViewModel in
 * DataContext or open dialogs through the Caliburn.Micro IoC dialog manager. Tooltip text lives in
 * this control's Resources under StatusToolTipText1 (success) and StatusToolTipText2 (failure).
 * The mouse-enter handler picks which key to fill from the hovered device's LastOperate value. The
 * visual-tree helpers reach a control inside a grid cell: GetRow realises the row, GetCell finds
 * its cells presenter and cell, and FindVisualChildByName searches that cell by element name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Interfaces;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.ViewModels;
using UnifyTool.Module.Configuration.ViewModels;
using UnifyTool.Module.Maintenance.Views;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// ConfigurationView.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigurationView : UserControl
    {
        #region Fields

        /// <summary>
        /// Filter panel created in code rather than XAML; the constructor adds it to DatLayout, and
        /// ImageMore_MouseDown toggles its visibility.
        /// </summary>
        private DeviceFilterView dtFilter = new DeviceFilterView();
        /// <summary>
        /// Mirrors whether dtFilter is shown. It starts false to match the Collapsed state set in
        /// the constructor, and only ImageMore_MouseDown changes it.
        /// </summary>
        private bool m_bShowFilter = false;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because DatLayout is created by the XAML load; the
        /// filter panel is then overlaid at the top-right of that layout, 368 wide, hidden until
        /// toggled.
        /// </summary>
        public ConfigurationView()
        {
            this.InitializeComponent();

            dtFilter.Visibility = Visibility.Collapsed;
            dtFilter.Width = 368;
            this.DatLayout.Children.Add(this.dtFilter);
            dtFilter.HorizontalAlignment = HorizontalAlignment.Right;
            dtFilter.VerticalAlignment = VerticalAlignment.Top;
            dtFilter.Margin = new Thickness(0, 2, 0, 0);
        }

        #endregion

        #region Methods

        private void LibResult_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            Console.WriteLine("33333");
        }

        private void LibResult_CurrentCellChanged(object sender, EventArgs e)
        {
        }

        private void LibResult_FocusableChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        private void LibResult_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void LibResult_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void LibResult_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void LibResult_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void LibResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Edticon_MouseDown(object sender, MouseButtonEventArgs e)
        {
        
        }

        /// <summary>
        /// Opens a browser for an image whose Tag holds a host or path. The tag text is prefixed
        /// with the HTTP scheme, so the Tag must not already carry a scheme. Images that are not
        /// Image instances, or that have no Tag, are ignored.
        /// </summary>
        private void Img_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image btn = sender as Image;
            if (null != btn)
            {
                if (btn.Tag != null)
                {
                    BrowserHelper.OpenBrowserUrl("http://" + btn.Tag.ToString());
                }
            }
        }



        //Find Child Control
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate)
where T : Visual
        {
        
            int count =VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var child1 = child as T;
                if (child1 == null)
                {
                    child1 = GetVisualChild<T>(child, predicate);
                    if (child1 != null)
                    {
                        return child1;
                    }
                }
                else
                {
                    if (predicate(child1))
                    {
                        return child1;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Looks for a named element in the first column (index 0) of the selected row, by
        /// combining GetCell and FindVisualChildByName. The result is null if the cell cannot be
        /// realised or holds no element with that name.
        /// </summary>
        public T FindCellControl<T>(string name) where T : System.Windows.Media.Visual
        {
            var rowData = this.libResult.SelectedItem;
            System.Windows.Controls.DataGridCell cell = GetCell(this.libResult, this.libResult.SelectedIndex, 0);
            return FindVisualChildByName<T>(cell, name);
        }

        /// <summary>
        /// Get Visual
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public T FindVisualChildByName<T>(System.Windows.Media.Visual parent, string name) where T : System.Windows.Media.Visual
        {
            if (null != parent)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    //  Tree traversal
                    var child = VisualTreeHelper.GetChild(parent, i) as System.Windows.Media.Visual;
                    //find child name
                    if (child.GetValue(FrameworkElement.NameProperty) as string == name)
                    {
                        return child as T;
                    }
                    else
                    {
                        T grandChild = FindVisualChildByName<T>(child, name);
                        if (grandChild != null)
                            return grandChild;
                    }
                }
            }
            return null;
        }


        //Get cell by rowindex And column index
        public static System.Windows.Controls.DataGridCell GetCell(System.Windows.Controls.DataGrid datagrid, int rowIndex, int columnIndex)
        {
            var rowContainer = GetRow(datagrid, rowIndex);
            if (rowContainer != null)
            {
                var presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);

                System.Windows.Controls.DataGridCell cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    datagrid.ScrollIntoView(rowContainer, datagrid.Columns[columnIndex]);
                    cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// 通过Datagrid控件和行索引返回对应行
        /// </summary>
        /// <param name="datagrid"></param>
        /// <param name="columnIndex">行索引</param>
        /// <returns></returns>
        public static DataGridRow GetRow(DataGrid datagrid, int columnIndex)
        {
            // With row virtualization, off-screen rows have no container. The fallback forces a
            // layout pass and scrolls the item into view before asking again. This moves the
            // grid's scroll position as a side effect.
            DataGridRow rowContainer = (DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (rowContainer == null)//如果虚拟化开启，可能返回为null
            {
                datagrid.UpdateLayout();
                datagrid.ScrollIntoView(datagrid.Items[columnIndex]);
                rowContainer = (DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return rowContainer;
        }

        /// <summary>
        /// Get Cell Control
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static T GetVisualChild<T>(System.Windows.Media.Visual parent) where T : System.Windows.Media.Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }


        /// <summary>
        /// Recomputes the status label from the data items, not from the checkbox that raised the
        /// event. For example, 10 items with 3 marked IsMotionSelected shows "3  selected 10
        /// total". Items that are not Device are counted in the total but never as selected.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ch = sender as CheckBox;
            int bCount = 0;
            for (int idx = 0; idx < libResult.Items.Count; idx++)
            {
                // Each row's box is bound to its item's IsMotionSelected, so the items are counted;
                // rows without a container count as well and the grid does not scroll.
                Device FndItem = this.libResult.Items[idx] as Device;
                if (null != FndItem)
                {
                    if (FndItem.IsMotionSelected == true)
                        bCount++;
                }

            }
            this.labinfo.Content = string.Format("{0}  selected {1} total", bCount, this.libResult.Items.Count);
        }

        /// <summary>
        /// The next three handlers forward to the view model when DataContext is a
        /// ConfigurationViewModel; otherwise the null-conditional call does nothing.
        /// </summary>
        private void chkOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ConfigurationViewModel)?.ChOneData(sender, e);
        }

        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ConfigurationViewModel)?.ChkAll(sender, e);
        }

        private void License_MouseEnter(object sender, MouseEventArgs e)
        {
            (DataContext as ConfigurationViewModel)?.GetLicenseInfo(sender, e);
        }

        private void Img4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void LibResult_MouseUp(object sender, MouseButtonEventArgs e)
        {
        
        }

        /// <summary>
        /// Whenever the grid's bound source updates, the label is reset to zero selected with the
        /// current item count, whatever the items' IsMotionSelected values are.
        /// </summary>
        private void LibResult_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this. labinfo.Content = string.Format("{0}  selected {1} total",0, this.libResult.Items.Count);
        }

        /// <summary>
        /// Toggles the filter panel. The button gets a solid opaque highlight brush while the panel
        /// is open, and a fresh default SolidColorBrush when it closes.
        /// </summary>
        private void ImageMore_MouseDown(object sender, MouseButtonEventArgs e)
        {
          
            this.m_bShowFilter = !m_bShowFilter;
            if (m_bShowFilter)
            {
                dtFilter.Visibility = Visibility.Visible;
              
                this.Filterbutton.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 11, 72, 114));
            }
            else
            {
                dtFilter.Visibility = Visibility.Collapsed;
              
                this.Filterbutton.Background = new SolidColorBrush();
            }
        }

        /// <summary>
        /// Sets the live-view tooltip keys for any logged-in device and any PTZ device in the
        /// shared device list. Neither key is removed when no device matches, so an earlier value
        /// stays in Resources.
        /// </summary>
        private void liveview_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (Device d in UnifyTool.Module.BasicSetting.Data.DeviceList.devList)
            {
                if (d.Logined == true)
                {
                    this.Resources["BasicSetToolTipText1"] = LogInterface.GetDynamicResByKey("OpenLiveWindowRes");
                }

            }
           
            foreach (Device d in UnifyTool.Module.BasicSetting.Data.DeviceList.devList)
            {
                if (d.IsPTZ == true)
                {
                    this.Resources["BasicSetToolTipText2"] = LogInterface.GetDynamicResByKey("OpenPTZLiveWindowRes");
                }

            }
        }

        /// <summary>
        /// Opens the context menu attached to the clicked element itself; the sender must have a
        /// ContextMenu set.
        /// </summary>
        private void AddPresetButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement panel = sender as FrameworkElement;
            if (panel != null)
            {
                panel.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Starts the license export from a MenuItem whose DataContext is the view model. Localised
        /// strings that fail to load stay empty, because the lookup exceptions are swallowed.
        /// </summary>
        private void ExportLicense_Click(object sender, RoutedEventArgs e)
        {
            ConfigurationViewModel s = (sender as MenuItem).DataContext as ConfigurationViewModel;
            if (s == null)
            {
                return;
            }
            var dialogManager = IoC.Get<IDialogManager>();
            string NoteTitle = string.Empty;
            string NoteShowInfo = string.Empty;
            string UploadLicenseTxt = string.Empty;
            try
            {
                NoteTitle = LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                NoteShowInfo = LogInterface.GetDynamicResByKey("NoteShowInfoResExportLicenseAction");
                UploadLicenseTxt = LogInterface.GetDynamicResByKey("ExportLicenseTxtRes");
            }
            catch
            {

            }
            // Two counts over ListDevices: all selected devices, and selected devices that are not
            // fully activated.
            int selectdevice=  s.ListDevices.Where(d => d.IsMotionSelected).Count();

            int countatcive1 = s.ListDevices.Where(d => d.IsMotionSelected && d.IsLicenseFullyActivated == false).Count();


            // The warning dialog appears only for a mixed selection. For example, 5 selected with
            // 2 not activated shows it; 5 with 5, 5 with 0, or nothing selected skip straight to
            // export. Any result other than OK cancels the export.
            bool isselect = selectdevice > 0;
            if (countatcive1 > 0 && isselect && countatcive1!=selectdevice)
            {
                NoteNotAllViewModel hj = new NoteNotAllViewModel();
                hj.ShowInfoMessage = NoteShowInfo;
                var dialogResult = dialogManager.ShowCustomDialog(NoteTitle, hj);
                if (dialogResult.Result != DialogResult.OK)
                {
                    return;
                }

            }
            // The export dialog is shown regardless of its result, and any exception it throws is
            // caught and ends the handler.
            try
            {
                var dialog =
                    dialogManager.ShowCustomDialog<ExportLicenseViewModel>(UploadLicenseTxt);

            }
            catch (Exception)
            {

                return;
            }
        }

        /// <summary>
        /// Shows the shared cmImgButton menu from this control's resources, anchored at the clicked
        /// button.
        /// </summary>
        private void License_Click(object sender, RoutedEventArgs e)
        {
            ContextMenu cnt = FindResource("cmImgButton") as ContextMenu;
            cnt.PlacementTarget = (sender as Button);
            cnt.IsOpen = true;

        }

        /// <summary>
        /// Opens the upload dialog under a localised title. The title stays empty if the resource
        /// lookup throws.
        /// </summary>
        private void UploadLicense_Click(object sender, RoutedEventArgs e)
        {
            var dialogManager = IoC.Get<IDialogManager>();
            string UploadLicenseTxt = string.Empty;
            try
            {
                UploadLicenseTxt = LogInterface.GetDynamicResByKey("UploadLicenseTxtRes");
            }
            catch
            {

            }
            var dialog =
                 dialogManager.ShowCustomDialog<UploadLicenseViewModel>(UploadLicenseTxt);


        }

        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {

        }


        #endregion

        #region Util

        #region Open Tooltip

        /// <summary>
        /// Clears both status tooltip keys at once; the per-operation helpers below replace only
        /// one key each.
        /// </summary>
        public void RemoveResource()
        {
            this.Resources.Remove("StatusToolTipText1");
            this.Resources.Remove("StatusToolTipText2");
        }

        public void RemoveSpecificResource(string resourcestr)
        {
            this.Resources.Remove(resourcestr);
        }
        #endregion


        /// <summary>
        /// Builds the status tooltip for the hovered progress image from the Device in its
        /// DataContext. Every device in the shared list with the same MacAddr is processed in turn,
        /// so with duplicates the last match's text wins for each key.
        /// </summary>
        private void imgProgressStatus_MouseEnter(object sender, MouseEventArgs e)
        {
            Image imgCur = sender as Image;
            var selectedDev = imgCur.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            var tests = UnifyTool.Module.BasicSetting.Data.DeviceList.devList.Where(s => s.MacAddr.Equals(selectedDev.MacAddr));
            foreach (var de in tests)
            {
                // The static Device.EventName is overwritten on each hover with this device's
                // LastOperate, so it holds the last hovered operation for every Device.
                Device.EventName = de.LastOperate;
                // A null or empty LastOperate maps to "N/A", which does nothing. Any other value
                // with no case here is also ignored and leaves the tooltips unchanged.
                switch (String.IsNullOrEmpty(Device.EventName) ? "N/A" : Device.EventName)
                {
                    case "BtnRefresh":
                        this.CheckState(de);
                        break;
                    case "BtnInitialize":
                        this.InitizaliseStatus(de);
                        break;
                    case "BtnAuth":
                        this.AuthenticationStatus(de);
                        break;
                    case "BtnChangePSWD":
                        this.ChangePwdStatus(de);
                        break;
                    case "IPAssignment":
                        
                        this.IPAssignmentStatus(de);
                        break;
                    case "GeneralSet":
                        this.GenSettingStatus(de);
                        break;
                    case "LiveViewSet":
                        this.VideoStreamStatus(de);
                        break;
                    case "HTTPset":
                        this.HttpStatus(de);
                        break;
                    case "BtnSubCertificate":
                        this.SubCertificatestatus(de);
                        break;
                    case "BtnUploadVAPackage":
                        this.UploadVAPackageStatus(de);
                        break;
                    case "BtnFirmwareUpgrade":
                        this.IsFirmwareUpgradeStatus(de);
                        break;
                    case "BtnDownloadLogs":
                        this.IsDownloadLogs(de);
                        break;
                    case "N/A":
                        break;
                }
            }
        }

        /// <summary>
        /// Pattern shared by every status helper: on success only StatusToolTipText1 is replaced,
        /// and on failure only StatusToolTipText2. The other key keeps whatever an earlier hover
        /// put there.
        /// </summary>
        private void CheckState(Device dvc)
        {
            if (dvc.IsAuthenticateSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogCheckStatusFailRes");
            }

        }

        /// <summary>
        /// Success here means initialised or not at factory default. The else-if therefore catches
        /// exactly the remaining case: not initialised and still at factory default.
        /// </summary>
        private void InitizaliseStatus(Device dvc)
        {
            if (dvc.IsInitializeSuccess || (dvc.IsFactoryDefault) == false)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");
            }
            else if ((dvc.IsInitializeSuccess == false )|| dvc.IsFactoryDefault)
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
            }
        }


        private void ChangePwdStatus(Device dvc)
        {
            if (dvc.IsChangePwdSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogChangePSWDSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogChangePSWDFailRes");
            }

        }


        private void AuthenticationStatus(Device dvc)
        {
            if (dvc.IsAuthenticateSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes");
            }

        }

        private void IPAssignmentStatus(Device dvc)
        {
            if (dvc.IsIPAssignmentSuccess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogSetDiffSubnetSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogSetDiffSubnetFailedRes");
            }

        }
        private void GenSettingStatus(Device dvc)
        {
            if (dvc.IsGeneralSettingSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogApplyGeneralSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogApplyGeneralFailedRes");
            }

        }

        private void VideoStreamStatus(Device dvc)
        {
            if (dvc.IsVideoStreamSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogApplyVideoStreamSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogApplyVideoStreamFailedRes");
            }

        }

        private void SubCertificatestatus(Device dvc)
        {
            if (dvc.IsIssueCertificateFinished)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogIssCertificateSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogIssCertificateFailedRes");
            }

        }

        private void HttpStatus(Device dvc)
        {
            if (dvc.IsHttpsSuceess)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogApplyHTTPsSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogApplyHTTPsFailedRes");
            }

        }

        private void UploadVAPackageStatus(Device dvc)
        {
            if (dvc.ISUploadVAPackage)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogUploadVASuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogUploadVAFailedRes");
            }

        }

        private void IsFirmwareUpgradeStatus(Device dvc)
        {
            if (dvc.IsFirmwareUpgrade)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("LogUploadFirmwareSuccessRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("LogUploadFirmwareFailRes");
            }

        }
        private void IsDownloadLogs(Device dvc)
        {
            if (dvc.IsDownloadLogs)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"]
                    = LogInterface.GetDynamicResByKey("DownloadLogsSuccRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"]
                    = LogInterface.GetDynamicResByKey("DownloadLogsFailRes");
            }

        }

        #endregion
    }

    /// <summary>
    /// Shows an element only while the bound Device's ProgressStatus equals "Running", an exact
    /// case-sensitive comparison; any other status collapses it. The binding must supply the whole
    /// Device, not a string. A null value returns UnsetValue so the binding falls back to its
    /// default, and ConvertBack returns null, so the binding works one way.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class VisableConvert : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            string stauts = (value as Device).ProgressStatus;
            Visibility vis = Visibility.Collapsed;
            if (stauts.Equals("Running"))
            {
                vis = Visibility.Visible;
            }
            else
            {
                vis = Visibility.Collapsed;
            }
            return vis;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }


    /// <summary>
    /// Formats the bound Device's ProgressValue as a percentage text, for example 45 becomes "45%".
    /// No clamping is applied, so the value is shown exactly as stored. Null input returns
    /// UnsetValue, and there is no conversion back.
    /// </summary>
    public class PercentConvert : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            int pre = (value as Device).ProgressValue;
            string strShow = pre.ToString() + "%";
            return strShow;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Shows the time elapsed since the bound Device's ProgressStart, measured against the clock at
    /// the moment the binding evaluates. Only the Minutes and Seconds components are used, so hours
    /// are dropped: 1h 2m 5s elapsed shows "2m5s". The text refreshes only when the binding
    /// re-evaluates. Null input returns UnsetValue.
    /// </summary>
    public class TimesConvert : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            DateTime pre = (value as Device).ProgressStart;
            TimeSpan ts = DateTime.Now.Subtract(pre);
            string strShow = ts.Minutes + "m" + ts.Seconds + "s";
            return strShow;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
