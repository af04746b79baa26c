/*
 * Edits the video encoding of a stream on devices that are selected and logged in. On view load,
 * copies of those devices are grouped by model, with one expandable panel per model, and only one
 * panel stays open; its index picks the working group. Opening a group loads its first logged-in
 * device's stream profiles as tabs, and choosing a tab reads that stream's encoding, resolution,
 * bitrate, frame rate and smart-codec state as a baseline. Edits that differ from the baseline
 * show markers; Apply writes the values to the group's checked devices, optionally to the
 * unchecked ones too, and logs the outcome; Cancel rereads the baseline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ViedeoStreamViewModel : Screen, IDialogScreen, ITabHeader
    {
        /// <summary>
        /// Bound properties of this class raise change notifications on this event through
        /// OnPropertyChanged.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The live device from DeviceList.devList whose streams are displayed. It is null until a
        /// group is opened, and SelectTab does nothing while it is null.
        /// </summary>
        private Device currDev = null;

        private ViedeoStreamView view = null;

        /// <summary>
        /// Holds one list per device model, each holding copies of the devices. The list at index n
        /// belongs to the panel whose Tag is n and to lstDGVS[n].
        /// </summary>
        private ObservableCollection<List<Device>> _hashModel = new ObservableCollection<List<Device>>();

        private string _StreamName;

        /// <summary>
        /// The encoding configuration last read for the displayed stream; the baseline values are
        /// copied from it.
        /// </summary>
        private EncodingConfiguration encodingConfiguration;

        /// <summary>
        /// The header of the tab last selected; Cancel selects it again to reload the stream.
        /// </summary>
        private TabHeader currHeader;

        /// <summary>
        /// The baseline bitrate read from the device. Bitrate_TextChanged compares the current
        /// value against it to show or hide the changed marker.
        /// </summary>
        private int currBitrateSelected;

        private string[] _ResultionSource;

        private List<string> _FrameRateSource;

        private int _BitrateMin;

        private int _BitrateMax;

        private string[] _EncodingSource;

        private string _EncodingSelected;

        private string _ResultionSelected;

        private int _BitrateSelected;

        private string _FrameRateSelected;

        private bool _SmartCodec;

        public TabHeaderList TabHeaders { get; set; }

        /// <summary>
        /// Group panels in creation order, indexed like _hashModel, so ChOneData can reach the grid
        /// of the open group.
        /// </summary>
        private List<UCDevcieGroupView> lstDGVS = new List<UCDevcieGroupView>();

        public ViedeoStreamViewModel()
        {
            // The Stream0Res resource names stream 0. It is stored in strHeader[0] so that
            // SelectTab can map this initial, disabled tab back to index 0.
            string strRegName = LogInterface.GetDynamicResByKey("Stream0Res");
            strHeader[0] = strRegName;


            TabHeaders = new TabHeaderList()
                {
                    new TabHeader() {Header = strRegName,IsSelected =true, IsEnabled = false  },
                };
        }

        /// <summary>
        /// Index of the open group in _hashModel. A value of -1 means no group exists, and Apply
        /// then returns without writing anything.
        /// </summary>
        private int devcListIDCurr = -1;

        /// <summary>
        /// Tab header text for each stream index, filled from resources. SelectTab finds a stream
        /// index by matching a header against these five slots.
        /// </summary>
        private string[] strHeader = new string[5];
        /// <summary>
        /// 弹窗交互接口
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The groups are built only after the view exists, because AddExportToUi fetches the
            // view and fills its panel.
            AddExportToUi();
        }

        /// <summary>
        /// 按型号对已登录的选中设备分组，并将分组插入UI视窗
        /// </summary>
        private void AddExportToUi()
        {
            //更新model分类
            Hashtable hashIDUpdated = new Hashtable();



            view = GetView(null) as ViedeoStreamView;

            view.DataContext = this;

            int iID = 0;
            // The panel is cleared first, then one group control is added for each model.
            view.honDevcGrp.Children.Clear();
            bool bExpSelected = false;
            UCDevcieGroupView ucDevShow = new UCDevcieGroupView();
            foreach (Device dvc in DeviceList.devList)
            {
                if (dvc.IsSelected && dvc.Logined)
                {
                    // Profiles are fetched only when the device has none yet, so that later steps
                    // can index VideoProfileCurr.
                    if (dvc.VideoProfileCurr == null)
                    {
                        dvc.GetProfile();
                    }

                    // Group members are new Device objects. Selection and progress flags set on
                    // them therefore do not change the entries of DeviceList.devList; later writes
                    // go to the live device, which is found again by its MAC.
                    Device dvc2 = new Device();
                    dvc2.ID = dvc.ID;
                    dvc2.Model = dvc.Model;
                    dvc2.IsHoneywill = dvc.IsHoneywill;
                    dvc2.IpAddr = dvc.IpAddr;
                    dvc2.MacAddr = dvc.MacAddr;
                    dvc2.Version = dvc.Version;
                    dvc2.Status = dvc.Status;
                    dvc2.IsFactoryDefault = dvc.IsFactoryDefault;
                    dvc2.Logined = dvc.Logined;
                    dvc2.HostName = dvc.HostName;
                    dvc2.FirmwareVersion = dvc.FirmwareVersion;
                    dvc2.VideoProfileCurr = dvc.VideoProfileCurr;

                    // A device whose model already has a group joins that group unchecked, while
                    // the first device of each model starts checked (both branches below set
                    // true). Example: models A, B, A give group 0 = [A1 checked, A2 unchecked] and
                    // group 1 = [B1 checked].
                    if (hashIDUpdated.ContainsKey(dvc.Model))
                    {
                        dvc2.IsSelected = false;
                        int iIDFound = (int)hashIDUpdated[dvc.Model];
                        _hashModel[iIDFound].Add(dvc2);
                    }
                    else
                    {
                        if (!bExpSelected)
                        {
                            dvc2.IsSelected = true;
                            bExpSelected = true;
                        }
                        else
                        {
                            dvc2.IsSelected = true;
                        }
                        List<Device> lstDvc = new List<Device>();
                        lstDvc.Add(dvc2);
                        hashIDUpdated.Add(dvc.Model, iID);
                        _hashModel.Add(lstDvc);

                        // Name and Tag carry the group index; Exper_Expanded parses the Tag back
                        // into devcListIDCurr.
                        UCDevcieGroupView ucDevcieGroupView = new UCDevcieGroupView();
                        ucDevcieGroupView.Name = "modGrp" + iID.ToString();
                        ucDevcieGroupView.Tag = iID.ToString();
                        view.honDevcGrp.Children.Add(ucDevcieGroupView);
                        lstDGVS.Add(ucDevcieGroupView);

                        ucDevcieGroupView.Width = 495;
                        ucDevcieGroupView.modelName.Text = dvc.Model;
                        // The grid shows the same list object that _hashModel stores, so changes
                        // to its devices appear once the grid is refreshed, as ChOneData does.
                        ucDevcieGroupView.DataShow.ItemsSource = lstDvc;
                        ucDevcieGroupView.Exper.Expanded += Exper_Expanded;
                        if (iID == 0)
                        {
                            ucDevShow = ucDevcieGroupView;
                        }
                        iID++;
                    }
                }
            }
            // With at least one group, the first panel is opened and its first device is loaded.
            // With none, devcListIDCurr stays -1 and no tabs are built.
            if (iID > 0)
            {
                ucDevShow.Exper.IsExpanded = true;
                devcListIDCurr = 0;
                //展开第一个Model的设备
                ExperExpanded(ucDevShow.Exper, null);
            }



        }

        /// <summary>
        /// Keeps a single group open: the expanded panel becomes the working group and its first
        /// device is loaded, while every other panel is collapsed.
        /// </summary>
        private void Exper_Expanded(object sender, RoutedEventArgs e)
        {
            foreach (var ctr in view.honDevcGrp.Children)
            {
                // Children are matched by type name, so elements of any other kind in the panel
                // are skipped.
                if (ctr.GetType().ToString().Contains("UCDevcieGroupView"))
                {

                    if (sender as Expander == ((UCDevcieGroupView)ctr).Exper)
                    {
                        devcListIDCurr = int.Parse(((UCDevcieGroupView)ctr).Tag.ToString());
                        ExperExpanded(null, null);
                    }
                    else
                    {
                        ((UCDevcieGroupView)ctr).Exper.IsExpanded = false;
                    }


                }
            }

        }



        /// <summary>
        /// 设置弹窗返回值
        /// </summary>
        /// <param name="result"></param>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// 弹窗ok处理函数；Action名称必须是“OK”
        /// </summary>
        public void OK()
        {
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// 设置弹窗取消返回值；Action名称必须是“Cancel”
        /// </summary>
        public void Cancel()
        {
            // Discards edits by selecting the remembered tab again, which rereads the stream
            // values from the device and resets the baselines, then hides every changed marker. It
            // does nothing while no tabs exist.
            if (TabHeaders.Count > 0)
            {
                TabHeaders.SelectTab(currHeader);
                SelectTab(currHeader);
                view.resolutionmodify.Visibility = Visibility.Collapsed;
                view.bitratemodify.Visibility = Visibility.Collapsed;
                view.ratemodify.Visibility = Visibility.Collapsed;
                view.vemodify.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 弹窗Apply 处理函数；Action名称必须是“Apply”
        /// </summary>
        public void Apply()
        {
            VideoStreaming();
        }
        /// <summary>
        /// 视频流设置
        /// </summary>
        private void VideoStreaming()
        {

            List<LogDetail> lstLogDetil = new List<LogDetail>();
            // The overall result starts as success and becomes "Failed" as soon as any device
            // write fails. At the end it picks the notification text.
            string logResult = LogInterface.GetInstance().RESULTE_SUCCESS;

            // Without an open group there is nothing to write, and no log entry is made.
            if (devcListIDCurr < 0)
            {
                return;
            }

            LogDetail logDetil;


            EncodingConfiguration encConfInfo = null;
            // Only the checked devices of the open group are written here. Each device's current
            // settings are read first, so any field not edited keeps that device's own value.
            foreach (var dvc in _hashModel[devcListIDCurr])
            {
                if (dvc.IsSelected)
                {
                    // The group holds copies, so the live device is looked up by MacAddrUpper.
                    // First throws if no device in DeviceList.devList matches.
                    encConfInfo = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).GetVideoEncodingConfiguration(dvc.VideoProfileCurr[streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken);

                    encConfInfo.Bitrate = BitrateSelected;
                    encConfInfo.EncodingType = EncodingSelected;
                    encConfInfo.FrameRate = int.Parse(FrameRateSelected);
                    // The resolution text has the form width*height, matching how
                    // DisplayStreamInfo builds it. For example, "1920*1080" splits into width 1920
                    // and height 1080.
                    string[] resOption = ResultionSelected.Split(new char[] { '*' });

                    encConfInfo.width = int.Parse(resOption[0]);
                    encConfInfo.heigh = int.Parse(resOption[1]);

                    int chkOK = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(dvc.VideoProfileCurr[streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken, encConfInfo);
                    int chkOKSM = 0;
                    // Smart codec is written only when the I-frame option is visible, and
                    // InitRangle hides that option for JPEG encodings.
                    if (IFramekeyVisb == Visibility.Visible)
                    {
                        chkOKSM = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken, SmartCodec);
                    }
                    // A return of 0 counts as success for each call, and a skipped smart-codec
                    // call counts as 0. A failed encoding write is reported as such even if the
                    // smart-codec call also failed.
                    if (chkOK == 0 && chkOKSM == 0)
                    {
                        logDetil = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                        dvc.ProgressStatus = "Success";
                        dvc.IsVideoStreamSuceess = true;

                    }
                    else if (chkOK == 0 && chkOKSM != 0)
                    {
                        logDetil = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                        logResult = "Failed";
                        dvc.IsVideoStreamSuceess = false;
                        dvc.ProgressStatus = "Failed";
                    }
                    else
                    {
                        logDetil = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                        logResult = "Failed";
                        dvc.IsVideoStreamSuceess = false;
                        dvc.ProgressStatus = "Failed";
                    }
                    dvc.LastOperate = "LiveViewSet";
                    lstLogDetil.Add(logDetil);

                }
            }
            // When SaveAllDevice is set, the configuration built for the last checked device
            // processed is also written to every unchecked device of the group. encConfInfo is
            // null when no device was checked, and then nothing is copied.
            if (SaveAllDevice && encConfInfo != null)
            {
                //保存在其他所有设备上
                foreach (var dvc in _hashModel[devcListIDCurr])
                {
                    if (!dvc.IsSelected)
                    {

                        int chkOK = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetVideoEncodingConfiguration(dvc.VideoProfileCurr[streamIDCurr].VideoProfileName, dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken, encConfInfo);

                        int chkOKSM = 0;
                        if (IFramekeyVisb == Visibility.Visible)
                        {
                            chkOKSM = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper).SetSmartCodecConfig(dvc.VideoProfileCurr[streamIDCurr].VideoProfileToken, SmartCodec);
                        }
                        if (chkOK == 0 && chkOKSM == 0)
                        {
                            logDetil = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                            dvc.IsVideoStreamSuceess = true;
                            dvc.ProgressStatus = "Success";
                        }
                        else if (chkOK == 0 && chkOKSM != 0)
                        {
                            logDetil = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                            logResult = "Failed";
                            dvc.IsVideoStreamSuceess = false;
                            dvc.ProgressStatus = "Failed";
                        }
                        else
                        {
                            logDetil = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                            logResult = "Failed";
                            dvc.IsVideoStreamSuceess = false;
                            dvc.ProgressStatus = "Failed";
                        }
                        dvc.LastOperate = "LiveViewSet";
                        lstLogDetil.Add(logDetil);
                    }
                }
            }

            // The changed markers are hidden after the writes, whatever the outcome.
            view.resolutionmodify.Visibility = Visibility.Collapsed;
            view.bitratemodify.Visibility = Visibility.Collapsed;
            view.ratemodify.Visibility = Visibility.Collapsed;
            view.vemodify.Visibility = Visibility.Collapsed;

            // A log entry is added only when at least one device was written. Any failure switches
            // the summary text to the not-supported notice.
            if (lstLogDetil.Count > 0)
            {
                String strDesc = "";
                if (logResult == "Failed")
                {
                    strDesc = LogInterface.GetDynamicResByKey("NotifyDeviceNotSupRes");
                }
                else
                {
                    strDesc = LogInterface.GetDynamicResByKey("NotifyDevSuccSetRes");
                }
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_VIDEO_STREAM, logResult, strDesc, lstLogDetil);
            }
        }

        public string StreamName
        {
            get { return _StreamName; }
            set { _StreamName = value; OnPropertyChanged("StreamName"); }
        }

        /// <summary>
        /// Index into VideoProfileCurr for the displayed stream; both the display and Apply use it.
        /// </summary>
        private int streamIDCurr = 0;

        /// <summary>
        /// Maps the tab header back to a stream index and loads that stream. If no header matches,
        /// streamIDCurr keeps its previous value; if two headers match, the later index wins.
        /// </summary>
        public void SelectTab(TabHeader header)
        {
            if (currDev == null)
            {
                return;
            }
            currHeader = header;
            for (int i = 0; i < 5; i++)
            {
                if (strHeader[i] == header.Header)
                {
                    streamIDCurr = i;
                }
            }

            StreamName = currDev.VideoProfileCurr[streamIDCurr].VideoProfileName;
            DisplayStreamInfo();
        }

        /// <summary>
        /// Reads the stream's encoding list, its current encoding configuration and its smart-codec
        /// state from currDev. It shows each value and copies it into its baseline field, so the
        /// change handlers start with no markers.
        /// </summary>
        private void DisplayStreamInfo()
        {

            EncodingSource = currDev.GetEncodingOptions(currDev.VideoProfileCurr[streamIDCurr].VideoProfileToken);
            encodingConfiguration = currDev.GetVideoEncodingConfiguration(currDev.VideoProfileCurr[streamIDCurr].VideoProfileName, currDev.VideoProfileCurr[streamIDCurr].VideoProfileToken);
            int bSmartCodec = currDev.GetSmartCodecConfig(currDev.VideoProfileCurr[streamIDCurr].VideoProfileToken);
            // Smart codec shows as on only for a result of 1; 0 and any other value show it as
            // off.
            if (bSmartCodec == 1)
            {
                SmartCodec = true;
            }
            else if (bSmartCodec == 0)
            {
                SmartCodec = false;
            }
            else
            {
                SmartCodec = false;
            }

            EncodingSelected = encodingConfiguration.EncodingType;

            currEncodingSelected = EncodingSelected;

            // The option lists for the device's encoding are loaded before the resolution and
            // frame rate are assigned, so those selections are set against the new lists.
            InitRangle(EncodingSelected);
            ResultionSelected = encodingConfiguration.width + "*" + encodingConfiguration.heigh;

            currResultionSelected = ResultionSelected;


            BitrateSelected = encodingConfiguration.Bitrate;
            currBitrateSelected = BitrateSelected;

            FrameRateSelected = encodingConfiguration.FrameRate.ToString();
            currFrameRateSelected = FrameRateSelected;

            view.resolutionmodify.Visibility = Visibility.Collapsed;
            view.bitratemodify.Visibility = Visibility.Collapsed;
            view.ratemodify.Visibility = Visibility.Collapsed;
            view.vemodify.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Baseline strings: each *_SelectionChanged handler shows its marker when the current
        /// value differs from its baseline.
        /// </summary>
        String currResultionSelected = "";

        public void Resultion_SelectionChanged(object sender, EventArgs e)
        {
            if (ResultionSelected == currResultionSelected)
            {
                view.resolutionmodify.Visibility = Visibility.Collapsed;
            }
            else
            {
                view.resolutionmodify.Visibility = Visibility.Visible;
            }
        }

        String currFrameRateSelected = "";
        public void FrameRate_SelectionChanged(object sender, EventArgs e)
        {
            if (FrameRateSelected == currFrameRateSelected)
            {
                view.ratemodify.Visibility = Visibility.Collapsed;
            }
            else
            {
                view.ratemodify.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Bitrate is compared as an int, so equal numbers count as unchanged.
        /// </summary>
        public void Bitrate_TextChanged(object sender, EventArgs e)
        {
            if (currBitrateSelected == BitrateSelected)
            {
                view.bitratemodify.Visibility = Visibility.Collapsed;
            }
            else
            {
                view.bitratemodify.Visibility = Visibility.Visible;
            }
        }

        public string[] ResultionSource
        {
            get { return _ResultionSource; }
            set { _ResultionSource = value; OnPropertyChanged("ResultionSource"); }
        }

        public List<string> FrameRateSource
        {
            get { return _FrameRateSource; }
            set { _FrameRateSource = value; OnPropertyChanged("FrameRateSource"); }
        }

        public int BitrateMin
        {
            get { return _BitrateMin; }
            set { _BitrateMin = value; OnPropertyChanged("BitrateMin"); }
        }

        public int BitrateMax
        {
            get { return _BitrateMax; }
            set { _BitrateMax = value; OnPropertyChanged("BitrateMax"); }
        }

        private String currEncodingSelected = "";

        /// <summary>
        /// Reloads the resolution, frame-rate and bitrate ranges for the encoding picked in the
        /// combo box; an empty pick clears the ranges. It then shows the encoding marker when
        /// EncodingSelected differs from the baseline.
        /// </summary>
        public void Encoding_SelectionChanged(object sender, EventArgs e)
        {
            ComboBox cop = sender as ComboBox;
            string strSelect = "";
            if (cop.Items.Count > 0 && cop.SelectedItem != null)
            {
                strSelect = cop.SelectedItem.ToString();
            }
            InitRangle(strSelect);
            if (currEncodingSelected == EncodingSelected)
            {
                view.vemodify.Visibility = Visibility.Collapsed;
            }
            else
            {
                view.vemodify.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// With a device and a non-empty encoding name, fills the resolution, frame-rate and
        /// bitrate ranges from the device's options for that encoding on the current stream.
        /// Otherwise it clears the frame rates and the bitrate range but leaves the resolution list
        /// and the I-frame visibility unchanged.
        /// </summary>
        private void InitRangle(string str)
        {
            if (currDev != null && str.Length > 0)
            {

                EncodingOptions encOptions = currDev.GetEncodingConfigurationOptions(currDev.VideoProfileCurr[streamIDCurr].VideoProfileToken, str);
                ResultionSource = encOptions.Resolutions;

                List<string> lstFR = new List<string>();

                foreach (var f in encOptions.FrameRates)
                {
                    // Frame rates are converted to strings to match FrameRateSelected, which is
                    // compared and parsed as text.
                    string strFR = f.ToString();
                    lstFR.Add(strFR);
                }

                FrameRateSource = lstFR;

                BitrateMax = encOptions.BitrateMax;

                BitrateMin = encOptions.BitrateMin;

                // This test reads EncodingSelected, not str. An encoding containing jpeg in any
                // letter case hides the I-frame/smart-codec option, which also stops Apply from
                // writing smart codec.
                if (EncodingSelected.IndexOf("jpeg") >= 0 || EncodingSelected.ToUpper().IndexOf("JPEG") >= 0)
                {
                    IFramekeyVisb = Visibility.Collapsed;
                }
                else
                {
                    IFramekeyVisb = Visibility.Visible;
                }
            }
            else
            {
                FrameRateSource = null;
                BitrateMax = 0;
                BitrateMin = 0;
            }

        }

        public string[] EncodingSource
        {
            get { return _EncodingSource; }
            set { _EncodingSource = value; OnPropertyChanged("EncodingSource"); }
        }

        public string EncodingSelected
        {
            get { return _EncodingSelected; }
            set { _EncodingSelected = value; OnPropertyChanged("EncodingSelected"); }
        }

        public string ResultionSelected
        {
            get { return _ResultionSelected; }
            set { _ResultionSelected = value; OnPropertyChanged("ResultionSelected"); }
        }

        public int BitrateSelected
        {
            get { return _BitrateSelected; }
            set { _BitrateSelected = value; OnPropertyChanged("BitrateSelected"); }
        }

        public string FrameRateSelected
        {
            get { return _FrameRateSelected; }
            set { _FrameRateSelected = value; OnPropertyChanged("FrameRateSelected"); }
        }

        public bool SmartCodec
        {
            get { return _SmartCodec; }
            set { _SmartCodec = value; OnPropertyChanged("SmartCodec"); }
        }

        /// <summary>
        /// When true, Apply also writes the settings to the unchecked devices of the open group.
        /// </summary>
        public bool SaveAllDevice { get; set; }

        public bool OpenLiveSave { get; set; }

        private Visibility _iframekey;

        /// <summary>
        /// Besides driving the view, this value gates the smart-codec write in VideoStreaming.
        /// </summary>
        public Visibility IFramekeyVisb
        {
            get { return _iframekey; }
            set { _iframekey = value; OnPropertyChanged("IFramekeyVisb"); }
        }

        private string currDeviceMac = "";

        /// <summary>
        /// Loads the first logged-in device of the open group. Cancel then reselects the current
        /// tab, which rereads its values and hides the markers.
        /// </summary>
        public void ExperExpanded(object sender, EventArgs e)
        {
            string strMac = "";
            ShowViedeoStream(strMac);
            Cancel();
        }

        private void ShowViedeoStream(string strMac)
        {
            Device dvc;
            // An empty MAC selects the first logged-in device of the open group; otherwise the
            // device whose MacAddr equals strMac is used.
            if (strMac.Length == 0)
            {
                dvc = _hashModel[devcListIDCurr].FirstOrDefault(s => s.Logined == true);
            }
            else
            {
                dvc = _hashModel[devcListIDCurr].FirstOrDefault(s => s.MacAddr == strMac);
            }
            if (TabHeaders != null)
            {
                // The tabs and text fields are cleared first, so they stay empty if no device
                // matches or its profile cannot be read.
                TabHeaders.Clear();
            }
            view.streamName.Text = "";
            view.Resultion.Text = "";
            view.Bitrate.Text = "";
            if (dvc != null)
            {

                currDeviceMac = dvc.MacAddr;
                if (TabHeaders != null)
                {
                    TabHeaders.Clear();
                }
                // The stream index resets to 0 because the new tabs start from the first stream.
                streamIDCurr = 0;
                currDev = DeviceList.devList.First(s => s.MacAddrUpper == dvc.MacAddrUpper);
                // A null profile stops the method here, which leaves no tabs.
                if (currDev.GetProfile() == null)
                {
                    return;
                }


                string strFirstName = "";
                // One tab is built per video profile. Its header comes from the Stream{i}Res
                // resource, and if that lookup throws, the plain Stream{i} text is used instead.
                // For example, three profiles give tabs named from Stream0Res, Stream1Res and
                // Stream2Res.
                for (int i = 0; i < currDev.VideoProfileCurr.Length; i++)
                {
                    string strStringName = string.Format("Stream{0}", i);
                    string strStringRes = string.Format("Stream{0}Res", i);
                    try
                    {
                        strStringName = LogInterface.GetDynamicResByKey(strStringRes);
                        strHeader[i] = strStringName;
                    }
                    catch
                    {

                    }
                    if (i == 0)
                    {
                        strFirstName = strStringName;
                    }
                    TabHeader t = new TabHeader() { Header = strStringName };

                    TabHeaders.Add(t);

                }
                // The first tab is marked as selected in the header list and is also passed to
                // SelectTab, which loads its values.
                if (TabHeaders.Count > 0)
                {
                    TabHeaders.SelectTab(TabHeaders.FirstOrDefault(s => s.Header == strFirstName));

                    SelectTab(TabHeaders.FirstOrDefault(s => s.Header == strFirstName));
                }


            }
        }

        public void ExperCollapsed(object sender, EventArgs e)
        {

        }

        public void ChkAll(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // A checked or indeterminate box checks every device of the open group; unchecking it
            // leaves the selections unchanged.
            if (chk.IsChecked != false)
            {


                foreach (var dvc in _hashModel[devcListIDCurr])
                {
                    dvc.IsSelected = chk.IsChecked != false;
                }

            }
        }

        /// <summary>
        /// 子节点的函数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            // Depth-first search of the visual tree that returns the first T satisfying predicate,
            // or null if none does. The search does not descend into a T that fails the predicate.
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T t = child as T;
                if (t == null)
                {

                    t = GetVisualChild(child, predicate);

                    if (t != null)
                        return t;

                }
                else if (predicate(t)) return t;

            }
            return default(T);
        }

        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            // The box's Tag carries the device's MacAddrUpper; a box without a Tag is ignored.
            if (chk.Tag == null)
            {
                return;
            }
            foreach (var dvc in _hashModel[devcListIDCurr])
            {
                if (dvc.MacAddrUpper == chk.Tag.ToString())
                {
                    dvc.IsSelected = chk.IsChecked != false;
                    // The toggled device is also loaded into the tabs.
                    ShowViedeoStream(dvc.MacAddr);
                }
            }
            // Clearing ItemsSource before assigning the same list again makes the grid rebuild its
            // rows; assigning the same list object alone would not count as a change.
            lstDGVS[devcListIDCurr].DataShow.ItemsSource = null;
            lstDGVS[devcListIDCurr].DataShow.ItemsSource = _hashModel[devcListIDCurr];

            // The header box named checkAll1 is checked only when every device with a non-blank
            // MAC is checked. For example, 3 devices with 2 checked leave it unchecked.
            int icount = _hashModel[devcListIDCurr].ToList().Where(s => !string.IsNullOrWhiteSpace(s.MacAddrUpper)).Count();
            int iCountSelected = _hashModel[devcListIDCurr].ToList().Where(s => s.IsSelected == true).Count();
            CheckBox chkCON = GetVisualChild<CheckBox>(lstDGVS[devcListIDCurr].DataShow, v => v.Name == "checkAll1");
            if (chkCON != null)
            {
                if (icount == iCountSelected)
                {
                    chkCON.IsChecked = true;
                }
                else
                {
                    chkCON.IsChecked = false;
                }
            }
            // Ends by reselecting the current tab, which rereads its values and hides the markers.
            Cancel();
        }
    }
}
