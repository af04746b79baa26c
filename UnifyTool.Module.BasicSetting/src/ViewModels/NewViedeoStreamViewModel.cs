namespace UnifyTool.Module.BasicSetting.ViewModels
{
	using Caliburn.Micro;
	using DeviceCLR;
	using Honeywell.Application;
	using Honeywell.Application.Interfaces;
	using Honeywell.Application.Helper;
	using Honeywell.Application.Core;
	using Honeywell.Style.UiModel;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
	using System.Windows.Media;
	using System.Threading.Tasks;
    using System.Windows.Threading;
    using UnifyTool.Module.BasicSetting.Data;
    using UnifyTool.Module.BasicSetting.Log;
    using UnifyTool.Module.BasicSetting.Views;

    /// <summary>
    /// Review Video Stream,available device list
    /// </summary>
    [ViewModel]
    public class NewViedeoStreamViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Current device
        /// </summary>
        private Device currDev = null;

        /// <summary>
        /// View
        /// </summary>
        private NewViedeoStreamView view;

        /// <summary>
        /// Define device list group by friendly name,model,Bitrate
        /// </summary>
        private ObservableCollection<List<VideoStreamDevice>> _hashModel = new ObservableCollection<List<VideoStreamDevice>>();

        /// <summary>
        /// Friendly Operate lock
        /// </summary>
        private bool bWait = false;

        /// <summary>
        /// Dispatcher Timer
        /// </summary>
        private DispatcherTimer m_timeClost;

        /// <summary>
        /// Stream ID
        /// </summary>
        private int streamIDCurr = 0;

        /// <summary>
        /// New Stream Name
        /// </summary>
        private string _StreamName;

        /// <summary>
        /// Encoding configuration
        /// </summary>
        private EncodingConfiguration encodingConfiguration;

        /// <summary>
        /// Current Header
        /// </summary>
        private TabHeader currHeader;

        /// <summary>
        /// Store  device  groupview
        /// </summary>
        private List<UnifyTool.Module.BasicSetting.Views.DeviceGroupViewMultisensor> lstDGVS = new List<UnifyTool.Module.BasicSetting.Views.DeviceGroupViewMultisensor>();

        /// <summary>
        /// Store  device  groupview
        /// </summary>
        private List<UnifyTool.Module.BasicSetting.Views.DeviceGroupView> lstDGVSOld = new List<UnifyTool.Module.BasicSetting.Views.DeviceGroupView>();

        /// <summary>
        /// Headers title
        /// </summary>
        private string[] strHeader = new string[5];

        /// <summary>
        /// Resolution Source
        /// </summary>
        private string[] _ResultionSource;

        /// <summary>
        /// Frame Rate Source
        /// </summary>
        private List<string> _FrameRateSource;

        /// <summary>
        /// Encoding Source
        /// </summary>
        private string[] _EncodingSource;

        /// <summary>
        /// The Encoding is selected
        /// </summary>
        private string _EncodingSelected;

        /// <summary>
        /// The Resultion is selected
        /// </summary>
        private string _ResultionSelected;

        /// <summary>
        /// Bitrate Selected
        /// </summary>
        private int _BitrateSelected;

        /// <summary>
        /// The Frame Rate is selected
        /// </summary>
        private string _FrameRateSelected;

        /// <summary>
        /// Smart Codec status
        /// </summary>
        private bool _SmartCodec;

        /// <summary>
        /// iFramekey panel is hidden
        /// </summary>
        private Visibility _iframekey;

        /// <summary>
        /// Index of the current device group
        /// </summary>
        private int devcListIDCurr = -1;

        #region Attribute  NotifyOfPropertyChange

        /// <summary>
        /// Notify Property Changed
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property Changed
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Raises this class's own PropertyChanged, which overrides the base event. Subscribers
            // attach to this override, so the property setters here notify through this method.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Properties IDialogScreen
        /// </summary>
        public IDialogParentScreen DialogParent 
        {
            get;
            set;
        }

        /// <summary>
        /// Sets nothing itself. The view, DialogParent and the device groups are only available
        /// once the view has loaded.
        /// </summary>
        public NewViedeoStreamViewModel()
		{
		}

        /// <summary>
        ///Called after view is bound
        /// </summary>
        /// <param name="view">view</param>
        protected override void OnViewLoaded(object view)
        {
            // AddExportToUi reaches the view through GetView, so it runs after the base load step.
            base.OnViewLoaded(view);
            AddExportToUi();
            // The timer lets Exper_Expanded end the busy wait. One tick after 8000 ms clears
            // bWait, and the loop checks it every 2 s, so the indicator closes about 8 to 10 s
            // after an expand.
            this.m_timeClost = new DispatcherTimer();
            this.m_timeClost.Interval = TimeSpan.FromMilliseconds(8000);
            this.m_timeClost.Tick += new EventHandler(this.timer1_Tick);
        }

        /// <summary>
        /// Add Control After device scan finish
        /// </summary>
        private void AddExportToUi()
        {
			int FristContent = 0;
            // Keyed by model, so only the first selected, signed-in device of each model adds a
            // group. That device's profiles decide the layout for the whole model.
            Hashtable hs = new Hashtable();
			view = (GetView() as NewViedeoStreamView);
			view.DataContext = this;
            this.view.honDevcGrp.Children.Clear();
			foreach (Device dev in DeviceList.devList)
			{
				if (dev.IsSelected && dev.Logined&& !hs.ContainsKey(dev.Model))
				{
					hs.Add(dev.Model, FristContent);
                    // The profiles must be loaded before VideoProfileCurr is read. More than three
                    // profiles (for example four) picks the multisensor group; three or fewer pick
                    // the standard group.
                    dev.GetProfile();
					if (dev.VideoProfileCurr.Length > 3)
					{
						DeviceGroupViewMultisensor devicegroupview = new DeviceGroupViewMultisensor(dev.Model);
						devicegroupview.Name = "modGrp" + FristContent.ToString();
						devicegroupview.Tag = FristContent.ToString();
						this.view.honDevcGrp.Children.Add(devicegroupview);
                        devicegroupview.Width = 1135;
						devicegroupview.modelName.Text = dev.Model;
						// Multisensor groups hook Hidden, not Exper.Expanded, so expanding them
						// starts no busy wait.
						devicegroupview.Hidden += ShowWindow;
					}
					else
					{
						DeviceGroupView devicegroupview = new DeviceGroupView(dev.Model);
						devicegroupview.Name = "modGrp" + FristContent.ToString();
						devicegroupview.Tag = FristContent.ToString();
						this.view.honDevcGrp.Children.Add(devicegroupview);
                        devicegroupview.Width = 1135;
						devicegroupview.modelName.Text = dev.Model;
						devicegroupview.Names = dev.Model;
						// Expanding a standard group shows the busy indicator until the timer
						// ticks.
						devicegroupview.Exper.Expanded += Exper_Expanded;
					}
					FristContent++;
				}
			}
		}

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Clearing bWait ends every running wait loop. Stopping the timer makes each expand
            // give a single tick.
            this.bWait = false;
            this.m_timeClost.Stop();
        }

        /// <summary>
        ///Friendly Operate
        /// </summary>
        public async void WaitScanBlockAsync()
        {
            // Set before the loop, so the indicator stays up for at least one 2 s delay. The
            // caller does not await this, so it gets control back at the first await.
            this.bWait = true;
            using (new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningRes"), false))
            {
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
        }

        /// <summary>
        /// OnhandleEvent  ShowWindow
        /// </summary>
        /// <param name="state">Hide Or Show</param>
        private void ShowWindow(int state)
        {
        }

        /// <summary>
        /// Device expand List
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event</param>
        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            // A second expand during a wait starts another loop on the same bWait, and one tick
            // ends both.
            WaitScanBlockAsync();
            this.m_timeClost.Start();
        }

        #region IDialogScreen member

        /// <summary>
        /// Close Dialog with DialogResult
        /// </summary>
        /// <param name="result">DialogResult</param>
		public void SetDialogResult(DialogResult result)
		{
			// DialogParent must be set by the host before OK is used; this line dereferences it.
			DialogParent.SetDialogResult(result);
        }
        #endregion

        #region Operate

        /// <summary>
        /// Ok Operate
        /// </summary>
        public void OK()
        {
            this.SetDialogResult(DialogResult.Ok);
        }

        /// <summary>
        /// Apply Operate
        /// </summary>
        public void Apply()
        {
            VideoStreaming();
        }

        /// <summary>
        /// Set Stream
        /// </summary>
        private void VideoStreaming()
        {
            List<LogDetail> logs = new List<LogDetail>();
            // A negative index means no group is chosen. The method returns before any device
            // call, and nothing is logged.
            if (this.devcListIDCurr < 0)
            {
                return;
            }

            // Starts as the success text. Any device failure replaces it with "Failed", which the
            // summary check compares against.
            string resulte = LogInterface.GetInstance().RESULTE_SUCCESS;
            LogDetail log;
            EncodingConfiguration encodingConfig = null;

            // This pass writes only the selected devices of the current group.
            foreach (VideoStreamDevice dvc in this._hashModel[devcListIDCurr])
            {
                if (dvc.IsSelected == false)
                {
                    continue;
                }

                // The device is found by upper-case MAC in DeviceList.devList; First throws if
                // none matches. streamIDCurr must be a valid index into this device's
                // VideoProfileCurr.
                encodingConfig = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).GetVideoEncodingConfiguration(
                      dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileToken);

                // Only these five values are overwritten. The other settings read from the device
                // stay as they are.
                encodingConfig.Bitrate = this.BitrateSelected;
                encodingConfig.EncodingType = this.EncodingSelected;
                // FrameRateSelected must be integer text; null or non-numeric text makes int.Parse
                // throw.
                encodingConfig.FrameRate = int.Parse(this.FrameRateSelected);

                // The resolution text is "width*height". For example, "1920*1080" gives width 1920
                // and height 1080; text without '*' throws at res[1].
                string[] res = this.ResultionSelected.Split('*');
                encodingConfig.width = int.Parse(res[0]);
                encodingConfig.heigh = int.Parse(res[1]);

                int iRet = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(
                    dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileToken, encodingConfig);

                // Smart codec is written only while its panel is visible, that is for non-JPEG
                // encodings. Otherwise iRetSC stays 0 and counts as success.
                int iRetSC = 0;
                if (IFramekeyVisb == Visibility.Visible)
                {
                    iRetSC = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileToken, this.SmartCodec);
                }

                // 0 means success. An encoding failure is logged as a video failure whatever the
                // smart codec result was. A smart codec failure gets its own message only when the
                // encoding write succeeded.
                if (iRet == 0 && iRetSC == 0)
                {
                    log = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                    dvc.ProgressStatus = "Success";
                    dvc.IsVideoStreamSuceess = true;
                }
                else if (iRet == 0 && iRetSC != 0)
                {
                    log = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                    resulte = "Failed";
                    dvc.IsVideoStreamSuceess = false;
                    dvc.ProgressStatus = "Failed";
                }
                else
                {
                    log = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                    resulte = "Failed";
                    dvc.IsVideoStreamSuceess = false;
                    dvc.ProgressStatus = "Failed";
                }

                dvc.LastOperate = "LiveViewSet";
                logs.Add(log);
            }

            // encodingConfig is non-null only if a selected device was processed. Unselected
            // devices then receive the object built from the last selected device: with selected A
            // and B and unselected C, C gets B's settings.
            if (this.SaveAllDevice && (encodingConfig != null))
            {
                foreach (VideoStreamDevice dvc in this._hashModel[devcListIDCurr])
                {
                    // Selected devices were written in the first pass and are skipped here.
                    if (dvc.IsSelected == false)
                    {
                        int iRetOLS = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(
                      dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileToken, encodingConfig);

                        int iRetSCOLS = 0;
                        if (IFramekeyVisb == Visibility.Visible)
                        {
                            iRetSCOLS = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(dvc.VideoProfileCurr[this.streamIDCurr].VideoProfileToken, this.SmartCodec);
                        }

                        if (iRetOLS == 0 && iRetSCOLS == 0)
                        {
                            log = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                            dvc.IsVideoStreamSuceess = true;
                            dvc.ProgressStatus = "Success";
                        }
                        else if (iRetOLS == 0 && iRetSCOLS != 0)
                        {
                            log = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                            resulte = "Failed";
                            dvc.IsVideoStreamSuceess = false;
                            dvc.ProgressStatus = "Failed";
                        }
                        else
                        {
                            log = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                            resulte = "Failed";
                            dvc.IsVideoStreamSuceess = false;
                            dvc.ProgressStatus = "Failed";
                        }

                        dvc.LastOperate = "LiveViewSet";
                        logs.Add(log);
                    }
                }
            }

            // No summary entry is written when no device was attempted.
            if (logs.Count > 0)
            {
                string strMsg = "";
                // One failing device marks the whole task "Failed" and picks the not-supported
                // notice.
                if (resulte == "Failed")
                {
                    strMsg = LogInterface.GetDynamicResByKey("NotifyDeviceNotSupRes");
                }
                else
                {
                    strMsg = LogInterface.GetDynamicResByKey("NotifyDevSuccSetRes");
                }
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_VIDEO_STREAM, resulte, strMsg, logs);
            }
        }
        #endregion

        /// <summary>
        /// New Stream Name
        /// </summary>
        public string StreamName
        {
            get { return _StreamName; }
            set
            {
                _StreamName = value;
                OnPropertyChanged("StreamName");
            }
        }

        /// <summary>
        /// Resolution Source
        /// </summary>
        public string[] ResultionSource
        {
            get { return _ResultionSource; }
            set
            {
                _ResultionSource = value;
                OnPropertyChanged("ResultionSource");
            }
        }

        /// <summary>
        /// Frame Rate Source
        /// </summary>
        public List<string> FrameRateSource
        {
            get { return _FrameRateSource; }
            set
            {
                _FrameRateSource = value;
                OnPropertyChanged("FrameRateSource");
            }
        }

        /// <summary>
        /// Encoding  changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        public void Encoding_SelectionChanged(object sender, EventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            string strSelected = "";
            // An empty list or no selection passes an empty string, which InitRangle treats as
            // clearing the frame rates.
            if (cmb.Items.Count > 0 && cmb.SelectedItem != null)
            {
                strSelected = cmb.SelectedItem.ToString();
            }

            InitRangle(strSelected);
        }

        /// <summary>
        /// Initialize  Resolution and Frame Rate by encoding
        /// </summary>
        /// <param name="str">Encoding</param>
        private void InitRangle(string str)
        {
            // Needs currDev and a non-empty encoding. Otherwise only FrameRateSource is cleared,
            // and ResultionSource keeps its previous list.
            if (currDev != null && str.Length > 0)
            {
                EncodingOptions options = currDev.GetEncodingConfigurationOptions(currDev.VideoProfileCurr[streamIDCurr].VideoProfileToken, str);
                ResultionSource = options.Resolutions;
                List<string> nStr = new List<string>();
                // Frame rates become strings for the list. VideoStreaming parses the chosen one
                // back with int.Parse.
                foreach (int nint in options.FrameRates)
                {
                    string s = nint.ToString();
                    nStr.Add(s);
                }
                FrameRateSource = nStr;
                // Any encoding name containing "jpeg", in any case, hides the smart codec panel,
                // and VideoStreaming then skips the smart codec write.
                if (EncodingSelected.IndexOf("jpeg") >= 0 || (EncodingSelected.ToUpper()).IndexOf("JPEG") >= 0)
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

        /// <summary>
        /// Encoding Source
        /// </summary>
        public string[] EncodingSource
        {
            get { return _EncodingSource; }
            set
            {
                _EncodingSource = value;
                OnPropertyChanged("EncodingSource");
            }
        }

        /// <summary>
        /// The Encoding is selected
        /// </summary>
        public string EncodingSelected
        {
            get { return _EncodingSelected; }
            set
            {
                _EncodingSelected = value;
                OnPropertyChanged("EncodingSelected");
            }
        }

        /// <summary>
        /// The Resultion is selected
        /// </summary>
        public string ResultionSelected
        {
            get { return _ResultionSelected; }
            set
            {
                _ResultionSelected = value;
                OnPropertyChanged("ResultionSelected");
            }
        }

        /// <summary>
        /// Bitrate Selected
        /// </summary>
        public int BitrateSelected
        {
            get { return _BitrateSelected; }
            set
            {
                _BitrateSelected = value;
                OnPropertyChanged("BitrateSelected");
            }
        }

        /// <summary>
        /// The Frame Rate is selected
        /// </summary>
        public string FrameRateSelected
        {
           get{ return _FrameRateSelected; }
            set
            {
                 _FrameRateSelected = value;
                OnPropertyChanged("FrameRateSelected");
            }
        }

        /// <summary>
        /// Smart Codec status
        /// </summary>
        public bool SmartCodec
        {
            get{ return _SmartCodec; }
            set
            {
                _SmartCodec = value;
                OnPropertyChanged("SmartCodec");
            }
        }

        /// <summary>
        /// if save the configuration to all device
        /// </summary>
        public bool SaveAllDevice
        {
            get;
            set;
        }

        /// <summary>
        /// if open viedeo the configuration setted
        /// </summary>
        public bool OpenLiveSave
        {
            get;
            set;
        }

        /// <summary>
        /// iFramekey panel is hidden
        /// </summary>
        public Visibility IFramekeyVisb
        {
            get { return this._iframekey; }
            set
            {
                this._iframekey = value;
                OnPropertyChanged("IFramekeyVisb");
            }
        }

        //This method grabs the first element of a certain type in a parent
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            //Get the children of the parent
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            // Depth-first search. A child of type T that fails the predicate is not searched into,
            // so matches below it are never found.
            for (int i = 0; i < childrenCount; i++)
            {
                //Now assign the child at the current position
                var child = VisualTreeHelper.GetChild(parent, i);
                //Now, we try to cast the current child into our type
                T result = child as T;
                if (result == null)
                {
                    //If we can't cast it, that means it's not the right kind of element, so we call this
                    //function recursively, passing in the child, then the type, and finally the predicate
                    result = GetVisualChild<T>(child, predicate);
                    if (result != null)
                    {
                        //If there is something in the result, it means, that we found the wanted element,
                        //So we just return it
                        return result;
                    }
                }

                //Check that the result matches a predicate. The predicate is used to locate a specific element
                else if (predicate(result))
                {
                    //If it does, just return it
                    return result;
                }
            }
            //If, after the loop, which loops through all the children, nothing was found, return null
            return null;
        }
    }
}
