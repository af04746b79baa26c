/*
 * Drives a live-video dialog with pan/tilt/zoom controls for the single Device held in
 * LiveVwDevice. When the view loads, it reads the device's stream profiles to enable up to five
 * stream buttons and takes the player window handle. It also queries presets, patrols, zoom, focus
 * and exposure, and arms a timer that starts playback of stream 0 about one second later. The
 * Stream methods switch playback by stopping the current index and starting another on the same
 * handle, and OnUnLoaded stops it. PTZ, focus and iris actions forward to the device using
 * SpeedSelected as speed or step, while preset and patrol moves are sent from one-shot dispatcher
 * timers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Caliburn.Micro;

using Honeywell.Application;
using Honeywell.Application.Interfaces;

using System.Xml.Serialization;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;

using DeviceCLR;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows;
using Honeywell.Application.Core;
using UnifyTool.Module.BasicSetting.Views;


namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Caliburn Screen used as a dialog; it declares its own PropertyChanged event, so bindings
    /// listen to the one raised by OnPropertyChanged in this class.
    /// </summary>
    [ViewModel]
    public class LiveShowPTZViewModel : Screen, IDialogScreen, ITabHeader
    {
        #region Field

        /// <summary>
        /// Device that is shown and steered; OnViewLoaded reads presets, patrols, zoom, focus and
        /// exposure from it unconditionally, so it must be set before the view loads.
        /// </summary>
        Device _liveviewDevice;
        public Device LiveVwDevice
        {
            get { return _liveviewDevice; }
            set
            {
                _liveviewDevice = value;
                OnPropertyChanged("LiveVwDevice");

            }
        }

        bool _bisFullScreen;
        /// <summary>
        /// True once a stream has been started; the Stream methods stop the current stream only
        /// when it is set.
        /// </summary>
        bool _bIsShow;
        /// <summary>
        /// Index of the stream being played, 0 to 4, matching the stStream1 to stStream5 buttons.
        /// </summary>
        int _nCurShowIndex;
        /// <summary>
        /// Environment.TickCount taken when the start timer is armed, used by timer_Tick to measure
        /// the one-second delay.
        /// </summary>
        long _start;
        /// <summary>
        /// Native handle of the player window, read once in OnViewLoaded and passed to every start
        /// and stop call so both act on the same surface.
        /// </summary>
        IntPtr _showhwnd;
        /// <summary>
        /// Maps a tab header to a stream index for SelectTab.
        /// </summary>
        Hashtable _hashHeadTbl;
        /// <summary>
        /// View resolved in OnViewLoaded; stream buttons, iris controls and the player are reached
        /// directly through it, so it is null until the view has loaded.
        /// </summary>
        LiveShowPTZView lvm = null;



        private readonly IDialogManager _dialogManager;
        private int haveStreamCount;
        


        /// <summary>
        /// Backing fields for the bindable PTZ properties; ZoomPstn and FocusPstn are filled from
        /// the device in OnViewLoaded.
        /// </summary>
        private int _PanVal;
        private int _TiltVal;
        private int _ZoomVal;
        private int _FocusVal;
        private int _ZoomPstn;
        private int _FocusPstn;
        private string[] _PresetSource;
        /// <summary>
        /// Speeds offered for selection, set to 1 through 8 at load; the chosen one ends up in
        /// _SpeedSelected.
        /// </summary>
        private int[] _SpeedSource;
        private string _PresetSelected;
        private int _SpeedSelected;
        private string[] _PatrolSource;
        private string _PatrolSelected;



        /// <summary>
        /// Exposure snapshot taken at load that decides whether the iris controls are enabled;
        /// IncreaseIris and DecreaseIris fetch a fresh copy instead of reading this one.
        /// </summary>
        public ExposureInfo ExpoInfo { get; set; }

        /// <summary>
        /// PresetTimer and PatrolTimer are 50 ms timers created in OnViewLoaded; PresetSet and
        /// PatrolSet only enable them, and each tick sends the command and disables its timer.
        /// </summary>
        private DispatcherTimer PresetTimer;

        private DispatcherTimer PatrolTimer;

        /// <summary>
        /// Kept so OnUnLoaded can stop a start that is still pending.
        /// </summary>
        private DispatcherTimer _startTimer;
        #endregion

        public TabHeaderList TabHeaders { get; set; }
        

        #region Notify
        /// <summary>
        /// Declared here instead of using the base class event; OnPropertyChanged raises only this
        /// one.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a call on null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Sets the idle state: no playback, no handle, stream 0 and zero streams. CurShowIndex and
        /// HaveStreamCount are set through their properties, so PropertyChanged is raised for both.
        /// </summary>
        public LiveShowPTZViewModel()
        {
            _bisFullScreen = false;
            _showhwnd = IntPtr.Zero;
            _bIsShow = false;
            CurShowIndex = 0;
            HaveStreamCount = 0;
            
        }
                
        /// <summary>
        /// Binds the view and shows stream buttons to match the device's profiles. Example: with
        /// three profiles, stStream1 is enabled and stStream2 and stStream3 are made visible, while
        /// stStream4 and stStream5 keep the visibility set in the view.
        /// </summary>
        protected override void OnViewLoaded(object view)            //重载方法 
        {
            base.OnViewLoaded(view);
            lvm = this.GetView(null) as LiveShowPTZView;
            lvm.DataContext = this;

            if (TabHeaders != null)
            {
                TabHeaders.Clear();
            }

            //获取摄像头码流数量
            if(LiveVwDevice != null)
            {
                LiveVwDevice.GetProfile();  //根据权限获取所有码流列表 并设置当前码流
                // Count is the length of VideoProfileCurr after GetProfile has refreshed it; with
                // no device it stays 0 and stStream1 is disabled.
                HaveStreamCount = LiveVwDevice.VideoProfileCurr.Length;
            }

            
            

            //根据摄像头码流数量显示对应码流布局  摄像头最多为5个码流
            if (HaveStreamCount > 0) lvm.stStream1.IsEnabled = true;
            else lvm.stStream1.IsEnabled = false;
            if (HaveStreamCount > 1) lvm.stStream2.Visibility = System.Windows.Visibility.Visible;
            if (HaveStreamCount > 2) lvm.stStream3.Visibility = System.Windows.Visibility.Visible;
            if (HaveStreamCount > 3) lvm.stStream4.Visibility = System.Windows.Visibility.Visible;
            if (HaveStreamCount > 4) lvm.stStream5.Visibility = System.Windows.Visibility.Visible;

            // The handle must be read before the timer is armed, since timer_Tick passes it to
            // StartPlayLiveVW.
            _showhwnd = lvm.ctrPlayer.GetPlayHandle();    //获取播放窗口的句柄
            CurShowIndex = 0;

            
            
            //启动播放前1000ms休眠
            DispatcherTimer timer = _startTimer = new DispatcherTimer();
            // The timer ticks every 500 ms but timer_Tick waits until 1000 ms have passed since
            // _start, so playback begins on the second or a later tick, roughly 1 to 1.5 s after
            // load.
            timer.Interval = TimeSpan.FromMilliseconds(500);
            this._start = Environment.TickCount;
            timer.Tick += new EventHandler(this.timer_Tick);
            timer.IsEnabled = true;
            

            //实现定时标签
            PresetTimer = new DispatcherTimer();
            PresetTimer.Interval = TimeSpan.FromMilliseconds(50);
            PresetTimer.Tick += new EventHandler(PresetTimer_Tick);

            PatrolTimer = new DispatcherTimer();
            PatrolTimer.Interval = TimeSpan.FromMilliseconds(50);
            PatrolTimer.Tick += new EventHandler(PatrolTimer_Tick);



            // Lists come straight from the device and reach the combo boxes through PresetSource
            // and PatrolSource.
            PresetSource = LiveVwDevice.PTZGetPresets();    //取预置位列表
            PatrolSource = LiveVwDevice.PTZGetPatrols();    //取巡航预置位列表
            SpeedSource = new int[] { 1, 2,3,4,5,6,7,8 };    //PTZ    Speed  列表

            ZoomPstn = LiveVwDevice.PTZGetZoom();   //当前变倍
            FocusPstn = LiveVwDevice.PTZGetFocusPosition(); //当前聚焦

            //设置光圈的取值范围   Gain的取值范围
            ExpoInfo = this.GetExposureSettingsIRIS();
            // Iris controls are enabled only when exposure info exists and its mode is
            // ExposureMode.IRIS; the same test guards IncreaseIris and DecreaseIris.
            if (ExpoInfo == null || (!ExpoInfo.mode.Equals(ExposureMode.IRIS)))
            {
                lvm.IrisDecreaseImg.IsEnabled = false;
                lvm.IrisDecreaseImgBg.IsEnabled = false;
                lvm.txtIris.IsEnabled = false;
                lvm.IrisIncreaseImg.IsEnabled = false;
                lvm.IrisIncreaseImgBg.IsEnabled = false;
                // Default speed depends on the branch: 5 without iris support, 1 with it.
                // SpeedSelected is also the iris step, so 1 gives the finest iris change.
                SpeedSelected = 5;//官方文档中定义的速度介于1-8

            }
            else
            {
                lvm.IrisDecreaseImg.IsEnabled = true;
                lvm.IrisDecreaseImgBg.IsEnabled = true;
                lvm.txtIris.IsEnabled = true;
                lvm.IrisIncreaseImg.IsEnabled = true;
                lvm.IrisIncreaseImgBg.IsEnabled = true;
                SpeedSelected = 1;
                
            }

        }

        //启动播放前1000ms休眠
        private void timer_Tick(object sender, EventArgs e)
        {
            // Example: armed at TickCount 10000, a tick at 10500 sees 500 and returns; a tick at
            // 11000 or later starts stream CurShowIndex on _showhwnd and disables the timer
            // through sender, so playback starts only once.
            if(Environment.TickCount - this._start < 1000)
            {
                return;
            }
            else
            {
                if (LiveVwDevice != null)
                {
                    LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
                    // BIsexit is cleared after each start and set before each stop, so the
                    // player's flag follows whether a stream is running.
                    lvm.ctrPlayer.BIsexit = false;
                    _bIsShow = true;
                }

                ((DispatcherTimer)sender).IsEnabled = false;
            }
        }

        


        protected override void OnViewReady(object view)            //重载方法 
        {
            base.OnViewReady(view);
        }

        /// <summary>
        /// Called when an activation processed has been requested.  
        /// This method is called before the OnActivate and marks the beginning of the activation process.
        /// </summary>
        protected override void OnActivate()            //重载方法 
        {
            
        }

        /// <summary>
        /// Called when a deactivation request has been processed.
        /// </summary>
        /// <param name="close">Inidicates whether this instance will be closed.</param>
        protected override void OnDeactivate(bool close)        //重载方法 
        {
            
        }

        public IDialogParentScreen DialogParent { get; set; }

        public bool IsFullScr
        {
            get
            {
                return _bisFullScreen;
            }
            set
            {
                _bisFullScreen = value;
            }
        }

        public int CurShowIndex
        {
            get
            {
                return _nCurShowIndex;
            }
            set
            {
                _nCurShowIndex = value;
                OnPropertyChanged("CurShowIndex");
            }
        }

        public int HaveStreamCount
        {
            get
            {
                return haveStreamCount;
            }
            set
            {
                haveStreamCount = value;
                OnPropertyChanged("HaveStreamCount");
            }
        }

        /// <summary>
        /// DialogParent must be assigned by the hosting dialog before Ok is called.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

            /// <summary>
            /// Constructor taking the dialog manager; it leaves the playback fields at their
            /// default values and raises no PropertyChanged.
            /// </summary>
            public LiveShowPTZViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
        }

        
        /// <summary>
        /// 确认按钮
        /// </summary>
        public void Ok()
        {
            this.SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Stops the delayed start first so that a later tick cannot start playback after the stop.
        /// It then stops the current stream on the same handle and blocks the calling thread for
        /// 1.5 s.
        /// </summary>
        public void OnUnLoaded()
        {
            if (_startTimer != null) _startTimer.Stop();
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);      //停止播放视频
                lvm.ctrPlayer.BIsexit = true;
                Thread.Sleep(1500);     //等待下发命令线程结束
            }
        }

        /// <summary>
        /// 显示码流1
        /// </summary>
        public void Stream1()
        {
            // Stream1 to Stream5 share one pattern for indexes 0 to 4. Each returns if that index
            // already plays, stops the current stream only if one was started, then starts the new
            // index on _showhwnd. The stop must come before CurShowIndex changes because it names
            // the stream being played.
            if (CurShowIndex == 0)
            {
                return;
            }
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);      //停止播放视频
            }
            CurShowIndex = 0;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
        }

        /// <summary>
        /// 显示码流2
        /// </summary>
        public void Stream2()
        {
            // Example: while stream 0 plays, this stops index 0, sets CurShowIndex to 1 and starts
            // index 1.
            if (CurShowIndex == 1)
            {
                return;
            }
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);      //停止播放视频
            }
            CurShowIndex = 1;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
        }

        /// <summary>
        /// 显示码流3
        /// </summary>
        public void Stream3()
        {
            if (CurShowIndex == 2)
            {
                return;
            }
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);      //停止播放视频
            }
            CurShowIndex = 2;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
        }

        /// <summary>
        /// 显示码流4
        /// </summary>
        public void Stream4()
        {
            if (CurShowIndex == 3)
            {
                return;
            }
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);      //停止播放视频
            }
            CurShowIndex = 3;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;

        }


        /// <summary>
        /// 显示码流5
        /// </summary>
        public void Stream5()
        {
            if (CurShowIndex == 4)
            {
                return;
            }
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);      //停止播放视频
            }
            CurShowIndex = 4;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
        }

        /// <summary>
        /// 根据码流显示视频
        /// </summary>
        private void ShowVideoByIndex(int nInd)
        {
            // Unlike the Stream methods, this stops with the one-argument StopPlayLiveVm and
            // starts with lvm.ctrPlayer.DtRgbData in place of _showhwnd. It also clears BIsexit
            // before starting rather than after.
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex);      //停止播放视频
            }
            CurShowIndex = nInd;
            if (LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = false;
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, lvm.ctrPlayer.DtRgbData);    //播放视频
            }
            _bIsShow = true;
        }

        /// <summary>
        /// 点击显示标签
        /// </summary>
        public void SelectTab(TabHeader header)
        {
            if (LiveVwDevice == null)
            {
                return;
            }
            // Headers not in _hashHeadTbl are ignored, and a header mapped to the current index
            // returns without restarting playback.
            if (_hashHeadTbl.Contains(header.Header))
            {
                int nInd = (int)_hashHeadTbl[header.Header];
                if (CurShowIndex == nInd)
                {
                    return;
                }
                ShowVideoByIndex(nInd);
            }
        }

        public int PanVal
        {
            set
            {
                _PanVal = value;
                OnPropertyChanged("PanVal");
            }
            get { return _PanVal; }
        }

        public int TiltVal
        {
            set
            {
                _TiltVal = value;
                OnPropertyChanged("TiltVal");
            }
            get { return _TiltVal; }
        }

        public int ZoomVal
        {
            set
            {
                _ZoomVal = value;
                OnPropertyChanged("ZoomVal");
            }
            get { return _ZoomVal; }
        }

        public int FocusVal
        {
            set
            {
                _FocusVal = value;
                OnPropertyChanged("FocusVal");
            }
            get { return _FocusVal; }
        }

        public int ZoomPstn
        {
            set
            {
                _ZoomPstn = value;
                OnPropertyChanged("ZoomPstn");
            }
            get { return _ZoomPstn; }
        }

        public int FocusPstn
        {
            set
            {
                _FocusPstn = value;
                OnPropertyChanged("FocusPstn");
            }
            get { return _FocusPstn; }
        }

        public string[] PresetSource
        {
            set
            {
                _PresetSource = value;
                OnPropertyChanged("PresetSource");
            }
            get { return _PresetSource; }
        }

        public int[] SpeedSource
        {
            set
            {
                _SpeedSource = value;
                OnPropertyChanged("SpeedSource");
            }
            get { return _SpeedSource; }
        }

        public string PresetSelected
        {
            set
            {
                _PresetSelected = value;
                OnPropertyChanged("PresetSelected");
            }
            get { return _PresetSelected; }
        }

        public int SpeedSelected
        {
            set
            {
                _SpeedSelected = value;
                OnPropertyChanged("SpeedSelected");
            }
            get { return _SpeedSelected; }
        }

        public string[] PatrolSource
        {
            set
            {
                _PatrolSource = value;
                OnPropertyChanged("PatrolSource");
            }
            get { return _PatrolSource; }
        }

        public string PatrolSelected
        {
            set
            {
                _PatrolSelected = value;
                OnPropertyChanged("PatrolSelected");
            }
            get { return _PatrolSelected; }
        }

        public void Preset_SelectionChanged(object sender, EventArgs e)
        {
            System.Windows.Controls.ComboBox cbo = sender as System.Windows.Controls.ComboBox;
            if (cbo.Items.Count > 0 && cbo.SelectedItem != null)
            {
                string temvalue = cbo.SelectedItem.ToString();
            }
        }

        public void Speed_SelectionChanged(object sender, EventArgs e)
        {
            System.Windows.Controls.ComboBox cbo = sender as System.Windows.Controls.ComboBox;

            if (cbo.Items.Count > 0 && cbo.SelectedItem != null)
            {
                string temvalue = cbo.SelectedItem.ToString();
                // Item text is parsed as the speed, so choosing "3" from SpeedSource sets
                // SpeedSelected to 3; blank text gives 0.
                SpeedSelected = !String.IsNullOrWhiteSpace(temvalue) ? Convert.ToInt32(temvalue) : 0;
            }
        }

        private void PresetTimer_Tick(object sender, EventArgs e)
        {
            //速度设置
            PtzSpeed nSpeed = new PtzSpeed();
            // The same speed is used for pan, tilt and zoom.
            nSpeed.pan = SpeedSelected;
            nSpeed.tilt = SpeedSelected;
            nSpeed.zoom = SpeedSelected;

            LiveVwDevice.PTZGotoPreset(this.PresetSelected, nSpeed);
            // Disabling here makes the timer one-shot, so each PresetSet sends one PTZGotoPreset
            // with the preset selected at tick time.
            this.PresetTimer.IsEnabled = false;
        }

        private void PatrolTimer_Tick(object sender, EventArgs e)
        {
            LiveVwDevice.PTZGotoPatrol(this.PatrolSelected);
            this.PatrolTimer.IsEnabled = false;
        }

        #region PTZ

        public void PANSet()
        {
            // Starts the AutoPan move at SpeedSelected; STOPSet sends PTZStop.
            LiveVwDevice.PTZMove(EPTZMoveMode.AutoPan, SpeedSelected);
        }

        public void PatrolSet()
        {
            // Only enables the timer, and PatrolTimer_Tick sends the patrol about 50 ms later. The
            // timer exists only after OnViewLoaded has run.
            this.PatrolTimer.IsEnabled = true;
        }

        public void STOPSet()
        {
            LiveVwDevice.PTZStop();
        }

        public void PresetSet()
        {
            this.PresetTimer.IsEnabled = true;
        }

        public void NaviUp()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Up, SpeedSelected);
        }

        public void NaviDown()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Down, SpeedSelected);
        }

        public void NaviLeft()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Left, SpeedSelected);
        }

        public void NaviRight()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Right, SpeedSelected);
        }

        public void UPRight45()
        {
            // Diagonal moves combine two EPTZMoveMode flags with bitwise OR, here Up and Right.
            LiveVwDevice.PTZMove(EPTZMoveMode.Up | EPTZMoveMode.Right, SpeedSelected);
        }

        public void UPLeft45()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Up | EPTZMoveMode.Left, SpeedSelected);
        }

        public void DownRight45()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Down | EPTZMoveMode.Right, SpeedSelected);
        }

        public void DownLeft45()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.Down | EPTZMoveMode.Left, SpeedSelected);
        }



        public ExposureInfo GetExposureSettingsIRIS()
        {
            return LiveVwDevice.GetExposureSettings();
        }

        public void IncreaseIris()
        {
            //获取PTZ参数 判断是否支持光圈
            ExposureInfo ExpoInfo = GetExposureSettingsIRIS();

            if ((ExpoInfo != null) && (ExpoInfo.mode.Equals(ExposureMode.IRIS)))
            {
                //范围判断
                float llReach = ExpoInfo.iris + SpeedSelected;
                // SpeedSelected is the step, and the value is sent only if it stays within the
                // device's range. Example: iris 10, step 5 and maxIris 12 give 15, which is out of
                // range, so nothing is sent and the value is not clamped to 12.
                if (llReach >= ExpoInfo.minIris && llReach <= ExpoInfo.maxIris)
                {
                    LiveVwDevice.SetExposureSettings(llReach); 
                }
            }
        }

        public void DecreaseIris()
        {
            //获取PTZ参数 判断是否支持光圈
            ExposureInfo ExpoInfo = GetExposureSettingsIRIS();

            if ((ExpoInfo != null)
                && (ExpoInfo.mode.Equals(ExposureMode.IRIS)))
            {
                //范围判断
                float llReach = ExpoInfo.iris - SpeedSelected;
                if (llReach >= ExpoInfo.minIris && llReach <= ExpoInfo.maxIris) 
                {
                    LiveVwDevice.SetExposureSettings(llReach); 
                }
            }
        }

        public void NaviHome()
        {
            // Home move uses the same speed on pan, tilt and zoom, like PresetTimer_Tick.
            PtzSpeed nSpeed = new PtzSpeed();
            nSpeed.pan = SpeedSelected;
            nSpeed.tilt = SpeedSelected;
            nSpeed.zoom = SpeedSelected;
            LiveVwDevice.PTZGotoHome(nSpeed);
        }

        public void ZoomWideMD()
        {
            // Starts a continuous zoom at SpeedSelected; ZoomWideMU stops it with PTZStop, so the
            // two are used as a pair, as are ZoomTeleMD and ZoomTeleMU.
            LiveVwDevice.PTZMove(EPTZMoveMode.OpticalZoomDecrease, SpeedSelected);  //变倍缩小
        }

        public void ZoomWideMU()
        {
            LiveVwDevice.PTZStop();
        }

        public void ZoomTeleMD()
        {
            LiveVwDevice.PTZMove(EPTZMoveMode.OpticalZoomIncrease, SpeedSelected);   //变倍放大
        }

        public void ZoomTeleMU()
        {
            LiveVwDevice.PTZStop();
        }

        public void FocusNearMD()
        {
            // Continuous focus at SpeedSelected; FocusFarMD differs only by passing 100 instead of
            // 0 as the last argument, and both are ended by PTZStopFocus.
            LiveVwDevice.PTZSetFocus((EFocusMoveMode.Continuous), SpeedSelected, 0);
        }

        public void FocusNearMU()
        {
            LiveVwDevice.PTZStopFocus();
        }

        public void FocusFarMD()
        {
            LiveVwDevice.PTZSetFocus((EFocusMoveMode.Continuous), SpeedSelected, 100);
        }

        public void FocusFarMU()
        {
            LiveVwDevice.PTZStopFocus();
        }

        public void AutoFocus()
        {
            LiveVwDevice.PTZAutoFocus();
        }

        public void OpenPatrolSet()
        {
            //打开网页配置
            BrowserHelper.OpenBrowserUrl("http://" + LiveVwDevice.IpAddr);
        }

        #endregion PTZ


    }
}
