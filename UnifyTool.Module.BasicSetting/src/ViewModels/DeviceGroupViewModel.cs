/*
 * Lets the user view and edit the video streams (encoding, resolution, frame rate, bitrate, smart
 * codec) of the ticked cameras whose model equals Name. Expanding the panel runs ShowViedeoStream,
 * which builds one tab per stream and calls SelectTab. Worker threads then drain a static queue
 * and read each camera through Search into VideoStreamDevices. timer1_Tick publishes that list as
 * DevcList once scanWorkers reaches zero and keeps a copy in lstDvcStream for Restore. View edits
 * collect in keyValues, with ErrorDic gating EnableSave, and Apply queues the writes for
 * VideoStreaming. OnLoaded must run before SelectTab or Restore because it creates the scan timer.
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
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using System.Windows.Documents;
using System.IO;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Built with the model name of its camera group. As a dialog screen it hands its result to the
    /// host through DialogParent, and the view calls its public handlers for expanding, editing,
    /// restoring and applying.
    /// </summary>
    [ViewModel]
    public class DeviceGroupViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by the hosting dialog. SetDialogResult dereferences it directly, so it must be
        /// set before any result is sent.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// The property setters of this class raise this event through OnPropertyChanged whenever a
        /// bound value is reassigned.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// 检查指定的属性发生了更改，引发 PropertyChanged 事件
        /// 发生更改的属性名称
        private void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call makes this a no-op while nothing has subscribed, for
            // example before the view is bound.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void SetDialogResult(DialogResult result)
        {
            this.DialogParent.SetDialogResult(result);
        }
        /// <summary>
        /// The camera model this group stands for. SelectTab, ShowViedeoStream and the
        /// SaveAllDevice path of Apply compare Device.Model with it. Inside Bitrate_TextChanged and
        /// Resultion_SelectionChanged a parameter also called Name hides it and holds the edited
        /// field key instead.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Rows bound to the grid. A change is raised only when the property is assigned, so code
        /// that edits rows in place assigns an empty list and then the real one to make the
        /// bindings read the rows again.
        /// </summary>
        public List<VideoStreamDevice> DevcList
        {
            get { return _DevcList; }
            set { _DevcList = value; OnPropertyChanged("DevcList"); }
        }
        private List<VideoStreamDevice> _DevcList;

        /// <summary>
        /// Pending edits, one entry per field key and MAC. Each entry carries the stream tab index
        /// that Apply uses to decide which streams to write. Restore and timer2_Tick clear it, and
        /// so does picking another row with the radio button.
        /// </summary>
        public List<KeyValue> keyValues = new List<KeyValue>();
        /// <summary>
        /// One localized header per stream of the first matching camera. Apply uses its count as
        /// the range of stream indexes it checks for edits.
        /// </summary>
        public List<string> TabHeaderss = new List<string>();
        /// <summary>
        /// Index of the tab the view shows. The bitrate check opens a row's range popup only for
        /// the stream whose index equals this value.
        /// </summary>
        public int CurShowIndex
        {
            get { return _nCurShowIndex; }
            set { _nCurShowIndex = value; OnPropertyChanged("CurShowIndex"); }
        }
        /// <summary>
        /// Static, so it is shared by every instance of this class. Both the scan workers (Run) and
        /// the write workers (Run1) dequeue from it. SelectTab enqueues Param items and Apply
        /// enqueues Param1 items.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();
        private int _nCurShowIndex;

        public Visibility ImgResultionVisiblity
        {
            get { return _imgResultionVisiblity; }
            set { _imgResultionVisiblity = value; OnPropertyChanged("ImgResultionVisiblity"); }
        }
        private Visibility _imgResultionVisiblity;

        /// <summary>
        /// When true, Apply writes the edits to every ticked camera of this model. When false, it
        /// writes only to the camera whose MAC the first pending edit carries.
        /// </summary>
        public bool SaveAllDevice
        {
            get { return _saveAllDevice; }
            set { _saveAllDevice = value; OnPropertyChanged("SaveAllDevice"); }
        }
        private bool _saveAllDevice;


        /// <summary>
        /// Bound to the save command. The two edit handlers recompute it after each change from the
        /// pending edits and the bitrate errors.
        /// </summary>
        public bool EnableSave
        {
            get { return _EnableSave; }
            set { _EnableSave = value; OnPropertyChanged("EnableSave"); }
        }

        private bool _EnableSave;


        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        /// <summary>
        /// Backup of the last published rows, filled by timer1_Tick, which Restore swaps back in.
        /// ExperExpanded replaces it with an empty list, and timer2_Tick sets it to null.
        /// </summary>
        List<VideoStreamDevice> lstDvcStream = new List<VideoStreamDevice>();
        /// <summary>
        /// Working list. Search workers append to it under Discover.lockObj. After publication
        /// DevcList refers to this same list, so the edit handlers change exactly the rows the grid
        /// shows.
        /// </summary>
        List<VideoStreamDevice> VideoStreamDevices = new List<VideoStreamDevice>();
        /// <summary>
        /// Bitrate range errors keyed by HostName, with "1" or "2" appended for the second and
        /// third streams. The stored int is never read. While any entry exists, the edit handlers
        /// set EnableSave to false.
        /// </summary>
        public Dictionary<string, int> ErrorDic = new Dictionary<string, int>();
        /// <summary>
        /// Stores the model name only. The view reference, scan timer and progress subscriptions
        /// are set up later by OnLoaded.
        /// </summary>
        public DeviceGroupViewModel(string Names)
        {
            this.Name = Names;
           
        }
        /// <summary>
        /// Prepares one load: takes the attached view, resets bitrate errors, creates the scan
        /// timer and subscribes to progress events. timer2_Tick calls it again after an apply,
        /// which replaces m_timeClost with a new, stopped timer.
        /// </summary>
        public void OnLoaded()
        {
            basview = this.GetView() as DeviceGroupView;
            ErrorDic = new Dictionary<string, int>();
            m_timeClost = new DispatcherTimer();
            // 6000 ms: the first check for finished scans comes 6 seconds after SelectTab starts
            // the timer. timer1_Tick restarts it for another 6 seconds while workers are still
            // running.
            m_timeClost.Interval = TimeSpan.FromMilliseconds(6000);
            m_timeClost.Tick += timer1_Tick;
           
            BingProgressStatusChanged();
        }

        /// <summary>
        /// The view found in OnLoaded. Exper_Expanded compares the event sender with its Exper
        /// expander.
        /// </summary>
        private DeviceGroupView basview;

        bool bWait = false;
        private DispatcherTimer m_timeClost;
        /// <summary>
        /// Count of scan threads still running. SelectTab raises it before each thread starts, Run
        /// lowers it once the queue is empty, and timer1_Tick reads it with Volatile.Read because
        /// workers change it from other threads.
        /// </summary>
        private int scanWorkers;

        /// 每次加载时绑定设备参数改变的事件
        private void BingProgressStatusChanged()
        {
            // Every device in the global list is subscribed, whatever its model.
            // Devc_ProgressStatusChanged later keeps only devices that have a row here.
            foreach (Device dev in DeviceList.devList)
            {
                dev.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }
        /// 设备参数改变事件
        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            // The sender is taken as a Device. A rebuild happens only when DevcList holds a row
            // with the same Guid, so events that arrive before the first publication, while
            // DevcList is still null, are ignored.
            Device dev = sender as Device;

            if (this.DevcList != null && this.DevcList.Find(x => { return x.Guid == dev.Guid; }) != null)
            {
                FilterAllDevice(dev);
            }
        }
        /// <summary>
        /// Rebuilds the rows as fresh copies. Discover.lockObj is the same lock Search holds while
        /// appending, so no row is added during the copy. Assigning the new list to both DevcList
        /// and VideoStreamDevices gives the grid a new reference to read, and keeps the two
        /// properties sharing one list object.
        /// </summary>
        public void FilterAllDevice(Device dev)
        {
            List<VideoStreamDevice> lstDvc = new List<VideoStreamDevice>();
            lock (Discover.lockObj)
            {
                foreach (var item in VideoStreamDevices)
                {
                    VideoStreamDevice temp = new VideoStreamDevice();
                    temp.ID = item.ID;
                    temp.Guid = item.Guid;
                    temp.Model = item.Model;
                    temp.IsHoneywill = item.IsHoneywill;
                    temp.IpAddr = item.IpAddr;
                    temp.MacAddr = item.MacAddr;
                    temp.Version = item.Version;
                    temp.Status = item.Status;
                    temp.LoginName = item.LoginName;
                    temp.LoginPSWD = item.LoginPSWD;
                    temp.Logined = item.Logined;
                    temp.HostName = item.HostName;
                    temp.FirmwareVersion = item.FirmwareVersion;

                    temp.IsSelected = item.IsSelected;
                    temp.IsFactoryDefault = item.IsFactoryDefault;
                    temp.IsPTZ = item.IsPTZ;
                    temp.HostName = item.HostName;
                    temp.IsOnVifMode = item.IsOnVifMode;
                    temp.IsSameSubnet = item.IsSameSubnet;
                    temp.IsMotionSelected = item.IsMotionSelected;

                    // The four progress fields come from dev, the device that raised the event,
                    // and are written into each copied row. All other fields come from the row
                    // itself.
                    temp.ProgressFrom = dev.ProgressFrom;
                    temp.ProgressStatus = dev.ProgressStatus;
                    temp.ProgressValue = dev.ProgressValue;
                    temp.ProgressStart = dev.ProgressStart;

                    temp.EncodingSource = item.EncodingSource;
                    temp.EncodingSelected = item.EncodingSelected;

                    temp.ResultionSource = item.ResultionSource;
                    temp.ResultionSelected = item.ResultionSelected;
                    temp.BitrateSource = item.BitrateSource;
                    temp.BitrateSelected = item.BitrateSelected;
                    temp.FrameRateSource = item.FrameRateSource;
                    temp.FrameRateSelected = item.FrameRateSelected;
                    temp.SmartCodec = item.SmartCodec;
                    // The changed-field markers are collapsed here, so they disappear from the
                    // grid after a progress event. The pending edits in keyValues are kept.
                    temp.ResultionImg = Visibility.Collapsed;
                    temp.EncodingImg = Visibility.Collapsed;
                    temp.FrameRateImg = Visibility.Collapsed;
                    temp.DYNAMICImg = Visibility.Collapsed;


                    temp.EncodingSource1 = item.EncodingSource1;
                    temp.EncodingSelected1 = item.EncodingSelected1;

                    temp.ResultionSource1 = item.ResultionSource1;
                    temp.ResultionSelected1 = item.ResultionSelected1;
                    temp.BitrateSource1 = item.BitrateSource1;
                    temp.BitrateSelected1 = item.BitrateSelected1;
                    temp.FrameRateSource1 = item.FrameRateSource1;
                    temp.FrameRateSelected1 = item.FrameRateSelected1;
                    temp.SmartCodec1 = item.SmartCodec1;
                    temp.ResultionImg1 = Visibility.Collapsed;
                    temp.EncodingImg1 = Visibility.Collapsed;
                    temp.FrameRateImg1 = Visibility.Collapsed;
                    temp.DYNAMICImg1 = Visibility.Collapsed;


                    temp.EncodingSource2 = item.EncodingSource2;
                    temp.EncodingSelected2 = item.EncodingSelected2;

                    temp.ResultionSource2 = item.ResultionSource2;
                    temp.ResultionSelected2 = item.ResultionSelected2;
                    temp.BitrateSource2 = item.BitrateSource2;
                    temp.BitrateSelected2 = item.BitrateSelected2;
                    temp.FrameRateSource2 = item.FrameRateSource2;
                    temp.FrameRateSelected2 = item.FrameRateSelected2;
                    temp.SmartCodec2 = item.SmartCodec2;
                    temp.ResultionImg2 = Visibility.Collapsed;
                    temp.EncodingImg2 = Visibility.Collapsed;
                    temp.FrameRateImg2 = Visibility.Collapsed;
                    temp.DYNAMICImg2 = Visibility.Collapsed;
                    // Selected, the radio choice that allows a row to be edited, survives the
                    // rebuild.
                    temp.Selected = item.Selected;
                    temp.BitrateMax = item.BitrateMax;
                    temp.BitrateMin = item.BitrateMin;
                    temp.BitrateMax1 = item.BitrateMax1;
                    temp.BitrateMin1 = item.BitrateMin1;
                    temp.BitrateMax2 = item.BitrateMax2;
                    temp.BitrateMin2 = item.BitrateMin2;
                    // The Old fields are the baseline that VideoStreaming compares edits against,
                    // so they are copied unchanged.
                    temp.EncodingSelectedOld = item.EncodingSelectedOld;
                    temp.ResultionSelectedOld = item.ResultionSelectedOld;
                    temp.BitrateSelectedOld = item.BitrateSelectedOld;
                    temp.FrameRateSelectedOld = item.FrameRateSelectedOld;
                    temp.SmartCodecOld = item.SmartCodecOld;
                    temp.EncodingSelectedOld1 = item.EncodingSelectedOld1;
                    temp.ResultionSelectedOld1 = item.ResultionSelectedOld1;
                    temp.BitrateSelectedOld1 = item.BitrateSelectedOld1;
                    temp.FrameRateSelectedOld1 = item.FrameRateSelectedOld1;
                    temp.SmartCodecOld1 = item.SmartCodecOld1;
                    temp.EncodingSelectedOld2 = item.EncodingSelectedOld2;
                    temp.ResultionSelectedOld2 = item.ResultionSelectedOld2;
                    temp.BitrateSelectedOld2 = item.BitrateSelectedOld2;
                    temp.FrameRateSelectedOld2 = item.FrameRateSelectedOld2;
                    temp.SmartCodecOld2 = item.SmartCodecOld2;
                    lstDvc.Add(temp);
                }
            }

            this.DevcList = lstDvc;
            VideoStreamDevices = lstDvc;
        }
        /// <summary>
        /// Handles the view's expander. Only the Exper expander starts a scan, and the expander is
        /// collapsed again in every case, so each expand gesture starts one new scan.
        /// </summary>
        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender as Expander == basview.Exper)
            {
                this.ExperExpanded(null, null);
            }
            basview.Exper.IsExpanded = false;
        }
        /// 折叠框，展开时加载
        public void ExperExpanded(object sender, EventArgs e)
        {
            // Both lists are replaced before scanning, so rows and backup copies from an earlier
            // scan are not mixed with the new results.
            VideoStreamDevices = new List<VideoStreamDevice>();
            lstDvcStream = new List<VideoStreamDevice>();

            ShowViedeoStream("");
        }
        private void ShowViedeoStream(string strMac)
        {

            TabHeaderss = new List<string>();

            // Tab headers come from the first logged-in camera of this model in the device list;
            // the group stands for a ticked, logged-in one, so First finds it. If that camera
            // returns no profile, no scan is started.
            Device dev = DeviceList.devList.First(s => s.Model == Name && s.Logined);
            // A null profile result returns before any header is added, so no scan and no timer
            // start for this expand.
            if (dev.GetProfile() == null)
                return;
            // The tab count follows VideoProfileCurr.Length of this one camera. A camera with
            // three profiles gives three headers, and Search and VideoStreaming store and write
            // stream indexes 0 to 2 only.
            for (int i = 0; i < dev.VideoProfileCurr.Length; i++)
            {
                // The default header, for example Stream0, is kept when the resource lookup for
                // the key Stream0Res throws.
                string tabHeaderOper = string.Format("Stream{0}", i);
                string key = string.Format("Stream{0}Res", i);
                try
                {
                    tabHeaderOper = LogInterface.GetDynamicResByKey(key);
                }
                catch
                {
                }

                this.TabHeaderss.Add(tabHeaderOper);
            }

            // With no streams nothing is scanned, so DevcList stays as it was.
            if (TabHeaderss.Count > 0)
            {
                SelectTab(strMac);
            }
        }
        public void Stream(object obj, string strIndex)
        {
            int _nTabIndex = 0;
            int.TryParse(strIndex, out _nTabIndex);
        }
        /// 定时器时间一到，赋值到DevcList，并保存一份副本
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so it fires once per scan unless the check below
            // restarts it. Restore tests IsEnabled to know whether a scan is still pending.
            m_timeClost.Stop();
            // While scan threads are still running, the timer waits another interval.
            if (Volatile.Read(ref scanWorkers) > 0)
            {
                m_timeClost.Start();
                return;
            }

            // DevcList now points to the same list object as VideoStreamDevices, so in-place edits
            // show up in the grid after a refresh.
            DevcList = VideoStreamDevices;

            List<VideoStreamDevice> lstSnapshot;
            // The snapshot is taken under Discover.lockObj, so no late append from a Search worker
            // can change the list while it is being copied.
            lock (Discover.lockObj)
            {
                lstSnapshot = VideoStreamDevices.ToList();
            }
            // Each row is copied into lstDvcStream, which is appended to rather than cleared.
            // ExperExpanded and Restore give it a fresh list before each fill.
            foreach (VideoStreamDevice item in lstSnapshot)
            {
                VideoStreamDevice temp = new VideoStreamDevice();
                temp.ID = item.ID;
                temp.Guid = item.Guid;
                temp.Model = item.Model;
                temp.IsHoneywill = item.IsHoneywill;
                temp.IpAddr = item.IpAddr;
                temp.MacAddr = item.MacAddr;
                temp.Version = item.Version;
                temp.Status = item.Status;
                temp.LoginName = item.LoginName;
                temp.LoginPSWD = item.LoginPSWD;
                temp.Logined = item.Logined;
                temp.HostName = item.HostName;
                temp.FirmwareVersion = item.FirmwareVersion;

                temp.IsSelected = item.IsSelected;
                temp.IsFactoryDefault = item.IsFactoryDefault;
                temp.IsPTZ = item.IsPTZ;
                temp.HostName = item.HostName;
                temp.IsOnVifMode = item.IsOnVifMode;
                temp.IsSameSubnet = item.IsSameSubnet;
                temp.IsMotionSelected = item.IsMotionSelected;

                temp.ProgressFrom = item.ProgressFrom;
                temp.ProgressStatus = item.ProgressStatus;
                temp.ProgressValue = item.ProgressValue;
                temp.ProgressStart = item.ProgressStart;

                temp.EncodingSource = item.EncodingSource;
                temp.EncodingSelected = item.EncodingSelected;

                temp.ResultionSource = item.ResultionSource;
                temp.ResultionSelected = item.ResultionSelected;
                temp.BitrateSource = item.BitrateSource;
                temp.BitrateSelected = item.BitrateSelected;
                temp.FrameRateSource = item.FrameRateSource;
                temp.FrameRateSelected = item.FrameRateSelected;
                temp.SmartCodec = item.SmartCodec;
                // Unlike FilterAllDevice, this copy keeps the changed-field markers as they are.
                temp.ResultionImg = item.ResultionImg;
                temp.EncodingImg = item.EncodingImg;
                temp.FrameRateImg = item.FrameRateImg;
                temp.DYNAMICImg = item.DYNAMICImg;


                temp.EncodingSource1 = item.EncodingSource1;
                temp.EncodingSelected1 = item.EncodingSelected1;

                temp.ResultionSource1 = item.ResultionSource1;
                temp.ResultionSelected1 = item.ResultionSelected1;
                temp.BitrateSource1 = item.BitrateSource1;
                temp.BitrateSelected1 = item.BitrateSelected1;
                temp.FrameRateSource1 = item.FrameRateSource1;
                temp.FrameRateSelected1 = item.FrameRateSelected1;
                temp.SmartCodec1 = item.SmartCodec1;
                temp.ResultionImg1 = item.ResultionImg1;
                temp.EncodingImg1 = item.EncodingImg1;
                temp.FrameRateImg1 = item.FrameRateImg1;
                temp.DYNAMICImg1 = item.DYNAMICImg1;


                temp.EncodingSource2 = item.EncodingSource2;
                temp.EncodingSelected2 = item.EncodingSelected2;

                temp.ResultionSource2 = item.ResultionSource2;
                temp.ResultionSelected2 = item.ResultionSelected2;
                temp.BitrateSource2 = item.BitrateSource2;
                temp.BitrateSelected2 = item.BitrateSelected2;
                temp.FrameRateSource2 = item.FrameRateSource2;
                temp.FrameRateSelected2 = item.FrameRateSelected2;
                temp.SmartCodec2 = item.SmartCodec2;
                temp.ResultionImg2 = item.ResultionImg2;
                temp.EncodingImg2 = item.EncodingImg2;
                temp.FrameRateImg2 = item.FrameRateImg2;
                temp.DYNAMICImg2 = item.DYNAMICImg2;
                // For encoding, resolution, frame rate and smart codec, the backup takes the row's
                // current selections as its baseline. The bitrate baseline is copied from the
                // row's own Old field instead.
                temp.EncodingSelectedOld = item.EncodingSelected;
                temp.ResultionSelectedOld = item.ResultionSelected;
                temp.BitrateSelectedOld = item.BitrateSelectedOld;
                temp.FrameRateSelectedOld = item.FrameRateSelected;
                temp.SmartCodecOld = item.SmartCodec;

                temp.EncodingSelectedOld1 = item.EncodingSelected1;
                temp.ResultionSelectedOld1 = item.ResultionSelected1;
                temp.BitrateSelectedOld1 = item.BitrateSelectedOld1;
                temp.FrameRateSelectedOld1 = item.FrameRateSelected1;
                temp.SmartCodecOld1 = item.SmartCodec1;

                temp.EncodingSelectedOld2 = item.EncodingSelected2;
                temp.ResultionSelectedOld2 = item.ResultionSelected2;
                temp.BitrateSelectedOld2 = item.BitrateSelectedOld2;
                temp.FrameRateSelectedOld2 = item.FrameRateSelected2;
                temp.SmartCodecOld2 = item.SmartCodec2;
                temp.BitrateMax = item.BitrateMax;
                temp.BitrateMin = item.BitrateMin;
                temp.BitrateMax1 = item.BitrateMax1;
                temp.BitrateMin1 = item.BitrateMin1;
                temp.BitrateMax2 = item.BitrateMax2;
                temp.BitrateMin2 = item.BitrateMin2;
                lstDvcStream.Add(temp);
            }
        }
        /// <summary>
        /// Queues one scan per ticked camera of this model and starts min(queue length, 10)
        /// threads. For 14 cameras that is 10 threads sharing 14 items; for 3 cameras it is 3
        /// threads. The scan timer starts even when no camera qualifies, and timer1_Tick then
        /// publishes whatever the workers added, possibly nothing.
        /// </summary>
        public void SelectTab(string strMac)
        {
            List<Device> DevcList = DeviceList.devList;
            // All scans of this run share one log task id, which each Param carries.
            var logId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Video_Stream, "Success", LogInterface.GetDynamicResByKey("LogScanningRes"));
            // Bitrate errors from earlier edits are dropped because the rows they refer to are
            // about to be replaced.
            ErrorDic = new Dictionary<string, int>();
            if (DevcList != null && DevcList.Count() > 0)
            {
                foreach (var item in DevcList)
                {
                    if (item.IsSelected == true && item.Model == Name)
                    {
                        Param info = new Param();
                        info.TaskId = logId;
                        info.device = item;
                        myQueue.Enqueue(info);
                    }
                }
                // The count is read from the shared static queue, so items another instance left
                // waiting there are included before the cap of ten threads is applied.
                int TaskCount = myQueue.Count();
                if (TaskCount >= 10)
                {
                    TaskCount = 10;
                }
                for (int i = 0; i < TaskCount; i++)
                {
                    Thread thread = new Thread(new ThreadStart(Run));
                    thread.Name = "DeviceInit" + i;
                    thread.IsBackground = true;
                    // Incremented before Start, so timer1_Tick cannot see zero in the gap between
                    // starting a thread and that thread's first step.
                    Interlocked.Increment(ref scanWorkers);
                    thread.Start();
                }
            }
            this.m_timeClost.Start();
        }


        /// <summary>
        /// Worker loop: takes items until the queue is empty, then lowers scanWorkers. An exception
        /// from one camera is swallowed, so that camera gets no row while the other cameras
        /// continue.
        /// </summary>
        private void Run()
        {
            object recoverInfo;
            while (myQueue.TryDequeue(out recoverInfo))
            {
                try
                {
                    Search(recoverInfo);
                }
                catch (Exception)
                { }
            }
            Interlocked.Decrement(ref scanWorkers);

        }
        /// <summary>
        /// Reads every stream profile of one camera into a new row and appends it. The device calls
        /// run outside the lock and only the final Add is locked, so the workers query their
        /// cameras in parallel.
        /// </summary>
        private void Search(object obj)
        {
            Device item = (obj as Param).device;
            VideoStreamDevice temp = new VideoStreamDevice();
            temp.ID = item.ID;
            temp.Guid = item.Guid;
            temp.Model = item.Model;
            temp.IsHoneywill = item.IsHoneywill;
            temp.IpAddr = item.IpAddr;
            temp.MacAddr = item.MacAddr;
            temp.Version = item.Version;
            temp.Status = item.Status;
            temp.LoginName = item.LoginName;
            temp.LoginPSWD = item.LoginPSWD;
            temp.Logined = item.Logined;
            temp.HostName = item.HostName;
            temp.FirmwareVersion = item.FirmwareVersion;

            temp.IsSelected = item.IsSelected;
            temp.IsFactoryDefault = item.IsFactoryDefault;
            temp.IsPTZ = item.IsPTZ;
            temp.HostName = item.HostName;
            temp.IsOnVifMode = item.IsOnVifMode;
            temp.IsSameSubnet = item.IsSameSubnet;
            temp.IsMotionSelected = item.IsMotionSelected;

            temp.ProgressFrom = item.ProgressFrom;
            temp.ProgressStatus = item.ProgressStatus;
            temp.ProgressValue = item.ProgressValue;
            temp.ProgressStart = item.ProgressStart;


            #region 添加视频流类型
            // When GetProfile returns null, the row is still added, carrying only the identity and
            // progress fields.
            if (item.GetProfile() != null)
            {
                for (int i = 0; i < item.VideoProfileCurr.Count(); i++)
                {
                    bool _SmartCodecConfig;
                    string[] resCurrData = null;
                    string resolutionCurr = string.Empty;
                    string frameRateCurr = string.Empty;
                    // The encodings offered for this profile, used as the source of the encoding
                    // drop-down.
                    string[] Encodings = item.GetEncodingOptions(item.VideoProfileCurr[i].VideoProfileToken);

                    EncodingConfiguration deviceInfoCurr = item.GetVideoEncodingConfiguration(item.VideoProfileCurr[i].VideoProfileName, item.VideoProfileCurr[i].VideoProfileToken);
                    // The resolution text is width*height, so 1920 and 1080 give 1920*1080.
                    // VideoStreaming later splits the chosen value on the same '*'.
                    resolutionCurr = deviceInfoCurr.width.ToString() + "*" + deviceInfoCurr.heigh.ToString();
                    frameRateCurr = deviceInfoCurr.FrameRate.ToString();

                    // A return of 1 means smart codec is on. A return of 0, or any other value, is
                    // treated as off.
                    int aa = item.GetSmartCodecConfig(item.VideoProfileCurr[i].VideoProfileToken);
                    if (aa == 1)
                    {
                        _SmartCodecConfig = true;
                    }
                    else if (aa == 0)
                    {
                        _SmartCodecConfig = false;
                    }
                    else

                    {
                        _SmartCodecConfig = false;
                    }
                    string enCodingCurr = deviceInfoCurr.EncodingType;
                    List<string> frameOptions = null;
                    int bitrateMax_Curr = 0;
                    int bitrateMin_Curr = 0;
                    // Option ranges are fetched only when an encoding type is set. Otherwise the
                    // resolution source is a one-element array with a null entry, the frame-rate
                    // options stay null and both bitrate limits stay 0.
                    if (enCodingCurr.Length > 0)
                    {
                        EncodingOptions encodingOption = item.GetEncodingConfigurationOptions(item.VideoProfileCurr[i].VideoProfileToken, enCodingCurr);
                        resCurrData = encodingOption.Resolutions;
                        List<string> frameList = new List<string>();
                        if (encodingOption.FrameRates != null)
                        {
                            foreach (var process in encodingOption.FrameRates)
                            {
                                string frameRate = process.ToString();
                                frameList.Add(frameRate);
                            }
                        }
                        frameOptions = frameList;
                        // These limits drive the range check in Bitrate_TextChanged for this
                        // stream.
                        bitrateMax_Curr = encodingOption.BitrateMax;
                        bitrateMin_Curr = encodingOption.BitrateMin;
                    }
                    else
                    {
                        resCurrData = new string[1];
                    }
                    // Only indexes 0 to 2 are stored. A fourth profile is still queried from the
                    // device, but its values are dropped.
                    if (i == 0)
                    {
                        temp.EncodingSource = Encodings;
                        temp.EncodingSelected = enCodingCurr;

                        temp.ResultionSource = resCurrData;
                        temp.ResultionSelected = resolutionCurr;
                        // The bitrate source holds only the current value.
                        temp.BitrateSource = new int[] { deviceInfoCurr.Bitrate };
                        temp.BitrateSelected = deviceInfoCurr.Bitrate;
                        temp.FrameRateSource = frameOptions;
                        temp.FrameRateSelected = frameRateCurr;

                        temp.SmartCodec = _SmartCodecConfig;

                        temp.ResultionImg = Visibility.Collapsed;
                        temp.EncodingImg = Visibility.Collapsed;
                        temp.FrameRateImg = Visibility.Collapsed;
                        temp.DYNAMICImg = Visibility.Collapsed;
                        // The Old fields record the values read from the camera. VideoStreaming
                        // writes a stream only when the edited values differ from them.
                        temp.EncodingSelectedOld = enCodingCurr;
                        temp.ResultionSelectedOld = resolutionCurr;
                        temp.BitrateSelectedOld = deviceInfoCurr.Bitrate;
                        temp.FrameRateSelectedOld = frameRateCurr;

                        temp.SmartCodecOld = _SmartCodecConfig;
                        temp.BitrateMax = bitrateMax_Curr;
                        temp.BitrateMin = bitrateMin_Curr;
                    }
                    else if (i == 1)
                    {
                        temp.EncodingSource1 = Encodings;
                        temp.EncodingSelected1 = enCodingCurr;

                        temp.ResultionSource1 = resCurrData;
                        temp.ResultionSelected1 = resolutionCurr;
                        temp.BitrateSource1 = new int[] { deviceInfoCurr.Bitrate };
                        temp.BitrateSelected1 = deviceInfoCurr.Bitrate;
                        temp.FrameRateSource1 = frameOptions;
                        temp.FrameRateSelected1 = frameRateCurr;

                        temp.SmartCodec1 = _SmartCodecConfig;

                        temp.ResultionImg1 = Visibility.Collapsed;
                        temp.EncodingImg1 = Visibility.Collapsed;
                        temp.FrameRateImg1 = Visibility.Collapsed;
                        temp.DYNAMICImg1 = Visibility.Collapsed;
                        temp.EncodingSelectedOld1 = enCodingCurr;
                        temp.ResultionSelectedOld1 = resolutionCurr;
                        temp.BitrateSelectedOld1 = deviceInfoCurr.Bitrate;
                        temp.FrameRateSelectedOld1 = frameRateCurr;

                        temp.SmartCodecOld1 = _SmartCodecConfig;
                        temp.BitrateMax1 = bitrateMax_Curr;
                        temp.BitrateMin1 = bitrateMin_Curr;
                    }
                    else if (i == 2)
                    {
                        temp.EncodingSource2 = Encodings;
                        temp.EncodingSelected2 = enCodingCurr;

                        temp.ResultionSource2 = resCurrData;
                        temp.ResultionSelected2 = resolutionCurr;
                        temp.BitrateSource2 = new int[] { deviceInfoCurr.Bitrate };
                        temp.BitrateSelected2 = deviceInfoCurr.Bitrate;
                        temp.FrameRateSource2 = frameOptions;
                        temp.FrameRateSelected2 = frameRateCurr;

                        temp.SmartCodec2 = _SmartCodecConfig;

                        temp.ResultionImg2 = Visibility.Collapsed;
                        temp.EncodingImg2 = Visibility.Collapsed;
                        temp.FrameRateImg2 = Visibility.Collapsed;
                        temp.DYNAMICImg2 = Visibility.Collapsed;
                        temp.EncodingSelectedOld2 = enCodingCurr;
                        temp.ResultionSelectedOld2 = resolutionCurr;
                        temp.BitrateSelectedOld2 = deviceInfoCurr.Bitrate;
                        temp.FrameRateSelectedOld2 = frameRateCurr;

                        temp.SmartCodecOld2 = _SmartCodecConfig;
                        temp.BitrateMax2 = bitrateMax_Curr;
                        temp.BitrateMin2 = bitrateMin_Curr;
                    }
                }
            }
            #endregion
            // This lock is shared with FilterAllDevice and with the snapshot in timer1_Tick.
            lock (Discover.lockObj)
            {
                this.VideoStreamDevices.Add(temp);
            }
        }
        /// <summary>
        /// Undo: drops pending edits and errors. Only after the scan timer has stopped does it swap
        /// the backup in and publish it by calling timer1_Tick, which also builds a new backup from
        /// those rows so a later Restore still has one. While a scan is pending, or lstDvcStream is
        /// null, the rows stay as they are.
        /// </summary>
        public void Restore(object sender, EventArgs e)
        {
            keyValues = new List<KeyValue>();
            ErrorDic = new Dictionary<string, int>();
            if (lstDvcStream != null && !m_timeClost.IsEnabled)
            {
                // An empty list is shown first, so the grid drops the edited rows before the
                // restored ones appear.
                DevcList = new List<VideoStreamDevice>();
                VideoStreamDevices = lstDvcStream;
                // Emptied so that timer1_Tick can refill it from the restored rows.
                lstDvcStream = new List<VideoStreamDevice>();
                timer1_Tick(null, null);
            }
        }
        /// <summary>
        /// Created by each Apply; its single tick comes 4 seconds later.
        /// </summary>
        private DispatcherTimer m_time2;
        bool aWait = false;
        /// 4秒后重新加载一遍
        private void timer2_Tick(object sender, EventArgs e)
        {
            // Fires only once. It clears pending edits and sets lstDvcStream to null, so Restore
            // does nothing until a new expand gives it a list. It then calls OnLoaded for a fresh
            // scan timer; the rows are read again only when the panel is next expanded.
            m_time2.Stop();
            aWait = false;
            keyValues = new List<KeyValue>();
            lstDvcStream = null;
            OnLoaded();
        }
        /// <summary>
        /// Queues one write per chosen camera and per stream tab that has at least one edit. With
        /// SaveAllDevice, 4 ticked cameras and edits on streams 0 and 2, that is 8 items run by
        /// min(8, 10) = 8 threads. Each chosen camera's progress is reset before the workers start.
        /// The 4-second follow-up timer starts even when there are no edits.
        /// </summary>
        public void Apply(object sender, EventArgs e)
        {
            if (keyValues != null && keyValues.Count > 0)
            {
                // One log task groups the results of every write in this apply.
                var logId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Video_Stream, "Success", LogInterface.GetDynamicResByKey("NotifyDevSuccSetRes"));
                List<Device> DevcList = new List<Device>();
                // Saving to all cameras takes every ticked camera of this model, the rows the scan
                // read (the writes fall back to their values). The single-camera path uses the MAC
                // of the first edit.
                if (SaveAllDevice)
                {
                    DevcList = DeviceList.devList.FindAll(x => { return x.Model == this.Name && x.IsSelected; });
                }
                else
                { 

                    // Matches MacAddrUpper against the MAC stored with the first edit. A radio
                    // switch clears all edits, so every edit on this path carries the same MAC.
                    DevcList = DeviceList.devList.FindAll(x => x.MacAddrUpper==keyValues[0].Mac);
                }
                foreach (var item in DevcList)
                {

                    for (int i = 0; i < TabHeaderss.Count(); i++)
                    {
                        // A stream index is queued only if some edit carries that TabIndex. The
                        // edit's MAC is not compared here.
                        if (keyValues.FirstOrDefault(x => x.TabIndex == i) != null)
                        {
                            Param1 info = new Param1();
                            info.Guid = item.Guid;
                            info.TaskId = logId;
                            info.streamIDCurr = i;
                            myQueue.Enqueue(info);
                        }
                      
                    }
                    var devinfo = DeviceList.devList.FirstOrDefault(x => { return x.Guid.Equals(item.Guid); });
                    if (devinfo != null)
                    {
                        // The progress source and value are set before the write workers start.
                        devinfo.ProgressFrom = "VedioSetting";
                        devinfo.ProgressValue = 0;
                    }
                }
                // Counted from the shared queue, so any items still waiting there are included
                // before the cap of ten.
                int TaskCount = myQueue.Count();
                if (TaskCount >= 10)
                {
                    TaskCount = 10;
                }
                // Write workers do not change scanWorkers, so the scan timer does not wait for
                // them.
                for (int i = 0; i < TaskCount; i++)
                {
                    Thread thread = new Thread(new ThreadStart(Run1));
                    thread.Name = "VedioSetting" + i;
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            this.m_time2 = new DispatcherTimer();
            this.m_time2.Interval = TimeSpan.FromMilliseconds(4000);
            this.m_time2.Tick += timer2_Tick;
            this.m_time2.Start();
        }
        /// <summary>
        /// Runs VideoStreaming for each item until the shared queue is empty.
        /// </summary>
        private void Run1()
        {
            object recoverInfo;
            while (myQueue.TryDequeue(out recoverInfo))
            {

                VideoStreaming(recoverInfo);
            }
        }
        /// <summary>
        /// Writes one stream of one camera. Each field takes the pending edit for its key, for
        /// example Resultion1 for stream 1, or else the row's Old baseline. Edits are matched by
        /// key only, so with SaveAllDevice a value edited on one row is written to every chosen
        /// camera. When all five values equal the baseline, the method returns without writing,
        /// logging or setting LastOperate.
        /// </summary>
        private void VideoStreaming(object obj)
        {
            #region
            Param1 str = obj as Param1;
            Device dvc = DeviceList.devList.FirstOrDefault(s => s.Guid == str.Guid);
            if (dvc != null)
            {
                EncodingConfiguration deviceInfoCurr = null;
                // streamIDCurr comes from a tab index below TabHeaderss.Count, which was taken
                // from the stream count of one camera of this model.
                VideoProfile token2 = dvc.VideoProfileCurr[(str.streamIDCurr)];
                // This row supplies the Old baselines. It is found by MAC in the current working
                // list.
                VideoStreamDevice item = VideoStreamDevices.FirstOrDefault(s => s.MacAddrUpper == dvc.MacAddrUpper);
                if (token2 != null)
                {
                    // The camera's current configuration is read first, so any field not
                    // overwritten below goes back to the camera unchanged.
                    deviceInfoCurr = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).GetVideoEncodingConfiguration(token2.VideoProfileName, token2.VideoProfileToken);
                    string resolutionCurr = string.Empty;
                    bool _getSmartCodecConfig = false;

                    bool isEdit = false;
                    // Receives the parsed bitrate. An edit that does not parse, such as 12a, falls
                    // back to the baseline bitrate.
                    int bitrateParsed = 0;
                    if (str.streamIDCurr==0)
                    {
                        resolutionCurr = keyValues.FirstOrDefault(x => x.Key == "Resultion") == null ? item.ResultionSelectedOld : keyValues.FirstOrDefault(x => x.Key == "Resultion").Value;
                        deviceInfoCurr.EncodingType = keyValues.FirstOrDefault(x => x.Key == "Encoding") == null ? item.EncodingSelectedOld : keyValues.FirstOrDefault(x => x.Key == "Encoding").Value;
                        // int.Parse throws if the chosen or baseline frame rate is not an integer
                        // string.
                        deviceInfoCurr.FrameRate = int.Parse(keyValues.FirstOrDefault(x => x.Key == "FrameRate") == null ? item.FrameRateSelectedOld : keyValues.FirstOrDefault(x => x.Key == "FrameRate").Value);
                        deviceInfoCurr.Bitrate = keyValues.FirstOrDefault(x => x.Key == "Bitrate") == null || !int.TryParse(keyValues.FirstOrDefault(x => x.Key == "Bitrate").Value, out bitrateParsed) ? item.BitrateSelectedOld : bitrateParsed;
                        // Smart codec is turned on only by the exact string True.
                        _getSmartCodecConfig = keyValues.FirstOrDefault(x => x.Key == "DYNAMIC") == null ? (item.SmartCodecOld == true ? true : false) : (keyValues.FirstOrDefault(x => x.Key == "DYNAMIC").Value == "True" ? true : false);
                        // isEdit gates the separate smart codec write, so that call is made only
                        // when the setting actually changes.
                        if (_getSmartCodecConfig!=item.SmartCodecOld)
                        {
                            isEdit = true;
                        }
                        // No change on this stream, so it returns before any device call. For
                        // example, an edit that sets Bitrate back to its read value of 4096 ends
                        // here.
                        if (deviceInfoCurr.EncodingType == item.EncodingSelectedOld && deviceInfoCurr.FrameRate == int.Parse(item.FrameRateSelectedOld) && _getSmartCodecConfig == item.SmartCodecOld && resolutionCurr == item.ResultionSelectedOld && deviceInfoCurr.Bitrate == item.BitrateSelectedOld)
                        {
                            return;
                        }
                    }
                    else if (str.streamIDCurr == 1)
                    {
                        resolutionCurr = keyValues.FirstOrDefault(x => x.Key == "Resultion1") == null ? item.ResultionSelectedOld1 : keyValues.FirstOrDefault(x => x.Key == "Resultion1").Value;
                        deviceInfoCurr.EncodingType = keyValues.FirstOrDefault(x => x.Key == "Encoding1") == null ? item.EncodingSelectedOld1 : keyValues.FirstOrDefault(x => x.Key == "Encoding1").Value;
                        deviceInfoCurr.FrameRate = int.Parse(keyValues.FirstOrDefault(x => x.Key == "FrameRate1") == null ? item.FrameRateSelectedOld1 : keyValues.FirstOrDefault(x => x.Key == "FrameRate1").Value);
                        deviceInfoCurr.Bitrate = keyValues.FirstOrDefault(x => x.Key == "Bitrate1") == null || !int.TryParse(keyValues.FirstOrDefault(x => x.Key == "Bitrate1").Value, out bitrateParsed) ? item.BitrateSelectedOld1 : bitrateParsed;
                        _getSmartCodecConfig = keyValues.FirstOrDefault(x => x.Key == "DYNAMIC1") == null ? (item.SmartCodecOld1 == true ? true : false) : (keyValues.FirstOrDefault(x => x.Key == "DYNAMIC1").Value == "True" ? true : false);
                        if (_getSmartCodecConfig != item.SmartCodecOld1)
                        {
                            isEdit = true;
                        }
                        if (deviceInfoCurr.EncodingType == item.EncodingSelectedOld1 && deviceInfoCurr.FrameRate == int.Parse(item.FrameRateSelectedOld1) && _getSmartCodecConfig == item.SmartCodecOld1 && resolutionCurr == item.ResultionSelectedOld1 && deviceInfoCurr.Bitrate == item.BitrateSelectedOld1)
                        {
                            return;
                        }
                    }
                    else if (str.streamIDCurr == 2)
                    {
                        resolutionCurr = keyValues.FirstOrDefault(x => x.Key == "Resultion2") == null ? item.ResultionSelectedOld2 : keyValues.FirstOrDefault(x => x.Key == "Resultion2").Value;
                        deviceInfoCurr.EncodingType = keyValues.FirstOrDefault(x => x.Key == "Encoding2") == null ? item.EncodingSelectedOld2 : keyValues.FirstOrDefault(x => x.Key == "Encoding2").Value;
                        deviceInfoCurr.FrameRate = int.Parse(keyValues.FirstOrDefault(x => x.Key == "FrameRate2") == null ? item.FrameRateSelectedOld2 : keyValues.FirstOrDefault(x => x.Key == "FrameRate2").Value);
                        deviceInfoCurr.Bitrate = keyValues.FirstOrDefault(x => x.Key == "Bitrate2") == null || !int.TryParse(keyValues.FirstOrDefault(x => x.Key == "Bitrate2").Value, out bitrateParsed) ? item.BitrateSelectedOld2 : bitrateParsed;
                        _getSmartCodecConfig = keyValues.FirstOrDefault(x => x.Key == "DYNAMIC2") == null ? (item.SmartCodecOld2 == true ? true : false) : (keyValues.FirstOrDefault(x => x.Key == "DYNAMIC2").Value == "True" ? true : false);
                        if (_getSmartCodecConfig != item.SmartCodecOld2)
                        {
                            isEdit = true;
                        }
                        if (deviceInfoCurr.EncodingType == item.EncodingSelectedOld2 && deviceInfoCurr.FrameRate == int.Parse(item.FrameRateSelectedOld2) && _getSmartCodecConfig == item.SmartCodecOld2 && resolutionCurr == item.ResultionSelectedOld2 && deviceInfoCurr.Bitrate == item.BitrateSelectedOld2)
                        {
                            return;
                        }
                    }

                    // For 1280*720 this gives width 1280 and height 720. If the first part fails
                    // to parse, the camera is not written and a failure is logged.
                    string[] resoutioncurr = resolutionCurr.Split('*');
                    int wid = 0;
                    int height = 0;
                    if (int.TryParse(resoutioncurr[0], out wid) && int.TryParse(resoutioncurr[1], out height))
                    {
                            deviceInfoCurr.width = int.Parse(resoutioncurr[0]);
                            deviceInfoCurr.heigh = int.Parse(resoutioncurr[1]);
                            int ret = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(token2.VideoProfileName, token2.VideoProfileToken, deviceInfoCurr);
                            // Stays 0 when smart codec is unchanged, so success then depends on
                            // ret alone.
                            int ret3 = 0;
                            if (isEdit)
                            {
                                ret3 = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(token2.VideoProfileToken, _getSmartCodecConfig);
                            }
                                                       
                            // Success on both writes sets ProgressResult to 0 and marks the
                            // device's video stream as written.
                            if (ret == 0 && ret3 == 0)
                            {
                            dvc.ProgressResult = 0;
                            LogDetail logSetting = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                            List<LogDetail> logSettings = new List<LogDetail>();
                            logSettings.Add(logSetting);
                            LogInterface.GetInstance().AddLogDetails(str.TaskId, logSettings);
                            dvc.IsVideoStreamSuceess = true;
                        }
                            else if (ret == 0 && ret3 !=0)
                            {
                            LogDetail logSetting = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                            List<LogDetail> logSettings = new List<LogDetail>();
                            logSettings.Add(logSetting);
                            LogInterface.GetInstance().AddLogDetails(str.TaskId, logSettings);
                            dvc.IsVideoStreamSuceess = false;
                        }
                        else
                        {
                            LogDetail logSetting = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                            List<LogDetail> logSettings = new List<LogDetail>();
                            logSettings.Add(logSetting);
                            LogInterface.GetInstance().AddLogDetails(str.TaskId, logSettings);
                            dvc.IsVideoStreamSuceess = false;
                        }
                    }
                    else
                    {
                        LogDetail logSetting = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                        List<LogDetail> logSettings = new List<LogDetail>();
                        logSettings.Add(logSetting);
                        LogInterface.GetInstance().AddLogDetails(str.TaskId, logSettings);
                        dvc.IsVideoStreamSuceess = false;
                    }
                     // Set on every path that attempted a write or failed on the resolution. The
                     // early returns above skip it.
                     dvc.LastOperate = "LiveViewSet";
                }
            }
            #endregion

        }
        /// 保存绑定Bitrate_TextChanged文本框输入带的参数 
        public void Bitrate_TextChanged(string Mac, string Name, string SelectValue)
        {
            // Handles bitrate text for stream 0, 1 or 2, chosen by Name. Text that does not parse
            // becomes 0 and is checked as 0. Only the row chosen with the radio button is edited.
            // Example: with BitrateMin 32 and BitrateMax 8192, typing 10000 colours the box red,
            // sets Range to 32~8192, adds an ErrorDic entry and disables Save; typing 4096
            // afterwards removes the entry and enables Save again.
            if (Mac != null)
            {
                int value = 0;
                int.TryParse(SelectValue, out value);
                var modelCurr = VideoStreamDevices.FirstOrDefault(x => x.MacAddrUpper.Equals(Mac.ToString()));
                int tabIndex = 0;
                if (modelCurr != null && modelCurr.Selected)
                {


                    switch (Name.ToString())
                    {
                        case "Bitrate":
                            tabIndex = 0;
                            modelCurr.BitrateSelectedImg = Visibility.Visible;
                            modelCurr.BitrateSelected = value;
                            int outValue = 0;
                            // The old error for this host and stream is removed first, so the
                            // check below can add it again without a duplicate key.
                            if (ErrorDic.TryGetValue(modelCurr.HostName, out outValue))
                            {
                                this.ErrorDic.Remove(modelCurr.HostName);
                            }
                            if (value > modelCurr.BitrateMax || value < modelCurr.BitrateMin)
                            {
                                // The range popup opens only when the edited stream is the tab
                                // currently shown.
                                if (CurShowIndex==0)
                                {
                                    modelCurr.IsOpen=true;
                                }
                                else
                                {
                                    modelCurr.IsOpen=false;
                                }
                                modelCurr.BitrateColor = "Red";
                                modelCurr.Range = string.Format("{0}~{1}", modelCurr.BitrateMin, modelCurr.BitrateMax);
                                this.ErrorDic.Add(modelCurr.HostName, 0);
                            }
                            else
                            {
                                modelCurr.IsOpen=false;
                                modelCurr.BitrateColor = "#E0E0E0";
                            }
                            break;
                        case "Bitrate1":
                            tabIndex = 1;
                            modelCurr.BitrateSelectedImg1 = Visibility.Visible;
                            modelCurr.BitrateSelected1 = value;
                            int outValue1 = 0;
                            if (ErrorDic.TryGetValue(modelCurr.HostName+ "1", out outValue1))
                            {
                                this.ErrorDic.Remove(modelCurr.HostName + "1");
                            }
                            if (value > modelCurr.BitrateMax1 || value < modelCurr.BitrateMin1)
                            {
                                if (CurShowIndex == 1)
                                {
                                    modelCurr.IsOpen1 = true;
                                }
                                else
                                {
                                    modelCurr.IsOpen1 = false;
                                }
                                modelCurr.BitrateColor1 = "Red";
                                modelCurr.Range1 = string.Format("{0}~{1}", modelCurr.BitrateMin1, modelCurr.BitrateMax1);
                                this.ErrorDic.Add(modelCurr.HostName + "1", 0);
                            }
                            else
                            {
                                modelCurr.IsOpen1 = false;
                                modelCurr.BitrateColor1 = "#E0E0E0";
                            }
                            break;
                        case "Bitrate2":
                            tabIndex = 2;
                            modelCurr.BitrateSelectedImg2 = Visibility.Visible;
                            modelCurr.BitrateSelected2 = value;
                            int outValue2 = 0;
                            if (ErrorDic.TryGetValue(modelCurr.HostName + "2", out outValue2))
                            {
                                this.ErrorDic.Remove(modelCurr.HostName + "2");
                            }
                            if (value > modelCurr.BitrateMax2 || value < modelCurr.BitrateMin2)
                            {
                                if (CurShowIndex == 2)
                                {
                                    modelCurr.IsOpen2 = true;
                                }
                                else
                                {
                                    modelCurr.IsOpen2 = false;
                                }
                                modelCurr.BitrateColor2 = "Red";
                                modelCurr.Range2 = string.Format("{0}~{1}", modelCurr.BitrateMin2, modelCurr.BitrateMax2);
                                this.ErrorDic.Add(modelCurr.HostName + "2", 0);
                            }
                            else
                            {
                                modelCurr.IsOpen2 = false;
                                modelCurr.BitrateColor2 = "#E0E0E0";
                            }
                            break;
                        default:
                            break;
                    }
                    // The raw text is stored even when it is out of range. The error entry keeps
                    // Save disabled until the value is corrected.
                    KeyValue k = this.keyValues.FirstOrDefault(x => x.Key == Name && x.Mac == Mac.ToString());
                    if (k == null)
                    {
                        keyValues.Add(new KeyValue { Mac = Mac.ToString(), Key = Name, Value = SelectValue, TabIndex= tabIndex });
                    }
                    else
                    {
                        k.Value = SelectValue;
                    }
                    if (ErrorDic.Count > 0)
                    {
                        EnableSave = false;
                    }
                    else
                    {
                        EnableSave = true;
                    }
                    // Swapping to an empty list and back makes the grid read again the rows whose
                    // fields were changed in place.
                    this.DevcList = new List<VideoStreamDevice>();
                    Thread.Sleep(1);
                    this.DevcList = VideoStreamDevices;
                    
                }
            }
        }


        /// 保存绑定下拉列表Resultion参数 
        public void Resultion_SelectionChanged(string Mac, string Name, string SelectValue)
        {
            // Handles drop-down and radio changes. For the selected row, Name picks the field and
            // stream; for example, FrameRate1 sets stream 1's frame rate and records an edit with
            // TabIndex 1. Choosing another row with the radio button selects it, clears Selected
            // on all other rows and drops every pending edit, so edits never span two rows.
            var modelCurr = VideoStreamDevices.FirstOrDefault(x => x.MacAddrUpper.Equals(Mac));
            int tabIndex = 0;
            if (modelCurr != null)
            {
                if (modelCurr.Selected)
                {
                    switch (Name)
                    {
                        case "Resultion":
                            tabIndex = 0;
                            modelCurr.ResultionImg = Visibility.Visible;
                            modelCurr.ResultionSelected = SelectValue;
                            break;
                        case "Resultion1":
                            tabIndex = 1;
                            modelCurr.ResultionImg1 = Visibility.Visible;
                            modelCurr.ResultionSelected1 = SelectValue;
                            break;
                        case "Resultion2":
                            tabIndex = 2;
                            modelCurr.ResultionImg2 = Visibility.Visible;
                            modelCurr.ResultionSelected2 = SelectValue;
                            break;
                        case "FrameRate":
                            tabIndex = 0;
                            modelCurr.FrameRateImg = Visibility.Visible;
                            modelCurr.FrameRateSelected = SelectValue;
                            break;
                        case "FrameRate1":
                            tabIndex = 1;
                            modelCurr.FrameRateImg1 = Visibility.Visible;
                            modelCurr.FrameRateSelected1 = SelectValue;
                            break;
                        case "FrameRate2":
                            tabIndex = 2;
                            modelCurr.FrameRateImg2 = Visibility.Visible;
                            modelCurr.FrameRateSelected2 = SelectValue;
                            break;
                        case "Encoding":
                            tabIndex = 0;
                            modelCurr.EncodingImg = Visibility.Visible;
                            modelCurr.EncodingSelected = SelectValue;
                            break;
                        case "Encoding1":
                            tabIndex = 1;
                            modelCurr.EncodingImg1 = Visibility.Visible;
                            modelCurr.EncodingSelected1 = SelectValue;
                            break;
                        case "Encoding2":
                            tabIndex = 2;
                            modelCurr.EncodingImg2 = Visibility.Visible;
                            modelCurr.EncodingSelected2 = SelectValue;
                            break;
                        case "DYNAMIC":
                            tabIndex = 0;
                            modelCurr.DYNAMICImg = Visibility.Visible;
                            // Only the exact string True counts as on, matching how VideoStreaming
                            // reads the edit.
                            modelCurr.SmartCodec = SelectValue == "True" ? true : false;
                            break;
                        case "DYNAMIC1":
                            tabIndex = 1;
                            modelCurr.DYNAMICImg1 = Visibility.Visible;
                            modelCurr.SmartCodec1 = SelectValue == "True" ? true : false;
                            break;
                        case "DYNAMIC2":
                            tabIndex = 2;
                            modelCurr.DYNAMICImg2 = Visibility.Visible;
                            modelCurr.SmartCodec2 = SelectValue == "True" ? true : false;
                            break;
                        default:
                            break;
                    }
                    // A radio change on the row that is already selected is not recorded as an
                    // edit.
                    if (Name != "Radio")
                    {
                        KeyValue k = this.keyValues.FirstOrDefault(x => x.Key == Name && x.Mac == Mac);
                        if (k == null)
                        {
                            keyValues.Add(new KeyValue { Mac = Mac, Key = Name, Value = SelectValue, TabIndex= tabIndex });
                        }
                        else
                        {
                            k.Value = SelectValue;
                        }
                    }
                }
                else
                {if (Name=="Radio")
                    {
                        modelCurr.Selected = true;
                        foreach (var item in VideoStreamDevices)
                        {
                            if (item.MacAddrUpper != Mac)
                            {
                                item.Selected = false;
                            }
                            
                        }
                        keyValues = new List<KeyValue>();
                    }
                }
                // Save is enabled only when there is at least one pending edit and no bitrate
                // error.
                if (keyValues != null && keyValues.Count > 0)
                {
                    EnableSave = true;
                    if (ErrorDic.Count>0)
                    {
                        EnableSave = false;
                    }
                    else
                    {
                        EnableSave = true;
                    }
                }
                else
                {
                    EnableSave = false;
                }
                // The same empty-then-real list swap as in Bitrate_TextChanged, so the grid shows
                // the changed fields.
                this.DevcList = new List<VideoStreamDevice>();
                Thread.Sleep(1);
                this.DevcList = VideoStreamDevices;
            }
        }
    }
}
