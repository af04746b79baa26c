/*
 * Lets the user pick a .pkg file and uploads that same file to every logged-in, motion-selected
 * device on background threads. Browse fills FilePath and VaName, and text edits in the view
 * update VaName and enable or disable the Upload button. Upload puts one Param1 per device into a
 * static queue, starts up to ten threads to drain it, and closes the dialog at once. Each outcome
 * is logged under one task id and stored in the device's ISUploadVAPackage.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Views;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class UploadVaViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        private UploadVaView virew;

        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// Static, so every instance shares the queue, and threads from one Upload also drain items
        /// queued by any other instance.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();

        public override event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            // VaName and FilePath raise this event with their own names, so the bindings in
            // ColumnSelection refresh when either changes.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public UploadVaViewModel()
        {
        }

        public string VaName
        {
            get { return _vaName; }
            set
            {
                _vaName = value;
                OnPropertyChanged("VaName");
            }
        }

        private string _vaName;

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        private string _filePath;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        public void OnLoaded()
        {
            virew = GetView() as UploadVaView;
            // The view binds straight to this object. virew is set only here, so
            // checkDiscoverState needs OnLoaded to have run first.
            virew.ColumnSelection.DataContext = this;
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public void Browse()
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = "PKG File(*.pkg; )|*.pkg;";
            ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            ofd.ShowDialog();
            // A cancelled dialog leaves FileName empty, and the method returns with both values
            // unchanged. Multiselect is on, but only the first chosen file is used.
            if (string.IsNullOrWhiteSpace(ofd.FileName))
                return;
            // This keeps the text after the last backslash, so "C:\pkgs\motion.pkg" gives
            // "motion.pkg". With no backslash, LastIndexOf returns -1, which becomes 0, and the
            // whole string is kept.
            string name1 = ofd.FileNames[0].Remove(0, ofd.FileNames[0].LastIndexOf(@"\")+1);
            FilePath = ofd.FileNames[0];
            VaName = name1;
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        public void ConfirmPwdChanged(object sender, EventArgs e)
        {
            var tb = sender as TextBox;
            if (null != tb)
            {
                // Typing changes only VaName. FilePath keeps the last browsed file, and that is
                // what Upload sends.
                VaName = tb.Text;
            }
            checkDiscoverState();
        }

        /// <summary>
        /// The Upload button is enabled only while VaName is non-empty, and the return value
        /// reports the same thing.
        /// </summary>
        private bool checkDiscoverState()
        {
            if (string.IsNullOrEmpty(VaName))
            {
                virew.Upload.IsEnabled = false;
                return false;
            }
            virew.Upload.IsEnabled = true;
            return true;
        }

        public void Upload()
        {
            // An empty VaName makes Upload do nothing, with no log entry and no dialog result.
            if (string.IsNullOrEmpty(VaName))
                return;
            Guid TaskId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetDynamicResByKey("UploadVAPackageRes"),
            "Success", LogInterface.GetDynamicResByKey("LogUploadVAStartRes"));
            int count = 0;

            // Devices are chosen by IsMotionSelected (the page's selection) and Logined. The same
            // FilePath is queued for each of them.
            foreach (var devc in BasicSetting.Data.DeviceList.devList)
            {
                if (devc.IsMotionSelected && devc.Logined)
                {
                    devc.IsIssueCertificateFinished = false;
                    Param1 p = new Param1();
                    p.packageFile = FilePath;
                    p.Guid = devc.Guid;
                    p.taskId = TaskId;
                    myQueue.Enqueue(p);
                    // This looks up the first device in devList with the same Guid and resets its
                    // progress, which usually finds devc itself.
                    Device _Devic = BasicSetting.Data.DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(devc.Guid));
                    if (null != _Devic)
                    {
                        _Devic.ProgressFrom = "UploadVAPackage";
                        _Devic.ProgressValue = 0;
                    }
                }
            }
            // The count includes any items left by other instances and is capped at 10, so 4
            // devices start 4 threads and 30 devices start 10.
            count = myQueue.Count<object>();

            if (count >= 10)
            {
                count = 10;
            }

            for (int i2 = 0; i2 < count; i2++)
            {
                Thread thread = new Thread(new ThreadStart(Run));
                thread.Name = "DeviceInit" + i2;
                thread.IsBackground = true;
                thread.Start();
            }
            // The dialog closes straight away while uploads continue on background threads.
            SetDialogResult(DialogResult.OK);
        }

        private void Run()
        {
            object fileDic;
            while (myQueue.TryDequeue(out fileDic))
            {
                UploadVAPackage(fileDic);
            }
        }

        private void UploadVAPackage(object obj)
        {
            Param1 mgr = obj as Param1;
            // If no device matches the Guid, nothing is logged and no flags are changed.
            Device device = BasicSetting.Data.DeviceList.devList.FirstOrDefault(s => s.Guid == mgr.Guid);
            if (null != device)
            {
                // A return of 0 is treated as success. ISUploadVAPackage records the outcome
                // either way, and LastOperate is set in both cases.
                if (device.UploadVAPackage(mgr.packageFile) == 0)
                {
                    device.ProgressResult = 0;
                    LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogUploadVASuccessRes"));
                    List<LogDetail> logs = new List<LogDetail>();
                    logs.Add(log);
                    LogInterface.GetInstance().AddLogDetails(mgr.taskId, logs);
                    device.ISUploadVAPackage = true;
                }
                else
                {
                    LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogUploadVAFailRes"));
                    List<LogDetail> logs = new List<LogDetail>();
                    logs.Add(log);
                    LogInterface.GetInstance().AddLogDetails(mgr.taskId, logs);
                    device.ISUploadVAPackage = false;
                }
                device.LastOperate = "BtnUploadVAPackage";
            }
        }
    }

    /// <summary>
    /// One queued work item: a device Guid, the package path to upload to it, and the task id that
    /// its log detail is filed under.
    /// </summary>
    public class Param1
    {
        public string Guid { get; set; }

        public string packageFile { get; set; }

        public Guid taskId { get; set; }
    }


}
