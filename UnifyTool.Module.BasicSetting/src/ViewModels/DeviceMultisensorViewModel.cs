/*
 * Loads the video encoding settings of one camera, found by MAC address, into a dialog, lets the
 * user edit resolution, frame rate, encoding, bitrate and smart codec per channel, and writes
 * changed values back to the device. OnLoaded looks up the device and starts a 4-second timer and
 * a busy indicator. SelectTab then splits the device's video profiles into pairs, and Search turns
 * each pair, or a lone last profile, into one DeviceMultisensorDevice row with an unsuffixed slot
 * and a "1" slot. The UI handlers update those rows, record each edit in KeyValueMultisensors
 * keyed by channel and control name, and track out-of-range bitrates in ErrorDic, which FilterDate
 * uses to enable or disable saving. Save calls VideoStreaming, which compares the recorded edits
 * with the values captured at load time, sends only changed profiles to the device and logs each
 * result, then reloads everything through OnLoaded.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// DeviceMultisensorView 的视图模型
    /// </summary>
    [ViewModel]
    public  class DeviceMultisensorViewModel : Screen, IDialogScreen
    {
        #region Feild

        /// <summary>
        /// Set in OnLoaded. FilterDate pushes list updates through its DataShow dispatcher, so
        /// OnLoaded must run before any handler that ends in FilterDate.
        /// </summary>
        private DeviceMultisensorView basview;
        /// <summary>
        /// Supplied by the hosting dialog. SetDialogResult forwards to it, so it must be assigned
        /// before Back or a mask click reaches SetDialogResult.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }
        public string FindText { get; set; } // 双击文本
        //用于界面显示（下面那些LIST是对比用的）
        private DeviceMultisensorData m_Data = new DeviceMultisensorData();
        //用于显示设备参数
        private List<DeviceMultisensorDevice> DeviceMultisensorDevice = new List<DeviceMultisensorDevice>();
        //当前设备
        private Device device = new Device();
        //临时储存输入的值
        private List<KeyValueMultisensor> KeyValueMultisensors = new List<KeyValueMultisensor>();
        //记录存在几个不合法输入
        public Dictionary<string, int> ErrorDic = new Dictionary<string, int>();
        /// <summary>
        /// Compared with string Equals against MacAddrUpper, which is case-sensitive, so it must be
        /// passed in that same form. If no device matches, device stays null and no rows are
        /// loaded.
        /// </summary>
        public string Mac { get; set; }

        #endregion Feild
        /// <summary>
        /// Only stores the MAC; no device lookup or view access happens until OnLoaded.
        /// </summary>
        public DeviceMultisensorViewModel(string Mac)
        {
            this.Mac = Mac;
        }
        //点击遮罩
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// 加载执行
        /// </summary>
        public void OnLoaded()
        {
            // A fresh row list keeps a reload from Restore or Save from appending to the previous
            // rows. m_Data.ListDevices keeps its old reference until the timer tick or FilterDate
            // assigns the new list.
            DeviceMultisensorDevice = new List<DeviceMultisensorDevice>();
            basview = this.GetView() as DeviceMultisensorView;
            // m_Data carries the host name, MAC, IP, the row list and the EnableSave flag shown by
            // the column panel.
            basview.ColumnSelection.DataContext = m_Data;
            device = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Equals(Mac));
            if (device != null)
            {
                m_Data.HostName = device.HostName;
                m_Data.MacAddrUpper = device.MacAddrUpper;
                m_Data.IpAddr = device.IpAddr;
            }
            // A new one-shot timer is created on every load. The timer ticks on the dispatcher of
            // the thread that created it, so the tick cannot run before this method, including
            // SelectTab, has returned. The rows it publishes are therefore complete.
            m_time = new System.Windows.Threading.DispatcherTimer();
            m_time.Interval = TimeSpan.FromMilliseconds(4000);
            m_time.Tick += new EventHandler(timer1_Tick);
            m_time.Start();
            // Not awaited. The async void method returns at its first Task.Delay with the
            // indicator already shown, so SelectTab runs while the busy indicator is up.
            WaitScanBlockAsync();
            SelectTab();
        }

        private System.Windows.Threading.DispatcherTimer m_time;
        /// <summary>
        /// Set by WaitScanBlockAsync and cleared only by timer1_Tick; the busy loop polls it every
        /// 2 seconds.
        /// </summary>
        private bool bWait;
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping here makes the timer fire once. Clearing bWait lets the busy indicator
            // close at the next 2-second poll, so it stays up for roughly 4 to 6 seconds after
            // loading starts.
            m_time.Stop();
            bWait = false;
            // Publishes the rows built by SelectTab to the view.
            m_Data.ListDevices = DeviceMultisensorDevice;
        }

        /// <summary>
        /// 异步当前扫描
        /// </summary>
        /// <returns></returns>
        public async void WaitScanBlockAsync()
        {
            bWait = true;
            // The using block keeps the indicator alive until the loop exits and disposes it on
            // the way out.
            using (new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("LoadingRes")))
            {
                // The loop polls rather than waiting on a signal, so the indicator closes only on
                // the first check after bWait turns false.
                while (bWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
        }

        /// <summary>
        /// 查找页面
        /// </summary>
        public void SelectTab()
        {

            // Looks the device up again so SelectTab works when called on its own. A null device
            // or a null profile array yields no rows.
            device = DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Equals(Mac));
            //日志
            Guid id = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Video_Stream, "Success", LogInterface.GetDynamicResByKey("LogLoadingRes"));
            // Each ParamMultisensor gives the index of a pair's first profile in VideoProfileCurr
            // and carries the log Guid as TaskId.
            List<ParamMultisensor> Params = new List<ParamMultisensor>();
            // The profile count comes from GetProfile, while Search reads device.VideoProfileCurr
            // at the derived indices.
            DeviceCLR.VideoProfile[] videoProfiles = device != null ? device.GetProfile() : null;
            if (device!=null&&videoProfiles != null)
            {
                //根据配置机器数分为几个线程(循环几次)
                int ThreadNumber = videoProfiles.Count() / 2;   //次数
                // Example: 5 profiles give ThreadNumber 2 and NotTwo 1, so pairs start at indices
                // 0 and 2 and index 4 becomes a lone row with isLast set. 4 profiles give pairs at
                // 0 and 2 and no lone row.
                int NotTwo = videoProfiles.Count() % 2;    //次数(循环最后一次是一次性还是两次)
                // With exactly one profile ThreadNumber is 0, so only the single leftover row is
                // added.
                if (ThreadNumber > 0 || NotTwo != 0)
                {

                    // Pair starts are always even (0, 2, 4 ...). Search relies on this to send
                    // index i to the unsuffixed fields when i is even.
                    for (int i = 0; i < ThreadNumber; i++)
                    {
                        ParamMultisensor param = new ParamMultisensor() { TaskId = id, Id = 2 * i, device = device, isLast = false };
                        Params.Add(param);
                    }
                    //最后不足2个的,单独处理设备数只存在1个
                    if (NotTwo != 0)
                    {
                        // The lone profile sits at 2 * ThreadNumber, which is the last index.
                        ParamMultisensor param = new ParamMultisensor() { TaskId = id, Id = 2 * ThreadNumber, device = device, isLast = true };
                        Params.Add(param);
                    }
                }
                // Search calls run one after another on this thread. Rows are appended in profile
                // order, so the list follows VideoProfileCurr.
                foreach (var m in Params)
                {
                    Search(m);
                }
            }
        }

        /// <summary>
        /// 获取设备设置参数
        /// 根据configproposal将数据获取
        /// </summary>
        /// <param name="obj"></param>
        private void Search(Object obj)
        {
            // Every caller in this class passes a ParamMultisensor here.
            ParamMultisensor multisensor = obj as ParamMultisensor;

            Device device = multisensor.device;
            int Id = multisensor.Id;
            bool isLast = multisensor.isLast;
            // The row is built up in either branch and added to DeviceMultisensorDevice at its
            // end. Its Channel is always the name of profile Id.
            DeviceMultisensorDevice data = new DeviceMultisensorDevice();
            // A lone trailing profile fills only the first-slot fields.
            if (isLast)
            {
                // The encodings this profile offers become the Encoding choices of the row.
                string[] encodingOptions = device.GetEncodingOptions(device.VideoProfileCurr[Id].VideoProfileToken);
                DeviceCLR.EncodingConfiguration config = device.GetVideoEncodingConfiguration(device.VideoProfileCurr[Id].VideoProfileName, device.VideoProfileCurr[Id].VideoProfileToken);
                string Resultion = string.Empty;
                string FrameRate = string.Empty;

                // Resolution is kept as width*height text, for example 1920*1080, the same form
                // VideoStreaming later splits on '*'.
                Resultion = config.width + "*" + config.heigh;
                FrameRate = config.FrameRate + "";
                //获取视频关联配置
                int smartcode = device.GetSmartCodecConfig(device.VideoProfileCurr[Id].VideoProfileToken);
                bool smartCode;
                if (smartcode == 1)
                {
                    smartCode = true;
                }
                else if (smartcode == 0)
                {
                    smartCode = false;
                }
                else
                {
                    smartCode = false;
                }
                string encoding = config.EncodingType;
                string[] rs;
                List<string> fr;
                // Options are fetched for the current encoding only. An empty encoding name leaves
                // the frame rate choices null, the resolution choices a one-element array holding
                // null, and BitrateMax and BitrateMin untouched on the row.
                if (encoding.Length > 0)
                {
                    DeviceCLR.EncodingOptions options = device.GetEncodingConfigurationOptions(device.VideoProfileCurr[Id].VideoProfileToken, encoding);
                    rs = options.Resolutions;
                    List<string> FrameRateTemp = new List<string>();
                    // Like the paired branch, FrameRates is checked for null before iterating.
                    if (options.FrameRates != null)
                    {
                        foreach (int a in options.FrameRates)
                        {
                            string val = a.ToString();
                            FrameRateTemp.Add(val);
                        }
                    }
                    fr = FrameRateTemp;
                    // These bounds drive the range check in Bitrate_TextChanged.
                    data.BitrateMax = options.BitrateMax;
                    data.BitrateMin = options.BitrateMin;
                }
                else
                {
                    fr = null;
                    rs = new string[1];
                }
                data.Channel = device.VideoProfileCurr[Id].VideoProfileName;
                data.EncodingSource = encodingOptions;
                data.EncodingSelected = encoding;
                data.ResultionSource = rs;
                data.ResultionSelected = Resultion;
                // Only the current bitrate is offered as a choice; new values arrive through
                // Bitrate_TextChanged.
                data.BitrateSource = new int[] { config.Bitrate };
                data.BitrateSelected = config.Bitrate;
                data.FrameRateSource = fr;
                data.FrameRateSelected = FrameRate;
                data.SmartCodec = smartCode;
                // All change markers start hidden; the handlers make one visible when its field is
                // edited.
                data.ResultionImg = System.Windows.Visibility.Collapsed;
                data.EncodingImg = System.Windows.Visibility.Collapsed;
                data.FrameRateImg = System.Windows.Visibility.Collapsed;
                data.DYNAMICImg = System.Windows.Visibility.Collapsed;
                // The Old fields snapshot the loaded values. VideoStreaming compares edits with
                // them to decide whether to write, and falls back to them for fields that were not
                // edited.
                data.EncodingSelectedOld = encoding;
                data.ResultionSelectedOld = Resultion;
                data.BitrateSelectedOld = config.Bitrate;
                data.FrameRateSelectedOld = FrameRate;
                data.SmartCodecOld = smartCode;

                DeviceMultisensorDevice.Add(data);
            }
            else
            {
                // The row is named after the pair's first profile. Handlers and VideoStreaming
                // find rows by this name.
                data.Channel = device.VideoProfileCurr[Id].VideoProfileName;
                // Visits Id and Id + 1. Because Id is even, i % 2 below sends the first profile to
                // the unsuffixed fields and the second to the "1" fields of the same row.
                for (int i = Id; i <= Id + 1; i++)
                {
                    string[] encodingOptions = device.GetEncodingOptions(device.VideoProfileCurr[i].VideoProfileToken);
                    DeviceCLR.EncodingConfiguration config = device.GetVideoEncodingConfiguration(device.VideoProfileCurr[i].VideoProfileName, device.VideoProfileCurr[i].VideoProfileToken);
                    string Resultion = string.Empty;
                    string FrameRate = string.Empty;

                    Resultion = config.width + "*" + config.heigh;
                    FrameRate = config.FrameRate + "";
                    int smartcode = device.GetSmartCodecConfig(device.VideoProfileCurr[i].VideoProfileToken);
                    bool smartCode;
                    if (smartcode == 1)
                    {
                        smartCode = true;
                    }
                    else if (smartcode == 0)
                    {
                        smartCode = false;
                    }
                    else
                    {
                        smartCode = false;
                    }
                    string encoding = config.EncodingType;
                    string[] rs;
                    List<string> fr;
                    // Reset for each profile, so an empty encoding gives bounds of 0 rather than
                    // the partner's values. With a range of 0~0, any non-zero bitrate typed later
                    // is flagged.
                    int BitrateMax = 0;
                    int BitrateMin = 0;
                    if (encoding.Length > 0)
                    {
                        DeviceCLR.EncodingOptions options = device.GetEncodingConfigurationOptions(device.VideoProfileCurr[i].VideoProfileToken, encoding);
                        rs = options.Resolutions;
                        List<string> FrameRateTemp = new List<string>();
                        if (options.FrameRates != null)
                        {
                            foreach (int a in options.FrameRates)
                            {
                                string val = a.ToString();
                                FrameRateTemp.Add(val);
                            }
                        }
                        fr = FrameRateTemp;
                        BitrateMax = options.BitrateMax;
                        BitrateMin = options.BitrateMin;
                    }
                    else
                    {
                        fr = null;
                        rs = new string[1];
                    }
                    if (i % 2 == 0)
                    {
                        data.EncodingSource = encodingOptions;
                        data.EncodingSelected = encoding;
                        data.ResultionSource = rs;
                        data.ResultionSelected = Resultion;
                        data.BitrateSource = new int[] { config.Bitrate };
                        data.BitrateSelected = config.Bitrate;
                        data.FrameRateSource = fr;
                        data.FrameRateSelected = FrameRate;
                        data.SmartCodec = smartCode;
                        data.ResultionImg = System.Windows.Visibility.Collapsed;
                        data.EncodingImg = System.Windows.Visibility.Collapsed;
                        data.FrameRateImg = System.Windows.Visibility.Collapsed;
                        data.DYNAMICImg = System.Windows.Visibility.Collapsed;
                        data.EncodingSelectedOld = encoding;
                        data.ResultionSelectedOld = Resultion;
                        data.BitrateSelectedOld = config.Bitrate;
                        data.FrameRateSelectedOld = FrameRate;
                        data.SmartCodecOld = smartCode;
                        data.BitrateMax = BitrateMax;
                        data.BitrateMin = BitrateMin;
                    }
                    else
                    {
                        data.EncodingSource1 = encodingOptions;
                        data.EncodingSelected1 = encoding;
                        data.ResultionSource1 = rs;
                        data.ResultionSelected1 = Resultion;
                        data.BitrateSource1 = new int[] { config.Bitrate };
                        data.BitrateSelected1 = config.Bitrate;
                        data.FrameRateSource1 = fr;
                        data.FrameRateSelected1 = FrameRate;
                        data.SmartCodec1 = smartCode;
                        data.ResultionImg1 = System.Windows.Visibility.Collapsed;
                        data.EncodingImg1 = System.Windows.Visibility.Collapsed;
                        data.FrameRateImg1 = System.Windows.Visibility.Collapsed;
                        data.DYNAMICImg1 = System.Windows.Visibility.Collapsed;
                        data.EncodingSelectedOld1 = encoding;
                        data.ResultionSelectedOld1 = Resultion;
                        data.BitrateSelectedOld1 = config.Bitrate;
                        data.FrameRateSelectedOld1 = FrameRate;
                        data.SmartCodecOld1 = smartCode;
                        data.BitrateMax1 = BitrateMax;
                        data.BitrateMin1 = BitrateMin;
                    }
                }
                // Added once, after both profiles of the pair are filled.
                DeviceMultisensorDevice.Add(data);
            }
        }

        #region Command
        /// <summary>
        /// CheckBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SkipInit(object sender, EventArgs e)
        {
            // Tag holds the row's channel name. Name tells which slot the check box edits: DYNAMIC
            // for the first, DYNAMIC1 for the second.
            CheckBox chk = sender as CheckBox;
            //需要获取的值当前字节的通道
            if (chk.Tag != null)
            {
                // Rows are matched by channel name. A Tag with no matching row makes the handler
                // do nothing.
                DeviceMultisensorDevice data = DeviceMultisensorDevice.FirstOrDefault(x => x.Channel.Equals(chk.Tag.ToString()));
                //一个channelName
                int i = 0;
                if (data != null)
                {
                    switch (chk.Name.ToString())
                    {
                        case "DYNAMIC":
                            i = 0;
                            data.DYNAMICImg = System.Windows.Visibility.Visible;
                            data.SmartCodec = chk.IsChecked.Value;
                            break;
                        case "DYNAMIC1":
                            i = 1;
                            data.DYNAMICImg1 = System.Windows.Visibility.Visible;
                            data.SmartCodec1 = chk.IsChecked.Value;
                            break;
                        default:
                            break;
                    }
                    // The stored value is IsChecked as text, "True" or "False", which
                    // VideoStreaming compares against "True". Any other control name still records
                    // an edit under that name with slot 0.
                    KeyValueChange(chk.Tag.ToString(), chk.Name.ToString(), chk.IsChecked.ToString(), i);

                    //搜索过后刷新界面
                    FilterDate();
                }
            }
        }
        /// <summary>
        /// TextBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Bitrate_TextChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            //需要获取的值当前字节的通道
            if (textBox.Tag != null)
            {
                DeviceMultisensorDevice data = DeviceMultisensorDevice.FirstOrDefault(x => x.Channel.Equals(textBox.Tag.ToString()));
                //一个channelName
                int i = 0;
                if (data != null)
                {
                    int temp = 0;
                    // Text that does not parse leaves temp at 0, which is then range-checked like
                    // any other value.
                    int.TryParse(textBox.Text, out temp);
                    switch (textBox.Name.ToString())
                    {
                        case "Bitrate":
                            i = 0;
                            data.BitrateSelectedImg = System.Windows.Visibility.Visible;
                            data.BitrateSelected = temp;

                            int EType = 0;
                            // Any earlier error for this slot is dropped first. This keeps at most
                            // one ErrorDic entry per slot, so the Add below never meets a
                            // duplicate key.
                            if (this.ErrorDic.TryGetValue(data.Channel, out EType))
                            {
                                ErrorDic.Remove(data.Channel);
                            }
                            // Example: with BitrateMin 32 and BitrateMax 8192, typing 10000 turns
                            // the box red, shows 32~8192 and adds the channel to ErrorDic, which
                            // makes FilterDate disable saving. No edit is recorded, so an earlier
                            // valid value for this key stays in KeyValueMultisensors.
                            if (temp > data.BitrateMax || temp < data.BitrateMin)
                            {
                                data.IsOpen = true;
                                data.BitrateColor = "Red";
                                data.Range = string.Format("{0}~{1}", data.BitrateMin, data.BitrateMax);
                                ErrorDic.Add(data.Channel, 0);
                            }
                            else
                            {
                                data.IsOpen = false;
                                data.BitrateColor = "#E0E0E0";
                                // The raw text is stored, not temp. VideoStreaming parses it again,
                                // and text that is not a number keeps the loaded bitrate.
                                KeyValueChange(textBox.Tag.ToString(), textBox.Name.ToString(), textBox.Text.ToString(), i);
                            }
                            break;
                        case "Bitrate1":
                            i = 1;
                            data.BitrateSelectedImg1 = System.Windows.Visibility.Visible;
                            data.BitrateSelected1 = temp;
                            int EType1 = 0;
                            // The second slot uses channel + "1" as its ErrorDic key, so both
                            // slots of one row are counted separately.
                            if (this.ErrorDic.TryGetValue(data.Channel + "1", out EType1))
                            {
                                ErrorDic.Remove(data.Channel + "1");
                            }
                            if (temp > data.BitrateMax1 || temp < data.BitrateMin1)
                            {
                                data.IsOpen1 = true;
                                data.BitrateColor1 = "Red";
                                data.Range1 = string.Format("{0}~{1}", data.BitrateMin1, data.BitrateMax1);
                                ErrorDic.Add(data.Channel + "1", 0);
                            }
                            else
                            {
                                data.IsOpen1 = false;
                                data.BitrateColor1 = "#E0E0E0";
                                KeyValueChange(textBox.Tag.ToString(), textBox.Name.ToString(), textBox.Text.ToString(), i);
                            }
                            break;
                        default:
                            break;
                    }
                    //搜索过后刷新界面
                    FilterDate();
                }
            }
        }
        /// <summary>
        /// cbb
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            //默认加载时删除2个，所以不等于0的时候才是改动时才触发
            if (cb.Tag != null && e.RemovedItems.Count > 0 && cb.SelectedItem != null)
            {
                DeviceMultisensorDevice data = DeviceMultisensorDevice.FirstOrDefault(x => x.Channel.Equals(cb.Tag.ToString()));
                //一个channelName
                int i = 0;
                if (data != null)
                {
                    // The control name picks the field and the slot, as in the other handlers. The
                    // selected item is recorded as its text.
                    switch (cb.Name.ToString())
                    {
                        case "Resultion":
                            i = 0;
                            data.ResultionImg = System.Windows.Visibility.Visible;
                            data.ResultionSelected = cb.SelectedItem.ToString();
                            break;
                        case "Resultion1":
                            i = 1;
                            data.ResultionImg1 = System.Windows.Visibility.Visible;
                            data.ResultionSelected1 = cb.SelectedItem.ToString();
                            break;
                        case "FrameRate":
                            i = 0;
                            data.FrameRateImg = System.Windows.Visibility.Visible;
                            data.FrameRateSelected = cb.SelectedItem.ToString();
                            break;
                        case "FrameRate1":
                            i = 1;
                            data.FrameRateImg1 = System.Windows.Visibility.Visible;
                            data.FrameRateSelected1 = cb.SelectedItem.ToString();
                            break;
                        case "Encoding":
                            i = 0;
                            data.EncodingImg = System.Windows.Visibility.Visible;
                            data.EncodingSelected = cb.SelectedItem.ToString();
                            break;
                        case "Encoding1":
                            i = 1;
                            data.EncodingImg1 = System.Windows.Visibility.Visible;
                            data.EncodingSelected1 = cb.SelectedItem.ToString();
                            break;
                        default:
                            break;
                    }
                    KeyValueChange(cb.Tag.ToString(), cb.Name.ToString(), cb.SelectedItem.ToString(), i);
                    FilterDate();
                }
            }
        }
        /// <summary>
        /// RadioButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Radio_SelectionChanged(object sender, EventArgs e)
        {
            RadioButton hyperlinkButton = sender as RadioButton;
            // Makes the clicked channel the only selected row. VideoStreaming writes edits for the
            // selected row only.
            foreach (DeviceMultisensorDevice m in DeviceMultisensorDevice)
            {
                if (m.Channel != hyperlinkButton.Tag.ToString())
                {
                    m.Selected = false;
                    m.IsCheced = false;
                }
                else
                {
                    m.Selected = true;
                    m.IsCheced = true;
                }
            }
            // Switching channel discards every pending edit, so edits on one channel are gone if
            // another channel is chosen before saving. ErrorDic is not cleared here.
            KeyValueMultisensors = new List<KeyValueMultisensor>();
            FilterDate();
        }

        #endregion Command

        #region Function

        /// <summary>
        /// 筛选,刷新界面显示值
        /// </summary>
        public void FilterDate()
        {
            // Saving stays disabled while any slot holds an out-of-range bitrate.
            if (ErrorDic.Count > 0)
            {
                m_Data.EnableSave = false;
            }
            else
            {
                m_Data.EnableSave = true;
            }
            // Runs on the view's dispatcher so the change reaches the UI thread. Setting an empty
            // list first gives ListDevices a different reference before the real list is set back,
            // so a binding sees a replacement even though the same list object is reused. The 1 ms
            // Sleep blocks that thread briefly between the two assignments.
            basview.DataShow.Dispatcher.Invoke(new Action(() =>
            {
                m_Data.ListDevices = new List<DeviceMultisensorDevice>();
                System.Threading.Thread.Sleep(1);
                m_Data.ListDevices = DeviceMultisensorDevice;
            }));
        }
        /// <summary>
        /// 数值改变
        /// </summary>
        /// <param name="Channel">通道</param>
        /// <param name="Name">Key</param>
        /// <param name="SelectValue">Value</param>
        /// <param name="Index">0时first的值，1是second的值</param>
        public void KeyValueChange(string Channel, string Name, string SelectValue, int Index)
        {
            // Edits are keyed by control name plus channel. A repeated edit of the same control
            // overwrites the value and keeps the slot index recorded the first time.
            KeyValueMultisensor data = KeyValueMultisensors.FirstOrDefault(x => x.Key == Name && x.Channel == Channel);
            if (data == null)
            {
                KeyValueMultisensors.Add(new KeyValueMultisensor { Channel = Channel, Key = Name, Value = SelectValue, TabIndex = Index });
            }
            else
            {
                data.Value = SelectValue.ToString();
            }
        }

        /// <summary>
        /// 切换视频
        /// </summary>
        /// <param name="obj"></param>
        public void Stream(object obj, string strIndex)
        {
            int iIndex = 0;
            // A non-numeric index leaves the current display index unchanged.
            if (int.TryParse(strIndex, out iIndex))
            {
                m_Data.CurShowIndex = iIndex;
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Back(object sender, EventArgs e)
        {
            //关闭对话框
            this.SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Restore(object sender, EventArgs e)
        {
            // Reloads the rows from the device, so the displayed values return to what the device
            // reports. ErrorDic is emptied afterwards so no earlier range error remains counted.
            OnLoaded();
            ErrorDic = new Dictionary<string, int>();
        }
        /// <summary>
        /// Started by Save. Its tick clears aWait, the flag the poll loop in WaitScanBlockAsync2
        /// waits on.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_time2;
        private bool aWait;
        private void timer2_Tick(object sender, EventArgs e)
        {
            // Stopping here makes the timer fire once, as in timer1_Tick.
            m_time2.Stop();
            aWait = false;
        }
        /// <summary>
        /// 等待操作超时
        /// </summary>
        /// <returns></returns>
        public async void WaitScanBlockAsync2()
        {
            // Same busy-indicator loop as WaitScanBlockAsync, ended by timer2_Tick through aWait.
            aWait = true;
            using (new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("LoadingRes")))
            {
                while (aWait)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2));
                }
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Save(object sender, EventArgs e)
        {
            // The writes in VideoStreaming run synchronously. Afterwards pending edits are dropped
            // and OnLoaded reads the device again, so the Old values and the rows reflect what the
            // device now reports.
            m_time2 = new System.Windows.Threading.DispatcherTimer();
            m_time2.Interval = TimeSpan.FromMilliseconds(4000);
            m_time2.Tick += new EventHandler(timer2_Tick);
            m_time2.Start();
            VideoStreaming();
            KeyValueMultisensors = new List<KeyValueMultisensor>();
            // Clearing ListDevices empties the grid until the reload's timer tick publishes the
            // new rows.
            m_Data.ListDevices = null;
            OnLoaded();
        }

        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();
        /// <summary>
        /// 1 Set the Video and encordeing config
        /// </summary>
        private void VideoStreaming()
        {
            // Uses the device found by the last OnLoaded or SelectTab. With no device, nothing is
            // written or logged.
            Device dev = device;
            if (dev != null)
            {
                DeviceCLR.EncodingConfiguration configuration = null;
                //日志
                Guid id = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Video_Stream, "Success", LogInterface.GetDynamicResByKey("NotifyDevSuccSetRes"));
                // Holds the edits of the selected channel only. It stays empty when no row is
                // selected, and then no profile is written.
                List<KeyValueMultisensor> keyValueMultisensors = new List<KeyValueMultisensor>();

                //当前展示的通道
                string selectChannel = "";
                if (DeviceMultisensorDevice.FirstOrDefault(x => x.Selected) != null)
                {
                    selectChannel = DeviceMultisensorDevice.FirstOrDefault(x => x.Selected).Channel;
                    keyValueMultisensors = KeyValueMultisensors.FindAll(x => x.Channel == selectChannel);
                }
                /*
                 * 为什么在调用第三方接口时传两个token，因为对于第三方接口相机现在是video与video分开的，
                 * 枪机有两个video和videoprofiles,mod有两个video和四个videoprofiles
                 * 所以假如有一个情况，枪机配置第一个video的参数，然后video2的参数因为根据第一个video的相关联参数，显示第二个video的参数后
                 * 如果再去操作第一个video参数的时候，video2又是另外一个video需要分开操作
                 */
                for (int i = 0; i < dev.VideoProfileCurr.Count(); i += 2)
                {
                    // The loop steps over pair starts only (0, 2, 4 ...). Each pass handles
                    // profile i for the unsuffixed fields and, further down, profile i + 1 for the
                    // "1" fields.
                    DeviceCLR.VideoProfile videoProfile = dev.VideoProfileCurr[i];
                    // With SaveAllDevice set, every pair start passes this check, not just the
                    // selected channel.
                    if (this.m_Data.SaveAllDevice || videoProfile.VideoProfileName == selectChannel)
                    {
                        // Nothing is sent unless the selected channel has at least one recorded
                        // edit.
                        if (keyValueMultisensors != null && keyValueMultisensors.Count() > 0)
                        {
                            // Starts from the device's current configuration, so fields not set
                            // below keep their device values. First throws if no device in the
                            // list has this MAC.
                            configuration = DeviceList.devList.First(s => s.MacAddrUpper == dev.MacAddrUpper).GetVideoEncodingConfiguration(videoProfile.VideoProfileName, videoProfile.VideoProfileToken);
                            // The row for this pair, matched by the first profile's name. Its Old
                            // fields supply the values for keys that were not edited.
                            DeviceMultisensorDevice deviceMultisensorDevice = DeviceMultisensorDevice.FirstOrDefault(s => s.Channel == videoProfile.VideoProfileName);
                            string ResultionItem = string.Empty;
                            bool smartCode = false;
                            int bitrateParsed = 0;
                            // Each field takes the recorded edit for its key if there is one, else
                            // the loaded Old value. The frame rate text then goes through
                            // int.Parse.
                            ResultionItem = KeyValueMultisensors.FirstOrDefault(x => x.Key == "Resultion") == null ? deviceMultisensorDevice.ResultionSelectedOld : KeyValueMultisensors.FirstOrDefault(x => x.Key == "Resultion").Value;
                            configuration.EncodingType = KeyValueMultisensors.FirstOrDefault(x => x.Key == "Encoding") == null ? deviceMultisensorDevice.EncodingSelectedOld : KeyValueMultisensors.FirstOrDefault(x => x.Key == "Encoding").Value;
                            configuration.FrameRate = int.Parse(KeyValueMultisensors.FirstOrDefault(x => x.Key == "FrameRate") == null ? deviceMultisensorDevice.FrameRateSelectedOld : KeyValueMultisensors.FirstOrDefault(x => x.Key == "FrameRate").Value);
                            // A missing or non-numeric bitrate edit falls back to the loaded
                            // bitrate; otherwise the parsed number is used.
                            configuration.Bitrate = KeyValueMultisensors.FirstOrDefault(x => x.Key == "Bitrate") == null || !int.TryParse(KeyValueMultisensors.FirstOrDefault(x => x.Key == "Bitrate").Value, out bitrateParsed) ? deviceMultisensorDevice.BitrateSelectedOld : bitrateParsed;
                            if (KeyValueMultisensors.FirstOrDefault(x => x.Key == "DYNAMIC") != null)
                            {
                                // Only the text "True" turns smart codec on.
                                smartCode = KeyValueMultisensors.FirstOrDefault(x => x.Key == "DYNAMIC").Value == "True" ? true : false;
                            }
                            else
                            {
                                smartCode = deviceMultisensorDevice.SmartCodecOld;
                            }

                            //判断配置是否和原来配置相同，简单验证下
                            if (configuration.EncodingType != deviceMultisensorDevice.EncodingSelectedOld || configuration.FrameRate != int.Parse(deviceMultisensorDevice.FrameRateSelectedOld) || smartCode != deviceMultisensorDevice.SmartCodecOld || ResultionItem != deviceMultisensorDevice.ResultionSelectedOld || configuration.Bitrate != deviceMultisensorDevice.BitrateSelectedOld)
                            {
                                // Example: "1920*1080" splits into width 1920 and height 1080. If
                                // either part does not parse, nothing is sent and a failure is
                                // logged.
                                string[] whs = ResultionItem.Split('*');
                                int width = 0;
                                int heigth = 0;
                                if (int.TryParse(whs[0], out width) && int.TryParse(whs[1], out heigth))
                                {
                                    configuration.width = width;
                                    configuration.heigh = heigth;
                                    int result = DeviceList.devList.First(s => s.MacAddrUpper == dev.MacAddrUpper).SetVideoEncodingConfiguration(videoProfile.VideoProfileName, videoProfile.VideoProfileToken, configuration);
                                    //jpeg节点无此属性
                                    int result_t = 0;
                                    // Smart codec is sent only when the encoding name does not
                                    // contain jpeg in any letter case and the choice changed.
                                    // Otherwise result_t stays 0 and does not affect the outcome.
                                    if (configuration.EncodingType.IndexOf("jpeg") < 0 && configuration.EncodingType.ToUpper().IndexOf("JPEG") < 0 && smartCode != deviceMultisensorDevice.SmartCodecOld)
                                    {
                                        result_t = DeviceList.devList.First(s => s.MacAddrUpper == dev.MacAddrUpper).SetSmartCodecConfig(videoProfile.VideoProfileToken, smartCode);
                                    }
                                    //判断HTTP协议的请求返回状态
                                    if (result == 0 && result_t == 0)
                                    {
                                        // Both calls returned 0. Success is logged under the id
                                        // created at the start of this method, and the device is
                                        // flagged as succeeded.
                                        dev.ProgressResult = 0;
                                        LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                                        List<LogDetail> details = new List<LogDetail>();
                                        details.Add(detail);
                                        LogInterface.GetInstance().AddLogDetails(id, details);
                                        dev.IsVideoStreamSuceess = true;
                                    }
                                    else if (result == 0 && result_t != 0)
                                    {
                                        // The encoding was written but the smart codec call
                                        // returned non-zero.
                                        LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                                        List<LogDetail> details = new List<LogDetail>();
                                        details.Add(detail);
                                        LogInterface.GetInstance().AddLogDetails(id, details);
                                        dev.IsVideoStreamSuceess = false;
                                    }
                                    else
                                    {
                                        // The encoding call returned non-zero, whatever the smart
                                        // codec result.
                                        LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                                        List<LogDetail> details = new List<LogDetail>();
                                        details.Add(detail);
                                        LogInterface.GetInstance().AddLogDetails(id, details);
                                        dev.IsVideoStreamSuceess = false;
                                    }
                                }
                                else
                                {
                                    LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                                    List<LogDetail> details = new List<LogDetail>();
                                    details.Add(detail);
                                    LogInterface.GetInstance().AddLogDetails(id, details);
                                    dev.IsVideoStreamSuceess = false;
                                }
                            // Set whenever a change was detected, whether or not the write
                            // succeeded.
                            dev.LastOperate = "LiveViewSet";
                            }
                            //枪机需要处理2套参数，第二套参数
                            if (keyValueMultisensors.FirstOrDefault(x => x.Key.EndsWith("1")) != null)
                            {
                                // The profile at i + 1 uses the same row's "1" fields. The steps
                                // below mirror the first slot, with the "1" keys and snapshot.
                                videoProfile = dev.VideoProfileCurr[i + 1];
                                configuration = DeviceList.devList.First(s => s.MacAddrUpper == dev.MacAddrUpper).GetVideoEncodingConfiguration(videoProfile.VideoProfileName, videoProfile.VideoProfileToken);
                                ResultionItem = KeyValueMultisensors.FirstOrDefault(x => x.Key == "Resultion1") == null ? deviceMultisensorDevice.ResultionSelectedOld1 : KeyValueMultisensors.FirstOrDefault(x => x.Key == "Resultion1").Value;
                                configuration.EncodingType = KeyValueMultisensors.FirstOrDefault(x => x.Key == "Encoding1") == null ? deviceMultisensorDevice.EncodingSelectedOld1 : KeyValueMultisensors.FirstOrDefault(x => x.Key == "Encoding1").Value;
                                configuration.FrameRate = int.Parse(KeyValueMultisensors.FirstOrDefault(x => x.Key == "FrameRate1") == null ? deviceMultisensorDevice.FrameRateSelectedOld1 : KeyValueMultisensors.FirstOrDefault(x => x.Key == "FrameRate1").Value);
                                configuration.Bitrate = KeyValueMultisensors.FirstOrDefault(x => x.Key == "Bitrate1") == null || !int.TryParse(KeyValueMultisensors.FirstOrDefault(x => x.Key == "Bitrate1").Value, out bitrateParsed) ? deviceMultisensorDevice.BitrateSelectedOld1 : bitrateParsed;
                                if (KeyValueMultisensors.FirstOrDefault(x => x.Key == "DYNAMIC1") != null)
                                {
                                    smartCode = KeyValueMultisensors.FirstOrDefault(x => x.Key == "DYNAMIC1").Value == "True" ? true : false;
                                }
                                else
                                {
                                    smartCode = deviceMultisensorDevice.SmartCodecOld1;
                                }

                                //判断配置是否和原来配置相同，简单验证下
                                if (configuration.EncodingType != deviceMultisensorDevice.EncodingSelectedOld1 || configuration.FrameRate != int.Parse(deviceMultisensorDevice.FrameRateSelectedOld1) || smartCode != deviceMultisensorDevice.SmartCodecOld1 || ResultionItem != deviceMultisensorDevice.ResultionSelectedOld1 || configuration.Bitrate != deviceMultisensorDevice.BitrateSelectedOld1)
                                {
                                    // Same width*height split as for the first slot.
                                    string[] whs = ResultionItem.Split('*');
                                    int width = 0;
                                    int heigth = 0;
                                    if (int.TryParse(whs[0], out width) && int.TryParse(whs[1], out heigth))
                                    {
                                        configuration.width = width;
                                        configuration.heigh = heigth;
                                        int result = DeviceList.devList.First(s => s.MacAddrUpper == dev.MacAddrUpper).SetVideoEncodingConfiguration(videoProfile.VideoProfileName, videoProfile.VideoProfileToken, configuration);
                                        //jpeg节点无此属性
                                        int result_t = 0;
                                        // Same jpeg and changed-choice rule as for the first slot,
                                        // compared with the "1" snapshot.
                                        if (configuration.EncodingType.IndexOf("jpeg") < 0 && configuration.EncodingType.ToUpper().IndexOf("JPEG") < 0 && smartCode != deviceMultisensorDevice.SmartCodecOld1)
                                        {
                                            result_t = DeviceList.devList.First(s => s.MacAddrUpper == dev.MacAddrUpper).SetSmartCodecConfig(videoProfile.VideoProfileToken, smartCode);
                                        }
                                        //判断HTTP协议的请求返回状态
                                        if (result == 0 && result_t == 0)
                                        {
                                            dev.ProgressResult = 0;
                                            LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogVideoSetSuccessRes"));
                                            List<LogDetail> details = new List<LogDetail>();
                                            details.Add(detail);
                                            LogInterface.GetInstance().AddLogDetails(id, details);
                                            dev.IsVideoStreamSuceess = true;
                                        }
                                        else if (result == 0 && result_t != 0)
                                        {
                                            LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSmartCodecFailRes"));
                                            List<LogDetail> details = new List<LogDetail>();
                                            details.Add(detail);
                                            LogInterface.GetInstance().AddLogDetails(id, details);
                                            dev.IsVideoStreamSuceess = false;
                                        }
                                        else
                                        {
                                            LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                                            List<LogDetail> details = new List<LogDetail>();
                                            details.Add(detail);
                                            LogInterface.GetInstance().AddLogDetails(id, details);
                                            dev.IsVideoStreamSuceess = false;
                                        }
                                    }
                                    else
                                    {
                                        LogDetail detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogVideoSetFailRes"));
                                        List<LogDetail> details = new List<LogDetail>();
                                        details.Add(detail);
                                        LogInterface.GetInstance().AddLogDetails(id, details);
                                        dev.IsVideoStreamSuceess = false;
                                    }
                                // As for the first slot, set whenever the second profile had a
                                // change.
                                dev.LastOperate = "LiveViewSet";
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion Function
    }
}
