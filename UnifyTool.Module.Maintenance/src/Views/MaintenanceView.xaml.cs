/*
 * Code-behind for the maintenance device grid. The constructor adds a filter panel to the layout,
 * and a click on the "more" image shows or hides it. Hovering a row's status image finds the
 * matching device in the shared DeviceList.devList by MAC address. It then writes localized
 * success or failure text for that device's last operation into this control's resources under
 * StatusToolTipText1 or StatusToolTipText2. Visual-tree helpers find DataGrid rows, cells and
 * named controls. The remaining handlers open a browser, mark devices selected or set live-view
 * tooltips, and most clicks are passed to the MaintenanceViewModel found in DataContext.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using System.Linq;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using DataGridCell = System.Windows.Controls.DataGridCell;
using Button = System.Windows.Controls.Button;
using DataGrid = System.Windows.Controls.DataGrid;
using System.ComponentModel.Design.Serialization;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using UnifyTool.Module.Maintenance.ViewModels;

namespace UnifyTool.Module.Maintenance.Views
{
    public partial class MaintenanceView : UserControl
    {
        /// <summary>
        /// Created once with the view and reused for its whole life; after the constructor only its
        /// Visibility changes.
        /// </summary>
        private DeviceFilterView dtFilter = new DeviceFilterView();
        /// <summary>
        /// Starts false, which matches the Collapsed state set in the constructor;
        /// ImageMore_MouseDown keeps the two in step.
        /// </summary>
        private bool m_bShowFilter;

        public MaintenanceView()
        {
            // Must run first: DatLayout and the other XAML-named elements are only assigned inside
            // InitializeComponent.
            InitializeComponent();
            // Hidden until the first toggle, so the view opens with the grid unobstructed.
            this.dtFilter.Visibility = Visibility.Collapsed;
            this.dtFilter.Width = 368;
            // The panel shares DatLayout with the grid; right/top alignment and a fixed width pin
            // it to the upper-right corner instead of letting it stretch across the container.
            this.DatLayout.Children.Add(this.dtFilter);
            this.dtFilter.HorizontalAlignment = HorizontalAlignment.Right;
            this.dtFilter.VerticalAlignment = VerticalAlignment.Top;
            this.dtFilter.Margin = new Thickness(0, 2, 0, 0);
        }

        private void ImageMore_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each click flips the state: first click shows the panel, the next hides it, and so
            // on.
            m_bShowFilter = !m_bShowFilter;

            if (m_bShowFilter == true)
            {
                this.dtFilter.Visibility = Visibility.Visible;
                // While the panel is open the filter button keeps a fixed opaque background as an
                // "on" marker.
                Filterbutton.Background = new SolidColorBrush(Color.FromArgb(255, 11, 72, 114));
            }
            else
            {
                this.dtFilter.Visibility = Visibility.Collapsed;
                // A SolidColorBrush built with no arguments uses the default Color, whose alpha is
                // zero, so the highlight becomes fully transparent.
                Filterbutton.Background = new SolidColorBrush();
            }
        }

        private void LibResult_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            Console.WriteLine("33333");
        }

        private void LibResult_CurrentCellChanged(object sender, EventArgs e)
        {

        }

        private void LibResult_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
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
        /// Removes both status tooltip keys from this control's own resource dictionary; removing a
        /// key that is not present has no effect.
        /// </summary>
        public void RemoveResource()
        {
            this.Resources.Remove("StatusToolTipText1");
            this.Resources.Remove("StatusToolTipText2");
        }

        /// <summary>
        /// Used by each status helper to drop a key just before it is written again.
        /// </summary>
        public void RemoveSpecificResource(string resourcestr)
        {
            this.Resources.Remove(resourcestr);
        }

        private void imgProgressStatus_MouseEnter(object sender, MouseEventArgs e)
        {
            // The image sits in a grid row, so its DataContext is that row's item; anything other
            // than a Device returns early below.
            Image img = sender as Image;
            Device selectedDev = img.DataContext as Device;
            if (selectedDev == null)
            {
                return;
            }
            // Matching on MacAddr runs the switch on the list entries for that device rather than
            // on the row object. If none match, nothing is written and the tooltips keep the
            // previous hover's text. If several match, each is processed in turn and the last
            // one's text remains.
            foreach (var dvc in DeviceList.devList.Where(s => s.MacAddr.Equals(selectedDev.MacAddr)))
            {
                // Device.EventName is accessed through the type, so it is shared state: after any
                // hover it holds the last hovered device's operation.
                Device.EventName = dvc.LastOperate;
                // A null or empty last operation becomes "N/A", which matches no case and falls to
                // default, leaving both tooltip keys unchanged.
                string strEventName = string.IsNullOrEmpty(Device.EventName) ? "N/A" : Device.EventName;
                // Cases are the names of DeviceEventName members, so LastOperate must hold a
                // member name exactly, e.g. "BtnAuth" reaches AuthenticationStatus; renaming a
                // member changes the string that is matched.
                switch (strEventName)
                {
                    case nameof(DeviceEventName.BtnRefresh):
                        CheckState(dvc);
                        break;
                    case nameof(DeviceEventName.BtnInitialize):
                        InitizaliseStatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnAuth):
                        AuthenticationStatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnChangePSWD):
                        ChangePwdStatus(dvc);
                        break;
                    case nameof(DeviceEventName.IPAssignment):
                        IPAssignmentStatus(dvc);
                        break;
                    case nameof(DeviceEventName.GeneralSet):
                        GenSettingStatus(dvc);
                        break;
                    case nameof(DeviceEventName.LiveViewSet):
                        VideoStreamStatus(dvc);
                        break;
                    case nameof(DeviceEventName.HTTPset):
                        HttpStatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnSubCertificate):
                        SubCertificatestatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnUploadVAPackage):
                        UploadVAPackageStatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnRestore):
                        RestoreStatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnFirmwareUpgrade):
                        IsFirmwareUpgradeStatus(dvc);
                        break;
                    case nameof(DeviceEventName.BtnDownloadLogs):
                        IsDownloadLogs(dvc);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Like every status helper below, a success writes only key 1 and a failure writes only
        /// key 2, so the other key keeps whatever an earlier hover left in it.
        /// </summary>
        private void RestoreStatus(Device dvc)
        {
            // An exact, case-sensitive string comparison: null, "success" or any other text takes
            // the failure branch.
            if (dvc.ProgressStatus == "Success")
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogAuthenticateSuccRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogAuthenticateFailRes");
            }
        }

        /// <summary>
        /// The refresh case reports from IsAuthenticateSuccess rather than from a refresh-specific
        /// flag.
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
            // Success text is shown when initialization succeeded or the device is not at factory
            // default. For example, IsInitializeSuccess false with IsFactoryDefault false still
            // shows success.
            if ((dvc.IsInitializeSuccess) || (!dvc.IsFactoryDefault))
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes");
            }
            else
            if ((!dvc.IsInitializeSuccess) || (dvc.IsFactoryDefault))
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes");
            }
        }
        private void ChangePwdStatus(Device dvc)
        {
            // Reads the per-device password-change flag; any false value shows the failure text.
            if ((dvc.IsChangePwdSuccess))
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
            // Same flag as CheckState, but with login-specific message keys.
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
        private void IPAssignmentStatus(Device dvc)
        {
            // IP assignment results use the different-subnet message keys.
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
            // Applying general settings reports from IsGeneralSettingSuceess.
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
            // The live-view settings case reports from the video stream flag.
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
            // The HTTP settings case reports from IsHttpsSuceess with HTTPs message keys.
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
            // Reports from the issue-finished flag: success text only once issuing has finished,
            // failure text otherwise.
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
            // Upload results for VA packages come from ISUploadVAPackage.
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
            // Firmware upgrade success maps to the upload-firmware success text.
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

        private void IsDownloadLogs(Device dvc)
        {
            // On success the tooltip carries the open-file text instead of a plain success
            // message.
            if (dvc.IsDownloadLogs)
            {
                RemoveSpecificResource("StatusToolTipText1");
                this.Resources["StatusToolTipText1"] = LogInterface.GetDynamicResByKey("DownloadLogsOpenFileRes");
            }
            else
            {
                RemoveSpecificResource("StatusToolTipText2");
                this.Resources["StatusToolTipText2"] = LogInterface.GetDynamicResByKey("DownloadLogsFailRes");
            }
        }

        #region Utility
        /// <summary>  
        /// 遍历Visual(可视化元素),找到符合条件的元素  
        /// </summary>  
        /// <typeparam name="T">要找的元素的类型</typeparam>  
        /// <param name="parent">要找的元素的父元素,类型是Visual或者Visual派生类</param>  
        /// <param name="predicate">递归结束条件</param>  
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            //获取可视化元素parent的子元素数量  
            int visualCount = VisualTreeHelper.GetChildrenCount(parent);
            // Depth-first search. Children that are not a T are searched recursively, but a T that
            // fails the predicate is skipped together with its subtree. For example, an outer T
            // failing the predicate hides an inner T that would pass.
            for (int i = 0; i < visualCount; i++)
            {
                //获取指定位置的子元素  
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T;
                if (result == null)
                {
                    //如果child不是指定类型,对它的下一级元素进行遍历  
                    result = GetVisualChild(child, predicate);
                    if (result != null)
                    {
                        return result;
                    }
                }
                else
                {   //如果child是指定类型,执行自定义的递归结束条件  
                    if (predicate(result))
                    {
                        return result;
                    }
                }
            }
            // Null when the parent has no children or no T in the searched part of the tree passes
            // the predicate.
            return null;
        }

        /// <summary>  
        /// 寻找第一列中包含了指定名字的控件  
        /// </summary>  
        /// <typeparam name="T">控件的类型</typeparam>  
        /// <param name="name">控件的名称</param>  
        public T FindCellControl<T>(string name) where T : Visual
        {
            object item = libResult.SelectedItem;
            // Always looks in column 0 of libResult's currently selected row; the selected item
            // itself is not used for the lookup.
            var cellContent = GetCell(libResult, libResult.SelectedIndex, 0);
            // GetCell may return null, and FindVisualChildByName returns null for a null parent,
            // so the result is null whenever the cell cannot be obtained.
            return FindVisualChildByName<T>(cellContent, name);
        }

        /// <summary>  
        /// 寻找第一个名字匹配的控件  
        /// </summary>  
        /// <typeparam name="T">控件的类型</typeparam>  
        /// <param name="parent">包含控件集合的可视化容器</param>  
        /// <param name="name">控件的名字</param>  
        public T FindVisualChildByName<T>(Visual parent, string name) where T : Visual
        {
            // A null parent yields null rather than an exception, which lets callers pass
            // GetCell's result straight in.
            if (parent != null)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i) as Visual;
                    // Each child's Name is checked before its subtree, so the first match in
                    // pre-order wins.
                    if (child.GetValue(NameProperty) as string == name)
                        return child as T;
                    var control = FindVisualChildByName<T>(child, name);
                    if (control != null) return control;
                }
            }
            return null;
        }
        /// <summary>  
        /// 返回DataGrid中相应行的列  
        /// </summary>  
        public static DataGridCell GetCell(DataGrid datagrid, int rowIndex, int columnIndex)
        {
            // The row is obtained first; without a row container no cell can be looked up.
            var rowContainer = GetRow(datagrid, rowIndex);
            if (rowContainer != null)
            {
                // The cells presenter is the first DataGridCellsPresenter found anywhere under the
                // row.
                var presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                // try to get the cell but it may possibly be virtualized
                var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    // now try to bring the cell into view
                    datagrid.ScrollIntoView(rowContainer, datagrid.Columns[columnIndex]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                // The second lookup's result is returned as it is, null included.
                return cell;
            }
            return null;
        }
        /// <summary>  
        /// 返回DataGrid中相应的行  
        /// </summary>  
        public static DataGridRow GetRow(DataGrid datagrid, int columnIndex)
        {
            // Despite the parameter name, the value is an item position in datagrid.Items, i.e. a
            // row index.
            DataGridRow row = (DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (row == null)
            {
                // may be virtualized, bring into view and try again  
                datagrid.UpdateLayout();
                datagrid.ScrollIntoView(datagrid.Items[columnIndex]);
                row = (DataGridRow)datagrid.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }
            return row;
        }


        /// <summary>  
        /// 获得第一个类型匹配的子物件  
        /// </summary>  
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Stays default (null for a reference type) when nothing matches or the parent has no
            // children.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                // Depth-first: each non-matching child is searched before its next sibling, so the
                // first T in pre-order is returned.
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    // Stops at the first match, so later siblings are never visited.
                    break;
                }
            }
            return child;
        }
        #endregion

        private void Img4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Img_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var image = sender as Image;
            // Nothing happens when the sender is not an Image or its Tag is unset.
            if (image != null && image.Tag != null)
            {
                string url = "http://" + image.Tag.ToString();
                BrowserHelper.OpenBrowserUrl(url);
            }
        }

        private void Img1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var img = sender as Image;
            // The image Tag is upper-cased and compared with each device's MacAddrUpper, so the
            // MAC match ignores letter case.
            foreach (var dvc in DeviceList.devList)
            {
                if (dvc.MacAddrUpper == img.Tag.ToString().ToUpper())
                {
                    if (dvc.Logined == false)
                    {
                        // A matching device that is not logged in ends the whole scan at once, so
                        // later entries are not checked.
                        return;
                    }
                    if (dvc.IsSelected == false)
                    {
                        // This only ever sets selection; clearing it is left to other code.
                        dvc.IsSelected = true;
                    }
                }
            }
        }
        private void liveview_MouseEnter(object sender, MouseEventArgs e)
        {
            // The text is set if any device in the whole list is logged in, not only the hovered
            // one; repeated matches write the same value again.
            foreach (var dvc in DeviceList.devList)
            {
                if (dvc.Logined) //设备已登录
                {
                    this.Resources["BasicSetToolTipText1"] =
                      LogInterface.GetDynamicResByKey("OpenLiveWindowRes");
                }
            }
            // Likewise, any PTZ device in the list sets the PTZ tooltip. When no device qualifies,
            // the key keeps its earlier value or stays absent.
            foreach (var dvc in DeviceList.devList)
            {
                if (dvc.IsPTZ) //设备是PTZ
                {
                    this.Resources["BasicSetToolTipText2"] =
                      LogInterface.GetDynamicResByKey("OpenPTZLiveWindowRes");
                }
            }
        }

        private void BtnImpDoenload_Click(object sender, RoutedEventArgs e)
        {

        }

        private void liveview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The image and its Tag text go to the view model, and the null-conditional call skips
            // the request when DataContext is not a MaintenanceViewModel.
            var img = sender as Image;
            (DataContext as MaintenanceViewModel)?.ShowDevcLiveStream(img, img.Tag.ToString());
        }

        private void imgProgressStatus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same forwarding pattern as live view: the view model receives the image and its Tag
            // string to open the folder.
            var img = sender as Image;
            (DataContext as MaintenanceViewModel)?.OpenFolder(img, img.Tag.ToString());
        }

        private void ChkAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MaintenanceViewModel)?.ChkAll(sender, e);
        }

        private void ChOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MaintenanceViewModel)?.ChOneData(sender, e);
        }

        private void FindText_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as MaintenanceViewModel)?.FindTextChanged(sender, e);
        }
    }
}
