/*
 * Lets the user pick a folder, then downloads logs from every selected, logged-in device into it
 * on background threads. Browsing or typing in the name box sets DownloadLogName, and each edit
 * enables or disables the view's Download button through checkDiscoverState. That check needs the
 * view captured in OnViewReady. Download creates one log task, queues one parameter per device
 * into a static queue shared by all instances, starts up to ten workers to drain it, and closes
 * the dialog with OK before they finish. Each worker adds a success or failure detail for its
 * device under the task id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Maintenance.Views;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    [ViewModel]
    public class DownloadLogViewModel : Screen, IDialogScreen
    {
        private string _downloadLogName;
        private string _filePath;
        /// <summary>
        /// The setters below raise this event through OnPropertyChanged on every assignment, even
        /// when the value is the same.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set in OnLoaded. checkDiscoverState dereferences it, so it must be non-null before any
        /// text-change event arrives.
        /// </summary>
        UnifyTool.Module.Maintenance.Views.DownloadLogView virew;


        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public string DownloadLogName
        {
            get
            {
                return _downloadLogName;
            }
            set
            {
                _downloadLogName = value;
                OnPropertyChanged(nameof(DownloadLogName));
            }
        }
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                OnPropertyChanged(nameof(FilePath));
            }
        }


        #region ctor
        public DownloadLogViewModel()
        {

        }

        /// <summary>
        /// Captures the view once it is ready, so later handlers can reach its Download button.
        /// </summary>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            OnLoaded();
        }
        #endregion
        public void OnLoaded()
        {
            virew = (this.GetView() as DownloadLogView);
        }

        #region IDialogScreen
        public IDialogParentScreen DialogParent { get; set; }
        public void SetDialogResult(DialogResult result)
        {
            this.DialogParent.SetDialogResult(result);
        }
        #endregion

        /// <summary>
        /// On Cancel, DownloadLogName stays unchanged; otherwise the trimmed folder path replaces
        /// it.
        /// </summary>
        public void Browse()
        {
            var browseDialog = new System.Windows.Forms.FolderBrowserDialog();

            if (browseDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            var path = browseDialog.SelectedPath.Trim();
            this.DownloadLogName = path;
        }

        /// <summary>
        /// Only a TextBox named DownloadLogName updates the property, but the button state is
        /// rechecked for any sender.
        /// </summary>
        public void DownloadLogNameChanged(object sender, EventArgs e)
        {
            var tbox = sender as TextBox;
            if (tbox != null && tbox.Name.Equals("DownloadLogName"))
            {
                this.DownloadLogName = tbox.Text;
            }
            checkDiscoverState();
        }

        /// <summary>
        /// Download is enabled only when a folder name is present; a null or empty name disables
        /// it. The return value reports the resulting state.
        /// </summary>
        private bool checkDiscoverState()
        {
            if (string.IsNullOrEmpty(DownloadLogName))
            {
                virew.Download.IsEnabled = false;
                return false;
            }
            else
            {
                virew.Download.IsEnabled = true;
            }

            return true;
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }
        public void Download()
        {
            List<LogDetail> lLogDetailSucc = new List<LogDetail>();
            List<LogDetail> lLogDetailFail = new List<LogDetail>();
            string lResult = LogInterface.GetInstance().RESULTE_SUCCESS;

            // One log task covers the whole batch. Its id travels in every queued parameter, so
            // each worker attaches its device's detail to the same task.
            Guid lTaskId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Download_logs, "Success", LogInterface.GetDynamicResByKey("DownloadLogsRes"));
             
            foreach (Device devc in DeviceList.devList)
            {
                if (devc.IsSelected && devc.Logined)
                {
                    devc.IsIssueCertificateFinished = false;
                    // The file is named folder\MAC_model_yyyyMMddHHmmss_log.tar; for example,
                    // folder D:\Logs gives D:\Logs\<MAC>_<model>_<timestamp>_log.tar.
                    // DownloadLogFile keeps only the folder.
                    var lDownloadLogParam = new DownloadLogParam()
                    {
                        DownloadLogFile = this.DownloadLogName,
                        DownloadLogName = this.DownloadLogName + "\\" + devc.MacAddrUpper + "_" + devc.Model + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_log.tar",
                        Guid = devc.Guid,
                        TaskId = lTaskId,
                    };
                    myQueue.Enqueue(lDownloadLogParam);
                    // Finds the device again by Guid and resets its progress to 0 under the
                    // DownloadLogs label before any worker starts.
                    var lDevice = DeviceList.devList.FirstOrDefault((Device x) => x.Guid.Equals(devc.Guid));
                    if (lDevice != null)
                    {
                        lDevice.ProgressFrom = "DownloadLogs";
                        lDevice.ProgressValue = 0;
                    }
                }
            }
            // Starts one thread per queued item, capped at ten. With 3 devices, 3 threads start;
            // with 25 devices, 10 threads start and each keeps dequeuing until the queue is empty.
            int cout = myQueue.Count();
            if (cout >= 10)
            {
                cout = 10;
            }
            for (int i = 0; i < cout; i++)
            {
                Thread lThread = new Thread(Run)
                {
                    Name = "DeviceInit" + i,
                    IsBackground = true,
                };
                // Background threads do not keep the process alive if the application exits during
                // a download.
                lThread.Start();
            }
            // The dialog closes immediately; results arrive later through device properties and
            // the log.
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Static, so every instance of this dialog shares one queue. Items are stored as object
        /// and cast back in DownloadLogs.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();

        /// <summary>
        /// Each worker loops until TryDequeue fails, so no item goes to two threads and each worker
        /// stops once the queue is drained.
        /// </summary>
        private void Run()
        {
            object result;
            while (myQueue.TryDequeue(out result))
            {
                DownloadLogs(result);
            }
        }

        /// <summary>
        /// A result of 0 from Device.DownloadLogs counts as success, and any other value as
        /// failure. In both cases a one-entry detail list is added to the task and LastOperate is
        /// set. A Guid missing from the device list is skipped without a log entry.
        /// </summary>
        private void DownloadLogs(object obj)
        {
            DownloadLogParam lDownloadLogParam = obj as DownloadLogParam;
            var lDevice = DeviceList.devList.FirstOrDefault((Device s) => s.Guid == lDownloadLogParam.Guid);
            if (lDevice != null)
            {
                var result = lDevice.DownloadLogs(lDownloadLogParam.DownloadLogName);
                if (result == 0)
                {
                    // On success the device records the destination folder, not the full file
                    // name.
                    lDevice.DownloadLogsFileName = lDownloadLogParam.DownloadLogFile;
                    lDevice.ProgressResult = 0;
                    LogDetail l = new LogDetail(lDevice, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("DownloadLogsSuccRes"));
                    List<LogDetail> lLogDetailSucc = new List<LogDetail>();
                    lLogDetailSucc.Add(l);
                    LogInterface.GetInstance().AddLogDetails(lDownloadLogParam.TaskId, lLogDetailSucc);
                    lDevice.IsDownloadLogs = true;
                }
                else
                {
                    LogDetail l = new LogDetail(lDevice, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("DownloadLogsFailRes"));
                    List<LogDetail> lLogDetailFail = new List<LogDetail>();
                    lLogDetailFail.Add(l);
                    LogInterface.GetInstance().AddLogDetails(lDownloadLogParam.TaskId, lLogDetailFail);
                    lDevice.IsDownloadLogs = false;
                }
                lDevice.LastOperate = "BtnDownloadLogs";
            }
        }
    }
}
