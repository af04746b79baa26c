/*
 * Shows live video from one device stream in a dialog and switches among up to five streams, with
 * no PTZ controls. OnViewLoaded reads the device's stream profiles to enable or reveal the stream
 * buttons, takes the player control's handle and arms a startup timer. timer_Tick then starts
 * stream 0 about one second after load. Stream1 to Stream5 stop the current stream and start the
 * chosen one on the same handle, and OnUnLoaded stops the timer and the stream.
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
    /// Dialog screen and tab-header source whose fields are shared by the view lifecycle handlers
    /// and the stream switches.
    /// </summary>
    [ViewModel]
    public class LiveShowViewModel : Caliburn.Micro.Screen, IDialogScreen, ITabHeader
    {
        Device _liveviewDevice;

        bool _bisFullScreen;
        /// <summary>
        /// Becomes true once a stream has been started; the switch methods stop the old stream only
        /// when it is set.
        /// </summary>
        bool _bIsShow;
        int _nCurShowIndex;
        long _start;
        DispatcherTimer _startTimer;
        /// <summary>
        /// Player handle read in OnViewLoaded; it stays IntPtr.Zero until then and is passed to
        /// every start and stop that uses a handle.
        /// </summary>
        IntPtr _showhwnd;
        /// <summary>
        /// Lookup from a tab header value to a stream index, read by SelectTab and cast to int.
        /// </summary>
        Hashtable _hashHeadTbl;
        /// <summary>
        /// The loaded view, null until OnViewLoaded casts it from GetView; the switch methods use
        /// its player control directly.
        /// </summary>
        UnifyTool.Module.BasicSetting.Views.LiveShowView lvm;

        public TabHeaderList TabHeaders { get; set; }

        #region implement PropertyChanged

        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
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
            set
            {
                _liveviewDevice = value;
                OnPropertyChanged("LiveVwDevice");
            }
        }



        
        /// <summary>
        /// Parameterless constructor: no full screen, no handle, nothing playing, stream 0 and a
        /// count of 0.
        /// </summary>
        public LiveShowViewModel()
        {
            _bisFullScreen = false;
            _showhwnd = IntPtr.Zero;
            _bIsShow = false;
            CurShowIndex = 0;
            HaveStreamCount = 0;

        }
        /// <summary>
        /// Binds the view, clears TabHeaders when present and reads the profile count from the
        /// device when one is set.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            lvm = this.GetView() as UnifyTool.Module.BasicSetting.Views.LiveShowView;
            lvm.DataContext = this;
            if (TabHeaders != null) TabHeaders.Clear();         
            if (LiveVwDevice != null)
            {
                LiveVwDevice.GetProfile();
                HaveStreamCount = LiveVwDevice.VideoProfileCurr.Length;
            }
            // Example: five or more profiles enable stStream1 and reveal stStream2 to stStream5.
            // With none, stStream1 is disabled and no button is revealed. Counts above five reveal
            // nothing more.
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
            if (HaveStreamCount > 3) lvm.stStream4.Visibility = Visibility.Visible;           


            if (HaveStreamCount > 4) lvm.stStream5.Visibility = Visibility.Visible;

            // Read before the timer is armed because timer_Tick passes it to StartPlayLiveVW.
            _showhwnd = lvm.ctrPlayer.GetPlayHandle();
            CurShowIndex = 0;

            DispatcherTimer timer = _startTimer = new DispatcherTimer();   //wait for 0.5s
            timer.Interval = TimeSpan.FromMilliseconds(500);
            _start = Environment.TickCount;
            timer.Tick += timer_Tick;
            timer.IsEnabled = true;

        }
        #region Wait timer,do something later
        /// <summary>
        /// operation later
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer ticks every 500 ms but acts only once 1000 ms have passed since _start, so
            // playback starts on about the second tick. The timer then disables itself even
            // without a device.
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
        public int HaveStreamCount
        {
            get { return haveStreamCount; }
            set
            {
                haveStreamCount = value;
                OnPropertyChanged("HaveStreamCount");
            }

        }
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }


        private IDialogManager _dialogManager;
        /// <summary>
        /// Stores only the dialog manager; the other fields keep default values and raise no change
        /// notification.
        /// </summary>
        public LiveShowViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
        }
        
        
        public void Ok()
        {
            SetDialogResult(Honeywell.Application.DialogResult.OK);
        }

        public void OnUnLoaded()
        {
            // Stopping the startup timer first keeps a late tick from starting playback after
            // unload; after the stream stop, the thread is blocked for 1.5 s.
            if (_startTimer != null) _startTimer.Stop();
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = true;
                Thread.Sleep(1500);
            }

        }

        /// <summary>
        /// Video 0  action
        /// </summary>
        public void Stream1()
        {
            // Returns early when stream 0 is already shown. Stream2 to Stream5 follow the same
            // steps for indices 1 to 4.
            if (CurShowIndex == 0) return;



            if (_bIsShow && LiveVwDevice != null)
            {
                lvm.ctrPlayer.BIsexit = true;
                //先停止老得取流连接，不能出现两个连接

                LiveVwDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
            }
            // The index changes between stop and start so StopPlayLiveVm receives the old index
            // and StartPlayLiveVW the new one.
            CurShowIndex = 0;
            if (LiveVwDevice != null)
            {
                LiveVwDevice.StartPlayLiveVW(CurShowIndex, _showhwnd);
                lvm.ctrPlayer.BIsexit = false;
            }
            _bIsShow = true;
        }

        /// <summary>
        /// Video 1  action
        /// </summary>
        public void Stream2()
        {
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
        }

        /// <summary>
        /// 根据输入索引值显示视频 流 1-5
        /// </summary>
        /// <param name="nInd"></param>
        private void ShowVideoByIndex(int nInd)
        {
            if (_bIsShow && LiveVwDevice != null)
            {
                // Used by SelectTab. It stops without a handle and starts into the player's
                // DtRgbData instead of the window handle, with no same-index check of its own.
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
            // Does nothing without a device, for an unknown header, or for a header mapped to the
            // stream already shown.
            if (LiveVwDevice == null) return;
            if (_hashHeadTbl.Contains(header.Header))
            {
                int nRet = (int)_hashHeadTbl[header.Header];
                if (CurShowIndex == nRet) return;
                else
                {
                    ShowVideoByIndex(nRet);
                    return;
                }
            }
        }

       
    }


}
