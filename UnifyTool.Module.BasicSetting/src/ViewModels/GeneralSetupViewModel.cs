/*
 * Drives a dialog that reads general settings (video format, system time, time zone, NTP server
 * and network-failure detection) from the selected devices and writes edited values back to them.
 * When the view loads, the code builds the time-zone list from resources, starts a one-second
 * counter, and copies the first selected logged-in device's values into GeneralSetupData, which is
 * then bound to the view. Panel and text handlers change visibility and error-tip flags on that
 * same object, and Apply checks those flags before doing anything. Apply chooses target devices by
 * selection, status, login and subnet. For each device, GeneralSetting copies the form into the
 * curSysTime, curNtpcfg and curNFR fields, and SetDevcparam writes them and logs each result under
 * one root log entry.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    using System.Text.RegularExpressions;
    /// <summary>
    /// View model behind the general setup dialog. It holds both the bound form state and
    /// per-device snapshots that are rebuilt on every Apply pass.
    /// </summary>
    [ViewModel]
    public class GeneralSetupViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        /// <summary>
        /// Set as the DataContext of the view's generalSetup element only in OnViewLoaded, so the
        /// GeneralSetData setter swaps the field without rebinding the view.
        /// </summary>
        private GeneralSetupData m_generalSetData;
        /// <summary>
        /// Built by AddTimeZone, where the entry at position i has StrValue i. The combo's
        /// SelectedIndex and the lookups by StrValue rely on that match.
        /// </summary>
        private List<TimeZone> lstTimeZone;
        /// <summary>
        /// Assigned in OnViewLoaded; every method that touches controls goes through it, so none of
        /// them can run before the view has loaded.
        /// </summary>
        private  GeneralSetupView virew;
        /// <summary>
        /// Created only by SynchronizeComputer; each tick copies the PC's time of day into the
        /// timeSet editor.
        /// </summary>
        public  DispatcherTimer dispatcherTimer { get; set; }
        /// <summary>
        /// Ticks of Timer since the last view load. The keep-current path adds it to the device
        /// time read at load, e.g. a device read at 10:00:00 with the dialog open 45 seconds is
        /// written as 10:00:45.
        /// </summary>
        public int Seconds = 0;
        public  DispatcherTimer Timer { get; set; }
        /// <summary>
        /// Ensures DeviceDate and DeviceTime are captured once per load, from the first qualifying
        /// device.
        /// </summary>
        private bool firstLoad;

        /// <summary>
        /// Snapshot of the first device's date and time at load; SynchronizeManual uses it to
        /// prefill the manual editors.
        /// </summary>
        private DateTime DeviceDate;
        private TimeSpan DeviceTime;
        /// <summary>
        /// True when the first device reported its time as coming from NTP; systimeset uses it to
        /// choose the NTP panel over keep-current.
        /// </summary>
        private bool showNTPCheck = false;

        public GeneralSetupViewModel()
        {
            // Starts with every time panel collapsed and every error tip hidden, so Apply's input
            // check passes until a text handler flags a field.
            this.m_generalSetData = new GeneralSetupData();
            this.m_generalSetData.VisibilityComputer = Visibility.Collapsed;
            this.m_generalSetData.VisibilityManual = Visibility.Collapsed;
            this.m_generalSetData.VisibilityNTP = Visibility.Collapsed;
            this.m_generalSetData.BorderColorNTP = "#E0E0E0";
            this.m_generalSetData.BorderColorIp = "#E0E0E0";
            this.m_generalSetData.BorderColorPort = "#E0E0E0";

            this.m_generalSetData.VisibilityNTPTips = Visibility.Hidden;
            this.m_generalSetData.VisibilityIpTips = Visibility.Hidden;
            this.m_generalSetData.VisibilityPortTips = Visibility.Hidden;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Fetches the view attached under the default context; the cast yields null for any
            // other view type.
            virew = GetView(null) as GeneralSetupView;
            // Must come before ItemsSource is set, because AddTimeZone creates a new list each
            // time it runs.
            AddTimeZone();
            virew.timezone.ItemsSource = lstTimeZone;
            m_generalSetData.AutoSync = false;
            // Resetting Seconds and restarting the existing timer makes the count start at this
            // load, and reusing the timer avoids attaching Timer_Tick twice.
            Seconds = 0;
            if(Timer != null)
            {
                Timer.Stop();
            }
            else
            {
                Timer = new DispatcherTimer();
                Timer.Tick += Timer_Tick;
                Timer.Interval = new TimeSpan(0, 0, 1);
            }
            Timer.Start();

            // Defaults used when no device qualifies: zone index 0 and a time of 00:00:00.
            int index = 0;
            TimeSpan date = new TimeSpan(0, 0, 0);
            bool hasFirstDev = false;
            firstLoad = true;
            // Every selected logged-in device gets its video format, time and NTP settings
            // queried, but only the first one fills the form.
            foreach (Device dvc in DeviceList.devList)
            {
                if (dvc.IsSelected && dvc.Logined)
                {
                    bool dVideForm = dvc.GetVideoFormate();
                    dvc.GetSysTime();
                    dvc.GetNTP();
                    if (!hasFirstDev)
                    {
                        hasFirstDev = true;
                        // The form flag is the inverse of the device flag. SetDevcparam passes
                        // !IsNTSC back, so an unchanged form writes the same value it read.
                        m_generalSetData.IsNTSC = !dVideForm;
                        // Matches on the display text; when no entry matches, index stays 0 and
                        // the first zone is selected.
                        TimeZone dfg = lstTimeZone.FirstOrDefault(s => s.Description == dvc.TimeZone);
                        if (dfg != null)
                        {
                            int.TryParse(dfg.StrValue, out index);
                        }

                        m_generalSetData.Daylightsave = dvc.DaylightSaving;
                        // The date is built as a year-month-day string and parsed with the current
                        // culture, so fields that do not form a valid date throw here.
                        m_generalSetData.CurrentDateS = DateTime.Parse(dvc.sysTime._year + "-" + dvc.sysTime._month + "-" + dvc.sysTime._day);
                        date = TimeSpan.Parse(dvc.sysTime._hour + ":" + dvc.sysTime._minute + ":" + dvc.sysTime._second);
                        if(firstLoad)
                        {
                            DeviceDate = m_generalSetData.CurrentDateS;
                            DeviceTime = date;
                            firstLoad = false;
                        }
                        m_generalSetData.AutoSync = dvc.sysTime._fromNTP;
                        showNTPCheck = dvc.sysTime._fromNTP;
                        // An empty server string from the device is replaced with a fixed default
                        // host name.
                        m_generalSetData.NtfServer = dvc.NTPCnfg._ntpServer == "" ? "clock.isc.org" : dvc.NTPCnfg._ntpServer;
                        // Re-reads the network-failure settings and stores them on the device
                        // before copying them to the form.
                        dvc.NetwrkFailure = dvc.GetNetworkFailure();
                        if (dvc.NetwrkFailure != null)
                        {
                            m_generalSetData.IsEnable = dvc.NetwrkFailure.bEnable;
                            m_generalSetData.NfrDetection = dvc.NetwrkFailure.interval;
                            m_generalSetData.NfrServer = dvc.NetwrkFailure.strHostIP;
                        }
                        else
                        {
                            // Defaults when the device returns nothing: detection off, interval 10
                            // and a fixed default host.
                            m_generalSetData.IsEnable = false;
                            m_generalSetData.NfrDetection = 10;
                            m_generalSetData.NfrServer = "192.168.1.1";
                        }
                    }
                }
            }
            // Assigned after the loop so bindings pick up the loaded values at once.
            virew.generalSetup.DataContext = m_generalSetData;
            virew.timezone.SelectedIndex = index;
            // Shows the device's time of day, or 00:00:00 when no device qualified.
            virew.timeSet.Timespan = date;
        }

        /// <summary>
        /// Stops the live PC-clock timer if SynchronizeComputer ever created it.
        /// </summary>
        public void UnLoaded()
        {
            if(dispatcherTimer != null)
            {
                dispatcherTimer.Stop();
            }
            
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Marshals the update onto the view's dispatcher thread before touching the control.
            virew.Dispatcher.Invoke(() =>
            {
                virew.timeSet.Timespan = DateTime.Now.TimeOfDay;
            });
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Counts elapsed whole seconds for the keep-current time calculation.
            Seconds++;
        }

        public IDialogParentScreen DialogParent
        {
            get;
            set;
        }

        public GeneralSetupData GeneralSetData
        {
            get
            {
                return this.m_generalSetData;
            }
            set
            {
                this.m_generalSetData = value;
            }
        }

        public List<TimeZone> ComboDatas
        {
            get { return this.lstTimeZone; }
            set { this.lstTimeZone = value; }
        }

        /// <summary>
        /// Forwards the result to the hosting dialog; DialogParent must be assigned before OK,
        /// Cancel or Apply run.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            this.DialogParent.SetDialogResult(result);
        }

        public void OK()
        {
            this.SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Stops the live clock before closing, so it does not keep writing into the view.
        /// </summary>
        public void Cancel()
        {
            if(dispatcherTimer != null)
            {
                dispatcherTimer.Stop();
            }
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Reads the resources GenTimeZone0Res, GenTimeZone1Res and onward. It stops at the first
        /// null or empty string, or after 49 entries (indexes 0 to 48), whichever comes first.
        /// </summary>
        private void AddTimeZone()
        {
            lstTimeZone = new List<TimeZone>();
            int index = 0;
            string strTZone = LogInterface.GetDynamicResByKey(String.Format("GenTimeZone{0}Res", index));
            while (!String.IsNullOrEmpty(strTZone))
            {
                TimeZone tz = new TimeZone();
                tz.StrValue = index.ToString();
                tz.Description = strTZone;
                lstTimeZone.Add(tz);
                index++;
                // Hard cap: the key for index 49 is never looked up.
                if (index == 49)
                {
                    strTZone = String.Empty;
                }
                else
                {
                    strTZone = LogInterface.GetDynamicResByKey(String.Format("GenTimeZone{0}Res", index));
                }
            }
        }

        /// <summary>
        /// Expects a "mac;guid" string built by GeneralSetting, and returns without logging if no
        /// device has that MAC. It writes each enabled section in order (video format, time, then
        /// network failure), using the cur* snapshots GeneralSetting has just filled.
        /// IsGeneralSettingSuceess ends up reflecting the last section that ran.
        /// </summary>
        private void SetDevcparam(object obj)
        {
            List<LogDetail> lstDetail = new List<LogDetail>();
            var retSuccess = LogInterface.GetInstance().RESULTE_SUCCESS;
            // strs[0] is the MAC address and strs[1] is the root log GUID.
            string[] strs = (obj as string).Split(new char[] { ';' });
            LogDetail detail;
            Device Dev = DeviceList.devList.FirstOrDefault(s => s.MacAddr == strs[0]);
            if (Dev == null)
            {
                return;
            }
            if (m_generalSetData.SetVideoFormat)
            {
                // A return value of 0 means success.
                if (Dev.SetVideoFormate(!m_generalSetData.IsNTSC) == 0)
                {
                    detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetVdFmtSuccRes"));
                    Dev.ProgressStatus = "Success";
                    Dev.IsGeneralSettingSuceess = true;
                }
                else
                {
                    detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSetVdFmtFailRes"));
                    Dev.IsGeneralSettingSuceess = false;
                    Dev.ProgressStatus = "Failed";
                }
                Dev.LastOperate = "GeneralSet";
                lstDetail.Add(detail);
            }
            if (m_generalSetData.SetSysTime)
            {
                // The time section has three paths: NTP (AutoSync), a chosen time, or
                // keep-current, which re-sends the device's own clock.
                if (!m_generalSetData.KeepCurrent)
                {
                    int ret = -1;
                    if (m_generalSetData.AutoSync)
                    {
                        // In the NTP path the time is written with flag false, then the NTP config
                        // is written with _dhcp forced to false, and both results are logged
                        // separately.
                        ret = Dev.SetSysTime(curSysTime, false);
                        curNtpcfg._dhcp = false;
                        if (Dev.SetNTP(curNtpcfg) == 0)
                        {
                            detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetNTPSuccRes"));
                        }
                        else
                        {
                            detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSetNTPFailRes"));
                        }
                        lstDetail.Add(detail);
                    }
                    else
                    {
                        //Local
                        ret = Dev.SetSysTime(curSysTime, true);
                    }

                    // ret comes from SetSysTime in either branch above.
                    if (ret == 0)
                    {
                        detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetSystimeSuccRes"));
                        Dev.IsGeneralSettingSuceess = true;
                    }
                    else
                    {
                        detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSetSystimeFailRes"));
                        Dev.IsGeneralSettingSuceess = false;
                    }
                    Dev.LastOperate = "GeneralSet";
                    lstDetail.Add(detail);
                }
                else
                {
                    //Local
                    SYS_TIME objtime = new SYS_TIME();
                    // Rebuilds the device time read at load and advances it by Seconds, so keeping
                    // the current time does not set the clock back by however long the dialog
                    // stayed open.
                    DateTime objDate = DateTime.Parse(Dev.sysTime._year + "-" + Dev.sysTime._month + "-" + Dev.sysTime._day + " " + Dev.sysTime._hour + ":" + Dev.sysTime._minute + ":" + Dev.sysTime._second);
                                       
                    objDate = objDate.AddSeconds(Seconds);
                    objtime._year = objDate.Year;
                    objtime._month = objDate.Month;
                    objtime._day = objDate.Day;
                    objtime._hour = objDate.Hour;
                    objtime._minute = objDate.Minute;
                    objtime._second = objDate.Second;
                    // The zone and daylight saving still come from the form, so they can change
                    // even though the clock value is kept.
                    objtime._timeZone = curSysTime._timeZone;
                    objtime._daylightSaving = curSysTime._daylightSaving;

                    // Uses flag true, as in the chosen-time path.
                    int ret = Dev.SetSysTime(objtime, true);
                    if ( ret == 0)
                    {
                        detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetSystimeSuccRes"));
                        Dev.IsGeneralSettingSuceess = true;
                    }
                    else
                    {
                        detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSetSystimeFailRes"));
                        Dev.IsGeneralSettingSuceess = false;
                    }
                    Dev.LastOperate = "GeneralSet";
                    lstDetail.Add(detail);
                }
            }
            if (m_generalSetData.SetNFR)
            {

                // A return value of 0 means success.
                if (Dev.SetNetworkFailure(curNFR) == 0)
                {
                    detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogSetNFRSuccRes"));
                    Dev.IsGeneralSettingSuceess = true;
                }
                else
                {
                    detail = new LogDetail(Dev, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogSetNFRFailRes"));
                    Dev.IsGeneralSettingSuceess = false;
                }
                Dev.LastOperate = "GeneralSet";
                lstDetail.Add(detail);
            }
            // Attaches every collected entry under the root log created by Apply.
            LogInterface.GetInstance().AddLogDetails(Guid.Parse(strs[1]), lstDetail);
        }

        /// <summary>
        /// Snapshots rebuilt for each device by GeneralSetting, then read by SetDevcparam.
        /// </summary>
        private SYS_TIME curSysTime;
        private NTPCfg curNtpcfg;
        private NetworkFailure curNFR;

        /// <summary>
        /// Does nothing while any error tip is visible. Otherwise it creates one root log entry,
        /// even when no device ends up being written.
        /// </summary>
        public void Apply()
        {
            bool HaveWrongInput = (this.m_generalSetData.VisibilityNTPTips == Visibility.Visible) ||
                (this.m_generalSetData.VisibilityIpTips == Visibility.Visible) ||
                (this.m_generalSetData.VisibilityPortTips == Visibility.Visible);
            if (HaveWrongInput)
            {
                return;
            }

            Guid RootLogID = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_GENERAL_SETUP, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogGeneralSetupRes"));
            // Selected, online, not logged in and on the same subnet.
            IEnumerable<Device> setting = DeviceList.devList.Where(s =>
            {
                if (s.IsSelected)
                {
                    if (s.Status.Equals(true))
                    {
                        if (s.Logined.Equals(false))
                        {
                            return s.IsSameSubnet.Equals(true);
                        }
                    }
                }
                return false;
            });
            // Selected, online, logged in and on the same subnet.
            IEnumerable<Device> OnLoginSetting = DeviceList.devList.Where(s =>
            {
                if (s.IsSelected)
                {
                    if (s.Status.Equals(true))
                    {
                        if (s.Logined.Equals(true))
                        {
                            return s.IsSameSubnet.Equals(true);
                        }
                    }
                }
                return false;
            });
            // Selected, online, not logged in and on a different subnet. Logged-in devices on a
            // different subnet match none of the three queries.
            IEnumerable<Device> OutOfSubnet = DeviceList.devList.Where(s =>
            {
                if (s.IsSelected)
                {
                    if (s.Status.Equals(true))
                    {
                        if (s.Logined.Equals(false))
                        {
                            return s.IsSameSubnet.Equals(false);
                        }
                    }
                }
                return false;
            });
            // The queries are lazy and are evaluated at Count and again in foreach. Multi-device
            // mode writes all three groups, logged-in devices first; single mode writes only
            // logged-in devices. Each mode clears its own flag afterwards.
            if (Discover.GetInstance().IsMultipleDevsGeneralSetting)
            {
                if (OnLoginSetting.Count() > 0 || OutOfSubnet.Count() > 0 || setting.Count() > 0)
                {
                    foreach (Device device in OnLoginSetting.Concat(OutOfSubnet).Concat(setting))
                    {
                        GeneralSetting(RootLogID, device);
                    }
                }
                Discover.GetInstance().IsMultipleDevsGeneralSetting = false;
            }
            else if (Discover.GetInstance().IsSingleDevsGeneralSetting && OnLoginSetting.Count() > 0)
            {
                foreach (Device device in OnLoginSetting)
                {
                    GeneralSetting(RootLogID, device);
                }
                Discover.GetInstance().IsSingleDevsGeneralSetting = false;
            }

        }
        /// <summary>
        /// Rebuilds the snapshots from the current form for each device and runs the write on the
        /// view dispatcher. It then signals OK to the dialog parent after each device.
        /// </summary>
        private void GeneralSetting(Guid guid, Device device)
        {
            UpdateCurSysTime();
            curNtpcfg = new NTPCfg();
            // SetDevcparam overwrites _dhcp with false before calling SetNTP, so this value only
            // stands until then.
            curNtpcfg._dhcp = m_generalSetData.AutoSync;
            curNtpcfg._ntpServer = m_generalSetData.NtfServer;
            curNFR = new NetworkFailure();
            curNFR.bEnable = m_generalSetData.IsEnable;
            curNFR.interval = m_generalSetData.NfrDetection;
            curNFR.strHostIP = m_generalSetData.NfrServer;

            virew.Dispatcher.Invoke(() =>
            {
                SetDevcparam(device.MacAddr + ";" + guid.ToString());
            });
            this.SetDialogResult(DialogResult.OK);
        }
        /// <summary>
        /// Finds the zone whose StrValue equals the combo's selected value. If neither ComputerTime
        /// nor ManualTime is set, the date and time fields keep their SYS_TIME defaults.
        /// </summary>
        private void UpdateCurSysTime()
        {
            curSysTime = new SYS_TIME();
            TimeZone tz = lstTimeZone.First(s => s.StrValue == this.virew.timezone.SelectedValue.ToString());
            curSysTime._timeZone = (tz != null ? tz.Description : "");
            curSysTime._daylightSaving = m_generalSetData.Daylightsave;
            if (m_generalSetData.ComputerTime)
            {
                curSysTime._year = m_generalSetData.CurrentDateS.Year;
                curSysTime._month = m_generalSetData.CurrentDateS.Month;
                curSysTime._day = m_generalSetData.CurrentDateS.Day;
                // In computer mode the time comes from the live-updated timeSet editor, while the
                // date comes from CurrentDateS.
                curSysTime._hour = this.virew.timeSet.Timespan.Hours;
                curSysTime._minute = this.virew.timeSet.Timespan.Minutes;
                curSysTime._second = this.virew.timeSet.Timespan.Seconds;
            }
            else if (m_generalSetData.ManualTime)
            {
                curSysTime._year = m_generalSetData.ManualDateS.Year;
                curSysTime._month = m_generalSetData.ManualDateS.Month;
                curSysTime._day = m_generalSetData.ManualDateS.Day;
                curSysTime._hour = this.virew.timeSetManual.Timespan.Hours;
                curSysTime._minute = this.virew.timeSetManual.Timespan.Minutes;
                curSysTime._second = this.virew.timeSetManual.Timespan.Seconds;
            }
        }

        public void KeepCurrent()
        {
            m_generalSetData.VisibilityComputer = Visibility.Collapsed;
            m_generalSetData.VisibilityManual = Visibility.Collapsed;
            m_generalSetData.VisibilityNTP = Visibility.Collapsed;
        }

        public void SynchronizeComputer()
        {
            m_generalSetData.VisibilityComputer = Visibility.Visible;
            m_generalSetData.VisibilityManual = Visibility.Collapsed;
            m_generalSetData.VisibilityNTP = Visibility.Collapsed;
            // Fixes the date at today and starts a one-second timer that refreshes the displayed
            // time.
            m_generalSetData.CurrentDateS = DateTime.Now.Date;

            // An existing timer is restarted rather than recreated, so its handler is attached
            // only once.
            if (dispatcherTimer != null)
            {
                dispatcherTimer.Stop();
            }
            else
            {
                dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            }
            dispatcherTimer.Start();
        }
        public void SynchronizeManual()
        {
            // Prefills the manual editors from the first device's date and time captured at load.
            m_generalSetData.ManualDateS = DeviceDate.Date;
            virew.Dispatcher.Invoke(() =>
            {
                virew.timeSetManual.Timespan = DeviceTime;
                
            });


            m_generalSetData.VisibilityComputer = Visibility.Collapsed;
            m_generalSetData.VisibilityManual = Visibility.Visible;
            m_generalSetData.VisibilityNTP = Visibility.Collapsed;
        }
        public void SynchronizeNtp()
        {

            m_generalSetData.VisibilityComputer = Visibility.Collapsed;
            m_generalSetData.VisibilityManual = Visibility.Collapsed;
            m_generalSetData.VisibilityNTP = Visibility.Visible;
        }
        /// <summary>
        /// Accepts only four dot-separated decimal octets, each from 0 to 255, so an octet of 256
        /// or a missing octet shows the tip.
        /// </summary>
        public void BegIpTextChanged(string strIP)
        {
            if (Regex.IsMatch(strIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                this.m_generalSetData.VisibilityIpTips = Visibility.Hidden;
                this.m_generalSetData.BorderColorIp = "#303030";
            }
            else
            {
                this.m_generalSetData.VisibilityIpTips = Visibility.Visible;
                this.m_generalSetData.BorderColorIp = "OrangeRed";
            }
        }
        /// <summary>
        /// Accepts only integers from 5 to 120 inclusive. Both 4 and 121 show the tip, and so does
        /// text that does not parse.
        /// </summary>
        public void BegPortTextChanged(string strPort)
        {
            int port = -1;
            if(int.TryParse(strPort, out port))
            {
                if(port >= 5 && port <= 120)
                {
                    this.m_generalSetData.VisibilityPortTips = Visibility.Hidden;
                    this.m_generalSetData.BorderColorPort = "#303030";
                }
                else
                {
                    this.m_generalSetData.VisibilityPortTips = Visibility.Visible;
                    this.m_generalSetData.BorderColorPort = "OrangeRed";
                }
            }
            else
            {
                this.m_generalSetData.VisibilityPortTips = Visibility.Visible;
                this.m_generalSetData.BorderColorPort = "OrangeRed";
            }
            
        }
        /// <summary>
        /// Any listed character shows the tip and stops the scan; otherwise each character clears
        /// it. An empty string leaves the previous state unchanged, because the loop never runs.
        /// </summary>
        public void BegNTPTextChanged(string strNTP)
        {
            foreach(char c in strNTP)
            {
                switch(c)
                {
                    case '\'':
                    case '`':
                    case '<':
                    case '>':
                    case '(':
                    case ')':
                    case ';':
                    case '|':
                    case '&':
                    case '=':
                    case '%':
                    case '"':
                        this.m_generalSetData.VisibilityNTPTips = Visibility.Visible;
                        this.m_generalSetData.BorderColorNTP = "OrangeRed";
                        return;
                    default:
                        this.m_generalSetData.VisibilityNTPTips = Visibility.Hidden;
                        this.m_generalSetData.BorderColorNTP = "#303030";
                        break;
                }
            }
        }

        /// <summary>
        /// Turning the time section on shows the NTP panel if the device used NTP, and otherwise
        /// selects keep-current. Turning it off changes nothing.
        /// </summary>
        public void systimeset()
        {
            if (m_generalSetData.SetSysTime)
            {
                if (showNTPCheck)
                {
                    SynchronizeNtp();
                }
                else
                {
                    this.m_generalSetData.KeepCurrent = true;
                    KeepCurrent();
                }
            }
        }

        /// <summary>
        /// Unchecking the network-failure section also clears its enable flag, so the form no
        /// longer shows detection as on.
        /// </summary>
        public void NFRSet()
        {
            if (!m_generalSetData.SetNFR)
            {
                this.m_generalSetData.IsEnable = false;
            }
        }
    }

    /// <summary>
    /// Pairs a list position, stored as a string, with display text. Inside this namespace, the
    /// name resolves to this class rather than System.TimeZone.
    /// </summary>
    public class TimeZone
    {
        private string strValue;

        public string StrValue
        {
            get { return strValue; }
            set { strValue = value; }
        }

        private string strDescript;

        public string Description
        {
            get { return strDescript; }
            set { strDescript = value; }
        }

        public TimeZone()
        {
            strValue = "";
            strDescript = "";
        }
    }
}
