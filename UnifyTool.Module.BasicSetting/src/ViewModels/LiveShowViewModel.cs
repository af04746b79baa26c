/*
 * Shows live video of one Device in a dialog, without PTZ controls. When the view loads, it reads
 * the device's stream profiles to enable up to five stream buttons, takes the player window handle
 * and arms a timer that starts stream 0 about one second later. Stream1 to Stream5 switch playback
 * by stopping the current index and starting another on that handle, and OnUnLoaded stops the
 * timer and playback. The calls share the current index, the handle and the flag that records
 * whether playback has started.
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
    /// Caliburn Screen used as a dialog; it declares its own PropertyChanged event, which
    /// OnPropertyChanged raises.
    /// </summary>
    [ViewModel]
    public class LiveShowViewModel : Screen, IDialogScreen, ITabHeader
    {
        #region Field

        /// <summary>
        /// Device whose video is shown; without it no stream is started and HaveStreamCount stays
        /// 0.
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
        int _nCurShowIndex;
        long _start;
        /// <summary>
        /// Player window handle read in OnViewLoaded and passed to every start and stop call.
        /// </summary>
        IntPtr _showhwnd;
        Hashtable _hashHeadTbl;
        LiveShowView lvm = null;
        /// <summary>
        /// Kept so OnUnLoaded can stop a start that is still pending.
        /// </summary>
        DispatcherTimer _startTimer;



        private readonly IDialogManager _dialogManager;
        private int haveStreamCount;



        #endregion

        public TabHeaderList TabHeaders { get; set; }
        

        #region Notify
        public override event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed after the null check cannot cause a call
            // on null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Sets the idle state through the properties, so PropertyChanged is raised for
        /// CurShowIndex and HaveStreamCount.
        /// </summary>
        public LiveShowViewModel()
        {
            _bisFullScreen = false;
            _showhwnd = IntPtr.Zero;
            _bIsShow = false;
            CurShowIndex = 0;
            HaveStreamCount = 0;
        }
                
        protected override void OnViewLoaded(object view)            //重载方法 
        {
            base.OnViewLoaded(view);
            // The view is resolved here, so members that use lvm need OnViewLoaded to have run.
            lvm = this.GetView(null) as LiveShowView;
            lvm.DataContext = this;

            if (TabHeaders != null)
            {
                TabHeaders.Clear();
            }

            //获取摄像头码流数量
            if(LiveVwDevice != null)
            {
                LiveVwDevice.GetProfile();  //根据权限获取所有码流列表 并设置当前码流
                // Example: with two profiles, stStream1 is enabled and only stStream2 is made
                // visible.
                HaveStreamCount = LiveVwDevice.VideoProfileCurr.Length;
            }

            

            

            //根据摄像头码流数量显示对应码流布局  摄像头最多为5个码流
            if (HaveStreamCount > 0) lvm.stStream1.IsEnabled = true;
            else lvm.stStream1.IsEnabled = false;
            if (HaveStreamCount > 1) lvm.stStream2.Visibility = System.Windows.Visibility.Visible;
            if (HaveStreamCount > 2) lvm.stStream3.Visibility = System.Windows.Visibility.Visible;
            if (HaveStreamCount > 3) lvm.stStream4.Visibility = System.Windows.Visibility.Visible;
            if (HaveStreamCount > 4) lvm.stStream5.Visibility = System.Windows.Visibility.Visible;

            // Read before the timer is armed, since timer_Tick passes it to StartPlayLiveVW.
            _showhwnd = lvm.ctrPlayer.GetPlayHandle();    //获取播放窗口的句柄
            CurShowIndex = 0;

            
            
            //启动播放前1000ms休眠
            DispatcherTimer timer = _startTimer = new DispatcherTimer();
            // Ticks every 500 ms, but timer_Tick waits for 1000 ms since _start, so playback
            // begins roughly 1 to 1.5 s after load.
            timer.Interval = TimeSpan.FromMilliseconds(500);
            this._start = Environment.TickCount;
            timer.Tick += new EventHandler(this.timer_Tick);
            timer.IsEnabled = true;
            

        }

        //启动播放前1000ms休眠
        private void timer_Tick(object sender, EventArgs e)
        {
            // Example: armed at TickCount 20000, a tick at 20500 returns; one at 21000 or later
            // starts the stream and disables the timer through sender, so playback starts once.
            if(Environment.TickCount - this._start < 1000)
            {
                return;
            }
            else
            {
                if (LiveVwDevice != null)
                {
                    LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);      //播放视频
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

        public void SetDialogResult(DialogResult result)
        {
            // DialogParent must be assigned by the hosting dialog before Ok is called.
            DialogParent.SetDialogResult(result);
        }

        public LiveShowViewModel(IDialogManager dialogManager)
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

        public void OnUnLoaded()
        {
            // Stops the pending start first so a later tick cannot restart playback, then stops
            // the current stream and blocks the calling thread for 1.5 s.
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
            // Stream1 to Stream5 share one pattern for indexes 0 to 4: return if that index
            // already plays, stop the current stream only if one was started, then start the new
            // index on _showhwnd.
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
            // starts with lvm.ctrPlayer.DtRgbData in place of the window handle.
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
            // does not restart playback.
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
