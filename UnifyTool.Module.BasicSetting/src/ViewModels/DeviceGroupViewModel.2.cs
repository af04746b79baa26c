/*
 * Backs a dialog that reads the video stream settings of every selected camera whose Model equals
 * Name, lets the user edit one row at a time, and writes the edits back to the cameras. Expanding
 * the expander clears the lists, and SelectTab then puts the selected devices on a shared queue.
 * Up to ten background threads drain that queue through Search, and each call adds one
 * VideoStreamDevice row under Discover.lockObj. A dispatcher timer re-arms itself every six
 * seconds until the scan counter reaches zero, then shows the rows and keeps a snapshot that
 * Restore brings back. Edits go into keyValues, out-of-range bitrates are tracked in ErrorDic to
 * gate EnableSave, and Apply runs VideoStreaming per device to merge the edits over the scanned
 * values and send them.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Datas;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;


using UnifyTool.Module.BasicSetting.Controlers;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Models;
using UnifyTool.Module.BasicSetting.Properties;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.Support;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Dialog view model whose rows carry three stream slots each: fields with no suffix hold
    /// stream 0, and fields ending in 1 or 2 hold streams 1 and 2. The hosting dialog gets the
    /// result through DialogParent.
    /// </summary>
    [ViewModel]
    public class DeviceGroupViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// UI
        /// </summary>
        #region UI
        public IDialogParentScreen DialogParent { get; set; }
        #endregion

        #region MVVM
        /// <summary>
        /// Raised only by OnPropertyChanged below, synchronously on whichever thread sets the
        /// property; every notifying setter in this class goes through it.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
        /// <summary>
        /// Forwards the result to the hosting dialog; DialogParent must already be assigned, since
        /// a null parent throws NullReferenceException here.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Backing field of the list the view binds to; it stays null until the first set, and
        /// Devc_ProgressStatusChanged checks for that.
        /// </summary>
        private List<VideoStreamDevice> _DevcList;
        /// <summary>
        /// Working list of scanned rows. Search threads add to it under Discover.lockObj, the edit
        /// handlers find rows in it by MacAddrUpper, and DevcList usually refers to this same list
        /// once the scan has ended.
        /// </summary>
        private List<VideoStreamDevice> VideoStreamDevices = new List<VideoStreamDevice>();
        /// <summary>
        /// Each set raises a change even when the same list is assigned again. The edit handlers
        /// therefore set an empty list first and then the working list, so the bound control
        /// receives a new value each time and redraws the rows.
        /// </summary>
        public List<VideoStreamDevice> DevcList
        {
            get { return _DevcList; }
            set
            {
                _DevcList = value;
                OnPropertyChanged("DevcList");
            }
        }

        /// <summary>
        /// Index of the stream tab the user is looking at; Bitrate_TextChanged opens the range
        /// pop-up only for the stream whose index matches it.
        /// </summary>
        private int _nCurShowIndex;

        //绑定CurShowIndex
        public int CurShowIndex
        {
            get
            {
                return this._nCurShowIndex;
            }
            set
            {
                this._nCurShowIndex = value;
                this.OnPropertyChanged("CurShowIndex");
            }
        }


        private Visibility _imgResultionVisiblity;

        public Visibility ImgResultionVisiblity
        {
            get { return _imgResultionVisiblity; }
            set { _imgResultionVisiblity = value; OnPropertyChanged("ImgResultionVisiblity"); }
        }


        private bool _saveAllDevice;

        /// <summary>
        /// When true, Apply sends the edits to every device of this model rather than only to the
        /// devices that have edits.
        /// </summary>
        public bool SaveAllDevice
        {
            get { return _saveAllDevice; }
            set { _saveAllDevice = value; OnPropertyChanged("SaveAllDevice"); }
        }

        private bool _EnableSave;

        /// <summary>
        /// Recomputed by both edit handlers: it is true only while edits exist and ErrorDic holds
        /// no entry.
        /// </summary>
        public bool EnableSave
        {
            get { return _EnableSave; }
            set { _EnableSave = value; OnPropertyChanged("EnableSave"); }
        }

        //窗口的标题绑定
        public string Name { get; set; }

        /// <summary>
        /// Snapshot of the rows taken by timer1_Tick, with each Old field set to the value shown at
        /// that moment. Restore swaps it back in as the working list.
        /// </summary>
        private List<VideoStreamDevice> lstDvcStream = new List<VideoStreamDevice>();

        /// <summary>
        /// Pending edits, one entry per Key and Mac. Key is the view field name, such as
        /// Resultion1, and TabIndex is the stream index from 0 to 2 that the key belongs to. Apply
        /// and VideoStreaming read these entries, and choosing another row with the radio button
        /// clears them.
        /// </summary>
        public List<KeyValue> keyValues = new List<KeyValue>();

        /// <summary>
        /// Tab captions, one per current video profile of the first device of this model. Apply
        /// uses its count as the range of stream indexes it checks for edits.
        /// </summary>
        public List<string> TabHeaderss = new List<string>();

        /// <summary>
        /// Names becomes the window title and also the model string that ShowViedeoStream,
        /// SelectTab and Apply compare against Device.Model.
        /// </summary>
        public DeviceGroupViewModel(string Names)
        {
            this.Name = Names;
        }
        /// <summary>
        /// Static, so every instance of this view model shares one queue. SelectTab fills it with
        /// Param items and the Run threads drain it.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();
        private DeviceGroupView basview;
        private bool bWait;
        private bool aWait;

        /// <summary>
        /// Holds keys of streams whose typed bitrate is out of range: HostName for stream 0, and
        /// HostName followed by 1 or 2 for the others. Any entry disables Save, and only the keys
        /// are read.
        /// </summary>
        public Dictionary<string, int> ErrorDic = new Dictionary<string, int>();

        #endregion

        #region Init

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);


        }
        /// <summary>
        /// 界面全部加载完毕
        /// </summary>
        public void OnLoaded()
        {
            // Runs once the view is up. It caches the view, resets the error set and builds the
            // six-second timer whose tick is timer1_Tick. Because the timer is created here,
            // SelectTab, Restore and timer1_Tick all need OnLoaded to have run first.
            basview = this.GetView() as DeviceGroupView;
            ErrorDic = new Dictionary<string, int>();
            m_timeClost = new DispatcherTimer();
            m_timeClost.Interval = TimeSpan.FromMilliseconds(6000);
            //注册定时触发事件  
            m_timeClost.Tick += new EventHandler(timer1_Tick);
           
            // Only the devices in DeviceList.devList at this point are subscribed to.
            BingProgressStatusChanged();
        }

        private void BingProgressStatusChanged()
        {
            foreach (Device dev in DeviceList.devList)
            {
                dev.ProgressStatusChanged += Devc_ProgressStatusChanged;
            }
        }

        private void Devc_ProgressStatusChanged(object sender, string progress)
        {
            // Reacts only when the sender's Guid appears in the shown list, so progress changes of
            // devices outside this dialog never rebuild it. The sender is cast with as, and the
            // progress text is not read.
            Device dev = sender as Device;
            if (DevcList != null && DevcList.Find(a => a.Guid == dev.Guid) != null)
            {
                FilterAllDevice(dev);
            }
        }

        public void FilterAllDevice(Device dev)
        {
            // Rebuilds the row list under Discover.lockObj, the same lock Search holds while
            // adding rows, so no scan thread can add a row during the loop. Each row takes the
            // progress fields of dev, the device that raised the event, and all twelve
            // change-marker images are reset to Collapsed.
            List<VideoStreamDevice> lstdevc = new List<VideoStreamDevice>();
            lock (Discover.lockObj)
            {
                foreach (VideoStreamDevice devc1 in VideoStreamDevices)
                {
                    VideoStreamDevice dev1 = new VideoStreamDevice();
                    VideoStreamDevice devc = devc1;
                    dev1 = devc;
                    dev1.ID = devc.ID;
                    dev1.Guid = devc.Guid;
                    dev1.Model = devc.Model;
                    dev1.IsHoneywell = devc.IsHoneywell;
                    dev1.IpAddr = devc.IpAddr;
                    dev1.MacAddr = devc.MacAddr;
                    dev1.Version = devc.Version;
                    dev1.Status = devc.Status;
                    dev1.LoginName = devc.LoginName;
                    dev1.LoginPSWD = devc.LoginPSWD;
                    dev1.Logined = devc.Logined;
                    dev1.HostName = devc.HostName;
                    dev1.FirmwareVersion = devc.FirmwareVersion;
                    dev1.IsSelected = devc.IsSelected;
                    dev1.IsFactoryDefault = devc.IsFactoryDefault;
                    dev1.IsPTZ = devc.IsPTZ;
                    dev1.HostName = devc.HostName;
                    dev1.IsOnVifMode = devc.IsOnVifMode;
                    dev1.IsSameSubnet = devc.IsSameSubnet;
                    dev1.IsMotionSelected = devc.IsMotionSelected;
                    dev1.ProgressFrom = dev.ProgressFrom;
                    dev1.ProgressStatus = dev.ProgressStatus;
                    dev1.ProgressValue = dev.ProgressValue;
                    dev1.ProgressStart = dev.ProgressStart;
                    dev1.EncodingSource = devc.EncodingSource;
                    dev1.EncodingSelected = devc.EncodingSelected;
                    dev1.ResultionSource = devc.ResultionSource;
                    dev1.ResultionSelected = devc.ResultionSelected;
                    dev1.BitrateSource = devc.BitrateSource;
                    dev1.BitrateSelected = devc.BitrateSelected;
                    dev1.FrameRateSource = devc.FrameRateSource;
                    dev1.FrameRateSelected = devc.FrameRateSelected;
                    dev1.SmartCodec = devc.SmartCodec;
                    dev1.ResultionImg = Visibility.Collapsed;
                    dev1.EncodingImg = Visibility.Collapsed;
                    dev1.FrameRateImg = Visibility.Collapsed;
                    dev1.DYNAMICImg = Visibility.Collapsed;
                    dev1.EncodingSource1 = devc.EncodingSource1;
                    dev1.EncodingSelected1 = devc.EncodingSelected1;
                    dev1.ResultionSource1 = devc.ResultionSource1;
                    dev1.ResultionSelected1 = devc.ResultionSelected1;
                    dev1.BitrateSource1 = devc.BitrateSource1;
                    dev1.BitrateSelected1 = devc.BitrateSelected1;
                    dev1.FrameRateSource1 = devc.FrameRateSource1;
                    dev1.FrameRateSelected1 = devc.FrameRateSelected1;
                    dev1.SmartCodec1 = devc.SmartCodec1;
                    dev1.ResultionImg1 = Visibility.Collapsed;
                    dev1.EncodingImg1 = Visibility.Collapsed;
                    dev1.FrameRateImg1 = Visibility.Collapsed;
                    dev1.DYNAMICImg1 = Visibility.Collapsed;
                    dev1.EncodingSource2 = devc.EncodingSource2;
                    dev1.EncodingSelected2 = devc.EncodingSelected2;
                    dev1.ResultionSource2 = devc.ResultionSource2;
                    dev1.ResultionSelected2 = devc.ResultionSelected2;
                    dev1.BitrateSource2 = devc.BitrateSource2;
                    dev1.BitrateSelected2 = devc.BitrateSelected2;
                    dev1.FrameRateSource2 = devc.FrameRateSource2;
                    dev1.FrameRateSelected2 = devc.FrameRateSelected2;
                    dev1.SmartCodec2 = devc.SmartCodec2;
                    dev1.ResultionImg2 = Visibility.Collapsed;
                    dev1.EncodingImg2 = Visibility.Collapsed;
                    dev1.FrameRateImg2 = Visibility.Collapsed;
                    dev1.DYNAMICImg2 = Visibility.Collapsed;

                    lstdevc.Add(dev1);
                }
            }
            // Both fields end up referring to the new list, so later lookups by the edit handlers
            // and the next timer tick use it.
            DevcList = lstdevc;
            VideoStreamDevices = lstdevc;
        }


        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            // A rescan starts only when the sender is the dialog's own expander. The expander is
            // closed again in either case, so it behaves like a button.
            if ((sender as Expander) == basview.Exper)
            {
                ExperExpanded(null, null);
            }
            basview.Exper.IsExpanded = false;
        }

        public void ExperExpanded(object sender, EventArgs e)
        {
            // Both lists must be dropped before scanning. Search appends to VideoStreamDevices and
            // timer1_Tick appends to lstDvcStream, so rows from an earlier scan would otherwise
            // stay in them.
            VideoStreamDevices = new List<VideoStreamDevice>();
            lstDvcStream = new List<VideoStreamDevice>();

            ShowViedeoStream("");
        }

        #region GetStreamCapabilities

        private void ShowViedeoStream(string strMac)
        {
            // Builds one tab caption per current video profile of the first device of this model,
            // then starts the scan. First throws InvalidOperationException when no device has
            // Model equal to Name. A null GetProfile result ends the method here without scanning.
            TabHeaderss = new List<string>();
            Device dev = DeviceList.devList.First(s => s.Model == this.Name);
            if (dev.GetProfile() == null)
            {
                return;
            }
            for (int i = 0; i < dev.VideoProfileCurr.Length; i++)
            {
                // Example: two profiles give the keys Stream0Res and Stream1Res. A key whose
                // lookup throws keeps the plain Stream0 or Stream1 caption.
                string resName = string.Format("Stream{0}", i);
                string reskey = string.Format("Stream{0}Res", i);
                try
                {
                    resName = LogInterface.GetDynamicResByKey(reskey);
                }
                catch { }
                TabHeaderss.Add(resName);
            }
            // With no profiles, no caption is added and no scan starts. strMac is only passed
            // through.
            if (TabHeaderss.Count > 0)
            {
                SelectTab(strMac);
            }
        }

        public void Stream(object obj, string strIndex)
        {
            int strIndex1 = 0;
            int.TryParse(strIndex, out strIndex1);

        }
        /// <summary>
        /// Six-second timer running on the UI thread, built in OnLoaded. SelectTab starts it, and
        /// its own tick starts it again while scan threads are alive.
        /// </summary>
        private DispatcherTimer m_timeClost;
        /// <summary>
        /// Number of Run threads still alive. SelectTab raises it before each thread starts, and
        /// Run's finally block lowers it, so a thread that throws still counts down.
        /// </summary>
        private int scanWorkers;
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the tick from firing again while it works. Restore also calls
            // this method directly with null arguments.
            m_timeClost.Stop();
            // While scan threads are still running, the timer waits another interval.
            if (Volatile.Read(ref scanWorkers) > 0)
            {
                m_timeClost.Start();
                return;
            }
            // This shows the scanned list once every scan thread has finished.
            DevcList = VideoStreamDevices;

            // Builds the Restore snapshot by copying each row field by field into a new object, so
            // later edits to the shown rows leave the snapshot alone. lstDvcStream is appended to
            // and not cleared here; ExperExpanded and Restore reset it before a tick.
            foreach (VideoStreamDevice devc1 in VideoStreamDevices)
            {
                VideoStreamDevice dev1 = new VideoStreamDevice();

                dev1.ID = devc1.ID;
                dev1.Guid = devc1.Guid;
                dev1.Model = devc1.Model;
                dev1.IsHoneywell = devc1.IsHoneywell;
                dev1.IpAddr = devc1.IpAddr;
                dev1.MacAddr = devc1.MacAddr;
                dev1.Version = devc1.Version;
                dev1.Status = devc1.Status;
                dev1.LoginName = devc1.LoginName;
                dev1.LoginPSWD = devc1.LoginPSWD;
                dev1.Logined = devc1.Logined;
                dev1.HostName = devc1.HostName;
                dev1.FirmwareVersion = devc1.FirmwareVersion;
                dev1.IsSelected = devc1.IsSelected;
                dev1.IsFactoryDefault = devc1.IsFactoryDefault;
                dev1.IsPTZ = devc1.IsPTZ;
                dev1.HostName = devc1.HostName;
                dev1.IsOnVifMode = devc1.IsOnVifMode;
                dev1.IsSameSubnet = devc1.IsSameSubnet;
                dev1.IsMotionSelected = devc1.IsMotionSelected;
                dev1.ProgressFrom = devc1.ProgressFrom;
                dev1.ProgressStatus = devc1.ProgressStatus;
                dev1.ProgressValue = devc1.ProgressValue;
                dev1.ProgressStart = devc1.ProgressStart;
                dev1.EncodingSource = devc1.EncodingSource;
                dev1.EncodingSelected = devc1.EncodingSelected;
                dev1.ResultionSource = devc1.ResultionSource;
                dev1.ResultionSelected = devc1.ResultionSelected;
                dev1.BitrateSource = devc1.BitrateSource;
                dev1.BitrateSelected = devc1.BitrateSelected;
                dev1.FrameRateSource = devc1.FrameRateSource;
                dev1.FrameRateSelected = devc1.FrameRateSelected;
                dev1.SmartCodec = devc1.SmartCodec;
                dev1.ResultionImg = devc1.ResultionImg;
                dev1.EncodingImg = devc1.EncodingImg;
                dev1.FrameRateImg = devc1.FrameRateImg;
                dev1.DYNAMICImg = devc1.DYNAMICImg;

                dev1.EncodingSource1 = devc1.EncodingSource1;
                dev1.EncodingSelected1 = devc1.EncodingSelected1;
                dev1.ResultionSource1 = devc1.ResultionSource1;
                dev1.ResultionSelected1 = devc1.ResultionSelected1;
                dev1.BitrateSource1 = devc1.BitrateSource1;
                dev1.BitrateSelected1 = devc1.BitrateSelected1;
                dev1.FrameRateSource1 = devc1.FrameRateSource1;
                dev1.FrameRateSelected1 = devc1.FrameRateSelected1;
                dev1.SmartCodec1 = devc1.SmartCodec1;
                dev1.ResultionImg1 = devc1.ResultionImg1;
                dev1.EncodingImg1 = devc1.EncodingImg1;
                dev1.FrameRateImg1 = devc1.FrameRateImg1;
                dev1.DYNAMICImg1 = devc1.DYNAMICImg1;

                dev1.EncodingSource2 = devc1.EncodingSource2;
                dev1.EncodingSelected2 = devc1.EncodingSelected2;
                dev1.ResultionSource2 = devc1.ResultionSource2;
                dev1.ResultionSelected2 = devc1.ResultionSelected2;
                dev1.BitrateSource2 = devc1.BitrateSource2;
                dev1.BitrateSelected2 = devc1.BitrateSelected2;
                dev1.FrameRateSource2 = devc1.FrameRateSource2;
                dev1.FrameRateSelected2 = devc1.FrameRateSelected2;
                dev1.SmartCodec2 = devc1.SmartCodec2;
                dev1.ResultionImg2 = devc1.ResultionImg2;
                dev1.EncodingImg2 = devc1.EncodingImg2;
                dev1.FrameRateImg2 = devc1.FrameRateImg2;
                dev1.DYNAMICImg2 = devc1.DYNAMICImg2;


                // The Old fields take the selection that is current now for encoding, resolution,
                // frame rate and smart codec. After a Restore, VideoStreaming compares edits
                // against these values.
                dev1.EncodingSelectedOld = devc1.EncodingSelected;
                dev1.ResultionSelectedOld = devc1.ResultionSelected;
                dev1.BitrateSelectedOld = devc1.BitrateSelectedOld;
                dev1.FrameRateSelectedOld = devc1.FrameRateSelected;
                dev1.SmartCodecOld = devc1.SmartCodec;

                dev1.EncodingSelectedOld1 = devc1.EncodingSelected1;
                dev1.ResultionSelectedOld1 = devc1.ResultionSelected1;
                dev1.BitrateSelectedOld1 = devc1.BitrateSelectedOld1;
                dev1.FrameRateSelectedOld1 = devc1.FrameRateSelected1;
                dev1.SmartCodecOld1 = devc1.SmartCodec1;

                dev1.EncodingSelectedOld2 = devc1.EncodingSelected2;
                dev1.ResultionSelectedOld2 = devc1.ResultionSelected2;
                dev1.BitrateSelectedOld2 = devc1.BitrateSelectedOld2;
                dev1.FrameRateSelectedOld2 = devc1.FrameRateSelected2;
                dev1.SmartCodecOld2 = devc1.SmartCodec2;
                // Bitrate limits are carried over so the range check in Bitrate_TextChanged still
                // works on restored rows.
                dev1.BitrateMax = devc1.BitrateMax;
                dev1.BitrateMin = devc1.BitrateMin;
                dev1.BitrateMax1 = devc1.BitrateMax1;
                dev1.BitrateMin1 = devc1.BitrateMin1;
                dev1.BitrateMax2 = devc1.BitrateMax2;
                dev1.BitrateMin2 = devc1.BitrateMin2;
                lstDvcStream.Add(dev1);
            }
        }

        public void SelectTab(string strMac)
        {
            // Opens one log task for the scan, clears the bitrate errors, queues every selected
            // device of this model, and starts the worker threads.
            List<Device> devices = DeviceList.devList;
            Guid TaskId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Video_Stream, "Success", LogInterface.GetDynamicResByKey("LogScanningRes"));
            ErrorDic = new Dictionary<string, int>();
            if (devices != null && devices.Count() > 0)
            {
                foreach (Device dev in devices)
                {
                    if (dev.IsSelected && dev.Model == this.Name)
                    {
                        Param param = new Param();
                        param.TaskId = TaskId;
                        param.device = dev;
                        myQueue.Enqueue(param);
                    }
                }
                // At most ten threads start. With 25 queued devices, ten threads start and each
                // keeps dequeuing until the queue is empty. The count also includes any items
                // already waiting in the shared static queue.
                int count = myQueue.Count();
                if (count >= 10)
                {
                    count = 10;
                }
                for (int i = 0; i < count; i++)
                {
                    Thread thread = new Thread(Run);
                    thread.Name = "DeviceInit" + i;
                    thread.IsBackground = true;
                    // The counter rises before Start, so a tick can never read zero while a thread
                    // exists that has not yet begun.
                    Interlocked.Increment(ref scanWorkers);
                    thread.Start();
                }
            }
            // The timer starts even when no device was queued. After six seconds the tick shows
            // the list once the workers have finished.
            m_timeClost.Start();
        }

        private void Run()
        {
            // Drains the queue until TryDequeue fails. A device whose Search throws is skipped
            // without notice and gets no row, and the loop goes on with the next item.
            try
            {
                while (myQueue.TryDequeue(out object value))
                {
                    try
                    {
                        Search(value);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                Interlocked.Decrement(ref scanWorkers);
            }
        }

        private void Search(object obj)
        {
            // Reads one device's stream settings through the device's own calls and appends one
            // row. The item is cast as a Param, and the row starts with the identity, login and
            // progress fields of the device.
            Device dev = (obj as Param).device;
            VideoStreamDevice dev1 = new VideoStreamDevice();

            dev1.ID = dev.ID;
            dev1.Guid = dev.Guid;
            dev1.Model = dev.Model;
            dev1.IsHoneywell = dev.IsHoneywell;
            dev1.IpAddr = dev.IpAddr;
            dev1.MacAddr = dev.MacAddr;
            dev1.Version = dev.Version;
            dev1.Status = dev.Status;
            dev1.LoginName = dev.LoginName;
            dev1.LoginPSWD = dev.LoginPSWD;
            dev1.Logined = dev.Logined;
            dev1.HostName = dev.HostName;
            dev1.FirmwareVersion = dev.FirmwareVersion;
            dev1.IsSelected = dev.IsSelected;
            dev1.IsFactoryDefault = dev.IsFactoryDefault;
            dev1.IsPTZ = dev.IsPTZ;
            dev1.HostName = dev.HostName;
            dev1.IsOnVifMode = dev.IsOnVifMode;
            dev1.IsSameSubnet = dev.IsSameSubnet;
            dev1.IsMotionSelected = dev.IsMotionSelected;
            dev1.ProgressFrom = dev.ProgressFrom;
            dev1.ProgressStatus = dev.ProgressStatus;
            dev1.ProgressValue = dev.ProgressValue;
            dev1.ProgressStart = dev.ProgressStart;

            // A null profile leaves the row with only the fields above, and the row is still added
            // at the end.
            if (dev.GetProfile() != null)
            {
                // Profile index i fills the slot for stream i: no suffix for 0, and suffix 1 or 2
                // for the next two. Profiles past index 2 are read from the device but stored
                // nowhere.
                for (int i = 0; i < dev.VideoProfileCurr.Count(); i++)
                {


                    Boolean bSmartCodec;
                    List<string> VideoFrameRates;
                    string[] VideoResolutions;
                    string VideoResolutionCurr = string.Empty;
                    string VideoFrameRateCurr = string.Empty;
                    string[] VideoEncToken = dev.GetEncodingOptions(dev.VideoProfileCurr[i].VideoProfileToken);
                    EncodingConfiguration ecCurr1 = dev.GetVideoEncodingConfiguration(dev.VideoProfileCurr[i].VideoProfileName, dev.VideoProfileCurr[i].VideoProfileToken);
                    // Resolution text is width and height joined by *; for example, 1920 and 1080
                    // give 1920*1080. VideoStreaming later splits on * to get the two numbers
                    // back.
                    VideoResolutionCurr = ecCurr1.width + "*" + ecCurr1.heigh;
                    VideoFrameRateCurr = ecCurr1.FrameRate.ToString();
                    // Smart codec counts as on only for the result 1; 0 and every other code read
                    // as off.
                    int nctemp = dev.GetSmartCodecConfig(dev.VideoProfileCurr[i].VideoProfileToken);
                    if (nctemp == 1)
                    {
                        bSmartCodec = true;
                    }
                    else if (nctemp == 0)
                    {
                        bSmartCodec = false;
                    }
                    else
                    {
                        bSmartCodec = false;
                    }

                    string strEncoding = ecCurr1.EncodingType;
                    int nBitRateMax = 0;
                    int nBitRateMin = 0;
                    // Options are fetched only when an encoding type is known, and frame rates
                    // become strings so they match FrameRateSelected. Without an encoding type,
                    // the frame rates are null and the resolutions are a one-element array holding
                    // null.
                    if (strEncoding.Length > 0)
                    {
                        EncodingOptions eoRes = dev.GetEncodingConfigurationOptions(dev.VideoProfileCurr[i].VideoProfileToken, strEncoding);
                        VideoResolutions = eoRes.Resolutions;
                        List<string> frameRate = new List<string>();
                        if (eoRes.FrameRates != null)
                        {
                            foreach (int val in eoRes.FrameRates)
                            {
                                string value = val.ToString();
                                frameRate.Add(value);
                            }
                        }
                        VideoFrameRates = frameRate;
                        nBitRateMax = eoRes.BitrateMax;
                        nBitRateMin = eoRes.BitrateMin;
                    }
                    else
                    {
                        VideoFrameRates = null;
                        VideoResolutions = new string[1];
                    }
                    if (i == 0)
                    {
                        dev1.EncodingSource = VideoEncToken;
                        dev1.EncodingSelected = strEncoding;
                        dev1.ResultionSource = VideoResolutions;
                        dev1.ResultionSelected = VideoResolutionCurr;
                        // The bitrate choice list holds only the current value. The limits for a
                        // typed value come from BitrateMax and BitrateMin, which are set below.
                        dev1.BitrateSource = new int[] { ecCurr1.Bitrate };
                        dev1.BitrateSelected = ecCurr1.Bitrate;
                        dev1.FrameRateSource = VideoFrameRates;
                        dev1.FrameRateSelected = VideoFrameRateCurr;
                        dev1.SmartCodec = bSmartCodec;
                        dev1.ResultionImg = Visibility.Collapsed;
                        dev1.EncodingImg = Visibility.Collapsed;
                        dev1.FrameRateImg = Visibility.Collapsed;
                        dev1.DYNAMICImg = Visibility.Collapsed;

                        // Old fields start equal to the current values, so VideoStreaming treats a
                        // stream with no edits as unchanged and sends nothing for it.
                        dev1.EncodingSelectedOld = strEncoding;
                        dev1.ResultionSelectedOld = VideoResolutionCurr;
                        dev1.BitrateSelectedOld = ecCurr1.Bitrate;
                        dev1.FrameRateSelectedOld = VideoFrameRateCurr;
                        dev1.SmartCodecOld = bSmartCodec;

                        dev1.BitrateMax = nBitRateMax;
                        dev1.BitrateMin = nBitRateMin;
                    }
                    else if (i == 1)
                    {
                        dev1.EncodingSource1 = VideoEncToken;
                        dev1.EncodingSelected1 = strEncoding;
                        dev1.ResultionSource1 = VideoResolutions;
                        dev1.ResultionSelected1 = VideoResolutionCurr;
                        dev1.BitrateSource1 = new int[] { ecCurr1.Bitrate };
                        dev1.BitrateSelected1 = ecCurr1.Bitrate;
                        dev1.FrameRateSource1 = VideoFrameRates;
                        dev1.FrameRateSelected1 = VideoFrameRateCurr;
                        dev1.SmartCodec1 = bSmartCodec;
                        dev1.ResultionImg1 = Visibility.Collapsed;
                        dev1.EncodingImg1 = Visibility.Collapsed;
                        dev1.FrameRateImg1 = Visibility.Collapsed;
                        dev1.DYNAMICImg1 = Visibility.Collapsed;

                        dev1.EncodingSelectedOld1 = strEncoding;
                        dev1.ResultionSelectedOld1 = VideoResolutionCurr;
                        dev1.BitrateSelectedOld1 = ecCurr1.Bitrate;
                        dev1.FrameRateSelectedOld1 = VideoFrameRateCurr;
                        dev1.SmartCodecOld1 = bSmartCodec;

                        dev1.BitrateMax1 = nBitRateMax;
                        dev1.BitrateMin1 = nBitRateMin;
                    }
                    else if (i == 2)
                    {
                        dev1.EncodingSource2 = VideoEncToken;
                        dev1.EncodingSelected2 = strEncoding;
                        dev1.ResultionSource2 = VideoResolutions;
                        dev1.ResultionSelected2 = VideoResolutionCurr;
                        dev1.BitrateSource2 = new int[] { ecCurr1.Bitrate };
                        dev1.BitrateSelected2 = ecCurr1.Bitrate;
                        dev1.FrameRateSource2 = VideoFrameRates;
                        dev1.FrameRateSelected2 = VideoFrameRateCurr;
                        dev1.SmartCodec2 = bSmartCodec;
                        dev1.ResultionImg2 = Visibility.Collapsed;
                        dev1.EncodingImg2 = Visibility.Collapsed;
                        dev1.FrameRateImg2 = Visibility.Collapsed;
                        dev1.DYNAMICImg2 = Visibility.Collapsed;

                        dev1.EncodingSelectedOld2 = strEncoding;
                        dev1.ResultionSelectedOld2 = VideoResolutionCurr;
                        dev1.BitrateSelectedOld2 = ecCurr1.Bitrate;
                        dev1.FrameRateSelectedOld2 = VideoFrameRateCurr;
                        dev1.SmartCodecOld2 = bSmartCodec;

                        dev1.BitrateMax2 = nBitRateMax;
                        dev1.BitrateMin2 = nBitRateMin;
                    }
                }


            }
            // Rows from parallel threads land in the order they finish, not in queue order. The
            // shared lock keeps List.Add from being called by two threads at once.
            lock (Discover.lockObj)
            {
                VideoStreamDevices.Add(dev1);
            }
        }

        #endregion

        #endregion

        #region Control

        /// <summary>
        /// Restore
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Restore(object sender, EventArgs e)
        {
            // Drops pending edits and bitrate errors. Once scanning is over, it makes the snapshot
            // the working list and replays timer1_Tick to show it and take a fresh snapshot. While
            // the timer still runs, only the edits and errors are cleared.
            keyValues = new List<KeyValue>();
            ErrorDic = new Dictionary<string, int>();
            if (lstDvcStream != null && !m_timeClost.IsEnabled)
            {
                // Emptying DevcList first gives the binding a different value before the tick
                // assigns the snapshot list.
                DevcList = new List<VideoStreamDevice>();
                VideoStreamDevices = lstDvcStream;
                lstDvcStream = new List<VideoStreamDevice>();
                timer1_Tick(null, null);
            }
        }

        private DispatcherTimer m_time2;
        private void timer2_Tick(object sender, EventArgs e)
        {
            // Runs once: it stops itself, clears aWait, drops the edits and the snapshot, and
            // calls OnLoaded again. That builds a new scan timer and subscribes the progress
            // handler once more.
            m_time2.Stop();
            this.aWait = false;
            keyValues = new List<KeyValue>();
            lstDvcStream = null;
            OnLoaded();
        }

        public void Apply(object sender, EventArgs e)
        {
            // Does nothing when there are no edits. It must be called on the UI thread, because
            // the closing continuation uses FromCurrentSynchronizationContext, which throws when
            // no synchronization context is present.
            if (keyValues != null && keyValues.Count > 0)
            {
                Guid TaskId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Video_Stream, "Success", LogInterface.GetDynamicResByKey("NotifyDevSuccSetRes"));
                List<Device> devList = new List<Device>();
                // With SaveAllDevice, every device of this model gets the edits. Otherwise there
                // is one device per distinct Mac in the edits, and First throws if a Mac matches
                // no device.
                if (SaveAllDevice)
                {
                    devList = DeviceList.devList.FindAll(x => x.Model == this.Name);
                }
                else
                {
                    devList = keyValues.GroupBy(x => x.Mac).Select(g => DeviceList.devList.First(d => d.MacAddrUpper == g.Key)).ToList();
                }
                List<Task> tasks = new List<Task>();
                foreach (var devc in devList)
                {
                    List<int> lstIndex = new List<int>();
                    // The stream indexes come from all edits together, not from each device's own
                    // edits, so an edit with TabIndex 1 sends stream 1 for every device in
                    // devList. Example: edits for Resultion and Bitrate2 give the indexes 0 and 2.
                    for (int i = 0; i < TabHeaderss.Count(); i++)
                    {
                        if (keyValues.FirstOrDefault(x => x.TabIndex == i) != null)
                        {
                            lstIndex.Add(i);
                        }
                    }
                    Param1 param = new Param1();
                    param.Guid = devc.Guid;
                    param.TaskId = TaskId;
                    param.StreamIDCurr = lstIndex;
                    // Each device is written on its own thread-pool task, so several cameras are
                    // configured at the same time.
                    tasks.Add(Task.Run(() => { VideoStreaming(param); }));
                    Device dev = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(devc.Guid));
                    if (dev != null)
                    {
                        dev.ProgressFrom = "VedioSetting";
                        dev.ProgressValue = 0;
                    }
                }
                // The edits of these devices are dropped once every device is handled, so a
                // second Apply does not send them again.
                List<KeyValue> applied = keyValues;
                List<string> macs = devList.Select(d => d.MacAddrUpper).ToList();
                // Removal works on the list captured in applied, so if keyValues is replaced
                // before the tasks end, the new list keeps its entries. ContinueWith with no
                // options runs whether or not a task ended with an exception.
                Task.WhenAll(tasks).ContinueWith(t => applied.RemoveAll(x => macs.Contains(x.Mac)), TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
        private void Run1()
        {
            // Drains the shared queue on the calling thread and hands each item to VideoStreaming,
            // with no exception handling around the call.
            while (myQueue.TryDequeue(out object value))
            {
                VideoStreaming(value);
            }
        }

        private void VideoStreaming(object obj)
        {
            // Writes the edited streams to one device. The item is cast to Param1, and a Guid that
            // matches no device in DeviceList.devList does nothing.
            Param1 str = obj as Param1;
            Device dvc = DeviceList.devList.FirstOrDefault(s => s.Guid == str.Guid);
            if (dvc != null)
            {
                VideoProfile VideoProfileCurr = dvc.VideoProfileCurr[0];
                // The lambda runs once per stream index. Each return inside it ends only that
                // index, and ForEach goes on with the next one.
                str.StreamIDCurr.ForEach(i =>
                {
                    VideoProfileCurr = dvc.VideoProfileCurr[i];
                    // The configuration is read fresh from the camera and then overwritten field
                    // by field, so any field not merged below is sent back as the camera reported
                    // it.
                    EncodingConfiguration ec = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).GetVideoEncodingConfiguration(VideoProfileCurr.VideoProfileName, VideoProfileCurr.VideoProfileToken);
                    // The baseline row is found by MacAddrUpper in VideoStreamDevices. When it
                    // exists, its Old fields are the values the edits are compared against.
                    VideoStreamDevice dev1 = VideoStreamDevices.FirstOrDefault(s => s.MacAddrUpper == dvc.MacAddrUpper);
                    if (dev1 == null)
                    {
                        // A device that was not scanned keeps the values just read from the camera.
                        dev1 = new VideoStreamDevice();
                        dev1.ResultionSelectedOld = dev1.ResultionSelectedOld1 = dev1.ResultionSelectedOld2 = ec.width + "*" + ec.heigh;
                        dev1.EncodingSelectedOld = dev1.EncodingSelectedOld1 = dev1.EncodingSelectedOld2 = ec.EncodingType;
                        dev1.FrameRateSelectedOld = dev1.FrameRateSelectedOld1 = dev1.FrameRateSelectedOld2 = ec.FrameRate.ToString();
                        dev1.BitrateSelectedOld = dev1.BitrateSelectedOld1 = dev1.BitrateSelectedOld2 = ec.Bitrate;
                        dev1.SmartCodecOld = dev1.SmartCodecOld1 = dev1.SmartCodecOld2 = dvc.GetSmartCodecConfig(VideoProfileCurr.VideoProfileToken) == 1;
                    }
                    string resultion = string.Empty;
                    bool smart = false;
                    bool isCheckBit = false;
                    int bitrateParsed = 0;
                    // Each setting takes the edit whose Key belongs to this stream, or else the
                    // Old value. Edits are matched by Key only and not by Mac, so one value goes
                    // to every device in the batch. FrameRate uses int.Parse, which throws on
                    // non-numeric text and ends this task with an exception. An unparsable bitrate
                    // falls back to the Old value, and DYNAMIC counts as on only for the text
                    // True.
                    if (i == 0)
                    {
                        resultion = keyValues.FirstOrDefault(x => x.Key == "Resultion") == null ? dev1.ResultionSelectedOld : keyValues.FirstOrDefault(x => x.Key == "Resultion").Value;
                        ec.EncodingType = keyValues.FirstOrDefault(x => x.Key == "Encoding") == null ? dev1.EncodingSelectedOld : keyValues.FirstOrDefault(x => x.Key == "Encoding").Value;
                        ec.FrameRate = int.Parse(keyValues.FirstOrDefault(x => x.Key == "FrameRate") == null ? dev1.FrameRateSelectedOld : keyValues.FirstOrDefault(x => x.Key == "FrameRate").Value);
                        ec.Bitrate = keyValues.FirstOrDefault(x => x.Key == "Bitrate") == null || !int.TryParse(keyValues.FirstOrDefault(x => x.Key == "Bitrate").Value, out bitrateParsed) ? dev1.BitrateSelectedOld : bitrateParsed;
                        smart = keyValues.FirstOrDefault(x => x.Key == "DYNAMIC") != null ? keyValues.FirstOrDefault(x => x.Key == "DYNAMIC").Value == "True" ? true : false : dev1.SmartCodecOld;
                        // Smart codec is written only when the merged value differs from the
                        // baseline, and isCheckBit records that.
                        isCheckBit = smart == dev1.SmartCodecOld ? false : true;
                        // Nothing is sent when all five merged values equal the baseline, for
                        // example when a resolution was changed and then changed back.
                        if (ec.EncodingType == dev1.EncodingSelectedOld && ec.FrameRate == int.Parse(dev1.FrameRateSelectedOld) && smart == dev1.SmartCodecOld
                           && resultion == dev1.ResultionSelectedOld && ec.Bitrate == dev1.BitrateSelectedOld)
                        {
                            return;
                        }
                    }
                    else if (i == 1)
                    {
                        resultion = keyValues.FirstOrDefault(x => x.Key == "Resultion1") == null ? dev1.ResultionSelectedOld1 : keyValues.FirstOrDefault(x => x.Key == "Resultion1").Value;
                        ec.EncodingType = keyValues.FirstOrDefault(x => x.Key == "Encoding1") == null ? dev1.EncodingSelectedOld1 : keyValues.FirstOrDefault(x => x.Key == "Encoding1").Value;
                        ec.FrameRate = int.Parse(keyValues.FirstOrDefault(x => x.Key == "FrameRate1") == null ? dev1.FrameRateSelectedOld1 : keyValues.FirstOrDefault(x => x.Key == "FrameRate1").Value);
                        ec.Bitrate = keyValues.FirstOrDefault(x => x.Key == "Bitrate1") == null || !int.TryParse(keyValues.FirstOrDefault(x => x.Key == "Bitrate1").Value, out bitrateParsed) ? dev1.BitrateSelectedOld1 : bitrateParsed;
                        smart = keyValues.FirstOrDefault(x => x.Key == "DYNAMIC1") != null ? keyValues.FirstOrDefault(x => x.Key == "DYNAMIC1").Value == "True" ? true : false : dev1.SmartCodecOld1;
                        isCheckBit = smart == dev1.SmartCodecOld1 ? false : true;
                        if (ec.EncodingType == dev1.EncodingSelectedOld1 && ec.FrameRate == int.Parse(dev1.FrameRateSelectedOld1) && smart == dev1.SmartCodecOld1
                           && resultion == dev1.ResultionSelectedOld1 && ec.Bitrate == dev1.BitrateSelectedOld1)
                        {
                            return;
                        }
                    }
                    else if (i == 2)
                    {
                        resultion = keyValues.FirstOrDefault(x => x.Key == "Resultion2") == null ? dev1.ResultionSelectedOld2 : keyValues.FirstOrDefault(x => x.Key == "Resultion2").Value;
                        ec.EncodingType = keyValues.FirstOrDefault(x => x.Key == "Encoding2") == null ? dev1.EncodingSelectedOld2 : keyValues.FirstOrDefault(x => x.Key == "Encoding2").Value;
                        ec.FrameRate = int.Parse(keyValues.FirstOrDefault(x => x.Key == "FrameRate2") == null ? dev1.FrameRateSelectedOld2 : keyValues.FirstOrDefault(x => x.Key == "FrameRate2").Value);
                        ec.Bitrate = keyValues.FirstOrDefault(x => x.Key == "Bitrate2") == null || !int.TryParse(keyValues.FirstOrDefault(x => x.Key == "Bitrate2").Value, out bitrateParsed) ? dev1.BitrateSelectedOld2 : bitrateParsed;
                        smart = keyValues.FirstOrDefault(x => x.Key == "DYNAMIC2") != null ? keyValues.FirstOrDefault(x => x.Key == "DYNAMIC2").Value == "True" ? true : false : dev1.SmartCodecOld2;
                        isCheckBit = smart == dev1.SmartCodecOld2 ? false : true;
                        if (ec.EncodingType == dev1.EncodingSelectedOld2 && ec.FrameRate == int.Parse(dev1.FrameRateSelectedOld2) && smart == dev1.SmartCodecOld2
                           && resultion == dev1.ResultionSelectedOld2 && ec.Bitrate == dev1.BitrateSelectedOld2)
                        {
                            return;
                        }
                    }
                    // Example: 1280*720 splits into 1280 and 720 for the width and height. Text
                    // such as 1280*x, whose parts are not both integers, is logged as a failed
                    // setting and nothing is sent.
                    string[] arr = resultion.Split('*');
                    int width = 0;
                    int height = 0;
                    if (int.TryParse(arr[0], out width) && int.TryParse(arr[1], out height))
                    {
                        ec.width = int.Parse(arr[0]);
                        ec.heigh = int.Parse(arr[1]);
                        // Encoding settings are sent first. The smart codec call follows only when
                        // it is needed, and cstatus stays 0 when that call is skipped.
                        int vstatus = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(VideoProfileCurr.VideoProfileName, VideoProfileCurr.VideoProfileToken, ec);
                        int cstatus = 0;
                        if (isCheckBit)
                        {
                            cstatus = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(VideoProfileCurr.VideoProfileToken, smart);
                        }
                        // A status of 0 means success. Both zero logs success and sets
                        // ProgressResult. Encoding success with a smart codec failure logs the
                        // smart codec failure, and an encoding failure logs a video failure
                        // whatever cstatus is. Each index overwrites IsVideoStreamSuceess, so the
                        // flag ends with the result of the last index that was sent.
                        if (vstatus == 0 && cstatus == 0)
                        {
                            dvc.ProgressResult = 0;
                            LogDetail detail1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                            List<LogDetail> details1 = new List<LogDetail>();
                            details1.Add(detail1);
                            LogInterface.GetInstance().AddLogDetails(str.TaskId, details1);
                            dvc.IsVideoStreamSuceess = true;
                        }
                        else if (vstatus == 0 && cstatus != 0)
                        {
                            LogDetail detail1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                            List<LogDetail> details1 = new List<LogDetail>();
                            details1.Add(detail1);
                            LogInterface.GetInstance().AddLogDetails(str.TaskId, details1);
                            dvc.IsVideoStreamSuceess = false;
                        }
                        else
                        {
                            LogDetail detail1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                            List<LogDetail> details1 = new List<LogDetail>();
                            details1.Add(detail1);
                            LogInterface.GetInstance().AddLogDetails(str.TaskId, details1);
                            dvc.IsVideoStreamSuceess = false;
                        }
                    }
                    else
                    {
                        LogDetail detail1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                        List<LogDetail> details1 = new List<LogDetail>();
                        details1.Add(detail1);
                        LogInterface.GetInstance().AddLogDetails(str.TaskId, details1);
                        dvc.IsVideoStreamSuceess = false;
                    }

                    // Set for every index that was not skipped as unchanged.
                    dvc.LastOperate = "BtnVideoStream";
                });
            }
        }


        /// <summary>
        /// bitrate options change 
        /// </summary>
        public void Bitrate_TextChanged(string Mac, string Name, string SelectValue)
        {
            // Handles typed bitrate text for one stream of the selected row: it stores the text,
            // checks it against the range, and records or clears that stream's error. A null Mac,
            // or a row that is unknown or not selected, is ignored.
            if (Mac != null)
            {
                int value = 0;
                // Text that is not a number is checked as 0, so it is flagged whenever BitrateMin
                // is above 0. The raw text is still stored as the edit, and VideoStreaming falls
                // back to the Old bitrate for it.
                int.TryParse(SelectValue, out value);
                VideoStreamDevice dev = VideoStreamDevices.FirstOrDefault(x => x.MacAddrUpper.Equals(Mac.ToString()));
                int tabIndex = 0;
                if (dev != null && dev.Selected)
                {
                    switch (Name.ToString())
                    {

                        case "Bitrate":
                            tabIndex = 0;
                            dev.BitrateSelectedImg = Visibility.Visible;
                            dev.BitrateSelected = value;
                            int outvalue = 0;
                            // The old error for this stream is removed first, so the Add below
                            // never finds the key already present.
                            if (ErrorDic.TryGetValue(dev.HostName, out outvalue))
                            {
                                ErrorDic.Remove(dev.HostName);
                            }
                            // Both bounds are inclusive. Example: with BitrateMin 32 and
                            // BitrateMax 8192, typing 10000 turns the box red, sets Range to
                            // 32~8192 and adds HostName to ErrorDic, and the pop-up opens only
                            // when stream 0 is the visible tab. Typing 4096 afterwards clears the
                            // error again.
                            if (value > dev.BitrateMax || value < dev.BitrateMin)
                            {
                                if (CurShowIndex == 0)
                                {
                                    dev.IsOpen = true;
                                }
                                else
                                {
                                    dev.IsOpen = false;
                                }
                                dev.BitrateColor = "Red";
                                dev.Range = string.Format("{0}~{1}", dev.BitrateMin, dev.BitrateMax);
                                ErrorDic.Add(dev.HostName, 0);
                            }
                            else
                            {
                                dev.IsOpen = false;
                                dev.BitrateColor = "#E0E0E0";
                            }
                            break;
                        // Streams 1 and 2 follow the same steps, with the HostName key followed by
                        // 1 or 2 so each stream's error is tracked separately.
                        case "Bitrate1":
                            tabIndex = 1;
                            dev.BitrateSelectedImg1 = Visibility.Visible;
                            dev.BitrateSelected1 = value;
                            int outvalue1 = 0;
                            if (ErrorDic.TryGetValue(dev.HostName + "1", out outvalue1))
                            {
                                ErrorDic.Remove(dev.HostName + "1");
                            }
                            if (value > dev.BitrateMax1 || value < dev.BitrateMin1)
                            {
                                if (CurShowIndex == 1)
                                {
                                    dev.IsOpen1 = true;
                                }
                                else
                                {
                                    dev.IsOpen1 = false;
                                }
                                dev.BitrateColor1 = "Red";
                                dev.Range1 = string.Format("{0}~{1}", dev.BitrateMin1, dev.BitrateMax1);
                                ErrorDic.Add(dev.HostName + "1", 0);
                            }
                            else
                            {
                                dev.IsOpen1 = false;
                                dev.BitrateColor1 = "#E0E0E0";
                            }
                            break;
                        case "Bitrate2":
                            tabIndex = 2;
                            dev.BitrateSelectedImg2 = Visibility.Visible;
                            dev.BitrateSelected2 = value;
                            int outvalue2 = 0;
                            if (ErrorDic.TryGetValue(dev.HostName + "2", out outvalue2))
                            {
                                ErrorDic.Remove(dev.HostName + "2");
                            }
                            if (value > dev.BitrateMax2 || value < dev.BitrateMin2)
                            {
                                if (CurShowIndex == 2)
                                {
                                    dev.IsOpen2 = true;
                                }
                                else
                                {
                                    dev.IsOpen2 = false;
                                }
                                dev.BitrateColor2 = "Red";
                                dev.Range2 = string.Format("{0}~{1}", dev.BitrateMin2, dev.BitrateMax2);
                                ErrorDic.Add(dev.HostName + "2", 0);
                            }
                            else
                            {
                                dev.IsOpen2 = false;
                                dev.BitrateColor2 = "#E0E0E0";
                            }
                            break;
                    }

                    //绑定选中值
                    KeyValue kv = keyValues.FirstOrDefault(x => x.Key == Name && x.Mac == Mac.ToString());
                    // Only one edit is kept per Key and Mac; typing again just updates its Value.
                    if (kv == null)
                    {
                        keyValues.Add(new KeyValue { Mac = Mac.ToString(), Key = Name, Value = SelectValue, TabIndex = tabIndex });
                    }
                    else
                    {
                        kv.Value = SelectValue;
                    }


                    // Any remaining error on any stream of any row disables Save.
                    if (ErrorDic.Count() > 0)
                    {
                        EnableSave = false;
                    }
                    else
                    {
                        EnableSave = true;
                    }
                    DevcList = new List<VideoStreamDevice>();
                    Thread.Sleep(1);
                    DevcList = VideoStreamDevices;
                }
            }
        }
        /// <summary>
        /// resultion options change 
        /// </summary>
        public void Resultion_SelectionChanged(string Mac, string Name, string SelectValue)
        {
            // Handles combo box and radio button changes. Edits are accepted only on the selected
            // row; on a row that is not selected, only Radio does anything, and it makes that row
            // the selected one.
            VideoStreamDevice dev = VideoStreamDevices.FirstOrDefault(x => x.MacAddrUpper.Equals(Mac));
            int tabIndex = 0;
            if (dev != null)
            {
                if (dev.Selected)
                {
                    // The Key suffix picks the stream: Resultion, FrameRate, Encoding and DYNAMIC
                    // belong to stream 0, and the same names followed by 1 or 2 belong to the
                    // others. For DYNAMIC, the text True turns smart codec on.
                    switch (Name)
                    {
                        case "Resultion":
                            tabIndex = 0;
                            dev.ResultionImg = Visibility.Visible;
                            dev.ResultionSelected = SelectValue;
                            break;
                        case "Resultion1":
                            tabIndex = 1;
                            dev.ResultionImg1 = Visibility.Visible;
                            dev.ResultionSelected1 = SelectValue;
                            break;
                        case "Resultion2":
                            tabIndex = 2;
                            dev.ResultionImg2 = Visibility.Visible;
                            dev.ResultionSelected2 = SelectValue;
                            break;
                        case "FrameRate":
                            tabIndex = 0;
                            dev.FrameRateImg = Visibility.Visible;
                            dev.FrameRateSelected = SelectValue;
                            break;
                        case "FrameRate1":
                            tabIndex = 1;
                            dev.FrameRateImg1 = Visibility.Visible;
                            dev.FrameRateSelected1 = SelectValue;
                            break;
                        case "FrameRate2":
                            tabIndex = 2;
                            dev.FrameRateImg2 = Visibility.Visible;
                            dev.FrameRateSelected2 = SelectValue;
                            break;
                        case "Encoding":
                            tabIndex = 0;
                            dev.EncodingImg = Visibility.Visible;
                            dev.EncodingSelected = SelectValue;
                            break;
                        case "Encoding1":
                            tabIndex = 1;
                            dev.EncodingImg1 = Visibility.Visible;
                            dev.EncodingSelected1 = SelectValue;
                            break;
                        case "Encoding2":
                            tabIndex = 2;
                            dev.EncodingImg2 = Visibility.Visible;
                            dev.EncodingSelected2 = SelectValue;
                            break;
                        case "DYNAMIC":
                            tabIndex = 0;
                            dev.DYNAMICImg = Visibility.Visible;
                            dev.SmartCodec = SelectValue == "True" ? true : false;
                            break;
                        case "DYNAMIC1":
                            tabIndex = 1;
                            dev.DYNAMICImg1 = Visibility.Visible;
                            dev.SmartCodec1 = SelectValue == "True" ? true : false;
                            break;
                        case "DYNAMIC2":
                            tabIndex = 2;
                            dev.DYNAMICImg2 = Visibility.Visible;
                            dev.SmartCodec2 = SelectValue == "True" ? true : false;
                            break;


                    }
                    // Any Name other than Radio is kept as an edit, including names the switch
                    // does not list; those carry TabIndex 0.
                    if (Name != "Radio")
                    {
                        //绑定选中值
                        KeyValue kv = keyValues.FirstOrDefault(x => x.Key == Name && x.Mac == Mac);
                        if (kv == null)
                        {
                            keyValues.Add(new KeyValue { Mac = Mac, Key = Name, Value = SelectValue, TabIndex = tabIndex });
                        }
                        else
                        {
                            kv.Value = SelectValue;
                        }
                    }
                }
                else
                {
                    // Choosing another row makes it the only selected row and discards every
                    // pending edit, so the edits always belong to a single row.
                    if (Name == "Radio")
                    {
                        dev.Selected = true;
                        foreach (VideoStreamDevice dev1 in VideoStreamDevices)
                        {
                            if (dev1.MacAddrUpper != Mac)
                            {
                                dev1.Selected = false;
                            }

                        }
                        keyValues = new List<KeyValue>();
                    }
                }


                // Save is on only when edits exist and no bitrate error is recorded. A Radio
                // change empties the edits and so turns Save off.
                if (keyValues != null && keyValues.Count > 0)
                {
                    EnableSave = true;
                    if (ErrorDic.Count() > 0)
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
                // The same empty-then-working-list assignment as in Bitrate_TextChanged makes the
                // rows redraw.
                DevcList = new List<VideoStreamDevice>();
                Thread.Sleep(1);
                DevcList = VideoStreamDevices;
            }
        }


        #endregion
    }
}
