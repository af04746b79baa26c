/*
 * Drives a two-stage dialog: the user picks rows from the shared CSV license list, then each
 * chosen license is pushed to its matching device and the per-row results are reported. The
 * constructor filters and numbers the rows, opens a log entry whose id later collects per-device
 * details, and fills the readiness counters. OnViewLoaded puts the view into selection mode, and
 * the checkbox handlers ChkAll and ChOneData keep row selection, the "total/selected" label and
 * the header checkbox in step. UploadLicense switches the view to status mode and runs every
 * upload on a background task while WaitScanBlockAsync shows a busy indicator. It then gives each
 * row a final status and fills the skipped, failed and succeeded counters. The view must be loaded
 * before any method that touches basview runs.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Application.ViewModels;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using System.Runtime.CompilerServices;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Views;
using UnifyTool.Module.Maintenance.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Application = System.Windows.Application;
using DataGrid = System.Windows.Controls.DataGrid;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using MessageBox = System.Windows.MessageBox;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [Honeywell.Application.Core.ViewModelAttribute]
    public class UploadLicenseActivationViewModel : Screen, IDialogScreen, ITabHeader, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned in OnViewLoaded; every method that touches controls dereferences it, so they
        /// all rely on the view having loaded first.
        /// </summary>
        public UploadLicenseActivationView basview;
        private List<CSVDataCollection> _CSVDataList;
        private string _SkippedLicenseLabel;
        private string _UploadingSucceedLicenseLabel;
        private string _UploadingFaileddLicenseLabel;
        private string _selectLabel;
        private string _LicenseReadyForUploadLabel;
        private string _LicenseNotReadyForUploadLabel;
        /// <summary>
        /// Id of the log entry opened in the constructor; LicenseActivationFile attaches per-device
        /// success or failure details to it.
        /// </summary>
        private Guid LogGuid = Guid.Empty;
        /// <summary>
        /// Set true by WaitScanBlockAsync and cleared by UploadLicense once the upload task
        /// returns; the polling loop ends on its next two-second check after that.
        /// </summary>
        private bool bWait;
        private bool _SelectAll;
        /// <summary>
        /// Overrides the base event; the bound properties below raise it through OnPropertyChanged.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public TabHeaderList TabHeaders { get; set; }
        public void SelectTab(TabHeader header)
        {
        }

        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// Forwards to the hosting dialog; Back, Cancel and Finish all close the dialog with a
        /// Cancel result through here.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Notifies only when the whole list is reassigned; per-row changes reach the grid through
        /// RefreshDataGrid instead.
        /// </summary>
        public List<CSVDataCollection> CSVDataList
        {
            get { return _CSVDataList; }
            set
            {
                _CSVDataList = value;
                OnPropertyChanged(nameof(CSVDataList));


            }
        }
        public string SkippedLicenseLabel
        {
            get { return _SkippedLicenseLabel; }
            set
            {
                _SkippedLicenseLabel = value;
                OnPropertyChanged(nameof(SkippedLicenseLabel));
            }
        }
        public string UploadingSucceedLicenseLabel
        {
            get { return _UploadingSucceedLicenseLabel; }
            set
            {
                _UploadingSucceedLicenseLabel = value;
                OnPropertyChanged(nameof(UploadingSucceedLicenseLabel));
            }
        }
        public string UploadingFaileddLicenseLabel
        {
            get { return _UploadingFaileddLicenseLabel; }
            set
            {
                _UploadingFaileddLicenseLabel = value;
                OnPropertyChanged(nameof(UploadingFaileddLicenseLabel));
            }
        }

        /// <summary>
        /// Holds "total/selected" and is recomputed after each selection change, e.g. "5/2" for
        /// five rows with two checked.
        /// </summary>
        public string SelectLabel
        {
            get { return _selectLabel; }
            set
            {
                _selectLabel = value;
                OnPropertyChanged(nameof(SelectLabel));
            }
        }
        public string LicenseReadyForUploadLabel
        {
            get { return _LicenseReadyForUploadLabel; }
            set
            {
                _LicenseReadyForUploadLabel = value;
                OnPropertyChanged(nameof(LicenseReadyForUploadLabel));
            }
        }
        public string LicenseNotReadyForUploadLabel
        {
            get { return _LicenseNotReadyForUploadLabel; }
            set
            {
                _LicenseNotReadyForUploadLabel = value;
                OnPropertyChanged(nameof(LicenseNotReadyForUploadLabel));
            }
        }

        public Random GetRandom { get; set; }
        private Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();
        private string ConfgHeader0 = "";
        public UploadLicenseActivationViewModel()
        {
            // Opens one log entry at construction and keeps its id, so later upload details are
            // grouped under it.
            LogGuid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_LICENSE_ACTIVATION_FILE, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogUploadLicenseActivationFileTipRes"));
            // Reads the tab header text from the fourth merged resource dictionary.
            ConfgHeader0 = Application.Current.Resources.MergedDictionaries[3]["AvailableCamerasRes"] as string;
            TabHeaders = new TabHeaderList
            {
                new TabHeader { Header = ConfgHeader0, IsSelected = true }
            };
            string LicenseReadyRes = Application.Current.Resources.MergedDictionaries[3]["TheLicenseReadyRes"] as string;

            // Keeps only rows with a non-blank PackageName and no empty records, then numbers them
            // 1, 2, 3 in list order; SerialCount later tells apart rows that share a MAC address
            // and package.
            if (UnifyTool.Module.BasicSetting.Device.CSVDataList != null)
            {
                int No = 0;
                CSVDataList = UnifyTool.Module.BasicSetting.Device.CSVDataList.Where(s => !string.IsNullOrWhiteSpace(s.PackageName) && s.IsAnyRecordsEmpty.Equals(false)).ToList();
                foreach (CSVDataCollection csvData in CSVDataList)
                {
                    No = No + 1;
                    csvData.SerialCount = No;
                }

            }
            // Both readiness counters compare the row's tooltip text with the ready resource
            // string, so together they always add up to the row total.
            SelectLabel = $"{CSVDataList.Count()}/{CSVDataList.Where(s => s.IsSelected.Equals(true)).Count()}";
            LicenseReadyForUploadLabel = string.Format("{0}", CSVDataList.Where(s => s.ToolTipMessage.Equals(LicenseReadyRes)).Count());
            LicenseNotReadyForUploadLabel = string.Format("{0}", CSVDataList.Where(s => !s.ToolTipMessage.Equals(LicenseReadyRes)).Count());
        }
        /// <summary>
        /// Puts the view in selection mode: the progress area and status column are hidden, the
        /// selection prompt and readiness column are shown, and the footer switches to Back, Upload
        /// and Cancel.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            basview = this.GetView() as UploadLicenseActivationView;
            basview.LicenseUploading.Visibility = System.Windows.Visibility.Collapsed;
            basview.ColSTATUS.Visibility = System.Windows.Visibility.Collapsed;
            basview.SelectTargetLicense.Visibility = System.Windows.Visibility.Visible;
            basview.ColReadiness.Visibility = System.Windows.Visibility.Visible;
            if (GetRandom == null)
            {
                GetRandom = new Random();
            }
            VisibleButtons();
            // Rebuilds the list with the same filter as the constructor and enables Upload only
            // when at least one row remains; SerialCount values are not reassigned here.
            if (UnifyTool.Module.BasicSetting.Device.CSVDataList != null)
            {
                CSVDataList = UnifyTool.Module.BasicSetting.Device.CSVDataList.Where(s => !string.IsNullOrWhiteSpace(s.PackageName) && s.IsAnyRecordsEmpty.Equals(false)).ToList();
                if (CSVDataList.Count > 0)
                {
                    basview.UploadLicense.IsEnabled = true;

                }
                else
                {
                    basview.UploadLicense.IsEnabled = false;
                }
            }
        }

        public void Back()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Clears every row's selection and sets its status to -402, refreshing the grid once per
        /// row, before closing the dialog.
        /// </summary>
        public void Cancel()
        {
            foreach (var csvData in CSVDataList)
            {
                csvData.IsSelected = false;
                csvData.LicenseCurrentStatus = -402;
                RefreshDataGrid();
            }
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Closes this dialog, then walks the open windows from the last down to index 1 and closes
        /// the first whose modal-dialog caption matches the upload-license resource text. Index 0
        /// is never checked. A window whose DataContext is not a ModalDialogViewModel makes the
        /// cast throw, and that window is skipped.
        /// </summary>
        public void Finish()
        {
            SetDialogResult(DialogResult.Cancel);
            for (int i = Application.Current.Windows.Count - 1; i > 0; i--)
            {
                try
                {
                    ModalDialogViewModel mdvm = (ModalDialogViewModel)Application.Current.Windows[i].DataContext;
                    if (mdvm != null) if (mdvm.Caption == LogInterface.GetDynamicResByKey("UploadLicenseTxtRes"))
                        {
                            Application.Current.Windows[i].Close();
                            break;
                        }

                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
        {
            basview.libResult.Dispatcher.Invoke(new Action(() =>
            {
            }));
        }
        /// <summary>
        /// Applies the header checkbox to valid rows only, and invalid rows keep their selection. A
        /// null IsChecked counts as checked. Status is set to -402 on both check and uncheck.
        /// </summary>
        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            foreach (var csvData in CSVDataList)
            {
                if (csvData.IsValidRecord)
                {
                    csvData.IsSelected = chk.IsChecked == false ? false : true;
                    csvData.LicenseCurrentStatus = chk.IsChecked == false ? -402 : -402;
                }

            }
            SelectLabel = $"{CSVDataList.Count()}/{CSVDataList.Where(s => s.IsSelected.Equals(true)).Count()}";
            RefreshDataGrid();

        }
        /// <summary>
        /// Depth-first search of the visual tree. Children that are not T are searched recursively.
        /// A T child is returned if it passes the predicate; otherwise it is neither returned nor
        /// searched. Returns null when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is T checkBox))
                {
                    checkBox = GetVisualChild<T>(child, predicate);
                    if (checkBox != null) return checkBox;
                }
                else if (predicate((T)child))
                {
                    return (T)child;
                }
            }

            return default;
        }
        /// <summary>
        /// Raises no PropertyChanged; the setter finds the header checkbox named "checkAll" in the
        /// grid on the UI dispatcher and sets its IsChecked directly.
        /// </summary>
        public bool SelectAll
        {
            get { return _SelectAll; }
            set
            {
                _SelectAll = value;
                basview.libResult.Dispatcher.Invoke(() =>
                {
                    CheckBox chk = GetVisualChild<CheckBox>(basview.libResult, v => v.Name == "checkAll");
                    if (chk != null) chk.IsChecked = _SelectAll;
                });

            }
        }
        /// <summary>
        /// Exceptions from the refresh are swallowed, so a failed refresh leaves the grid showing
        /// stale rows without stopping the caller.
        /// </summary>
        private void RefreshDataGrid()
        {
            try
            {
                basview.libResult.Items.Refresh();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Handles one row's checkbox. The row is found by comparing the checkbox Tag with
        /// MACAddress and by the PackageName and SerialCount of the row bound to the checkbox, so
        /// rows with the same MAC and package are told apart.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CSVDataCollection csvData_Previous = null;
            object dc = ((FrameworkElement)sender).DataContext;
            if (dc == null) return;
            CheckBox chk = sender as CheckBox;
            if (chk.Tag == null) return;
            foreach (var csvData in CSVDataList)
            {
                csvData_Previous = (CSVDataCollection)dc;
                if (csvData.MACAddress == chk.Tag.ToString() && csvData.PackageName == csvData_Previous.PackageName && csvData.SerialCount == csvData_Previous.SerialCount)
                {
                    csvData.IsSelected = chk.IsChecked == false ? false : true;
                    csvData.LicenseCurrentStatus = chk.IsChecked == false ? -402 : -402;
                    SelectLabel = $"{CSVDataList.Count()}/{CSVDataList.Where(s => s.IsSelected.Equals(true)).Count()}";
                    break;
                }
            }

            if (chk.Tag == null) return;
            // Looks up the same row again with the same three keys and applies the selection once
            // more.
            var data = CSVDataList.FirstOrDefault(s => s.MACAddress == chk.Tag.ToString() && s.PackageName == csvData_Previous.PackageName && s.SerialCount == csvData_Previous.SerialCount);
            data.IsSelected = chk.IsChecked == false ? false : true;
            RefreshDataGrid();
            // The header checkbox follows whether all valid rows are selected: with four valid
            // rows, four selected checks it and three selected clears it.
            if (CSVDataList.Where(s => s.IsValidRecord.Equals(true)).Count() == CSVDataList.Where(s => s.IsValidRecord.Equals(true) && s.IsSelected.Equals(true)).Count())
            {
                SelectAll = true;
            }
            else
            {
                SelectAll = false;
            }
        }

        /// <summary>
        /// Switches the view to status mode and uploads the selected licenses to the qualifying
        /// devices. It then gives every row a final status and fills the three result counters.
        /// </summary>
        public void UploadLicense()
        {

            CollapseButtons();
            basview.LicenseUploading.Visibility = System.Windows.Visibility.Visible;
            basview.ColSTATUS.Visibility = System.Windows.Visibility.Visible;
            basview.SelectTargetLicense.Visibility = System.Windows.Visibility.Collapsed;
            basview.ColReadiness.Visibility = System.Windows.Visibility.Collapsed;
            // Target devices must be selected in the motion list, report Status and Logined as
            // true and be on the same subnet.
            var slectedDevice = UnifyTool.Module.BasicSetting.Data.DeviceList.devList.Where(s => s.IsMotionSelected == true && s.Status.Equals(true) && s.Logined.Equals(true) && s.IsSameSubnet.Equals(true));
            if (slectedDevice != null)
            {
                // Starts the busy indicator before the task; it stays up until bWait is cleared
                // below.
                WaitScanBlockAsync();
                Task t1 = new Task(() =>
                {

                    // For each device, uploads every row whose MAC equals the device's upper-case
                    // MAC and that is a valid CSV license ready for upload; unselected rows are
                    // skipped inside LicenseActivationFile.
                    foreach (Device dvc in slectedDevice)
                    {
                        foreach (var csvData in CSVDataList.Where(s => s.MACAddress.Equals(dvc.MacAddrUpper) && s.IsValidCSVlicense && s.IsReadyForUpload))
                        {
                            LicenseActivationFile(csvData.PackageID, dvc, csvData);
                        }
                    }

                });
                t1.Start();
                // Blocks until every upload returns, so the classification below reads final
                // LicenseCurrentStatus values.
                t1.Wait();
                bWait = false;
                // Rows that are not ready, or are unselected with status -402, -401 or -403, get
                // 301. Selected rows with a non-zero status other than those three get 303, and
                // selected rows with status 0 get 302. E.g. a selected row returning 0 gets 302,
                // one returning 7 gets 303, and an unselected row left at -402 gets 301.
                CSVDataList.Where(s => s.IsReadyForUpload.Equals(false) || (s.IsSelected.Equals(false) && (s.LicenseCurrentStatus.Equals(-402) || s.LicenseCurrentStatus.Equals(-401) || s.LicenseCurrentStatus.Equals(-403)))).ToList().ForEach(s => s.LicenseFinalStatus = 301);
                CSVDataList.Where(s => !s.LicenseCurrentStatus.Equals(0) && s.IsSelected.Equals(true) && (!s.LicenseCurrentStatus.Equals(-402) && !s.LicenseCurrentStatus.Equals(-401) && !s.LicenseCurrentStatus.Equals(-403))).ToList().ForEach(s => s.LicenseFinalStatus = 303);
                CSVDataList.Where(s => s.LicenseCurrentStatus.Equals(0) && s.IsSelected.Equals(true) && (!s.LicenseCurrentStatus.Equals(-402) && !s.LicenseCurrentStatus.Equals(-401) && !s.LicenseCurrentStatus.Equals(-403))).ToList().ForEach(s => s.LicenseFinalStatus = 302);
                SkippedLicenseLabel = string.Format("{0}", CSVDataList.Where(s => s.IsReadyForUpload.Equals(false) || (s.IsSelected.Equals(false) && (s.LicenseCurrentStatus.Equals(-402) || s.LicenseCurrentStatus.Equals(-401) || s.LicenseCurrentStatus.Equals(-403)))).Count());
                // The failed and succeeded counts test only the status code, not IsSelected,
                // unlike the 303 and 302 assignments above.
                UploadingFaileddLicenseLabel = string.Format("{0}", CSVDataList.Where(s => !s.LicenseCurrentStatus.Equals(0) && (!s.LicenseCurrentStatus.Equals(-402) && !s.LicenseCurrentStatus.Equals(-401) && !s.LicenseCurrentStatus.Equals(-403))).Count());
                UploadingSucceedLicenseLabel = string.Format("{0}", CSVDataList.Where(s => s.LicenseCurrentStatus.Equals(0) && (!s.LicenseCurrentStatus.Equals(-402) && !s.LicenseCurrentStatus.Equals(-401) && !s.LicenseCurrentStatus.Equals(-403))).Count());
                // Adds a second top-level log entry after the run; its id is not kept.
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_LICENSE_ACTIVATION_FILE, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogUploadLicenseActivationFileTipRes"));
            }
        }
        /// <summary>
        /// Switches the footer to result mode, where only Finish is shown and enabled.
        /// </summary>
        private void CollapseButtons()
        {
            basview.Finish.IsEnabled = true;
            basview.Finish.Visibility = System.Windows.Visibility.Visible;
            basview.Back.Visibility = System.Windows.Visibility.Collapsed;
            basview.UploadLicense.Visibility = System.Windows.Visibility.Collapsed;
            basview.Cancel.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void VisibleButtons()
        {
            basview.Finish.Visibility = System.Windows.Visibility.Collapsed;
            basview.Back.Visibility = System.Windows.Visibility.Visible;
            basview.UploadLicense.Visibility = System.Windows.Visibility.Visible;
            basview.Cancel.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Uploads one row's license to the device and returns the package id. An unselected row
        /// returns an empty string and the device is not contacted. A null device skips the upload
        /// but still returns the id. The returned status is copied to every valid, ready row with
        /// the same MAC and package id, so duplicate rows share one result.
        /// </summary>
        private string LicenseActivationFile(string guid, Device dvc, CSVDataCollection csvDataItem)
        {
            // Queues a grid refresh on the UI dispatcher before the upload; this method runs on
            // the background task, so the refresh happens asynchronously.
            basview.libResult.Dispatcher.BeginInvoke(new updateDateGridDelegate(UpdateDateGrid));
            if (csvDataItem.IsSelected)
            {
                if (dvc != null)
                {
                    int licenseStatus = dvc.ActiveVAPackage(guid, csvDataItem.License);
                    CSVDataList.Where(s => s.MACAddress.Equals(dvc.MacAddrUpper) && s.PackageID.Equals(guid) && s.IsValidCSVlicense && s.IsReadyForUpload).ToList().ForEach(s => s.LicenseCurrentStatus = licenseStatus);
                    // Only a result of 0 is logged as success. Any other value is logged as a
                    // failure.
                    if (licenseStatus != 0)
                    {
                        LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogUploadLicenseFailedRes"));
                        List<LogDetail> details = new List<LogDetail>();
                        details.Add(detail);
                        LogInterface.GetInstance().AddLogDetails(LogGuid, details);
                    }
                    else
                    {
                        LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogUploadLicenseSuccRes"));
                        List<LogDetail> details = new List<LogDetail>();
                        details.Add(detail);
                        LogInterface.GetInstance().AddLogDetails(LogGuid, details);
                    }
                }
                return guid;
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Shows the busy indicator until bWait is false, checking every two seconds; disposing the
        /// indicator at the end of the using block removes it. Because it is async void, the caller
        /// regains control at the first await and cannot observe when it completes.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = true;
            using (var busyIndicator = new BusyScreenIndicator(this, "Uploading ...", false))
            {
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
        }
        private delegate void updateDateGridDelegate();

        /// <summary>
        /// Unlike RefreshDataGrid, this does not catch exceptions; it runs through the dispatcher
        /// call queued by LicenseActivationFile.
        /// </summary>
        private void UpdateDateGrid()
        {
            basview.libResult.Items.Refresh();
        }
    }
}
