/*
 * Lists the logged-in, motion-selected devices with their VA packages spread over up to ten named
 * columns, tracks which packages the user ticks, and removes them on background threads.
 * FilterAllDevice copies the devices into MyDevice rows on m_Data, which OnViewLoaded binds to the
 * view's ColumnSelection. ChoiceGUID keeps m_Data.GuidList in step with the checkboxes. Remove
 * puts one Param per ticked pair into a static queue, starts up to ten threads to drain it, and
 * closes the dialog without waiting. Each removal adds a success or failure detail under one
 * shared log task id.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Data;
using UnifyTool.Module.Configuration.Views;
using DeviceCLR;

namespace UnifyTool.Module.Configuration.ViewModels
{

    [ViewModel]
    public class RemoveVaViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Set in both OnViewLoaded and OnLoaded. The cast expects a RemoveVaView that has a
        /// ColumnSelection element.
        /// </summary>
        private RemoveVaView virew;

        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Static, so every instance of this class shares the queue, and threads started by one
        /// Remove also drain items queued by any other instance.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();

        /// <summary>
        /// Holds the rows, the column names and visibilities, and the ticked pairs. It is the
        /// view's data context.
        /// </summary>
        RemoveVa m_Data = new RemoveVa();

        public RemoveVaViewModel()
        {
            // Both lists exist from construction, so ChoiceGUID and Remove work even before
            // FilterAllDevice has run.
            m_Data.ListDevices = new List<MyDevice>();
            m_Data.GuidList = new List<GuidList>();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            virew = GetView() as RemoveVaView;
            virew.ColumnSelection.DataContext = m_Data;
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        protected override void OnViewReady(object view)
        {
        }

        public void OnLoaded()
        {
            virew = GetView() as RemoveVaView;
            FilterAllDevice();
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// nameIndex and names give each distinct package name a column number, counting from 1 in
        /// the order names are first met. Both are kept for the life of this instance, so a name
        /// keeps its column across repeated filtering. For example, device A with packages X and Y
        /// gives X=1 and Y=2; device B with Y and Z keeps Y=2 and gives Z=3.
        /// </summary>
        private int nameIndex;
        Dictionary<string, int> names = new Dictionary<string, int>();
        public void FilterAllDevice()
        {
            int count = 0;
            List<MyDevice> list = new List<MyDevice>();
            // Holding Discover.lockObj while reading DeviceList.devList keeps code that takes the
            // same lock from changing the list during the copy.
            lock (Discover.lockObj)
            {
                foreach (var one in BasicSetting.Data.DeviceList.devList)
                {
                    if (one.IsMotionSelected && one.Logined)
                    {
                        count++;
                        MyDevice myDevice = new MyDevice();
                        myDevice.ID = one.ID;
                        myDevice.Guid = one.Guid;
                        myDevice.IpAddr = one.IpAddr;
                        myDevice.MacAddr = one.MacAddr;
                        myDevice.IsMotionSelected = one.IsMotionSelected;
                        myDevice.VAPackage = one.VAPackage;
                        myDevice.HostName = one.HostName;

                        // A device with no packages is still added as a row, just with no package
                        // ids filled in.
                        if (myDevice.VAPackage != null)
                        {
                            foreach (var va in myDevice.VAPackage)
                            {
                                int _IntName = -1;
                                if (!names.TryGetValue(va.Name, out _IntName))
                                {
                                    nameIndex++;
                                    _IntName = nameIndex;
                                    names.Add(va.Name, nameIndex);
                                }

                                // Each id stored here has the form "vaGUID;deviceGuid", which
                                // ChoiceGUID later splits on ';'. A name numbered above 10 matches
                                // no case and gets no column. Columns 2 to 10 become visible once
                                // any device has a package with that number.
                                switch (_IntName)
                                {
                                    case 1:
                                        myDevice.first_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.FirstName = va.Name;
                                        break;
                                    case 2:
                                        myDevice.second_id = va.GUID + ";" + myDevice.Guid;
                                        myDevice.is_second_id = true;
                                        m_Data.SecondName = va.Name;
                                        m_Data.SecondName_Visibility = Visibility.Visible;
                                        break;
                                    case 3:
                                        myDevice.three_id = va.GUID + ";" + myDevice.Guid;
                                        myDevice.is_three_id = true;
                                        m_Data.ThreeName = va.Name;
                                        m_Data.ThreeName_Visibility = Visibility.Visible;
                                        break;
                                    case 4:
                                        myDevice.four_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.FourName = va.Name;
                                        myDevice.is_four_id = true;
                                        m_Data.FourName_Visibility = Visibility.Visible;
                                        break;
                                    case 5:
                                        myDevice.five_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.FiveName = va.Name;
                                        myDevice.is_five_id = true;
                                        m_Data.FiveName_Visibility = Visibility.Visible;
                                        break;
                                    case 6:
                                        myDevice.six_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.SixName = va.Name;
                                        myDevice.is_six_id = true;
                                        m_Data.SixName_Visibility = Visibility.Visible;
                                        break;
                                    case 7:
                                        myDevice.seven_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.SevenName = va.Name;
                                        myDevice.is_seven_id = true;
                                        m_Data.SevenName_Visibility = Visibility.Visible;
                                        break;
                                    case 8:
                                        myDevice.eight_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.EightName = va.Name;
                                        myDevice.is_eight_id = true;
                                        m_Data.EightName_Visibility = Visibility.Visible;
                                        break;
                                    case 9:
                                        myDevice.nine_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.NineName = va.Name;
                                        myDevice.is_nine_id = true;
                                        m_Data.NineName_Visibility = Visibility.Visible;
                                        break;
                                    case 10:
                                        myDevice.ten_id = va.GUID + ";" + myDevice.Guid;
                                        m_Data.TenName = va.Name;
                                        myDevice.is_ten_id = true;
                                        m_Data.TenName_Visibility = Visibility.Visible;
                                        break;
                                }
                            }
                        }

                        list.Add(myDevice);
                    }
                }
            }
            // The row list is swapped in whole after the lock is released, replacing any earlier
            // result.
            m_Data.ListDevices = list;
        }

        /// <summary>
        /// obj must be a CheckBox, because the hard cast throws InvalidCastException otherwise. Tag
        /// must be an id built by FilterAllDevice: guids[0] is the package GUID and guids[1] is the
        /// device Guid.
        /// </summary>
        public void ChoiceGUID(object obj, string Tag)
        {
            CheckBox chk = (CheckBox)obj;
            string[] guids = Tag.Split(';');
            // Only a definite true counts as checked. A null (indeterminate) state goes to the
            // removal branch like false does.
            if (null != chk.IsChecked && chk.IsChecked == true)
            {
                // If the pair is already listed, it is not added again, so GuidList never holds
                // duplicates.
                GuidList glt = m_Data.GuidList.FirstOrDefault(x => x.devicGuid.Equals(guids[1]) && x.vaGuid.Equals(guids[0]));
                if (null != glt)
                {
                    return;
                }
                glt = new GuidList();
                glt.devicGuid = guids[1];
                glt.vaGuid = guids[0];
                m_Data.GuidList.Add(glt);
            }
            else
            {
                GuidList glt = m_Data.GuidList.FirstOrDefault(x => x.devicGuid.Equals(guids[1]) && x.vaGuid.Equals(guids[0]));
                if (null != glt)
                {
                    m_Data.GuidList.Remove(glt);
                }
            }
        }


        public void Remove()
        {
            // Sorting by device Guid puts each device's packages next to each other. The loop then
            // resets a device's progress only when the Guid changes. For example, pairs (A,v1),
            // (B,v2), (A,v3) sort to A, A, B, so A is reset at the first item and B at the third.
            m_Data.GuidList = m_Data.GuidList.OrderBy(x => x.devicGuid).ToList();
            // A single start entry is logged, and its task id ties together every detail that the
            // worker threads add later.
            Guid TaskId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetDynamicResByKey("RemoveVAPackageRes"),
           "Success", "Remove VA-package has started sucessfully.");
            string deviceGuid = string.Empty;
            foreach (var one in m_Data.GuidList)
            {
                // A Param is queued for every chosen package.
                Param p = new Param();
                p.devicGuid = one.devicGuid;
                p.vaGuid = one.vaGuid;
                p.TaskId = TaskId;
                myQueue.Enqueue(p);
                if (string.IsNullOrEmpty(deviceGuid) || !one.devicGuid.Equals(deviceGuid))
                {
                    deviceGuid = one.devicGuid;
                    Device _Devic = BasicSetting.Data.DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(deviceGuid));
                    if (null != _Devic)
                    {
                        _Devic.ProgressFrom = "RemoveVaPackage";
                        _Devic.ProgressValue = 0;
                    }
                }
            }

            // The count includes anything still queued by another instance, and it is capped at
            // 10. Three pairs start 3 threads; twenty-five pairs start 10 threads, each of which
            // loops until the queue is empty.
            int count1 = myQueue.Count<object>();

            if (count1 >= 10)
            {
                count1 = 10;
            }

            for (int i2 = 0; i2 < count1; i2++)
            {
                Thread thread = new Thread(new ThreadStart(Run));
                thread.Name = "DeviceInit" + i2;
                // Background threads do not keep the process alive if the application exits before
                // the removals finish.
                thread.IsBackground = true;
                thread.Start();
            }
            // The dialog closes straight away while removals continue. An empty GuidList still
            // logs the start entry and closes with OK.
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// ConcurrentQueue hands each item to exactly one thread, and a thread ends once TryDequeue
        /// finds the queue empty.
        /// </summary>
        private void Run()
        {
            object fileDic;
            while (myQueue.TryDequeue(out fileDic))
            {
                RemoveVa(fileDic);
            }
        }

        /// <summary>
        /// 删除VA
        /// </summary>
        private void RemoveVa(object obj)
        {
            Param mgr = obj as Param;
            // If no device has this Guid, nothing is logged and no finished flag is set.
            Device device = BasicSetting.Data.DeviceList.devList.FirstOrDefault(s => s.Guid == mgr.devicGuid);
            if (null != device)
            {
                // A return of 0 is treated as success. Only then is ProgressResult set to 0 and a
                // success detail logged; any other value logs a failure detail.
                if (device.RemoveVAPackage(mgr.vaGuid) == 0)
                {
                    device.ProgressResult = 0;
                    LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogUploadVASuccRes"));
                    List<LogDetail> logs = new List<LogDetail>();
                    logs.Add(log);
                    LogInterface.GetInstance().AddLogDetails(mgr.TaskId, logs);
                }
                else
                {
                    LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogUploadVAFailRes"));
                    List<LogDetail> logs = new List<LogDetail>();
                    logs.Add(log);
                    LogInterface.GetInstance().AddLogDetails(mgr.TaskId, logs);
                }
                // This is set whether the removal succeeded or failed.
                device.IsRemoveVaFinished = true;
            }
        }
    }


    /// <summary>
    /// One queued work item: a device/package pair plus the task id that links its log detail to
    /// the start entry.
    /// </summary>
    public class Param
    {
        public string devicGuid { get; set; }

        public string vaGuid { get; set; }

        public Guid TaskId { get; set; }
    }

}
