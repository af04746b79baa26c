/*
 * Plays live video for a device in a dialog and lets the user switch between its video streams. On
 * view load it reads the device's profile, enables or reveals one stream button per available
 * stream, takes the player control's window handle and starts a 500 ms dispatcher timer. Once at
 * least one second has passed since load, the timer starts stream 0 and then stops itself. Stream
 * and SelectTab stop the current stream and start the chosen one, tracking the active index in
 * CurShowIndex and whether anything is playing in _bIsShow. OnUnLoaded stops the timer and
 * playback and then blocks the calling thread while the player shuts down.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using System.Collections;
using System.Windows.Threading;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Live view ViewModel.
    /// </summary>
    [ViewModel]
    public class LiveShowMultisensorViewModel : Screen, IDialogScreen,ITabHeader
    {
        /// <summary>
        /// TabHeaders
        /// </summary>
        public TabHeaderList TabHeaders { get; set; }

        /// <summary>
        /// Device whose streams are played; every playback call below is guarded by a null check on
        /// it.
        /// </summary>
        private Device _liveviewDevice = null;
        /// <summary>
        /// SelectedDevice
        /// </summary>
        public Device LiveVwDevice
        {
            get
            {
                return _liveviewDevice;
            }
            set
            {
                _liveviewDevice = value;
                OnPropertyChanged("LiveVwDevice");
            }
        }

        /// <summary>
        /// Overrides the base event so that OnPropertyChanged raises this event directly.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 当数据属性发生变化时，直接调用该方法通知UI界面进行刷新对应的数据的显示。
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// LiveShowMultisensorViewModel
        /// </summary>
        public LiveShowMultisensorViewModel()
        {
            // Only the parameterless constructor sets these starting values; the constructor that
            // takes a dialog manager leaves them at their type defaults.
            _bisFullScreen = false;
            _showhwnd = IntPtr.Zero;
            _bIsShow = false;
            CurShowIndex = 0;
            HaveStreamCount = 0;
        }

        private bool _bisFullScreen;
        /// <summary>
        /// fullscreen
        /// </summary>
        public bool IsFullScr
        {
            get { return _bisFullScreen; }
            set { _bisFullScreen = value; }
        }

        /// <summary>
        /// True once a stream has been started, so a later switch knows there is a stream to stop
        /// first.
        /// </summary>
        private bool _bIsShow;
        private int _nCurShowIndex;    //当前播放通道/码流
        /// <summary>
        /// CurShowIndex
        /// </summary>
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

        /// <summary>
        /// Environment.TickCount captured at view load; timer_Tick measures the one-second start
        /// delay from it.
        /// </summary>
        private long _start;

        private DispatcherTimer _startTimer;

        /// <summary>
        /// Native window handle of the player control that the device renders into.
        /// </summary>
        private IntPtr _showhwnd;

        /// <summary>
        /// Maps tab header text to stream index for SelectTab.
        /// </summary>
        private Hashtable _hashHeadTbl;
        /// <summary>
        /// DialogParent
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// SetDialogResult
        /// </summary>
        /// <param name="result">result</param>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        private LiveShowMultisensorView lvm = null;

        private IDialogManager _dialogManager;
        public LiveShowMultisensorViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Binds the view to this instance, so the stream buttons and properties resolve
            // against it.
            lvm = (GetView() as LiveShowMultisensorView);
            lvm.DataContext = this;

            if (null != TabHeaders)
            {
                TabHeaders.Clear();
            }

            if (this.LiveVwDevice != null)
            {
                LiveVwDevice.GetProfile();
                // The stream count is the length of the device's current video profile array, read
                // after GetProfile has run; with no device it keeps its previous value.
                HaveStreamCount = LiveVwDevice.VideoProfileCurr.Length;
            }
            // Each further stream reveals one more button, alternating main and sub per channel: a
            // count of 3 enables CH1 main and shows CH1 sub and CH2 main. Only the first button is
            // ever disabled, and counts above 10 reveal nothing extra.
            if (HaveStreamCount > 0)
            {
                lvm.stStreamCH1Main.IsEnabled = true;
            }
            else
            {
                lvm.stStreamCH1Main.IsEnabled = false;
            }
            if (HaveStreamCount > 1)
            {
                lvm.stStreamCH1Sub.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 2)
            {
                lvm.stStreamCH2Main.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 3)
            {
                lvm.stStreamCH2Sub.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 4)
            {
                lvm.stStreamCH3Main.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 5)
            {
                lvm.stStreamCH3Sub.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 6)
            {
                lvm.stStreamCH4Main.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 7)
            {
                lvm.stStreamCH4Sub.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 8)
            {
                lvm.stStreamCH5Main.Visibility = System.Windows.Visibility.Visible;
            }
            if (HaveStreamCount > 9)
            {
                lvm.stStreamCH5Sub.Visibility = System.Windows.Visibility.Visible;
            }
            // The handle is taken before the timer starts, because the first playback call uses
            // it.
            _showhwnd = lvm.ctrPlayer.GetPlayHandle();
            CurShowIndex = 0;
            // Ticks every 500 ms, so the first tick usually finds less than 1000 ms elapsed and
            // does nothing, and playback begins on the second tick.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(500);
            _start = Environment.TickCount;
            timer.Tick += timer_Tick;
            _startTimer = timer;
            timer.IsEnabled = true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (Environment.TickCount - _start >= 1000)
            {
                if (LiveVwDevice != null)
                {
                    // Stopping before starting leaves at most one stream running on the handle,
                    // even if one was already playing.
                    LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
                    LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                    lvm.ctrPlayer.BIsexit = false;
                    _bIsShow = true;
                }
                ((System.Windows.Threading.DispatcherTimer)sender).IsEnabled = false;
                // Turning off the sender disables the timer, so playback is started only once per
                // load.
                return;
            }
        }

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

        public void Ok()
        {
            SetDialogResult(DialogResult.OK);
        }
        public void OnUnLoaded()
        {
            // The timer is stopped and unhooked first, so a delayed start cannot fire after
            // playback has been stopped.
            if (_startTimer != null)
            {
                _startTimer.Stop();
                _startTimer.Tick -= timer_Tick;
                _startTimer = null;
            }
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
                // Setting BIsexit to true marks the player as exiting; Stream and ShowVideoByIndex
                // set it back to false when they start a new stream.
                lvm.ctrPlayer.BIsexit = true;
                Thread.Sleep(1500);// Must sleep 1.5s to exit thread normally
            }
        }

        private int haveStreamCount = 0;
        /// <summary>
        /// HaveStreamCount
        /// </summary>
        public int HaveStreamCount 
        { 
            set
            {
                haveStreamCount = value;
                OnPropertyChanged("HaveStreamCount");
            }
            get
            {
                return haveStreamCount;
            }
        }

        /// <summary>
        /// Field used as the TryParse output, so a failed parse leaves it at 0.
        /// </summary>
        int showIndex = 0;
        /// <summary>
        /// stream change event
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="strIndex">index</param>
        public void Stream(object obj, string strIndex)
        {
            // A non-numeric index is ignored, and choosing the stream already showing does
            // nothing.
            if (Int32.TryParse(strIndex, out showIndex))
            {
                if (CurShowIndex == showIndex)
                {
                    return;
                }
                // The current stream is stopped only if one was started and the device is present;
                // the new index is recorded before the start call.
                if (_bIsShow && LiveVwDevice != null)
                {
                    lvm.ctrPlayer.BIsexit = true;
                    LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
                }

                CurShowIndex = showIndex;//0:1-Max 1:1-Sub 2:2-Max
                if (LiveVwDevice != null)
                {
                    LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                    lvm.ctrPlayer.BIsexit = false;
                }
                _bIsShow = true;
            }
        }

      
        /// <summary>
        /// Switches streams like Stream, but it calls the stop overload without a window handle and
        /// starts playback into the player's DtRgbData instead of the window handle.
        /// </summary>
        private void ShowVideoByIndex(int nInd)
        {
            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                LiveVwDevice.StopPlayLiveVm(CurShowIndex);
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
        /// SelectTab
        /// </summary>
        /// <param name="header">header</param>
        public void SelectTab(TabHeader header)
        {
            // Does nothing without a device; a header missing from the table, or one that maps to
            // the index already showing, is also ignored.
            if (null == LiveVwDevice)
            {
                return;
            }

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
    }
}
