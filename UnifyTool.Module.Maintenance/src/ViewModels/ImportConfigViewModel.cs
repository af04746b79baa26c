/*
 * Lets the user restore saved configuration files onto the devices that are selected and logged
 * in, grouped by model. When the view loads, AddExportToUi builds one UDeviceImportView per model,
 * each with its own list of copied devices. FileSelected turns on Apply once any group has both a
 * file and a password. Apply puts one job per still-selected device into a static queue, starts up
 * to five background threads that work through it with Rsbkcfg, and closes the dialog without
 * waiting. Each job adds a success or failure detail under the log entry that Apply created.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.Maintenance.Views;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using Caliburn.Micro;
using System.Threading;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    [ViewModelAttribute]
    public class ImportConfigViewModel : Screen, IDialogScreen, INotificationMessage
        
    {
        IDialogParentScreen _dialogParent;
        public IDialogParentScreen DialogParent
        {
            get
            {
                return _dialogParent;
            }
            set
            {
                _dialogParent = value;
            }
        }
        public void CloseNotification(NotificationMessage info)
        {
        }

        /// <summary>
        /// Hands the result to the hosting dialog; DialogParent must be set before Cancel or Apply
        /// runs.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public void ShowBannerDetail(NotificationMessage info)
        {
        }

        Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();

        /// <summary>
        /// Next group index; it names each group control and matches that group's position in
        /// _hashModel.
        /// </summary>
        int ncount = 0;
        /// <summary>
        /// Static, so every instance and every worker thread shares one queue of pending import
        /// jobs.
        /// </summary>
        static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();

        /// <summary>
        /// One device list per model, in the same order as the group controls; a control's index
        /// selects its list.
        /// </summary>
        private ObservableCollection<List<Device>> _hashModel = new ObservableCollection<List<Device>>();

        /// <summary>
        /// Set in AddExportToUi; Apply, FileSelected and Exper_Expanded read its ModelGroup
        /// children, so they need the view to be loaded first.
        /// </summary>
        ImportConfigView view;

        private bool _ApplyEnable;
        public ImportConfigViewModel()
        {

        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            AddExportToUi();
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }



        /// <summary>
        /// Runs on the UI thread, gathers the jobs, starts the workers and returns at once; the
        /// actual restores finish in the background.
        /// </summary>
        public void Apply()
        {
            string filename = "";
            string pass = "";

            dicThrds.Clear();

            string taskResult = LogInterface.GetInstance().RESULTE_SUCCESS;

            // One parent log entry covers the whole batch; its id travels inside each job so the
            // workers can attach per-device results to it.
            Guid addLogId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_IMPORT_CFG,
                LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogImportConfigStartRes"));

            for (int i=0;i<view.ModelGroup.Children.Count;i++)
            {
                Control c = (Control)view.ModelGroup.Children[i];
                if (c.GetType().ToString().Contains("UDeviceImportView"))
                {
                    filename = "";
                    UDeviceImportView cmdGrp = c as UDeviceImportView;
                    if(cmdGrp != null)
                    {
                        filename = cmdGrp.Location;
                        pass = cmdGrp.InputPwd;

                        // Names are "GrpModel" plus the index, and "GrpModel" has 8 characters, so
                        // "GrpModel2" yields 2, the position of that group's list in _hashModel.
                        int cindex = int.Parse(cmdGrp.Name.Substring(8));

                        // A group with no file or no password is skipped completely, so its
                        // devices get no job and no log detail.
                        if (null != pass && pass.ToString().Length > 0 && null != filename && filename.ToString().Length > 0)
                        {
                            foreach (var hashModel in this._hashModel[cindex])
                            {
                                // The group holds copies, so the live device is found by Guid;
                                // this picks up selection changes made after the dialog opened.
                                Device nd = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(hashModel.Guid));

                                if (nd != null && nd.IsSelected)
                                {
                                    // A queue item holds the MAC, file, password and log id as a
                                    // string array. Rsbkcfg reads the fields by position, so this
                                    // order must match.
                                    myQueue.Enqueue(new string[] { nd.MacAddr, filename, pass, addLogId.ToString() });

                                    Device curDevice = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(hashModel.Guid));
                                    if (curDevice != null)
                                    {
                                        curDevice.ProgressFrom = "ImportConfig";
                                        curDevice.ProgressValue = 0;
                                    }
                                }
                            }
                        }

                    }


                }

            }

            // Caps the workers at five: 12 jobs start 5 threads, 3 jobs start 3, and an empty
            // queue starts none.
            int threadCount = myQueue.Count();

            if (threadCount >= 5)
            {
                threadCount = 5;
            }

            for (int thdNo = 0; thdNo < threadCount; thdNo++)
            {
                Thread thdPer = new Thread(new ThreadStart(Run))
                {
                    Name = "DeviceInit" + thdNo,  //指定线程名
                    IsBackground = true //在后台运行
                };

                // Every thread runs the same drain loop, so the queue gets split among them with
                // no fixed share per thread.
                thdPer.Start();
            }

            if (taskResult == LogInterface.GetInstance().RESULTE_FAIL)
            {
                LogInterface.GetDynamicResByKey("LogFailedDueOfflineRes");
            }
            else
            {
                LogInterface.GetDynamicResByKey("LogImportConfigStartRes");
            }
            // Closes the dialog while the workers may still be running.
            this.SetDialogResult(DialogResult.Ok);
        }
        /// <summary>
        /// Each TryDequeue takes an item away from the shared ConcurrentQueue, so two workers never
        /// get the same job; the loop ends when the queue is empty.
        /// </summary>
        void Run()
        {
            object obj;
            while (myQueue.TryDequeue(out obj))
            {
                Rsbkcfg(obj);
            }

        }
        /// <summary>
        /// Restores one device from its queued fields and logs the outcome under the batch's log
        /// id.
        /// </summary>
        void Rsbkcfg(object obj)
        {
            string[] rawdevinfo = obj as string[];

            // The device is matched by MAC against the live list; if no device has that MAC, the
            // job is dropped and nothing is logged.
            Device dev = DeviceList.devList.FirstOrDefault(s => s.MacAddr == rawdevinfo[0]);

            if (dev != null)
            {
                int taskResult;
                try
                {
                    // A return of 0 means success. Any exception is turned into -1 so that one
                    // device's failure neither stops the thread nor loses the log entry.
                    taskResult = dev.ResotreBackupConfiguration(rawdevinfo[1], rawdevinfo[2]);
                }
                catch (Exception)
                {
                    taskResult = -1;
                }

                if (taskResult == 0)
                {
                    LogDetail log = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS,
                           LogInterface.GetDynamicResByKey("LogImportConfigSuccRes"));

                    List<LogDetail> lstLogs = new List<LogDetail>();
                    lstLogs.Add(log);

                    // Element 3 is the Guid string that Apply wrote, so Parse gets back the batch
                    // log id.
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(rawdevinfo[3]), lstLogs);
                }
                else
                {
                    LogDetail log = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL,
                           LogInterface.GetDynamicResByKey("LogImportConfigFailRes"));

                    List<LogDetail> lstLogs = new List<LogDetail>();
                    lstLogs.Add(log);

                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(rawdevinfo[3]), lstLogs);
                }

            }
        }

        /// <summary>
        /// The class declares its own event here, and only this event is raised by
        /// OnPropertyChanged for DeviceModel and ApplyEnable.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 显示数据绑定
        /// </summary>
        public ObservableCollection<List<Device>> DeviceModel
        {
            get { return this._hashModel; }
            set { this._hashModel = value; OnPropertyChanged("DeviceModel"); }
        }
        /// <summary>
        /// Set only by FileSelected; true once at least one group has both a file and a password.
        /// </summary>
        public bool ApplyEnable
        {
            get
            {
                return _ApplyEnable;
            }
            set
            {
                _ApplyEnable = value; OnPropertyChanged("ApplyEnable");
            }
        }
        /// <summary>
        /// 动态批量添加控件，美观值得做的。
        /// </summary>
        private void AddExportToUi()
        {
            // Maps each model to its index in _hashModel, so devices of a model already seen join
            // that model's existing list.
            Hashtable hashAdd = new Hashtable();
            view = this.GetView() as ImportConfigView;
            view.DataContext = this;
            // Removes any earlier group controls before the groups are built again.
            view.ModelGroup.Children.Clear();

            foreach (var item in DeviceList.devList)
            {
                // Only devices that are both selected and logged in are offered for import.
                if (item.IsSelected && item.Logined == true)
                {

                    // The copy keeps the Guid, and Apply uses it to find the live device again.
                    Device dev = new Device();
                    dev.ID = item.ID;
                    dev.Model = item.Model;
                    dev.IsHoneywill = item.IsHoneywill;
                    dev.IpAddr = item.IpAddr;
                    dev.MacAddr = item.MacAddr;
                    dev.Version = item.Version;
                    dev.Status = item.Status;
                    dev.Logined = item.Logined;
                    dev.HostName = item.HostName;
                    dev.FirmwareVersion = item.FirmwareVersion;
                    dev.IsSelected = item.IsSelected;
                    dev.Guid = item.Guid;

                    if (hashAdd.ContainsKey(item.Model))
                    {
                        int listIndex = (int)hashAdd[item.Model];
                        this._hashModel[listIndex].Add(dev);
                    }
                    else
                    {
                        List<Device> lst = new List<Device>();
                        lst.Add(dev);
                        // The index is recorded before ncount is incremented. For example, models
                        // A, B, A give A→0 and B→1, and the second A joins list 0.
                        hashAdd.Add(item.Model, ncount);
                        this._hashModel.Add(lst);
                        UDeviceImportView gvm = new UDeviceImportView();

                        gvm.Name = "GrpModel" + ncount.ToString();
                        gvm.Uid = (100 + ncount).ToString();
                        gvm.Visibility = Visibility.Visible;
                        // The grid shows the same list object that Apply later walks for this
                        // group.
                        gvm.DataShow.ItemsSource = _hashModel[ncount];
                        // Every change to a group's file text checks again whether Apply can be
                        // used.
                        gvm.AddHandler(UDeviceImportView.FileTextChangedEvent,
                            new TextChangedEventHandler(this.FileSelected));

                        gvm.curModel.Text = item.Model;
                        ///把Expander作为子项其入
                        view.ModelGroup.Children.Add(gvm);
                        // Wiring each expander to one handler lets any group that opens collapse
                        // the others.
                        gvm.DvcExpander.Expanded += Exper_Expanded;
                        ncount++;
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the first group that has both fields filled; if none does, Apply is disabled.
        /// </summary>
        public void FileSelected(object sender,TextChangedEventArgs e)
        {
            string filename = "";
            string pass = "";

            bool checkfilename = false;
            foreach (Control c in view.ModelGroup.Children)
            {
                if (c.GetType().ToString().Contains("UDeviceImportView"))
                {
                    filename = "";
                    UDeviceImportView cmdGrp = c as UDeviceImportView;
                    if (cmdGrp != null)
                    {
                        filename = cmdGrp.Location;
                        pass = cmdGrp.InputPwd;

                        int cindex = int.Parse(cmdGrp.Name.Substring(8));
                        if (null != filename && filename.ToString().Length > 0 &&
                            null != pass && pass.Length > 0)
                        { checkfilename = true;
                            break;
                        }
                    }
                }
            }

            if(checkfilename)
            {
                ApplyEnable = true;
            }
            else
            {
                ApplyEnable = false;
            }

        }
        /// <summary>
        /// Keeps at most one group open by collapsing every expander except the one that sent the
        /// event.
        /// </summary>
        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            ///收录
            foreach (Control c in view.ModelGroup.Children)
            {
                if (c.GetType().ToString().Contains("UDeviceImportView"))
                {
                    if (sender as Expander !=
                        (c as UDeviceImportView).DvcExpander)
                    {
                        (c as UDeviceImportView).DvcExpander.IsExpanded = false;
                    }
                }
            }
        }
    }
}
