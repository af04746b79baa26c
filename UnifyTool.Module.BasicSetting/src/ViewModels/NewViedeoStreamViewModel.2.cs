/*
 * Dialog view model that builds one group control per distinct model among selected, logged-in
 * devices and writes the chosen video encoding settings to the devices of one model group, logging
 * each device's outcome. OnViewLoaded must run first, because it builds the groups and creates the
 * timer that Exper_Expanded starts. devcListIDCurr picks the device list in _hashModel and
 * streamIDCurr picks the profile within each device's VideoProfileCurr; VideoStreaming and
 * InitRangle both read these. Encoding_SelectionChanged fills the resolution and frame-rate
 * choices and sets IFramekeyVisb, which VideoStreaming then checks to decide whether to write the
 * smart codec setting.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class NewViedeoStreamViewModel : Screen, IDialogScreen
    {
       /// <summary>
       /// Device whose encoding options InitRangle queries; while it is null, InitRangle clears the
       /// frame-rate choices.
       /// </summary>
       private Device currDev=null;

        NewViedeoStreamView view = null;

        /// <summary>
        /// One device list per model group; VideoStreaming indexes it with devcListIDCurr.
        /// </summary>
        private ObservableCollection<List<VideoStreamDevice>> _hashModel = new ObservableCollection<List<VideoStreamDevice>>();

        List<DeviceGroupViewMultisensor> lstDGVS = new List<DeviceGroupViewMultisensor>();
        List<DeviceGroupView> lstDGVSOld = new List<DeviceGroupView>();
        /// <summary>
        /// Kept true by WaitScanBlockAsync and polled every 2 seconds; timer1_Tick sets it false to
        /// end the wait.
        /// </summary>
        private bool bWait = false;
        /// <summary>
        /// Created in OnViewLoaded with an 8-second interval and started on each expand.
        /// </summary>
        private DispatcherTimer m_timeClost = null;
        string[] strHeader = new string[5];
        /// <summary>
        /// A negative value makes VideoStreaming return without writing or logging anything.
        /// </summary>
        int devcListIDCurr = -1;             //当前展开model下标
        /// <summary>
        /// Index into each device's VideoProfileCurr; 0 selects the first profile.
        /// </summary>
        int streamIDCurr = 0;                  //当前配置流ID
        private string _StreamName;
        public NewViedeoStreamViewModel()
        {

        }
        private DeviceCLR.EncodingConfiguration encodingConfiguration = null;
        /// <summary>
        /// Overrides the base event so bindings subscribe to this one; OnPropertyChanged raises it
        /// only when it has subscribers.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// The timer is created here but not started; Exper_Expanded starts it.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            AddExportToUi();
            m_timeClost = new DispatcherTimer();
            m_timeClost.Interval = TimeSpan.FromMilliseconds(8000);
            m_timeClost.Tick += timer1_Tick;
        }
        Honeywell.Style.UiModel.TabHeader currHeader = null;
        /// <summary>
        /// The hashtable is keyed by model, so only the first qualifying device of each model
        /// creates a group. i counts the groups built and names them, e.g. models A, A, B give
        /// modGrp0 for A and modGrp1 for B. A model whose device has a null VideoProfileCurr is
        /// still recorded, so it gets no group and later devices of that model are skipped.
        /// </summary>
        private void AddExportToUi()
        {
            Hashtable ht = new Hashtable();
            view = GetView() as NewViedeoStreamView;
            view.DataContext = this;
            int i = 0;
            // Clears earlier groups so a repeated load does not add duplicates.
            view.honDevcGrp.Children.Clear();
            foreach (Device dev in DeviceList.devList)
            {
                if (dev.IsSelected && dev.Logined)
                {
                    if (!ht.ContainsKey(dev.Model))
                    {
                        ht.Add(dev.Model, i);
                        // Called before VideoProfileCurr is read below.
                        dev.GetProfile();
                        if (dev.VideoProfileCurr != null)
                        {
                            // More than three profiles selects the multisensor group, e.g. 4
                            // profiles; three or fewer gets a standard group with an expander.
                            if (dev.VideoProfileCurr.Length > 3)
                            {
                                DeviceGroupViewMultisensor dgv = new DeviceGroupViewMultisensor(dev.Model);
                                dgv.Name = "modGrp" + i.ToString();
                                dgv.Tag = i.ToString();
                                view.honDevcGrp.Children.Add(dgv);
                                dgv.Width = 1135;
                                dgv.modelName.Text = dev.Model;
                                dgv.Hidden += new DeviceGroupViewMultisensor.RoutedEventHandler(ShowWindow);
                            }
                            else
                            {
                                DeviceGroupView dgv = new DeviceGroupView(dev.Model);
                                dgv.Name = "modGrp" + i.ToString();
                                dgv.Tag = i.ToString();
                                view.honDevcGrp.Children.Add(dgv);
                                dgv.Width = 1135;
                                dgv.modelName.Text = dev.Model;
                                dgv.Names = dev.Model;
                                // Expanding a standard group starts the busy wait.
                                dgv.Exper.Expanded += new RoutedEventHandler(Exper_Expanded);
                            }
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stopping the timer makes each start fire only once.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            bWait = false;
            m_timeClost.Stop();

        }
        /// <summary>
        /// async void, so callers continue at once. bWait is set before the first await. The loop
        /// checks it every 2 seconds, so after the 8-second tick the indicator closes at the next
        /// check, roughly 8 to 10 seconds after the start.
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            bWait = true;
            using (new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningRes"), false))
            {
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
        }
        /// <summary>
        /// Handler for the multisensor group's Hidden event; it does nothing.
        /// </summary>
        private void ShowWindow(int state)
        {
        }

        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            WaitScanBlockAsync();
            m_timeClost.Start();
        }



        /// <summary>
        /// DialogParent must be assigned before this is called.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        /// <summary>
        /// Closes with OK without writing settings; Apply writes settings without closing.
        /// </summary>
        public void OK()
        {
            this.SetDialogResult(DialogResult.OK);
        }

        public void Apply()
        {
            VideoStreaming();
        }

        /// <summary>
        /// Reads each selected device's current encoding configuration, overwrites it with the UI
        /// values, writes it back and optionally sets the smart codec. It then records one log
        /// entry per device handled.
        /// </summary>
        private void VideoStreaming()
        {
            List<LogDetail> lstLogDetail = new List<LogDetail>();
            String strAutoResult = LogInterface.GetInstance().RESULTE_SUCCESS;

            if (devcListIDCurr < 0)
            { return; }

            LogDetail ldtl;
            EncodingConfiguration enodeConfg = null;
            foreach (var dvc in _hashModel[devcListIDCurr])
            {
                if (dvc.IsSelected)
                {
                    // First throws if no device in DeviceList has the same MAC address.
                    enodeConfg = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).GetVideoEncodingConfiguration(dvc.VideoProfileCurr[streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken);
                    enodeConfg.Bitrate = BitrateSelected;
                    enodeConfg.EncodingType = EncodingSelected;
                    // FrameRateSelected holds text from FrameRateSource and must parse as an
                    // integer.
                    enodeConfg.FrameRate = int.Parse(FrameRateSelected);
                    // The resolution text has the form width*height, e.g. "1920*1080" gives width
                    // 1920 and height 1080.
                    string[] resSet = ResultionSelected.Split('*');
                    enodeConfg.width = int.Parse(resSet[0]);
                    enodeConfg.heigh = int.Parse(resSet[1]);
                    int ret = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(dvc.VideoProfileCurr[streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken, enodeConfg);
                    int iHEVCSmart = 0;
                    // The smart codec is written only for non-JPEG encodings; otherwise iHEVCSmart
                    // stays 0 and counts as success.
                    if (this.IFramekeyVisb == Visibility.Visible)
                    {
                        iHEVCSmart = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken, this.SmartCodec);
                    }
                    // Both calls returning 0 is success. A failed smart codec write after a
                    // successful encoding write logs a smart-codec failure. A nonzero encoding
                    // result always logs a video-set failure.
                    if (ret == 0 && iHEVCSmart == 0)
                    {
                        ldtl = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                        dvc.ProgressStatus = "Success";
                        dvc.IsVideoStreamSuceess = true;
                    }
                    else if (ret == 0 && iHEVCSmart != 0)
                    {
                        ldtl = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                        strAutoResult = "Failed";
                        dvc.IsVideoStreamSuceess = false;
                        dvc.ProgressStatus = "Failed";
                    }
                    else
                    {
                        ldtl = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                        strAutoResult = "Failed";
                        dvc.IsVideoStreamSuceess = false;
                        dvc.ProgressStatus = "Failed";
                    }
                    dvc.LastOperate = "LiveViewSet";
                    lstLogDetail.Add(ldtl);
                }
            }
            // Writes the configuration of the last selected device to every unselected device in
            // the same group. enodeConfg stays null when nothing was selected, which skips this
            // loop.
            if (SaveAllDevice && enodeConfg != null)
            {
                foreach (var dvcAll in _hashModel[devcListIDCurr])
                {
                    if (!dvcAll.IsSelected)
                    {
                        int ret = DeviceList.devList.First(s => s.MacAddrUpper == dvcAll.MacAddrUpper).SetVideoEncodingConfiguration(dvcAll.VideoProfileCurr[streamIDCurr].VideoProfileName, dvcAll.VideoProfileCurr[streamIDCurr].VideoProfileToken, enodeConfg);
                        int iHEVCSmart = 0;
                        if (this.IFramekeyVisb == Visibility.Visible)
                        {
                            iHEVCSmart = DeviceList.devList.First(s => s.MacAddrUpper == dvcAll.MacAddrUpper).SetSmartCodecConfig(dvcAll.VideoProfileCurr[streamIDCurr].VideoProfileToken, this.SmartCodec);
                        }
                        if (ret == 0 && iHEVCSmart == 0)
                        {
                            ldtl = new LogDetail(dvcAll, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                            dvcAll.IsVideoStreamSuceess = true;
                            dvcAll.ProgressStatus = "Success";
                        }
                        else if (ret == 0 && iHEVCSmart != 0)
                        {
                            ldtl = new LogDetail(dvcAll, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                            strAutoResult = "Failed";
                            dvcAll.IsVideoStreamSuceess = false;
                            dvcAll.ProgressStatus = "Failed";
                        }
                        else
                        {
                            ldtl = new LogDetail(dvcAll, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                            strAutoResult = "Failed";
                            dvcAll.IsVideoStreamSuceess = false;
                            dvcAll.ProgressStatus = "Failed";
                        }
                        dvcAll.LastOperate = "LiveViewSet";
                        lstLogDetail.Add(ldtl);
                    }
                }
            }
            // Logs only when at least one device was handled; any single failure marks the whole
            // task "Failed".
            if (lstLogDetail.Count > 0)
            {
                String msgPrompt = "";
                if (strAutoResult == "Failed")
                {
                    // Overwritten on the next line by the localized resource text.
                    msgPrompt = "Failed toset  the target devices!";
                    msgPrompt = LogInterface.GetDynamicResByKey("NotifyDeviceNotSupRes");
                }
                else
                {
                    msgPrompt = "The video stream of device are set";
                    msgPrompt = LogInterface.GetDynamicResByKey("NotifyDevSuccSetRes");
                }
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_VIDEO_STREAM, strAutoResult, msgPrompt, lstLogDetail);
            }
        }
        public string StreamName
        {
            get { return _StreamName; }
            set
            {
                _StreamName = value;
                OnPropertyChanged("StreamName");
            }
        }
        string[] _ResultionSource = null;
        public string[] ResultionSource
        {
            get { return _ResultionSource; }
            set { _ResultionSource = value; OnPropertyChanged("ResultionSource"); }
        }
        List<string> _FrameRateSource = null;
        public List<string> FrameRateSource
        {
            get { return _FrameRateSource; }
            set { _FrameRateSource = value; OnPropertyChanged("FrameRateSource"); }
        }
        /// <summary>
        /// Passes an empty string when the box has no items or no selection, which makes InitRangle
        /// clear the frame rates.
        /// </summary>
        public void Encoding_SelectionChanged(object sender, EventArgs e)
        {
            System.Windows.Controls.ComboBox cb = sender as System.Windows.Controls.ComboBox;
            string str = "";

            if (cb.Items.Count > 0)
            {
                if (cb.SelectedItem != null)
                {
                    str = cb.SelectedItem.ToString();
                }
            }
            InitRangle(str);
        }
        /// <summary>
        /// Loads the resolutions and frame rates the device offers for the given encoding on the
        /// current stream.
        /// </summary>
        private void InitRangle(String str)
        {
            if (currDev != null && str.Length > 0)
            {
                EncodingOptions options = currDev.GetEncodingConfigurationOptions(currDev.VideoProfileCurr[streamIDCurr].VideoProfileToken, str);
                ResultionSource = options.Resolutions;
                List<string> strFrameRate = new List<string>();
                foreach (int iFrameRate in options.FrameRates)
                {
                    string strFrate = iFrameRate.ToString();
                    strFrameRate.Add(strFrate);
                }
                FrameRateSource = strFrameRate;
                // Tests EncodingSelected rather than str, and checks both as typed and uppercased,
                // so "MJPEG" or "jpeg" hide the smart codec option.
                if (EncodingSelected.IndexOf("jpeg") >= 0 || EncodingSelected.ToUpper().IndexOf("JPEG") >= 0)
                {
                    this.IFramekeyVisb = Visibility.Collapsed;
                }
                else
                {
                    this.IFramekeyVisb = Visibility.Visible;
                }
            }
            else
            {
                FrameRateSource = null;
            }
        }
        string[] _EncodingSource = null;
        public string[] EncodingSource
        {
            get { return _EncodingSource; }
            set { _EncodingSource = value; OnPropertyChanged("EncodingSource"); }
        }
        private string _EncodingSelected;
        public string EncodingSelected
        {
            get { return _EncodingSelected; }
            set { _EncodingSelected = value; OnPropertyChanged("EncodingSelected"); }
        }
        private string _ResultionSelected;
        public string ResultionSelected
        {
            get { return _ResultionSelected; }
            set { _ResultionSelected = value; OnPropertyChanged("ResultionSelected"); }
        }
        private int _BitrateSelected;
        public int BitrateSelected
        {
            get { return _BitrateSelected; }
            set { _BitrateSelected = value; OnPropertyChanged("BitrateSelected"); }
        }
        private string _FrameRateSelected;
        public string FrameRateSelected
        {
            get { return _FrameRateSelected; }
            set { _FrameRateSelected = value; OnPropertyChanged("FrameRateSelected"); }
        }
        private bool _SmartCodec;
        public bool SmartCodec
        {
            get { return _SmartCodec; }
            set { _SmartCodec = value; OnPropertyChanged("SmartCodec"); }
        }
        /// <summary>
        /// Plain property with no change notification; VideoStreaming reads it when it runs.
        /// </summary>
        public bool SaveAllDevice { get; set; }
        public bool OpenLiveSave { get; set; }

        /// <summary>
        /// Starts collapsed, so the smart codec is not written until an encoding selection makes it
        /// visible.
        /// </summary>
        private Visibility _iframekey=Visibility.Collapsed;
        public Visibility IFramekeyVisb
        {
            get { return _iframekey; }
            set { _iframekey = value; OnPropertyChanged("IFramekeyVisb"); }
        }
        /// <summary>
        /// Depth-first search for the first descendant of type T that matches predicate. It only
        /// descends into children that are not T, so a T that fails the predicate is not searched
        /// below. Returns null when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate)
                                  where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var view = child as T;
                if (view == null)
                {
                    view = GetVisualChild<T>(child, predicate);
                    if (view != null)
                        return view;
                }
                else if (predicate(view))
                    return view;
            }
            return null;
        }
    }

}
