/*
 * Shows live video from one device stream in a dialog and steers that stream's pan, tilt, zoom,
 * focus, iris, presets and patrols. When the view loads, OnViewLoaded reads the device's stream
 * profiles to decide which stream buttons are usable and takes the player control's handle. It
 * then arms a startup timer that begins playback about a second later and fills the PTZ lists
 * through UpdatePTZInfo. The stream-switch methods stop the current stream, start the chosen one
 * and refresh the PTZ data, so the PTZ commands that follow target the new CurShowIndex. The view
 * (lvm), the player handle and the two PTZ timers are set up while the view loads, so the command
 * methods depend on that having run first; OnUnLoaded stops the startup timer and the stream.
 */
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Views;


namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Screen that also acts as a dialog, passing its result to DialogParent, and as a tab-header
    /// source. Its fields are shared by the view lifecycle handlers, the stream switches and the
    /// PTZ commands.
    /// </summary>
    [ViewModel]
    public class LiveShowPTZViewModel : Caliburn.Micro.Screen, IDialogScreen, ITabHeader
    {
        /// <summary>
        /// Device whose streams are shown, assigned from outside through LiveVwDevice. The
        /// lifecycle and stream-switch code tests it for null; most PTZ commands call it directly.
        /// </summary>
        Device _liveviewDevice;
        /// <summary>
        /// Exposure snapshot taken by UpdatePTZInfo for the current stream; IncreaseIris and
        /// DecreaseIris read fresh settings instead of this copy.
        /// </summary>
        private DeviceCLR.ExposureInfo expoInfo;
        public DeviceCLR.ExposureInfo ExpoInfo
        {
            get
            {
                return expoInfo;
            }
            set { expoInfo = value; }
        }

        bool _bisFullScreen;
        /// <summary>
        /// Becomes true once a stream has been started. The switch methods stop the old stream only
        /// when it is true, so a switch made before the startup timer fires starts the new stream
        /// without a stop.
        /// </summary>
        bool _bIsShow;
        int _nCurShowIndex;
        /// <summary>
        /// Tick count taken when the startup timer is armed; timer_Tick measures elapsed
        /// milliseconds from it.
        /// </summary>
        long _start;
        DispatcherTimer _startTimer;
        /// <summary>
        /// Player control handle read in OnViewLoaded and passed to each start and stop call; it
        /// stays IntPtr.Zero until the view has loaded.
        /// </summary>
        IntPtr _showhwnd;
        /// <summary>
        /// Lookup from a tab header value to a stream index, read by SelectTab; values are cast to
        /// int on read.
        /// </summary>
        Hashtable _hashHeadTbl;
        /// <summary>
        /// The loaded view, cast from GetView in OnViewLoaded and null before that; the stream and
        /// PTZ methods reach into its named controls directly.
        /// </summary>
        UnifyTool.Module.BasicSetting.Views.LiveShowPTZView lvm;

        public TabHeaderList TabHeaders { get; set; }

        #region implement PropertyChanged
        
        /// <summary>
        /// Redeclares the base class's PropertyChanged event; OnPropertyChanged raises this one, so
        /// each setter in this class notifies through it.
        /// </summary>
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public Device LiveVwDevice
        {
            get { return _liveviewDevice; }
            set { _liveviewDevice = value;
            OnPropertyChanged("LiveVwDevice");
            }
        }



        
        /// <summary>
        /// Parameterless constructor: sets no full screen, no handle, nothing playing, stream 0
        /// selected and a stream count of 0.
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
        /// Binds the view to this model, clears TabHeaders when present, sizes the stream buttons
        /// from the device's profile count, starts the delayed playback timer and loads PTZ data.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            lvm = this.GetView() as UnifyTool.Module.BasicSetting.Views.LiveShowPTZView;
            lvm.DataContext = this;
            if (TabHeaders != null) TabHeaders.Clear();         
            if (LiveVwDevice != null)
            {
                LiveVwDevice.GetProfile();
                // The stream count is the length of the current video profile array after
                // GetProfile refreshes it; with no device it keeps its earlier value.
                HaveStreamCount = LiveVwDevice.VideoProfileCurr.Length;
            }
            // Example: three profiles give HaveStreamCount 3, so stStream1 is enabled and
            // stStream2 and stStream3 become visible, while stStream4 to stStream8 keep the
            // visibility set in the view.
            if (HaveStreamCount > 0)
            {
                lvm.stStream1.IsEnabled = true;
            }
            else
            {
                lvm.stStream1.IsEnabled = false;
            }
            if (HaveStreamCount > 1) lvm.stStream2.Visibility = Visibility.Visible;
            if (HaveStreamCount > 2) lvm.stStream3.Visibility = Visibility.Visible;
            // With more than three streams, the five stream labels are also set from the CH0Res to
            // CH4Res resources; FindResource throws if a key cannot be found.
            if (HaveStreamCount > 3)
            {
                lvm.stStream4.Visibility = Visibility.Visible;
                

                lvm.StreamText1.Text = lvm.FindResource("CH0Res").ToString();
                lvm.StreamText2.Text = lvm.FindResource("CH1Res").ToString();
                lvm.StreamText3.Text = lvm.FindResource("CH2Res").ToString();
                lvm.StreamText4.Text = lvm.FindResource("CH3Res").ToString();
                lvm.StreamText5.Text = lvm.FindResource("CH4Res").ToString();


            }
            if (HaveStreamCount > 4) lvm.stStream5.Visibility = Visibility.Visible;
            if (HaveStreamCount > 5) lvm.stStream6.Visibility = Visibility.Visible;
            if (HaveStreamCount > 6) lvm.stStream7.Visibility = Visibility.Visible;
            if (HaveStreamCount > 7) lvm.stStream8.Visibility = Visibility.Visible;

            // The handle is read before the timer is armed because timer_Tick passes it to
            // StartPlayLiveVW.
            _showhwnd = lvm.ctrPlayer.GetPlayHandle();
            CurShowIndex = 0;

            DispatcherTimer timer = _startTimer = new DispatcherTimer();   //wait for 0.5s
            timer.Interval = TimeSpan.FromMilliseconds(500);
            _start = Environment.TickCount;
            timer.Tick += timer_Tick;
            timer.IsEnabled = true;


            // UpdatePTZInfo calls LiveVwDevice without a null check, so a device must be set
            // before the view loads.
            UpdatePTZInfo();
        }
        #region Wait timer,do something later
        /// <summary>
        /// operation later
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer ticks every 500 ms but acts only once 1000 ms have passed since _start.
            // The first tick, at about 500 ms, does nothing; playback starts on the second, at
            // about 1000 ms. The timer is then disabled even when no device is set, so playback is
            // attempted at most once.
            if (Environment.TickCount - _start >= 1000)
            {
                if (LiveVwDevice != null)
                {
                    LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                    lvm.ctrPlayer.BIsexit = false;
                    _bIsShow = true;
                }
                ((DispatcherTimer)sender).IsEnabled = false;
                return;
            }
        }
        #endregion

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }
        protected override void OnActivate()
        {


        }
        protected override void OnDeactivate(bool close)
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
                this._bisFullScreen = value;
            }
        }
        /// <summary>
        /// Index of the stream being shown. The start, stop and PTZ calls all pass it, and setting
        /// it raises PropertyChanged.
        /// </summary>
        public int CurShowIndex 
        {
            get
            {
                return _nCurShowIndex;
            }
            set
            {
                this._nCurShowIndex = value;
                OnPropertyChanged("CurShowIndex");
            }

        }
        int haveStreamCount;
        /// <summary>
        /// Number of stream profiles the device reported; OnViewLoaded uses it to enable or reveal
        /// the stream buttons.
        /// </summary>
        public int HaveStreamCount {
            get { return haveStreamCount; }
            set { 
                haveStreamCount = value;
                OnPropertyChanged("HaveStreamCount");
            }
                 
        }
        public void SetDialogResult(DialogResult result)
        {
            // DialogParent must be assigned before Ok or SetDialogResult is called.
            DialogParent.SetDialogResult(result);
        }


        private IDialogManager _dialogManager;
        /// <summary>
        /// Injection constructor that only stores the dialog manager. The other fields keep their
        /// default false, zero and null values, which match the parameterless constructor, except
        /// that CurShowIndex and HaveStreamCount raise no change notification here.
        /// </summary>
        public LiveShowPTZViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
        }
        
        
        public void Ok()
        {
            SetDialogResult(Honeywell.Application.DialogResult.OK);
        }

        public void OnUnLoaded()
        {
            // Stopping the startup timer first keeps a pending tick from starting playback after
            // the view has unloaded.
            if (_startTimer != null) _startTimer.Stop();
            if (LiveVwDevice != null)
            {
                // After the stop, BIsexit is raised and the calling thread is blocked for 1.5 s
                // before the method returns.
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = true;
                Thread.Sleep(1500);
            }

        }

        /// <summary>
        /// Video action for the given stream index
        /// </summary>
        public void Stream(int index)
        {
            // Switches playback to the given stream index and returns early when that stream is
            // already shown. Example: while stream 0 plays, Stream(2) stops stream 0, sets
            // CurShowIndex to 2, starts stream 2 on the same handle and reloads PTZ data for it.
            if (CurShowIndex == index) return;



            if (_bIsShow && LiveVwDevice != null)
            {
                // BIsexit is set before the stop and cleared after the start, bracketing the time
                // the player has no stream.
                lvm.ctrPlayer.BIsexit = true;
                //先停止老得取流连接，不能出现两个连接

                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
            }
            // CurShowIndex changes between the stop and the start because StopPlayLiveVm must
            // receive the old index and StartPlayLiveVW the new one.
            CurShowIndex = index;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
            // Rerunning UpdatePTZInfo makes presets, patrols, zoom and focus positions and the
            // iris controls reflect the new stream.
            UpdatePTZInfo();
        }

        /// <summary>
        /// Video 1  action
        /// </summary>
        public void Stream2()
        {
            // Fixed-index form of Stream for index 1; Stream3, Stream4 and Stream5 repeat the same
            // steps for indices 2, 3 and 4.
            if (CurShowIndex == 1) return;



            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
            }
            CurShowIndex = 1;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
            UpdatePTZInfo();
        }

        /// <summary>
        /// Video 2  action
        /// </summary>
        public void Stream3()
        {
            if (CurShowIndex == 2) return;


            if (_bIsShow && LiveVwDevice != null)
            {
                //先停止老得取流连接，不能出现两个连接
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
            }
            CurShowIndex = 2;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
            UpdatePTZInfo();
        }

        /// <summary>
        /// Video 3  action
        /// </summary>
        public void Stream4()
        {
            if (CurShowIndex == 3) return;



            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                //先停止老得取流连接，不能出现两个连接
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
            }
            CurShowIndex = 3;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
            UpdatePTZInfo();
        }

        /// <summary>
        /// Video 4  action
        /// </summary>
        public void Stream5()
        {
            if (CurShowIndex == 4) return;


            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                //先停止老得取流连接，不能出现两个连接
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
            }
            CurShowIndex = 4;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
            UpdatePTZInfo();
        }

        /// <summary>
        /// 根据输入索引值显示视频 流 1-5
        /// </summary>
        /// <param name="nInd"></param>
        private void ShowVideoByIndex(int nInd)
        {
            // Switch variant used by SelectTab. It calls the stop overload without a handle and
            // starts playback into the player's DtRgbData instead of the window handle. It neither
            // skips the current index nor refreshes PTZ data; SelectTab makes the same-index check
            // itself.
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                //先停止老得取流连接，不能出现两个连接
                if (LiveVwDevice != null) LiveVwDevice.StopPlayLiveVm(CurShowIndex);
            }
            CurShowIndex = nInd;
            if (LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = false;
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, lvm.ctrPlayer.DtRgbData);
            }
            _bIsShow = true;
        }

        /// <summary>
        /// selectTab,called by view
        /// </summary>
        /// <param name="header"></param>
        public void SelectTab(TabHeader header)
        {
            // Does nothing when no device is set, when the header is not in _hashHeadTbl, or when
            // the header maps to the stream already shown.
            if (LiveVwDevice == null) return;
            if (_hashHeadTbl.Contains(header.Header))
            {
                // Table values are stored as objects; the cast throws InvalidCastException if a
                // non-int value was stored.
                int nRet = (int)_hashHeadTbl[header.Header];
                if (CurShowIndex == nRet) return;
                else
                {
                    ShowVideoByIndex(nRet);
                    return;
                }
            }
        }


        #region PTZ Variables

        #region  Pan
        int _PanVal;
        public int PanVal
        {
            get{ return _PanVal;}
            set{
                _PanVal = value;
                OnPropertyChanged("PanVal");
            }
        }
        #endregion
        #region Tilt
        int _TiltVal;
        public int TiltVal
        {
            get { return _TiltVal; }
            set
            {
                _TiltVal = value;
                OnPropertyChanged("TiltVal");
            }
        }
        #endregion
        #region Zoom
        int _ZoomVal;
        public int ZoomVal
        {
            get { return _ZoomVal; }
            set
            {
                _ZoomVal = value;
                OnPropertyChanged("ZoomVal");
            }
        }
        #endregion
        #region Focus
        int _FocusVal;
        public int FocusVal
        {
            get { return _FocusVal; }
            set
            {
                _FocusVal = value;
                OnPropertyChanged("FocusVal");
            }
        }
        #endregion
        #region Zoom Position
        /// <summary>
        /// Zoom and focus positions read from the device for the current stream by UpdatePTZInfo.
        /// </summary>
        int _ZoomPstn;
        public int ZoomPstn
        {
            get { return _ZoomPstn; }
            set
            {
                _ZoomPstn = value;
                OnPropertyChanged("ZoomPstn");
            }
        }
        int _FocusPstn;
        public int FocusPstn
        {
            get { return _FocusPstn; }
            set
            {
                _FocusPstn = value;
                OnPropertyChanged("FocusPstn");
            }
        }
        #endregion

        #region Preset
        /// <summary>
        /// Preset names from PTZGetPresets for the current stream, reloaded on each stream switch.
        /// </summary>
        string[] _PresetSource;
        public string[] PresetSource
        {
            get { return _PresetSource; }
            set
            {
                _PresetSource = value;
                OnPropertyChanged("PresetSource");
            }
        }

        /// <summary>
        /// Speed choices 1 to 8, filled by UpdatePTZInfo.
        /// </summary>
        int[] _SpeedSource;
        public int[] SpeedSource
        {
            get { return _SpeedSource; }
            set
            {
                _SpeedSource = value;
                OnPropertyChanged("SpeedSource");
            }
        }

        /// <summary>
        /// Preset name passed to PTZGotoPreset when PresetTimer fires.
        /// </summary>
        string _PresetSelected;
        public string PresetSelected
        {
            get { return _PresetSelected; }
            set {
                _PresetSelected = value;
                OnPropertyChanged("PresetSelected");
            }
        }
        /// <summary>
        /// Speed used by the move, zoom, focus, home and preset commands and as the iris step;
        /// UpdatePTZInfo resets it to 1 or 5.
        /// </summary>
        int _SpeedSelected;
        public int SpeedSelected
        {
            get { return _SpeedSelected; }
            set
            {
                _SpeedSelected = value;
                OnPropertyChanged("SpeedSelected");
            }
        }

        /// <summary>
        /// Created anew by each UpdatePTZInfo call. PresetSet enables it and its tick disables it,
        /// so each click gives one preset move about 50 ms later.
        /// </summary>
        DispatcherTimer PresetTimer;
        #endregion

        #region Patrol
        string[] _PatrolSource;
        public string[] PatrolSource
        {
            get { return _PatrolSource; }
            set
            {
                _PatrolSource = value;
                OnPropertyChanged("PatrolSource");
            }
        }

        string _PatrolSelected;
        public string PatrolSelected
        {
            get { return _PatrolSelected; }
            set
            {
                _PatrolSelected = value;
                OnPropertyChanged("PatrolSelected");
            }
        }
        /// <summary>
        /// Same one-shot pattern as PresetTimer, enabled by PatrolSet and disabled by
        /// PatrolTimer_Tick.
        /// </summary>
        DispatcherTimer PatrolTimer;
        #endregion
        #endregion

        #region PTZ Functions
        /// <summary>
        /// Preset_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Preset_SelectionChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            if(cb.Items.Count > 0 && cb.SelectedItem != null)
                cb.SelectedItem.ToString();

        }
        /// <summary>
        /// Speed_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Speed_SelectionChanged(object sender, EventArgs e)
        {
            // Copies the selected combo box item into SpeedSelected. An empty or whitespace item
            // gives 0, and a non-numeric one makes Convert.ToInt32 throw FormatException. Example:
            // selecting 3 sets SpeedSelected to 3.
            ComboBox cb = sender as ComboBox;
            string strSpeed = "";

            if (cb.Items.Count > 0 && cb.SelectedItem != null)
            {
                strSpeed = cb.SelectedItem.ToString();
               

                SpeedSelected = !string.IsNullOrWhiteSpace(strSpeed) ? Convert.ToInt32(strSpeed) : 0;

                

            }

        }
        /// <summary>
        /// PresetTimer_Tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetTimer_Tick(object sender, EventArgs e)
        {
            // All three axes get the same speed; for example, SpeedSelected 5 gives pan, tilt and
            // zoom 5.
            DeviceCLR.PtzSpeed speed = new DeviceCLR.PtzSpeed();
            speed.pan = SpeedSelected;
            speed.tilt = SpeedSelected;
            speed.zoom = SpeedSelected;

            LiveVwDevice.PTZGotoPreset(CurShowIndex, PresetSelected, speed);

            // Disabling the timer inside its own tick makes it fire once per enable.
            PresetTimer.IsEnabled = false;
        }
        /// <summary>
        /// PatrolTimer_Tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PatrolTimer_Tick(object sender, EventArgs e)
        {
            // Starts the selected patrol on the current stream, then disables the timer so it
            // fires once per enable.
            LiveVwDevice.PTZGotoPatrol(CurShowIndex, PatrolSelected);

            PatrolTimer.IsEnabled = false;
        }
        /// <summary>
        /// on PAN button click
        /// </summary>
        public void PANSet()
        {
            // Starts a pan move at SpeedSelected; STOPSet calls PTZStop for the same stream.
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.PAN, SpeedSelected);
        }
        /// <summary>
        /// on Patrol button click
        /// </summary>
        public void PatrolSet()
        {
            // PatrolTimer exists only after UpdatePTZInfo has run, so this needs the view to have
            // loaded.
            PatrolTimer.IsEnabled = true;
        }
        /// <summary>
        /// on STOP button click
        /// </summary>
        public void STOPSet()
        {
            LiveVwDevice.PTZStop(CurShowIndex);
        }
        /// <summary>
        /// on preset button click
        /// </summary>
        public void PresetSet()
        {
            // PresetTimer exists only after UpdatePTZInfo has run, so this needs the view to have
            // loaded.
            PresetTimer.IsEnabled = true;
        }
        /// <summary>
        /// on ptz navi up button click
        /// </summary>
        public void NaviUp()
        {
            // The eight navigation methods differ only in the EPTZMoveMode they pass; each moves
            // the current stream at SpeedSelected.
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.UP, SpeedSelected);
        }
        public void NaviDown()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.DOWN, SpeedSelected);
        }
        public void NaviLeft()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.LEFT, SpeedSelected);
        }
        public void NaviRight()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.RIGHT, SpeedSelected);
        }
        public void UPRight45()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.UPRIGHT, SpeedSelected);
        }
        public void UPLeft45()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.UPLEFT, SpeedSelected);
        }
        public void DownRight45()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.DOWNRIGHT, SpeedSelected);
        }
        public void DownLeft45()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.DOWNLEFT, SpeedSelected);
        }


        /// <summary>
        /// Reads exposure settings for the given stream; UpdatePTZInfo and the iris methods pass
        /// CurShowIndex.
        /// </summary>
        public DeviceCLR.ExposureInfo GetExposureSettingsIRIS(int iChIndex)
        {
           return LiveVwDevice.GetExposureSettings(iChIndex);

        }

        public void IncreaseIris()
        {
            
            // In AUTO exposure, adds SpeedSelected to the iris and writes the result only when it
            // lies within minIris to maxIris. Example: iris 4, step 1 and range 1 to 8 give 5,
            // which is sent, while iris 8 gives 9, which is dropped. In other modes, or when no
            // settings come back, nothing happens.
            DeviceCLR.ExposureInfo Expoinfo = GetExposureSettingsIRIS(CurShowIndex);
            if (Expoinfo != null)
            {
                if (Expoinfo.mode.Equals(DeviceCLR.ExposureMode.AUTO))
                {
                    float iirs = Expoinfo.iris + SpeedSelected; 
                    if (iirs >= Expoinfo.minIris && iirs <= Expoinfo.maxIris)
                        LiveVwDevice.SetExposureSettings(CurShowIndex, iirs);
                    return;
                }
            }
            
        }

        public void DecreaseIris()
        {
            // Mirror of IncreaseIris that subtracts SpeedSelected; a result below minIris is
            // dropped without a device call.
            DeviceCLR.ExposureInfo Expoinfo = GetExposureSettingsIRIS(CurShowIndex);
            if (Expoinfo != null)
            {
                if (Expoinfo.mode.Equals(DeviceCLR.ExposureMode.AUTO))
                {
                    float iirs = Expoinfo.iris - SpeedSelected;
                    if (iirs >= Expoinfo.minIris && iirs <= Expoinfo.maxIris)
                        LiveVwDevice.SetExposureSettings(CurShowIndex, iirs);
                    return;
                }
            }
          }

        /// <summary>
        /// on ptz home button click
        /// </summary>
        public void NaviHome()
        {
            // Home move with the same speed on pan, tilt and zoom.
            DeviceCLR.PtzSpeed speed = new DeviceCLR.PtzSpeed();
            speed.pan = SpeedSelected;
            speed.tilt = SpeedSelected;
            speed.zoom = SpeedSelected;
            LiveVwDevice.PTZGotoHome(CurShowIndex, speed);
        }

        public void ZoomWideMD()
        {
            // ZoomWideMD starts a zoom-wide move and its partner ZoomWideMU calls PTZStop; the
            // ZoomTele pair works the same way.
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.ZOOMWIDE, SpeedSelected);
        }
        public void ZoomWideMU()
        {
            LiveVwDevice.PTZStop(CurShowIndex);
        }
        public void ZoomTeleMD()
        {
            LiveVwDevice.PTZMove(CurShowIndex, DeviceCLR.EPTZMoveMode.ZOOMTELE, SpeedSelected);
        }
        public void ZoomTeleMU()
        {
            LiveVwDevice.PTZStop(CurShowIndex);
        }

        public void FocusNearMD()
        {
            // Focus is driven in ABSOLUTE mode at SpeedSelected. FocusNearMD targets 0 and
            // FocusFarMD targets 100, and the MU methods call PTZStopFocus.
            LiveVwDevice.PTZSetFocus(CurShowIndex, DeviceCLR.EFocusMoveMode.ABSOLUTE,
                SpeedSelected, 0);
        }
        public void FocusNearMU()
        {
            LiveVwDevice.PTZStopFocus(CurShowIndex);
        }
        public void FocusFarMD()
        {
            LiveVwDevice.PTZSetFocus(CurShowIndex, DeviceCLR.EFocusMoveMode.ABSOLUTE,
                SpeedSelected, 100);
        }
        public void FocusFarMU()
        {
            LiveVwDevice.PTZStopFocus(CurShowIndex);
        }

        public void AutoFocus()
        {
            LiveVwDevice.PTZAutoFocus(CurShowIndex);
        }
        public void OpenPatrolSet()
        {

            // Opens a browser at a plain HTTP address built from the device's IpAddr.
            BrowserHelper.OpenBrowserUrl("http://" + LiveVwDevice.IpAddr);
        }
        /// <summary>
        /// 更新PTZ组件的值
        /// </summary>
        private void UpdatePTZInfo()
        {
            // Reloads PTZ state for CurShowIndex. It recreates both one-shot timers and fetches
            // presets, patrols, zoom and focus positions and exposure. It runs on view load and
            // after each Stream switch, and each run replaces the timer objects that PresetSet and
            // PatrolSet enable.
            PresetTimer = new DispatcherTimer();
            PresetTimer.Interval = TimeSpan.FromMilliseconds(50);
            PresetTimer.Tick += PresetTimer_Tick;

  

            PatrolTimer = new DispatcherTimer();
            PatrolTimer.Interval = TimeSpan.FromMilliseconds(50);
            PatrolTimer.Tick += PatrolTimer_Tick;

           


            PresetSource = LiveVwDevice.PTZGetPresets(CurShowIndex);
            PatrolSource = LiveVwDevice.PTZGetPatrols(CurShowIndex);
            // The speed list is fixed at 1 to 8 rather than read from the device.
            SpeedSource = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };


            ZoomPstn = LiveVwDevice.PTZGetZoom(CurShowIndex);
            FocusPstn = LiveVwDevice.PTZGetFocusPosition(CurShowIndex);

            ExpoInfo = GetExposureSettingsIRIS(CurShowIndex);
            // Iris controls are enabled only in AUTO mode, matching the mode check in IncreaseIris
            // and DecreaseIris. That mode gets the smaller default step of 1; any other mode, or
            // missing settings, gets 5.
            if (ExpoInfo != null && ExpoInfo.mode.Equals(DeviceCLR.ExposureMode.AUTO))
            {
                lvm.IrisDecreaseImg.IsEnabled = true;
                lvm.IrisDecreaseImgBg.IsEnabled = true;
                lvm.txtIris.IsEnabled = true;
                lvm.IrisIncreaseImg.IsEnabled = true;
                lvm.IrisIncreaseImgBg.IsEnabled = true;
                SpeedSelected = 1;

            }
            else
            {
                lvm.IrisDecreaseImg.IsEnabled = false;
                lvm.IrisDecreaseImgBg.IsEnabled = false;
                lvm.txtIris.IsEnabled = false;
                lvm.IrisIncreaseImg.IsEnabled = false;
                lvm.IrisIncreaseImgBg.IsEnabled = false;
                SpeedSelected = 5;

            }

        }
        #endregion
    }
}
