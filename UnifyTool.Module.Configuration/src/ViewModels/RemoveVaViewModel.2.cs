/*
 * Lets the user pick VA packages to remove from logged-in, motion-selected devices, and runs the
 * removals on background threads. FilterAllDevice copies those devices into MyDevice rows and
 * gives each distinct package name a column number from 1 to 10. For each package it builds a cell
 * tag of the form package GUID;device GUID. ChoiceGUID keeps m_Data.GuidList in step with the
 * check boxes by reading those tags. Remove turns the list into jobs on a static queue, and worker
 * threads drain the queue through RemoveVa, which logs each outcome under one task id.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Manager;
using Honeywell.Utility;
using System;
using UnifyTool.Module.Configuration.Data;
using System.Windows.Controls;
using UnifyTool.Module.Configuration.Views;
using System.Collections.Concurrent;
using UnifyTool.Module.BasicSetting;
using System.Linq;
using System.Collections.Generic;
using UnifyTool.Module.BasicSetting.Log;
using System.Threading;
using Honeywell.Utility.MultLanguage;
using UnifyTool.Module.BasicSetting.Setting;
using Honeywell.Application.Services;
using System.Windows;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class RemoveVaViewModel : Screen, IDialogScreen, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so it is shared by every instance; jobs from an earlier Remove that have not yet
        /// been dequeued also count toward the thread count computed in Remove.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();

        public IDialogParentScreen DialogParent { get; set; }

        RemoveVaView virew;
        private RemoveVa m_Data = new RemoveVa();
        /// <summary>
        /// Maps each package name to its column number. It lives as long as the instance and is not
        /// cleared between FilterAllDevice calls, so a name keeps its column across refreshes and
        /// new names continue from the last number.
        /// </summary>
        private Dictionary<string, int> names = new Dictionary<string, int>();
        /// <summary>
        /// Last column number handed out; it starts at 0, so the first name seen gets 1.
        /// </summary>
        private int nameIndex;

        /// <summary>
        /// Both lists start empty so that FilterAllDevice and ChoiceGUID can assign to them and add
        /// to them without null checks.
        /// </summary>
        public RemoveVaViewModel()
        {
            m_Data.ListDevices = new List<MyDevice>();
            m_Data.GuidList = new List<GuidList>();
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Binds the column-selection part of the view to m_Data, so the names, visibilities
            // and row list set later show there.
            virew = GetView() as RemoveVaView;
            virew.ColumnSelection.DataContext = m_Data;
        }

        /// <summary>
        /// Forwards to DialogParent, which must be set before Cancel or Remove is called.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        protected override void OnViewReady(object view)
        {
        }

        public void OnLoaded()
        {
            // Each time the view reports it has loaded, the device rows are rebuilt.
            virew = GetView() as RemoveVaView;
            this.FilterAllDevice();
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        public void FilterAllDevice()
        {
            List<MyDevice> ListAllDevices = new List<MyDevice>();
            // DeviceList.devList is read under Discover.lockObj, and the rows are built into a new
            // list inside that lock.
            lock (Discover.lockObj)
            {
                foreach (var device in DeviceList.devList)
                {
                    // A device becomes a row only if it is both motion-selected and logged in.
                    if (device.IsMotionSelected && device.Logined)
                    {
                        MyDevice myDevice = new MyDevice();
                        myDevice.ID = device.ID;
                        myDevice.Guid = device.Guid;
                        myDevice.IpAddr = device.IpAddr;
                        myDevice.MacAddr = device.MacAddr;
                        myDevice.IsMotionSelected = device.IsMotionSelected;
                        myDevice.VAPackage = device.VAPackage;
                        myDevice.HostName = device.HostName;
                        if (myDevice.VAPackage != null)
                        {
                            foreach (var va in myDevice.VAPackage)
                            {
                                int index = -1;
                                // Example: device A has packages X and Y, and device B has Y and
                                // Z; X gets 1, Y gets 2 and Z gets 3, and B's Y cell reuses column
                                // 2.
                                if (!names.TryGetValue(va.Name, out index))
                                {
                                    nameIndex++;
                                    index = nameIndex;
                                    names.Add(va.Name, nameIndex);
                                }
                                // Numbers above 10 fall to default, so an eleventh distinct name
                                // gets no column.
                                switch (index)
                                {
                                    case 1:
                                        // The tag is the package GUID, ';', then the device GUID,
                                        // the order ChoiceGUID reads back as guids[0] and
                                        // guids[1].
                                        myDevice.first_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.FirstName = va.Name;
                                        break;
                                    case 2:
                                        myDevice.second_id = va.GUID + ';' + myDevice.Guid;
                                        myDevice.is_second_id = true;
                                        m_Data.SecondName = va.Name;
                                        m_Data.SecondName_Visibility = Visibility.Visible;
                                        break;
                                    case 3:
                                        myDevice.three_id = va.GUID + ';' + myDevice.Guid;
                                        myDevice.is_three_id = true;
                                        m_Data.ThreeName = va.Name;
                                        m_Data.ThreeName_Visibility = Visibility.Visible;
                                        break;
                                    case 4:
                                        myDevice.four_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.FourName = va.Name;
                                        myDevice.is_four_id = true;
                                        m_Data.FourName_Visibility = Visibility.Visible;
                                        break;
                                    case 5:
                                        myDevice.five_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.FiveName = va.Name;
                                        myDevice.is_five_id = true;
                                        m_Data.FiveName_Visibility = Visibility.Visible;
                                        break;
                                    case 6:
                                        myDevice.six_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.SixName = va.Name;
                                        myDevice.is_six_id = true;
                                        m_Data.SixName_Visibility = Visibility.Visible;
                                        break;
                                    case 7:
                                        myDevice.seven_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.SevenName = va.Name;
                                        myDevice.is_seven_id = true;
                                        m_Data.SevenName_Visibility = Visibility.Visible;
                                        break;
                                    case 8:
                                        myDevice.eight_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.EightName = va.Name;
                                        myDevice.is_eight_id = true;
                                        m_Data.EightName_Visibility = Visibility.Visible;
                                        break;
                                    case 9:
                                        myDevice.nine_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.NineName = va.Name;
                                        myDevice.is_nine_id = true;
                                        m_Data.NineName_Visibility = Visibility.Visible;
                                        break;
                                    case 10:
                                        myDevice.ten_id = va.GUID + ';' + myDevice.Guid;
                                        m_Data.TenName = va.Name;
                                        myDevice.is_ten_id = true;
                                        m_Data.TenName_Visibility = Visibility.Visible;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        ListAllDevices.Add(myDevice);
                    }
                }
            }
            // The bound row list is replaced in one assignment at the end rather than filled in
            // place.
            m_Data.ListDevices = ListAllDevices;
        }

        /// <summary>
        /// obj is the check box that raised the event, and Tag is its cell tag "package GUID;device
        /// GUID"; a tag without ';' would make guids[1] out of range.
        /// </summary>
        public void ChoiceGUID(object obj, string Tag)
        {
            CheckBox _check = (CheckBox)obj;
            string[] guids = Tag.Split(';');
            if (_check.IsChecked == true)
            {
                // A pair that is already present is not added again, so the list holds each
                // device/package pair at most once.
                if (m_Data.GuidList.FirstOrDefault(x => x.devicGuid.Equals(guids[1]) 
                                                   && x.vaGuid.Equals(guids[0]))!= null)
                {
                    return;
                }
                GuidList _guid = new GuidList();
                _guid.devicGuid = guids[1];
                _guid.vaGuid = guids[0];
                m_Data.GuidList.Add(_guid);

            }
            else
            {
                // Unchecking removes the matching pair if there is one; unchecking a pair that is
                // not listed changes nothing.
                GuidList _guid = m_Data.GuidList.FirstOrDefault(x => x.devicGuid.Equals(guids[1])
                                                && x.vaGuid.Equals(guids[0]));
                if (_guid != null)
                {
                    m_Data.GuidList.Remove(_guid);
                }
            }
        }

        public void Remove()
        {
            // Sorting by device GUID puts each device's packages next to each other, so the
            // device-change test below resets each device's progress once. For example,
            // (A,p1),(B,p3),(A,p2) sorts to A,A,B, and progress is reset for A, then for B.
            m_Data.GuidList = m_Data.GuidList.OrderBy(x => x.devicGuid).ToList();
            // One log entry is created up front, and its id becomes TaskId on every job, so each
            // per-device detail written in RemoveVa is attached to it.
            Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().RESULTE_SUCCESS, "Success", "Remove VA-package has started sucessfully.");
            string deviceGuid = string.Empty;
            foreach (var item in m_Data.GuidList)
            {
                // Every selected package is queued. With selections (A,p1), (A,p2), (B,p3),
                // three jobs are made: A/p1, A/p2 and B/p3.
                Param _param = new Param()
                {
                    devicGuid = item.devicGuid,
                    vaGuid = item.vaGuid,
                    TaskId = guid
                };
                myQueue.Enqueue(_param);
                if (string.IsNullOrEmpty(deviceGuid) ||  !item.devicGuid.Equals(deviceGuid))
                {
                    deviceGuid = item.devicGuid;
                    // A device missing from devList gets no progress reset here, but its jobs are
                    // still queued; RemoveVa then finds no device for them.
                    Device _currentdev = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(deviceGuid));
                    if (_currentdev != null)
                    {
                        _currentdev.ProgressFrom = "RemoveVaPackage";
                        _currentdev.ProgressValue = 0;

                    }
                }
            }

            // The thread count is the queue size capped at 10: 3 jobs start 3 threads, and 25 jobs
            // start 10, each of which takes jobs until the queue is empty.
            int taskNum = myQueue.Count();
            if (taskNum >= 10)
            {
                taskNum = 10;
            }
            for (int t = 0; t < taskNum; t++)
            {
                Thread workerThread = new Thread(Run);
                workerThread.Name = "DeviceInit" + t;
                workerThread.IsBackground = true;
                workerThread.Start();
            }
            // The dialog closes with Apply straight after the threads start, without waiting for
            // the removals to finish.
            SetDialogResult(Honeywell.Application.DialogResult.Apply);
        }

        /// <summary>
        /// TryDequeue lets several threads draw from the queue at once, and each job goes to
        /// exactly one thread; a thread ends once it finds the queue empty.
        /// </summary>
        private void Run()
        {
            object job;
            while (myQueue.TryDequeue(out job))
            {
                RemoveVa(job);
            }
        }
        private void RemoveVa(object obj)
        {
            Param _param = obj as Param;

            // The device is looked up again by GUID at run time; if it is no longer in devList,
            // the job does nothing and logs nothing.
            Device device = DeviceList.devList.FirstOrDefault(s => s.Guid == _param.devicGuid) as Device;
            if (device != null)
            {
                // A return of 0 counts as success; any other value is logged as a failure and
                // leaves ProgressResult unchanged.
                if (device.RemoveVAPackage(_param.vaGuid) == 0)
                {
                    device.ProgressResult = 0;
                    LogDetail _logDetail = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogUploadVASuccRes"));
                    List<LogDetail> _logDetails = new List<LogDetail>();
                    _logDetails.Add(_logDetail);
                    LogInterface.GetInstance().AddLogDetails(_param.TaskId, _logDetails);
                }
                else
                {
                    LogDetail _logDetail = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogUploadVAFailRes"));
                    List<LogDetail> _logDetails = new List<LogDetail>();
                    _logDetails.Add(_logDetail);
                    LogInterface.GetInstance().AddLogDetails(_param.TaskId, _logDetails);
                }
                // Set after either outcome, so it marks that an attempt finished, not that it
                // succeeded.
                device.IsRemoveVaFinished = true;
            }
        }
    }
    /// <summary>
    /// One removal job: the device GUID, the package GUID, and the log task id shared by all jobs
    /// from one Remove call.
    /// </summary>
    public class Param
    {
        public string devicGuid { get; set; }

        public string vaGuid { get; set; }

        public Guid TaskId { get; set; }
    }

    /// <summary>
    /// Holds a GUID string, a package file name and a task id.
    /// </summary>
    public class Param1
    {
        public string Guid { get; set; }

        public string packageFile { get; set; }

        public Guid taskId { get; set; }
    }
}
