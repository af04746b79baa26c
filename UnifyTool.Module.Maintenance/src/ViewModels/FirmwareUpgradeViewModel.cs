using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Maintenance.Views;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    /// <summary>
    /// Upgrades the firmware of the selected, logged-in devices. The dialog shows one
    /// DeviceGroupView per model, where that model's firmware file is chosen; a camera refuses a
    /// file made for another model.
    /// </summary>
    [ViewModel]
    public class FirmwareUpgradeViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Static, so this queue is shared by every instance of this dialog and all their workers.
        /// Each item holds the device, the firmware file and the log id.
        /// </summary>
        static ConcurrentQueue<Tuple<Device, string, Guid>> myQueue = new ConcurrentQueue<Tuple<Device, string, Guid>>();

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            AddGroupsToUi(view as FirmwareUpgradeView);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Queues every selected, logged-in device of each group that has a file, then closes the
        /// dialog while up to five workers upgrade them and log each result.
        /// </summary>
        public void Apply()
        {
            var view = this.GetView() as FirmwareUpgradeView;

            // One summary entry per Apply; each device's result is attached to it.
            Guid addLogId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_FIRMWARE_UPGRADE,
                LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetInstance().TASK_INFO_FIRMWARE_UPGRADE);

            foreach (DeviceGroupView group in view.DevContent.Children)
            {
                // The group's Expander Tag holds the full path of the chosen file; Clear empties it.
                string filename = group.expDvcList.Tag as string;
                if (string.IsNullOrEmpty(filename))
                {
                    continue;
                }
                foreach (Device item in (List<Device>)group.DataShow.ItemsSource)
                {
                    // The group shows copies, so the live device is looked up by Guid.
                    Device dev = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(item.Guid));
                    if (dev != null && dev.IsSelected && dev.Logined)
                    {
                        dev.ProgressFrom = "FirmwareUpgrade";
                        dev.ProgressValue = 0;
                        dev.IsUpgradeFinished = false;
                        myQueue.Enqueue(Tuple.Create(dev, filename, addLogId));
                    }
                }
            }

            int threadCount = myQueue.Count();
            if (threadCount >= 5)
            {
                threadCount = 5;
            }
            for (int thdNo = 0; thdNo < threadCount; thdNo++)
            {
                Thread thdPer = new Thread(new ThreadStart(Run))
                {
                    Name = "FirmwareUpgrade" + thdNo,
                    IsBackground = true
                };
                thdPer.Start();
            }

            this.SetDialogResult(DialogResult.OK);
        }

        void Run()
        {
            Tuple<Device, string, Guid> item;
            while (myQueue.TryDequeue(out item))
            {
                int taskResult = UpgradeFirmware(item.Item1, item.Item2);

                LogDetail log;
                if (taskResult == 0)
                {
                    log = new LogDetail(item.Item1, LogInterface.GetInstance().RESULTE_SUCCESS,
                        LogInterface.GetDynamicResByKey("LogUploadFirmwareSuccessRes"));
                }
                else
                {
                    log = new LogDetail(item.Item1, LogInterface.GetInstance().RESULTE_FAIL,
                        LogInterface.GetDynamicResByKey("LogUploadFirmwareFailRes"));
                }
                LogInterface.GetInstance().AddLogDetails(item.Item3, new List<LogDetail> { log });
            }
        }

        /// <summary>
        /// Upgrades one device with the file and records the result on the device; 0 on success.
        /// </summary>
        internal int UpgradeFirmware(Device dev, string filename)
        {
            int taskResult = dev.UpgradeFirmware(filename);
            dev.IsFirmwareUpgrade = taskResult == 0;
            dev.IsUpgradeFinished = true;
            dev.LastOperate = "BtnFirmwareUpgrade";
            return taskResult;
        }

        /// <summary>
        /// Adds one DeviceGroupView per model of the selected, logged-in devices; each group lists
        /// copies of that model's devices.
        /// </summary>
        private void AddGroupsToUi(FirmwareUpgradeView view)
        {
            Hashtable hashAdd = new Hashtable();
            view.DevContent.Children.Clear();

            foreach (var item in DeviceList.devList)
            {
                if (item.IsSelected && item.Logined)
                {
                    Device dev = new Device();
                    dev.ID = item.ID;
                    dev.Model = item.Model;
                    dev.IpAddr = item.IpAddr;
                    dev.MacAddr = item.MacAddr;
                    dev.HostName = item.HostName;
                    dev.FirmwareVersion = item.FirmwareVersion;
                    dev.Guid = item.Guid;

                    if (hashAdd.ContainsKey(item.Model))
                    {
                        ((List<Device>)hashAdd[item.Model]).Add(dev);
                    }
                    else
                    {
                        List<Device> lst = new List<Device> { dev };
                        hashAdd.Add(item.Model, lst);
                        DeviceGroupView group = new DeviceGroupView();
                        group.DataShow.ItemsSource = lst;
                        group.curModel.Text = item.Model;
                        view.DevContent.Children.Add(group);
                    }
                }
            }
        }
    }
}
