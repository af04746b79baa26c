/*
 * Drives a WPF tab that lists discovered devices, lets the user filter and select them, and starts
 * certificate, HTTPS, status-check and live-view actions on the selection. Every filter handler
 * only changes state in the shared SecurityData object and then calls FilterAllDevice.
 * FilterAllDevice rebuilds the shown list from copies of devices in the static DeviceList.devList,
 * holding Discover.lockObj, then recounts the selection. OnViewReady binds the grid to that data
 * object. OnLoaded must run before any device progress event, because the progress handler
 * dispatches through the view it stores. Status checks run on background threads and append
 * results to one log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Style.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using Microsoft.Win32;
using UnifyTool.Module.BasicSetting.ViewModels;
using Caliburn.Micro;

namespace UnifyTool.Module.Security.ViewModels
{
	#region  Attribute Define
	[Honeywell.Application.Core.ViewModel]
	public class SecurityViewModel : Screen, ITabHeader
	#endregion
	{
		#region Funtion Define
		/// <summary>
		/// Set in OnViewReady, where its grid gets the SecurityData object as its data context;
		/// basview holds the same view, set later in OnLoaded.
		/// </summary>
		private Module.Security.Views.SecurityView virew;

		/// <summary>
		/// Switching back to this tab refilters, so the list reflects device changes made while
		/// another tab was shown.
		/// </summary>
		public void SelectTab(TabHeader header)//Select tab
		{
			FilterAllDevice();
		}
		public string FindText { get; set; }

		private string BasicHeader0 = "";

		/// <summary>
		/// Holds all filter state, the shown device list and the selection counters; the view binds
		/// to it, so every filter handler writes here before refiltering.
		/// </summary>
		Module.Security.Data.SecurityData m_SecurityData = new Module.Security.Data.SecurityData();

		public int IPSameSubnet = 1;

		/// <summary>
		/// Reads the subtitle from the fourth merged resource dictionary by index, so the order of
		/// merged dictionaries matters, and builds a single selected tab header from it.
		/// </summary>
		public SecurityViewModel()
		{
			BasicHeader0 = System.Windows.Application.Current.Resources.MergedDictionaries[3]["SecuritySubtitleRes"] as string;
			this.m_SecurityData.TabHeaders = new TabHeaderList()
			{
				new TabHeader { Header = BasicHeader0, IsSelected = true}
			};
		}

        /// <summary>
        /// Binding here means FilterAllDevice's first list is pushed into an already bound grid.
        /// </summary>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            this.virew = this.GetView() as Module.Security.Views.SecurityView;
            this.virew.SecurityViewGrid.DataContext = this.m_SecurityData;
            FilterAllDevice();
        }

        /// <summary>
        /// Set in OnLoaded; Devc_ProgressStatusChanged dispatches through this view's libResult
        /// control, so progress events arriving before OnLoaded would find it null.
        /// </summary>
        private Views.SecurityView basview;

        /// <summary>
        /// The dialog opens once, and a Yes result opens the same dialog a second time with the
        /// same title.
        /// </summary>
        public void BtnCertificateSetup()
        {
            var certificate = IoC.Get<IDialogManager>();
            var TitleName = Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("CertificateAuthorityRes");
            if (certificate.ShowCustomDialog<CertificateSetupViewModel>(TitleName).Result.Equals(DialogResult.Yes))
            {
                var dialog = IoC.Get<IDialogManager>();
                dialog.ShowCustomDialog<CertificateSetupViewModel>(TitleName);
            }
        }

        /// <summary>
        /// CountSelected only counts devices that are both selected and logged in, so a selection
        /// with no logged-in device opens nothing.
        /// </summary>
        public void BtnIssueCertificate()
        {
            if (m_SecurityData.CountSelected == 0)
            {
                return;
            }
            var CertificateError = IoC.Get<IDialogManager>();
            var TitleName = Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogissueCertificateRes");
            if (CertificateError.ShowCustomDialog<IssueCertificateViewModel>(TitleName).Result.Equals(DialogResult.Yes))
            {
                var dialog = IoC.Get<IDialogManager>();
                dialog.ShowCustomDialog<IssueCertificateViewModel>(TitleName);
            }
        }

        /// <summary>
        /// Subscribes to the static DataRefresh event and to each device's progress event. It
        /// subscribes again each time the view loads, adding one more handler per call.
        /// </summary>
        public void OnLoaded()
        {
            // The busy indicator is disposed right after construction, so it shows at most
            // briefly.
            new BusyScreenIndicator(this, Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("ScanningNetworkRes"), false).Dispose();
            basview = this.GetView() as Module.Security.Views.SecurityView;
            Module.BasicSetting.Data.DeviceList.DataRefresh += new Module.BasicSetting.Data.DeviceList.DataRefreshDelegate(RefreshData);
            BingProgressStatusChanged();
        }

        /// <summary>
        /// Runs on each DeviceList.DataRefresh: re-subscribes every non-null device by Guid, which
        /// also covers devices added since OnLoaded, then refilters once.
        /// </summary>
        private void RefreshData()
        {
            foreach (Module.BasicSetting.Device dev in Module.BasicSetting.Data.DeviceList.devList)
            {
                if (dev == null)
                    continue;
                BingProgressStatusChanged(dev.Guid);
            }
            FilterAllDevice();
        }

        /// <summary>
        /// Adds this screen's handler to every device currently in devList without removing any
        /// earlier one, unlike the Guid overload.
        /// </summary>
        private void BingProgressStatusChanged()
        {
            foreach (Module.BasicSetting.Device dev in Module.BasicSetting.Data.DeviceList.devList)
            {
                dev.ProgressStatusChanged += new Module.BasicSetting.Device.ProgressStatusChangedHandler(Devc_ProgressStatusChanged);
            }
        }

        /// <summary>
        /// A null Guid subscribes every device. Otherwise First is used, which throws if no device
        /// has that Guid. A single device drops its handler before it is added again, so it
        /// refilters once per change.
        /// </summary>
        private void BingProgressStatusChanged(string Guid)
        {
            if (Guid == null)
            {
                lock (Discover.lockObj)
                {
                    foreach (Module.BasicSetting.Device dev in Module.BasicSetting.Data.DeviceList.devList)
                    {
                        dev.ProgressStatusChanged += new Module.BasicSetting.Device.ProgressStatusChangedHandler(Devc_ProgressStatusChanged);
                    }
                    return;
                }
            }
            Module.BasicSetting.Device devCur = null;
            lock (Discover.lockObj)
            {
                devCur = Module.BasicSetting.Data.DeviceList.devList.First<Module.BasicSetting.Device>(p => p.Guid == Guid);
            }
            if (devCur != null)
            {
                devCur.ProgressStatusChanged -= new Module.BasicSetting.Device.ProgressStatusChangedHandler(Devc_ProgressStatusChanged);
                devCur.ProgressStatusChanged += new Module.BasicSetting.Device.ProgressStatusChangedHandler(Devc_ProgressStatusChanged);
            }
        }

        /// <summary>
        /// Raised by a device, possibly off the UI thread. Invoke blocks the raising thread until
        /// the UI thread has run the check. Only devices in the shown list trigger a refilter.
        /// </summary>
        void Devc_ProgressStatusChanged(object sender, string progress)
        {
            this.basview.libResult.Dispatcher.Invoke(
            new Action(
            delegate
            {
                Module.BasicSetting.Device ldev = sender as Module.BasicSetting.Device;
                if (this.m_SecurityData.ListDevices.Find(a => a.Guid == ldev.Guid) != null)
                {
                    this.FilterAllDevice();
                }
            }));
        }

        /// <summary>
        /// Clears every filter flag and both certificate and ONVIF states; the IP range strings
        /// StrIpStart and StrIpEnd are kept, only IsIPStatus turns off.
        /// </summary>
        public void CancelFilt()
        {
            this.m_SecurityData.IsFilterType = false;
            this.m_SecurityData.IsFilterStatus = false;
            this.m_SecurityData.IsIPStatus = false;
            this.m_SecurityData.CertificateState = "";
            this.m_SecurityData.ONVIFState = "";
            FilterAllDevice();
        }

        /// <summary>
        /// Toggling the type filter resets the certificate choice to empty, which FilterAllDevice
        /// treats as no certificate filter.
        /// </summary>
        public void FiltType(bool bIscheck)
        {
            this.m_SecurityData.CertificateState = "";
            FilterAllDevice();
        }

        /// <summary>
        /// Toggling the status filter resets the ONVIF choice to empty, which FilterAllDevice
        /// treats as no ONVIF filter.
        /// </summary>
        public void DeviceStatusChk(bool bIsCheck)
        {
            this.m_SecurityData.ONVIFState = "";
            FilterAllDevice();
        }

        /// <summary>
        /// Maps the clicked item's Tag to ONVIFState; "All" and unknown tags give empty, meaning no
        /// ONVIF filter.
        /// </summary>
        public void OnvifType(object obj, string Tag)
        {
            switch (Tag)
            {
                case "All":
                    this.m_SecurityData.ONVIFState = "";
                    break;
                case "HTTP":
                    this.m_SecurityData.ONVIFState = "HTTP";
                    break;
                case "HTTPS":
                    this.m_SecurityData.ONVIFState = "HTTPS";
                    break;
                default:
                    this.m_SecurityData.ONVIFState = "";
                    break;
            }
            FilterAllDevice();
        }

        public void SelectSameSubnet(bool bisSmSubnet)
        {
            this.m_SecurityData.IsSmSubnet = true;
            FilterAllDevice();
        }

        public void SelectDiffSubnet(bool bisSmSubnet)
        {
            this.m_SecurityData.IsSmSubnet = false;
            FilterAllDevice();
        }

        /// <summary>
        /// Maps the Tag to the certificate state string compared in FilterAllDevice: Normal → "1",
        /// About → "0", Expired → "-1"; All, Default and unknown tags clear the filter.
        /// </summary>
        public void CamerType(object obj, string Tag)
        {
            switch (Tag)
            {
                case "All":
                    this.m_SecurityData.CertificateState = "";
                    break;
                case "Default":
                    this.m_SecurityData.CertificateState = "";
                    break;
                case "Normal":
                    this.m_SecurityData.CertificateState = "1";
                    break;
                case "About":
                    this.m_SecurityData.CertificateState = "0";
                    break;
                case "Expired":
                    this.m_SecurityData.CertificateState = "-1";
                    break;
                default:
                    this.m_SecurityData.CertificateState = "";
                    break;
            }
            FilterAllDevice();
        }

        /// <summary>
        /// Debounce timers for the start and end IP boxes, created lazily by the first keystroke in
        /// each box.
        /// </summary>
        private System.Timers.Timer begIptim;

        private System.Timers.Timer endIptim;

        /// <summary>
        /// Checking "all IPs" stops any pending IP-range refilter, since the range no longer
        /// applies while CheckAllIp is on.
        /// </summary>
        public void SelectAllIp(bool bipstatus)
        {
            if (bipstatus)
            {
                if (begIptim != null)
                {
                    begIptim.Stop();
                }
                if (endIptim != null)
                {
                    endIptim.Stop();
                }
            }
            FilterAllDevice();
        }

        /// <summary>
        /// Unchecking the IP filter stops pending timers; checking it leaves them running.
        /// </summary>
        public void IPStatusChk(bool bipstatus)
        {
            if (!bipstatus)
            {
                if (begIptim != null)
                {
                    begIptim.Stop();
                }
                if (endIptim != null)
                {
                    endIptim.Stop();
                }
            }

            FilterAllDevice();
        }

        /// <summary>
        /// Timer Elapsed handler. Without a SynchronizingObject it runs on a thread-pool thread, so
        /// FilterAllDevice runs there too.
        /// </summary>
        public void TimeBegIpFilter(object source, System.Timers.ElapsedEventArgs e)
        {
            FilterAllDevice();
        }

        public void TimeEndIpFilter(object source, System.Timers.ElapsedEventArgs e)
        {
            FilterAllDevice();
        }

        /// <summary>
        /// Each keystroke stops the timer, and a valid address re-enables it. A 1000 ms one-shot
        /// timer therefore refilters one second after the last valid edit.
        /// </summary>
        public void BegIpTextChanged(string strBegIP)
        {
            if (begIptim != null)
            {
                begIptim.Stop();
            }
            else
            {
                begIptim = new System.Timers.Timer();
                begIptim.Interval = 1000;
                begIptim.Elapsed += TimeBegIpFilter;
                // AutoReset false makes the timer fire once per Enabled = true, not repeatedly.
                begIptim.AutoReset = false;
            }
            // Accepts only a full dotted IPv4 address with four octets of 0–255, so partial input
            // such as "192.168.1" never reaches StrIpStart and the previous start address stays in
            // effect.
            if (Regex.IsMatch(strBegIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                this.m_SecurityData.StrIpStart = strBegIP;
                begIptim.Enabled = true;
            }
            else
            {
                // Only the local copy of the string is shortened; the text box and StrIpStart are
                // unchanged.
                if (strBegIP.Length > 0)
                {
                    strBegIP = strBegIP.Substring(0, strBegIP.Length - 1);
                }
            }
        }

        /// <summary>
        /// Same one-second debounce as the start box, but for StrIpEnd.
        /// </summary>
        public void EndTextChanged(string strEndIP)
        {
            if (endIptim != null)
            {
                endIptim.Stop();
            }
            else
            {
                endIptim = new System.Timers.Timer();
                endIptim.Interval = 1000;
                endIptim.Elapsed += TimeEndIpFilter;
                endIptim.AutoReset = false;
            }
            Regex IPMatch = new Regex(@"((25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)\\.){ 3}(25[0-4]|2[0-4]|1\\d{ 2}|[1-9]?\\d)$");
            IPMatch.Match(strEndIP);
            // Only this full IPv4 check decides whether StrIpEnd is updated and the timer
            // restarted.
            if (Regex.IsMatch(strEndIP, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                this.m_SecurityData.StrIpEnd = strEndIP;
                endIptim.Enabled = true;
            }
        }

        //USE find
        public void FindTextChanged(object sender, EventArgs e)
        {
            // The search text is uppercased once here. FilterAllDevice uppercases each device
            // field, so matching ignores case.
            FindText = (sender as TextBox).Text.ToUpper();
            FilterAllDevice();
        }

        //CHECK ALL
        public void ChkAll(object sender, EventArgs e)
        {
            // The shown list holds copies, so selection must be written to the matching devList
            // device by Guid. First throws if a shown device has since left devList.
            var chkAllSender = sender as CheckBox;

            foreach (Module.BasicSetting.Device dvc in this.m_SecurityData.ListDevices)
            {
                Module.BasicSetting.Device dev = Module.BasicSetting.Data.DeviceList.devList.First<Module.BasicSetting.Device>(s => s.Guid == dvc.Guid);
                dev.IsSelected = chkAllSender.IsChecked != false;
            }
            FilterAllDevice();
        }

        /// <summary>
        /// Matches the checkbox by its Tag, the uppercase MAC. It sets both the shown copy and the
        /// devList original, so the checkbox stays in step without a full refilter.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk.Tag == null)
                return;
            foreach (Module.BasicSetting.Device dev in this.m_SecurityData.ListDevices)
            {
                if (dev.MacAddrUpper == chk.Tag.ToString())
                {
                    dev.IsSelected = chk.IsChecked != false;
                }
            }

            Module.BasicSetting.Device devCur = Module.BasicSetting.Data.DeviceList.devList.First<Module.BasicSetting.Device>(s => s.MacAddrUpper == chk.Tag.ToString());
            devCur.IsSelected = chk.IsChecked != false;
            UpdateSelected();
        }

        public bool AllLogined { get; set; }

        /// <summary>
        /// Counts across all of devList, not only shown devices. For example, 3 selected devices of
        /// which 2 are logged in, with 5 shown, give CountSelected 2 and the label "2  selected 5
        /// total".
        /// </summary>
        public void UpdateSelected()
        {
            this.m_SecurityData.CountSelected = 0;
            // The static Device.DeviceCount is reset and then set to the running count after each
            // selected device, so it ends equal to CountSelected whenever any device is selected.
            Module.BasicSetting.Device.DeviceCount = 0;

            foreach (Module.BasicSetting.Device dev in Module.BasicSetting.Data.DeviceList.devList)
            {
                if (dev.IsSelected)
                {
                    if (dev.Logined)
                    {
                        this.m_SecurityData.CountSelected++;
                    }
                    Module.BasicSetting.Device.DeviceCount = this.m_SecurityData.CountSelected;
                }
            }
            if (this.m_SecurityData.CountSelected > 0)
            {
                this.m_SecurityData.IssueEnable = true;
            }
            else
            {
                this.m_SecurityData.IssueEnable = false;
            }
            this.m_SecurityData.selectLabel = string.Format("{0}  selected {1} total", this.m_SecurityData.CountSelected, this.m_SecurityData.ListDevices.Count);
        }

        /// <summary>
        /// Builds a new list of copies that pass, in order, the skip-list, IP range, certificate,
        /// ONVIF, search and firmware checks. It replaces ListDevices in one assignment, then
        /// recounts selection.
        /// </summary>
        public void FilterAllDevice()
        {
            var bcSele = 0;
            List<Module.BasicSetting.Device> bcList = new List<Module.BasicSetting.Device>();
            // Discover.lockObj is the shared lock for devList; it keeps discovery from changing
            // the list while it is enumerated.
            lock (Discover.lockObj)
            {
                foreach (Module.BasicSetting.Device dvc in Module.BasicSetting.Data.DeviceList.devList)
                {
                    if (Discover.GetInstance(false).skipdevList != null)
                    {
                        int count = Discover.GetInstance(false).skipdevList.Where(s => s.MacAddrUpper.Equals(dvc.MacAddrUpper)).Count();
                        // The condition reduces to "not logged in and not in the skip list". For
                        // example, a logged-out device whose MAC is absent from skipdevList is
                        // hidden, while one listed there stays. This check only runs when
                        // skipdevList exists.
                        if (!dvc.Logined && ((dvc.IsSameSubnet || count <= 0) && count.Equals(0)))
                            continue;

                    }

					if (m_SecurityData.IsIPStatus && !m_SecurityData.CheckAllIp)
					{
						var dwip = BitConverter.ToUInt32(IPAddress.Parse(dvc.IpAddr).GetAddressBytes().Reverse().ToArray(), 0);
						IPAddress strsIP;
						// An unparsable or empty start or end address leaves that side of the
						// range open.
						if (IPAddress.TryParse(this.m_SecurityData.StrIpStart, out strsIP))
						{
							var begIPst = BitConverter.ToUInt32(strsIP.GetAddressBytes().Reverse().ToArray(), 0);
							if (dwip < begIPst)
							{
								if (dvc.IsSelected)
								{
									dvc.IsSelected = false;
								}
								continue;
							}
						}
						IPAddress strsIPer;
						if (IPAddress.TryParse(this.m_SecurityData.StrIpEnd, out strsIPer))
						{
							var endIPst = BitConverter.ToUInt32(strsIPer.GetAddressBytes().Reverse().ToArray(), 0);
							if (dwip > endIPst)
							{
								if (dvc.IsSelected)
								{
									dvc.IsSelected = false;
								}
								continue;
							}
						}

					}

					// A device with no certificate state always passes the certificate filter,
					// whatever state is chosen.
					if (string.IsNullOrEmpty(this.m_SecurityData.CertificateState) || string.IsNullOrEmpty(dvc.CertificateState) || (dvc.CertificateState.Equals(this.m_SecurityData.CertificateState)))
                    {
                        // HTTP keeps devices with IsOnVifMode false and HTTPS keeps those with
                        // true; either choice also hides devices that are not logged in.
                        if (!string.IsNullOrEmpty(this.m_SecurityData.ONVIFState))
                        {
                            switch (this.m_SecurityData.ONVIFState)
                            {
                                case "HTTP":
                                    if (dvc.IsOnVifMode != false)
                                    {
                                        continue;
                                    }
                                    if (dvc.Logined == false)
                                        continue;
                                    break;
                                case "HTTPS":
                                    if (dvc.IsOnVifMode != true)
                                    {
                                        continue;
                                    }
                                    if (dvc.Logined == false)
                                        continue;
                                    break;
                                default:
                                    break;
                            }
                        }
                        // A device passes if any of host name, model, IP, MAC or firmware version
                        // contains the search text. Null fields simply don't match, and a device
                        // that fails is deselected.
                        if (FindText != null && FindText.Length > 0)
                        {
                            bool bf = false;

                            if (dvc.HostName?.ToUpper().IndexOf(FindText) > -1)
                                bf = true;
                            if (dvc.Model?.ToUpper().IndexOf(FindText) > -1)
                                bf = true;
                            if (dvc.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                                bf = true;
                            if (dvc.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                                bf = true;
                            if (dvc.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                                bf = true;

                            if (!bf)
                            {
                                if (dvc.IsSelected)
                                {
                                    dvc.IsSelected = false;
                                }
                                continue;
                            }
                        }
                        // Only devices whose trimmed firmware starts with "HW" are added.
                        // IsVVTKFirmware returns true for any other prefix, which is skipped here,
                        // and null for a missing version, which the next check skips.
                        var Result = IsVVTKFirmware(dvc.FirmwareVersion);
                        if ((Result != null) && (Boolean)Result)
                            continue;


						// The shown list gets copies, so edits to these objects don't reach
						// devList; handlers such as ChkAll and ChOneData write back by Guid or
						// MAC.
						if (Result != null)
						{
							Module.BasicSetting.Device dev = new Module.BasicSetting.Device();
							dev.Guid = dvc.Guid;
							dev.ID = dvc.ID;
							dev.Model = dvc.Model;
							dev.IsHoneywell = dvc.IsHoneywell;
							dev.IpAddr = dvc.IpAddr;
							dev.MacAddr = dvc.MacAddr;
							dev.Version = dvc.Version;
							dev.Status = dvc.Status;
							dev.IsFactoryDefault = dvc.IsFactoryDefault;
							dev.LoginName = dvc.LoginName;
							dev.LoginPSWD = dvc.LoginPSWD;
							dev.Logined = dvc.Logined;
							dev.IsPTZ = dvc.IsPTZ;
							dev.HostName = dvc.HostName;
							dev.FirmwareVersion = dvc.FirmwareVersion;
							dev.ProgressStatus = dvc.ProgressStatus;
							dev.IsOnVifMode = dvc.IsOnVifMode;
							dev.ProgressValue = dvc.ProgressValue;
							dev.ProgressStart = dvc.ProgressStart;
							dev.IsSameSubnet = dvc.IsSameSubnet;
							dev.IsSelected = dvc.IsSelected;
							dev.IsMotionSelected = dvc.IsMotionSelected;
							dev.IsFactoryDefaultPassword = dvc.IsFactoryDefaultPassword;
							dev.CertificateValidityPeriod = dvc.CertificateValidityPeriod;
							dev.CertificateState = dvc.CertificateState;
							dev.Guid = dvc.Guid;
							if (dev.IsSelected)
                            {
                                bcSele++;
                            }
                            bcList.Add(dev);
                        }
                    }
                }
            }
            // ListDevices is replaced in one assignment after the lock is released, and
            // UpdateSelected then uses the new count as the label total.
            this.m_SecurityData.ListDevices = bcList;
            UpdateSelected();
        }

        /// <summary>
        /// Returns null when the version is null, empty or whitespace, false when it starts with
        /// "HW", and true for any other prefix. The prefix is up to the first two characters after
        /// trimming.
        /// </summary>
        public bool? IsVVTKFirmware(string firmwareVersion)
        {
            bool? result = null;
            if (firmwareVersion != null)
            {
                var prefix = firmwareVersion.Trim().Length > 0 ? firmwareVersion.Trim().Substring(0, Math.Min(2, firmwareVersion.Trim().Length)) : null;

                if (prefix != null && prefix.Equals("HW"))
                {
                    result = false;
                }
                else if (!string.IsNullOrWhiteSpace(prefix))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Status variant of the filter. It copies fewer fields than FilterAllDevice (no
        /// certificate or motion fields) and applies no firmware, IP or ONVIF checks.
        /// </summary>
        public void FilterDevices()
        {
            var bcSele = 0;
            List<Module.BasicSetting.Device> bcList = new List<Module.BasicSetting.Device>();
            lock (Discover.lockObj)
            {
                foreach (Module.BasicSetting.Device dvc in Module.BasicSetting.Data.DeviceList.devList)
                {
                    // With the status filter on, a device is kept if it is online and factory
                    // default while IsUnInitialized is set, or off-subnet while IsNetworkFailure
                    // is set. Each of the three branches deselects the device, including the kept
                    // ones.
                    if (this.m_SecurityData.IsFilterStatus)
                    {
                        if (dvc.IsFactoryDefault.Equals(true) && dvc.Status.Equals(true) && m_SecurityData.IsUnInitialized == true)
                        {
                            if (dvc.IsSelected)
                            { dvc.IsSelected = false; }
                        }
                        else if (dvc.IsSameSubnet.Equals(false) && m_SecurityData.IsNetworkFailure == true)
                        {
                            if (dvc.IsSelected)
                            { dvc.IsSelected = false; }
                        }
                        else
                        {
                            if (dvc.IsSelected)
                            { dvc.IsSelected = false; }
                            continue;
                        }
                    }
                    if (FindText != null && FindText.Length > 0)
                    {
                        bool bf = false;

                        if (dvc.HostName?.ToUpper().IndexOf(FindText) > -1)
                            bf = true;
                        if (dvc.Model?.ToUpper().IndexOf(FindText) > -1)
                            bf = true;
                        if (dvc.IpAddr?.ToUpper().IndexOf(FindText) > -1)
                            bf = true;
                        if (dvc.MacAddr?.ToUpper().IndexOf(FindText) > -1)
                            bf = true;
                        if (dvc.FirmwareVersion?.ToUpper().IndexOf(FindText) > -1)
                            bf = true;

                        if (!bf)
                        {
                            if (dvc.IsSelected)
                            {
                                dvc.IsSelected = false;
                            }
                            continue;
                        }
                    }
                    // Guid is assigned after the other fields. The copy is independent of the
                    // devList device, as in FilterAllDevice.
                    Module.BasicSetting.Device dev = new Module.BasicSetting.Device();
                    dev.ID = dvc.ID;
                    dev.Model = dvc.Model;
                    dev.IsHoneywell = dvc.IsHoneywell;
                    dev.IpAddr = dvc.IpAddr;
                    dev.MacAddr = dvc.MacAddr;
                    dev.Version = dvc.Version;
                    dev.Status = dvc.Status;
                    dev.IsFactoryDefault = dvc.IsFactoryDefault;
                    dev.LoginName = dvc.LoginName;
                    dev.LoginPSWD = dvc.LoginPSWD;
                    dev.Logined = dvc.Logined;
                    dev.IsPTZ = dvc.IsPTZ;
                    dev.HostName = dvc.HostName;
                    dev.FirmwareVersion = dvc.FirmwareVersion;
                    dev.ProgressStatus = dvc.ProgressStatus;
                    dev.IsOnVifMode = dvc.IsOnVifMode;
                    dev.ProgressValue = dvc.ProgressValue;
                    dev.ProgressStart = dvc.ProgressStart;
                    dev.IsSameSubnet = dvc.IsSameSubnet;
                    dev.IsSelected = dvc.IsSelected;
                    dev.IsFactoryDefaultPassword = dvc.IsFactoryDefaultPassword;
                    if (dev.IsSelected)
                    {
                        bcSele++;
                    }
                    dev.Guid = dvc.Guid;
                    bcList.Add(dev);
                }
            }
            this.m_SecurityData.ListDevices = bcList;
            UpdateSelected();
        }
        #endregion

        #region Get Visual Child
        /// <summary>
        /// Searches the visual tree depth first and returns the first T for which the predicate
        /// holds, or null. It only descends into children that are not T, so a T that fails the
        /// predicate hides its own descendants.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {

                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T correctlyTyped = child as T;
                if (correctlyTyped == null)
                {
                    correctlyTyped = this.GetVisualChild<T>(child, predicate);
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }
                }
                else if (predicate(correctlyTyped))
                {
                    return correctlyTyped;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Looks up the device by uppercase MAC and does nothing unless it is logged in. PTZ
        /// devices get the PTZ view. Otherwise the profiles are loaded, and more than 3 video
        /// profiles select the multisensor view, with the standard view used for 3 or fewer.
        /// </summary>
        public void ShowDevcLiveStream(object obj, string strMac)
        {
            var vwDev = Module.BasicSetting.Data.DeviceList.devList.FirstOrDefault(x => x.MacAddrUpper.Equals(strMac));
            if (!vwDev.Logined)
                return;
            var dialog = IoC.Get<IDialogManager>();
            if (vwDev.IsPTZ)
            {
                var view = new LiveShowPTZViewModel(dialog);
                view.LiveVwDevice = vwDev;
                dialog.ShowCustomDialog(Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("PTZLiveRes"), view);
                return;
            }
            // GetProfile must run before VideoProfileCurr is read, since the branch depends on the
            // profiles it loads.
            vwDev.GetProfile();
            if (vwDev.VideoProfileCurr.Length > 3)
            {
                var view = new LiveShowMultisensorViewModel(dialog);
                view.LiveVwDevice = vwDev;
                dialog.ShowCustomDialog(Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LiveMultisensorRes"), view);
                return;
            }
            var viewdef = new LiveShowViewModel(dialog);
            viewdef.LiveVwDevice = vwDev;
            dialog.ShowCustomDialog(Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LiveViewRes"), viewdef);
        }

        /// <summary>
        /// Creates one log entry first, then starts one background thread per selected device. Each
        /// thread appends its detail to that entry, so results arrive in no fixed order.
        /// </summary>
        public void BtnRefresh()
        {
            Guid addLogGuid = Module.BasicSetting.Log.LogInterface.GetInstance().AddLogToSys(
                   Module.BasicSetting.Log.LogInterface.GetInstance().TASK_INFO_CHECKSTATUS,
                   "Success", Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes1"));
            foreach (Module.BasicSetting.Device dev in Module.BasicSetting.Data.DeviceList.devList)
            {
                if (dev.IsSelected)
                {
                    // The device Guid and the log Guid travel as one "deviceGuid;logGuid" string,
                    // because a parameterized thread start takes a single object.
                    new Thread(new ParameterizedThreadStart(ThdCheckDvcStatus))
                    {
                        IsBackground = true,
                    }.Start(dev.Guid + ";" + addLogGuid);
                }
            }
        }

        /// <summary>
        /// Runs off the UI thread. Any exception is swallowed, so a failed device adds no detail to
        /// the log entry. The detail starts as success, and each failing step replaces it with a
        /// failure detail.
        /// </summary>
        private void ThdCheckDvcStatus(object dvObj)
        {
            try
            {
                // Index 0 is the device Guid and index 1 the log entry Guid, split on the
                // separator joined in BtnRefresh.
                string[] strResult = (dvObj as string).Split(';');
                Module.BasicSetting.Device dev = Module.BasicSetting.Data.DeviceList.devList.FirstOrDefault(s => s.Guid == strResult[0]);
                if (dev == null)
                    return;
                Module.BasicSetting.Log.LogDetail detail = new Module.BasicSetting.Log.LogDetail(dev, Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_SUCCESS,
                    Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusSuccessRes"));
                // A device with an operation in progress is reported as failed without being
                // contacted.
                if (dev.ProgressStatus == "Running")
                {
                    detail = new Module.BasicSetting.Log.LogDetail(dev, Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_FAIL,
                        Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                }
                else
                {
                    // A state result of 0 takes the relogin path. Factory-default devices skip the
                    // relogin, and the device is then marked as on the same subnet and refreshed.
                    int n = dev.GetStateDevice();
                    if (n == 0)
                    {
                        if (!dev.IsFactoryDefault)
                        {
                            if (dev.ReLogin("") == 0)
                            {
                                dev.IsAuthenticateSuccess = true;
                            }
                            else
                            {
                                dev.IsAuthenticateSuccess = false;
                                detail = new Module.BasicSetting.Log.LogDetail(dev, Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_FAIL,
                                    Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                        }
                        dev.IsSameSubnet = true;
                        dev.RefreshDevice();
                    }
                    // For a non-zero state, a login with a fixed password is tried first; if that
                    // fails, a relogin is tried instead.
                    if (n != 0)
                    {
                        /*If this device's deafult password , then login with default password.*/
                        if (dev.Login(dev.LoginName, "1234", false) == 0)
                            dev.IsAuthenticateSuccess = true;
                        else
                        {
                            if (dev.ReLogin("") == 0)
                                dev.IsAuthenticateSuccess = true;
                            else
                            {
                                dev.IsAuthenticateSuccess = false;
                                detail = new Module.BasicSetting.Log.LogDetail(dev, Module.BasicSetting.Log.LogInterface.GetInstance().RESULTE_FAIL,
                                    Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("LogCheckStatusFailRes"));
                            }
                            // Only cleared when the fixed-password login fails, whether or not the
                            // relogin then succeeds.
                            dev.IsFactoryDefaultPassword = false;
                        }
                        dev.RefreshDevice();
                    }

                }

                dev.LastOperate = "BtnRefresh";

                List<Module.BasicSetting.Log.LogDetail> detailList = new List<Module.BasicSetting.Log.LogDetail>();
                detailList.Add(detail);

                // Appends this device's single detail to the shared log entry created in
                // BtnRefresh.
                Module.BasicSetting.Log.LogInterface.GetInstance().AddLogDetails(Guid.Parse(strResult[1]), detailList);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the static Device.EventName before opening the dialog. Text lookups are wrapped so
        /// that missing resources leave empty strings instead of throwing.
        /// </summary>
        public void HTTPset(object sender, EventArgs e)
        {
            IDialogManager dlg = IoC.Get<IDialogManager>();
            Module.BasicSetting.Device.EventName = "HTTPset";
            string dialogTitle = string.Empty;
            string dialogContent = string.Empty;
            try
            {
                dialogTitle = UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("NoteTitleinfoRes");
                dialogContent = UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("NoteShowInfoResHTTPsConfigAction");
            }
            catch
            {

            }

            // With more than one counted device, the selection is pruned for multi-device HTTPS.
            // If some counted devices are off-subnet (for example 3 counted, 2 on the subnet), a
            // note is shown, and anything but OK stops before the HTTPS dialog.
            if (this.m_SecurityData.CountSelected > 1)
            {
                int sameSubnta = Module.BasicSetting.Data.DeviceList.devList.Where(s => s.IsSelected == true && s.Logined.Equals(true)).Where(s => s.IsSameSubnet.Equals(true)).Count();
                MultipleDeviceHTTPS();
                if (!(m_SecurityData.CountSelected).Equals(sameSubnta))
                {
                    var note = new NoteNotAllViewModel();
                    note.ShowInfoMessage = dialogContent;
                    if (dlg.ShowCustomDialog(dialogTitle, note).Result != DialogResult.OK)
                        return;
                }
            }
            else
            {
                // With one or no counted device, the Guid comes from the clicked TextBlock's Tag;
                // a sender that is not a TextBlock passes an empty Guid.
                var sen = (sender as TextBlock);
                if (sen == null)
                {
                    SingleDeviceHTTPS(string.Empty);
                }
                else
                {
                    if (sen.Tag == null)
                        return;
                    SingleDeviceHTTPS(sen.Tag.ToString());
                }
            }
            ShowHttpsDialog(dlg);
        }

        /// <summary>
        /// Falls back to the title "HTTPS" and empty content if the resource lookups throw.
        /// </summary>
        public void ShowHttpsDialog(IDialogManager dlg)
        {
            string dialogTitle = "HTTPS";
            string dialogContent = string.Empty;
            try
            {
                dialogTitle = UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("HttpsRes");
                dialogContent = UnifyTool.Module.BasicSetting.Log.LogInterface.GetDynamicResByKey("HttpsSubCaptionRes");
            }
            catch
            {

            }
            dlg.ShowCustomDialog<ONVIFHTTPViewModel>(dialogTitle, dialogContent);

        }

        /// <summary>
        /// When anything is selected, the Guid is ignored and the selection is pruned to online,
        /// logged-in, same-subnet devices. The Discover single-device flag is set if any device
        /// remains.
        /// </summary>
        public void SingleDeviceHTTPS(string Guid)
        {
            lock (Discover.lockObj)
            {
                var bSelect = Module.BasicSetting.Data.DeviceList.devList.Where(s => s.IsSelected == true);
                if (bSelect.Count() > 0)
                {
                    foreach (Module.BasicSetting.Device dev in bSelect)
                    {
                        if (dev.Status.Equals(true) && dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true))
                        {
                            if (!dev.IsSelected)
                                dev.IsSelected = true;
                            if (Module.BasicSetting.Discover.GetInstance(false).IsSingleDevsHttps == false)
                                Module.BasicSetting.Discover.GetInstance(false).IsSingleDevsHttps = true;
                        }
                        else
                        {
                            if (dev.IsSelected)
                                dev.IsSelected = false;
                        }
                    }
                }
                else
                {
                    // With no selection, the device is found by Guid. The flag and the MAC are
                    // only set when the flag was still false, so a MAC recorded earlier is kept.
                    var findDev = Module.BasicSetting.Data.DeviceList.devList.Where(s => s.Guid.Equals(Guid));
                    foreach (Module.BasicSetting.Device dev1 in findDev)
                    {
                        if (dev1.Status.Equals(true) && dev1.Logined.Equals(true) && dev1.IsSameSubnet.Equals(true))
                        {
                            if (Module.BasicSetting.Discover.GetInstance(false).IsSingleDevsHttps == false)
                            {
                                Module.BasicSetting.Discover.GetInstance(false).IsSingleDevsHttps = true;
                                Module.BasicSetting.Discover.GetInstance(false).SingleDevsHttpsMacAddress = dev1.MacAddrUpper;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Prunes the selection for a multi-device HTTPS run. It keeps online devices that are
        /// either logged in on the same subnet or not logged in on any subnet. Offline devices and
        /// logged-in off-subnet devices are deselected.
        /// </summary>
        public void MultipleDeviceHTTPS()
        {
            lock (Discover.lockObj)
            {
                // Runs under Discover.lockObj and only visits selected devices, so the first check
                // in each branch always holds.
                foreach (Module.BasicSetting.Device dev in Module.BasicSetting.Data.DeviceList.devList.Where(s => s.IsSelected == true))
                {
                    if (dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(true) && dev.IsSameSubnet.Equals(true))
                    {
                        if (!dev.IsSelected)
                            dev.IsSelected = true;
                        if (Module.BasicSetting.Discover.GetInstance(false).IsMultipleDevsHttps == false)
                            Module.BasicSetting.Discover.GetInstance(false).IsMultipleDevsHttps = true;
                    }
                    else if (dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) && dev.IsSameSubnet.Equals(false))
                    {
                        if (!dev.IsSelected)
                            dev.IsSelected = true;
                        if (Module.BasicSetting.Discover.GetInstance(false).IsMultipleDevsHttps == false)
                            Module.BasicSetting.Discover.GetInstance(false).IsMultipleDevsHttps = true;
                    }
                    else if (dev.IsSelected.Equals(true) && dev.Status.Equals(true) && dev.Logined.Equals(false) && dev.IsSameSubnet.Equals(true))
                    {
                        if (!dev.IsSelected)
                            dev.IsSelected = true;
                        if (Module.BasicSetting.Discover.GetInstance(false).IsMultipleDevsHttps == false)
                            Module.BasicSetting.Discover.GetInstance(false).IsMultipleDevsHttps = true;
                    }
                    else
                    {
                        if (dev.IsSelected)
                            dev.IsSelected = false;
                    }
                }
            }
        }
    }
}
