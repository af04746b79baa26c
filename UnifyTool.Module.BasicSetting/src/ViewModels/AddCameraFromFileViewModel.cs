/*
 * Uploads the device items in DeviceList.deviceItemList to the shared Discover instance, shows the
 * discovered entries as rows, and appends the chosen rows to DeviceList.devList. OnLoaded hooks
 * the Discover events and calls ScanBlock, and a busy indicator polls bWait until the
 * scan-finished event fetches device states and clears it. FilterAllDevice rebuilds the rows and
 * counters from Discover's devList under Discover.lockObj, marking entries that clash with earlier
 * rows or with managed devices. It is rerun after each event, header checkbox change and conflict
 * resolution. Selection lives on the Discover entries, so the checkbox handlers write there and
 * UpdateSelected recounts them.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
	/// <summary>
	/// Implements IDialogScreen, so the hosting dialog supplies DialogParent, and every close goes
	/// through SetDialogResult to that parent.
	/// </summary>
	[ViewModel]
	public class AddCameraFromFileViewModel : Screen, IDialogScreen
	{
		/// <summary>
		/// Captured when the view loads; later handlers reach the view's controls and its
		/// Dispatcher through it, so they rely on the view having loaded first.
		/// </summary>
		private AddCameraFromFileView virew;

		/// <summary>
		/// True from the start of an upload until the scan-finished event. While it is set,
		/// ScanBlock starts no second upload, and the busy indicator loop keeps spinning.
		/// </summary>
		private bool bWait;

		/// <summary>
		/// Starts at -1; Upload sets it to the number of items sent, and each per-device finished
		/// event lowers it by one.
		/// </summary>
		private int DeviceCount;

		public IDialogParentScreen DialogParent
		{
			get;
			set;
		}

		/// <summary>
		/// Bound object holding the rows, the counters, the selection text and the button state;
		/// FilterAllDevice and UpdateSelected write to it.
		/// </summary>
		private AddCameraFromFileData m_AddCameraFromFileData = new AddCameraFromFileData();

		/// <summary>
		/// Rows built by the latest FilterAllDevice pass. Each pass replaces the list rather than
		/// clearing it, and Add and Resolve read from it.
		/// </summary>
		private List<MyDevice> mydevices = new List<MyDevice>();

		/// <summary>
		/// Guids of discovery entries dropped through the conflict dialog. FilterAllDevice skips
		/// them, and nothing here ever removes a Guid from the list.
		/// </summary>
		private List<string> Removedevices = new List<string>();

		public AddCameraFromFileViewModel()
		{
			// The empty list lets UpdateSelected and the checkbox handlers run before the first
			// filter pass.
			this.DeviceCount = -1;
			this.m_AddCameraFromFileData.ListDevices = new List<MyDevice>();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);
			this.virew = (this.GetView(null) as AddCameraFromFileView);
			// Only the column selection panel gets the data object as its DataContext here.
			this.virew.ColumnSelection.DataContext = this.m_AddCameraFromFileData;
		}

		public void SetDialogResult(DialogResult result)
		{
			this.DialogParent.SetDialogResult(result);
		}

		public void OnLoaded()
		{
			DeviceList.ScanType = 2;
			this.virew = (this.GetView(null) as AddCameraFromFileView);
			// The handlers are added on every load and removed when the view unloads, so the closed
			// dialog hears no later upload.
			Discover.GetInstance(false).ScanFileNetworkOrRefreshFinished += new Discover.DiscoverFinishedHandler(this.Discover_ScanNetworkOrRefreshFinished);
			Discover.GetInstance(false).ScanFileNetworkFinished += new Discover.DiscoverFinished(this.Discover_ScanNetworkFinished);
			this.virew.Unloaded += (sender, e) =>
			{
				Discover.GetInstance(false).ScanFileNetworkOrRefreshFinished -= new Discover.DiscoverFinishedHandler(this.Discover_ScanNetworkOrRefreshFinished);
				Discover.GetInstance(false).ScanFileNetworkFinished -= new Discover.DiscoverFinished(this.Discover_ScanNetworkFinished);
			};
			// Scanning starts only after both handlers are attached, so no finished event arrives
			// unheard.
			this.ScanBlock();
		}

		/// <summary>
		/// Applies the header checkbox to every row the filter left checkable; a null IsChecked
		/// counts as checked. Selection is written to the devList entry found by the row's Guid,
		/// not to the row itself, and FilterAllDevice then rebuilds the rows so they pick up the
		/// new state.
		/// </summary>
		public void ChkAll(object sender, EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			foreach (MyDevice dvc in this.m_AddCameraFromFileData.ListDevices)
			{
				if (dvc.IsAllowCheck)
				{
					Enumerable.First<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == dvc.Guid).IsSelected = checkBox.IsChecked != false;
				}
			}
			this.FilterAllDevice();
		}

		/// <summary>
		/// Toggles one entry, found by the Guid in the checkbox Tag, in both the rows and devList,
		/// then only recounts without rebuilding the rows. A checkbox without a Tag does nothing.
		/// </summary>
		public void ChOneData(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if (chk.Tag != null)
			{
				foreach (Device current in this.m_AddCameraFromFileData.ListDevices)
				{
					if (current.Guid == chk.Tag.ToString())
					{
						current.IsSelected = (chk.IsChecked != false);
					}
				}
				Device device = Enumerable.FirstOrDefault<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == chk.Tag.ToString());
				if (device != null)
				{
					device.IsSelected = (chk.IsChecked != false);
				}
				this.UpdateSelected();
			}
		}

		public void ScanBlock()
		{
			if (!this.bWait)
			{
				this.m_AddCameraFromFileData.ClickEnable = false;
				// The count passed is the number of items that Upload sends below.
				Discover.GetInstance(false).StartUpload(Enumerable.Count<DiscoverCLR.DeviceItem>(DeviceList.deviceItemList));
				// An empty current IP is replaced with the local address before any item is sent.
				if (Discover.GetInstance(false).CurrIP == "")
				{
					Discover.GetInstance(false).CurrIP = Discover.GetInstance(false).GetLocalIP();
				}
				// Must come before Upload: the async method sets bWait before its first await, so
				// the guard above already holds while the items are sent.
				this.WaitScanBlockAsync();
				this.Upload();
			}
		}

		private void Upload()
		{
			this.DeviceCount = DeviceList.deviceItemList.Count;
			foreach (DiscoverCLR.DeviceItem current in DeviceList.deviceItemList)
			{
				Discover.GetInstance(false).UploadDevice(current);
			}
			// Called once, after every item has been sent, to end the batch.
			Discover.GetInstance(false).StopUploadDevice();
		}

		/// <summary>
		/// Being async void, it is not awaited by ScanBlock and only keeps the busy indicator up,
		/// checking bWait every two seconds. The indicator can therefore outlast the finished event
		/// by up to two seconds.
		/// </summary>
		public async void WaitScanBlockAsync()
		{
			this.bWait = true;
			using (new BusyScreenIndicator(this, "Upload...", false))
			{
				while (this.bWait)
				{
					await Task.Delay(TimeSpan.FromSeconds(2));
				}
			}
		}

		/// <summary>
		/// Runs once the whole upload has finished. States are fetched before the rows are built so
		/// the filter sees them, and bWait is cleared last so the busy indicator stays up until the
		/// rows are ready.
		/// </summary>
		private void Discover_ScanNetworkFinished()
		{
			this.GetState();
			this.FilterAllDevice();
			this.bWait = false;
			this.m_AddCameraFromFileData.ClickEnable = true;
		}

		/// <summary>
		/// Raised for each device during an upload or refresh. The rows are rebuilt at once, and
		/// the device's progress event is hooked so that later progress also refreshes them.
		/// </summary>
		private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
		{
			Device device = sender as Device;
			this.FilterAllDevice();
			if (device != null)
			{
				this.BingProgressStatusChanged(device.Guid);
			}
			this.DeviceCount--;
		}

		/// <summary>
		/// A null Guid hooks every entry in devList; any other Guid hooks only the entry with that
		/// Guid. Both branches read devList while holding Discover.lockObj, the same lock
		/// FilterAllDevice takes. A handler is added on each call for a device.
		/// </summary>
		private void BingProgressStatusChanged(string Guid)
		{
			if (Guid == null)
			{
				object lockObj = Discover.lockObj;
				bool lockTaken = false;
				try
				{
					Monitor.Enter(lockObj, ref lockTaken);
					foreach (Device current in Discover.GetInstance(false).devList)
					{
						current.ProgressStatusChanged += new Device.ProgressStatusChangedHandler(this.Devc_ProgressStatusChanged);
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObj);
					}
				}
			}
			else
			{
				Device devs = null;
				object lockObj = Discover.lockObj;
				bool lockTaken = false;
				try
				{
					Monitor.Enter(lockObj, ref lockTaken);
					devs = Enumerable.First<Device>(Discover.GetInstance(false).devList, (Device d) => d.Guid == Guid);
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObj);
					}
				}
				if (devs != null)
				{
					devs.ProgressStatusChanged += new Device.ProgressStatusChangedHandler(this.Devc_ProgressStatusChanged);
				}
			}
		}

		/// <summary>
		/// Progress events may arrive on other threads. Dispatcher.Invoke runs the lookup and the
		/// rebuild on the view's UI thread and waits for them, and a device without a row causes no
		/// rebuild.
		/// </summary>
		private void Devc_ProgressStatusChanged(object sender, string progress)
		{
			this.virew.libResult.Dispatcher.Invoke(delegate
			{
				Device dev = sender as Device;
				if (m_AddCameraFromFileData.ListDevices.Find((MyDevice a) => a.Guid == dev.Guid) != null)
				{
					this.FilterAllDevice();
				}
			});
		}

		/// <summary>
		/// Works on a copy of devList and blocks the caller with Wait until every state query has
		/// ended; an empty list skips the call.
		/// </summary>
		private void GetState()
		{
			List<Device> list = Enumerable.ToList<Device>(Discover.GetInstance(false).devList);
			if (list != null && list.Count > 0)
			{
				AddCameraFromFileViewModel.DoRunsAsync(list).Wait();
			}
		}

		/// <summary>
		/// Queries state only for entries that are not logged in and are on the same subnet, all in
		/// parallel on the thread pool. With no such entry, WhenAll gets an empty list and
		/// completes at once; the returned string carries nothing.
		/// </summary>
		private static async Task<string> DoRunsAsync(List<Device> list)
		{
			List<Task> tasks = new List<Task>();
			foreach (Device dvc in list)
			{
				if (!dvc.Logined && dvc.IsSameSubnet)
				{
					tasks.Add(Task.Run<int>(() => dvc.GetStateDevice()));
				}
			}
			await Task.WhenAll(tasks);
			return "";
		}

		/// <summary>
		/// Initializes the selected, not logged in factory-default entries one after another on the
		/// calling thread.
		/// </summary>
		private void Init()
		{
			// One log task groups every initialization below. Its Guid travels in the parameter
			// array and is parsed back for each detail entry.
			Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
			// Both flags end up true, so InitializeDevice receives "True" for both and applies
			// HTTPS with the ONVIF and stream modes set to 1.
			bool isHTTPSOnly = false;
			bool isChkOneDt = true;
			if (isChkOneDt)
			{
				isHTTPSOnly = true;
			}
			// Only entries flagged factory default are candidates.
			List<Device> listInitDevc = Enumerable.ToList<Device>(Enumerable.Where<Device>(Discover.GetInstance(false).devList, (Device s) => s.IsFactoryDefault.Equals(true)));
			if (listInitDevc != null && listInitDevc.Count > 0)
			{
				foreach (Device current in listInitDevc)
				{
					if (current.IsSelected && !current.Logined)
					{
						// The fields go to InitializeDevice as one array, in the order Guid, user,
						// log Guid, password, then two flags.
						this.InitializeDevice(new string[]
						{
							current.Guid,
							DeviceList.InitializeUser,
							guid.ToString(),
							DeviceList.InitializePassWord,
							isHTTPSOnly.ToString(),
							isChkOneDt.ToString()
						});
					}
				}
			}
		}

		/// <summary>
		/// The device call uses DeviceList's initialize credentials, while the stored login name
		/// and password come from the array; Init fills both from the same values. A Guid that is
		/// not in devList does nothing.
		/// </summary>
		private void InitializeDevice(object obj)
		{
			string[] param = obj as string[];
			Device device = Enumerable.FirstOrDefault<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == param[0]);
			if (device != null)
			{
				string userName = DeviceList.InitializeUser;
				string pwd = DeviceList.InitializePassWord;
				// A return of 0 counts as success; any other value goes to the failure branch at
				// the end.
				bool isInitialized = device.InitializeDevice(userName, pwd) == 0;
				if (isInitialized)
				{
					LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(item);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), detail);
					device.ProgressStatus = "Success";
					device.IsInitializeSuccess = true;
					// The entry leaves factory-default state before the login and gets it back
					// only if initialization fails.
					device.IsFactoryDefault = false;
					long loginResult = device.Login(userName, pwd, false);
					if (loginResult == 0L)
					{
						device.LoginName = param[1];
						// The password is stored encrypted, with the device's upper-case MAC and
						// its IP as further inputs.
						device.LoginPSWD = Device.Encrypt(param[3], device.MacAddrUpper, device.IpAddr);
						// The flags are compared with "True", which is the text bool.ToString
						// gives for true.
						if (param[5].Equals("True"))
						{
							HttpsMode httpsMode = new HttpsMode();
							// Port 443 with mode 1; the ONVIF and stream modes are 1 when the
							// HTTPS-only flag is "True" and 0 otherwise.
							httpsMode.port = 443;
							httpsMode.mode = 1;
							httpsMode.onvifMode = (param[4].Equals("True") ? 1 : 0);
							httpsMode.streamMode = (param[4].Equals("True") ? 1 : 0);
							bool isHttpsSet = device.SetHttpsSettings(httpsMode, device.MacAddr) == 0;
							if (isHttpsSet)
							{
								LogDetail httpsItem = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
								List<LogDetail> httpsDetail = new List<LogDetail>();
								httpsDetail.Add(httpsItem);
								LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), httpsDetail);
								device.ProgressStatus = "Success";
								device.IsHttpsSuceess = true;
							}
							else
							{
								LogDetail httpsItem = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
								List<LogDetail> httpsDetail = new List<LogDetail>();
								httpsDetail.Add(httpsItem);
								LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), httpsDetail);
								device.ProgressStatus = "Failed";
								device.IsHttpsSuceess = false;
							}
						}
						LogDetail loginItem = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
						List<LogDetail> loginDetail = new List<LogDetail>();
						loginDetail.Add(loginItem);
						LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), loginDetail);
						device.RefreshDevice();
						// A failed HTTPS step keeps "Failed" even though the login succeeded;
						// otherwise the status is "Success".
						device.ProgressStatus = device.ProgressStatus == "Failed" ? "Failed" : "Success";
						device.IsAuthenticateSuccess = true;
						// IsInitializeSuccess was set true above and is cleared here once the
						// login steps have ended.
						bool isInitializeSuccess = device.IsInitializeSuccess;
						if (isInitializeSuccess)
						{
							device.IsInitializeSuccess = false;
						}
					}
					else
					{
						// Initialization has already happened on this path, so IsFactoryDefault
						// stays false while the operation reports failure.
						LogDetail loginItem = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
						List<LogDetail> loginDetail = new List<LogDetail>();
						loginDetail.Add(loginItem);
						LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), loginDetail);
						device.IsAuthenticateSuccess = false;
						device.IsInitializeSuccess = false;
						device.ProgressStatus = "Failed";
					}
				}
				else
				{
					LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(item);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), detail);
					device.ProgressStatus = "Failed";
					device.IsInitializeSuccess = false;
					// On failed initialization the entry is put back to factory default, so Init
					// picks it up again.
					bool isFactoryDefault = device.IsFactoryDefault;
					if (!isFactoryDefault)
					{
						device.IsFactoryDefault = true;
					}
				}
				// Recorded for every device that was found, whatever the outcome.
				device.LastOperate = "BtnInitialize";
			}
		}

		/// <summary>
		/// Rebuilds the rows from devList under Discover.lockObj, skipping Guids in Removedevices,
		/// and recomputes the five counters. Each row copies the entry's fields, and the selection
		/// is then overridden for rows that clash.
		/// </summary>
		private void FilterAllDevice()
		{
			int existCount = 0;
			int conflictCount = 0;
			int networkFailCount = 0;
			int unauthenticatedCount = 0;
			int uninitializedCount = 0;
			// A new list on each pass; ListDevices is pointed at it after the loop.
			this.mydevices = new List<MyDevice>();
			object lockObj = Discover.lockObj;
			lock (lockObj)
			{
				foreach (Device current in Discover.GetInstance(false).devList)
				{
					bool isKept = this.Removedevices == null || this.Removedevices.Count == 0 || !this.Removedevices.Contains(current.Guid);
					if (isKept)
					{
						MyDevice myDevice = new MyDevice();
						myDevice.ID = current.ID;
						myDevice.Guid = current.Guid;
						myDevice.Model = current.Model;
						myDevice.IsHoneywell = current.IsHoneywell;
						myDevice.IpAddr = current.IpAddr;
						myDevice.MacAddr = current.MacAddr;
						myDevice.Version = current.Version;
						myDevice.Status = current.Status;
						myDevice.IsFactoryDefault = current.IsFactoryDefault;
						myDevice.LoginName = current.LoginName;
						myDevice.LoginPSWD = current.LoginPSWD;
						myDevice.Logined = current.Logined;
						myDevice.IsPTZ = current.IsPTZ;
						myDevice.HostName = current.HostName;
						myDevice.FirmwareVersion = current.FirmwareVersion;
						myDevice.ProgressStatus = current.ProgressStatus;
						myDevice.IsOnVifMode = current.IsOnVifMode;
						myDevice.ProgressValue = current.ProgressValue;
						myDevice.ProgressStart = current.ProgressStart;
						myDevice.IsSameSubnet = current.IsSameSubnet;
						myDevice.IsSelected = current.IsSelected;
						myDevice.IsMotionSelected = current.IsMotionSelected;
						myDevice.IsFactoryDefaultPassword = current.IsFactoryDefaultPassword;
						myDevice.XAddr = current.XAddr;
						myDevice.PublicDevice = current.PublicDevice;
						myDevice.VAPackage = current.VAPackage;
						List<string> conflictIds = new List<string>();
						bool hasFileDevices = this.mydevices != null && this.mydevices.Count > 0;
						if (hasFileDevices)
						{
							// Compared only against rows already built in this pass, so an entry
							// clashes with earlier entries and not with later ones. Because &&
							// binds tighter than ||, the test reads as (non-empty equal MAC) or
							// (equal IP). Two rows with the same IP but different MACs clash, and
							// so do two rows with an equal non-empty MAC. An empty MAC matches
							// only through the IP.
							List<MyDevice> fileMatches = this.mydevices.FindAll((MyDevice x) => x.MacAddrUpper.Length > 0 && x.MacAddrUpper.Equals(current.MacAddrUpper) || x.IpAddr.Equals(current.IpAddr));
							bool hasFileMatches = fileMatches != null && fileMatches.Count > 0;
							if (hasFileMatches)
							{
								// The later, clashing row can't be checked and starts unselected;
								// the earlier row keeps its state.
								myDevice.IsAllowCheck = false;
								myDevice.IsSelected = false;
								foreach (MyDevice fileDevice in fileMatches)
								{
									conflictIds.Add(fileDevice.Guid);
								}
							}
						}
						bool hasManagedDevices = DeviceList.devList != null && DeviceList.devList.Count > 0;
						if (hasManagedDevices)
						{
							// Managed devices match on MAC or IP, with no empty-MAC guard.
							List<Device> managedMatches = DeviceList.devList.FindAll((Device x) => x.MacAddrUpper.Equals(current.MacAddrUpper) || x.IpAddr.Equals(current.IpAddr));
							bool hasManagedMatches = managedMatches != null && managedMatches.Count > 0;
							if (hasManagedMatches)
							{
								myDevice.IsAllowCheck = false;
								myDevice.IsSelected = false;
								foreach (Device managedDevice in managedMatches)
								{
									// A managed device equal in model, MAC and IP marks the row as
									// existing and stops the scan. Matches met before it are
									// recorded as conflicts, those after it are not. Example:
									// match A, with the same IP but another MAC, then identical
									// match B gives one conflict Id, A, and IsExists true.
									bool isExisting = managedDevice.Model.Equals(current.Model) && managedDevice.MacAddrUpper.Equals(current.MacAddrUpper) && managedDevice.IpAddr.Equals(current.IpAddr);
									if (isExisting)
									{
										myDevice.IsExists = true;
										existCount++;
										break;
									}
									conflictIds.Add(managedDevice.Guid);
								}
							}
						}
						// A row with any conflict Id adds one to ConflictCount, however many Ids
						// it holds.
						bool hasConflictIds = conflictIds != null && conflictIds.Count > 0;
						if (hasConflictIds)
						{
							myDevice.ConflictIds = conflictIds;
							bool isConflict = conflictIds != null && conflictIds.Count > 0;
							if (isConflict)
							{
								myDevice.IsConflict = true;
								conflictCount++;
							}
						}
						this.mydevices.Add(myDevice);
						// The status counters can overlap: an entry that is off the subnet, not
						// logged in and not factory default counts as both a network failure and
						// unauthenticated. A factory-default entry counts only as uninitialized.
						bool isNetworkFailed = !current.IsSameSubnet && !current.IsFactoryDefault;
						if (isNetworkFailed)
						{
							networkFailCount++;
						}
						bool isFactoryDefault = current.IsFactoryDefault;
						if (isFactoryDefault)
						{
							uninitializedCount++;
						}
						bool isUnauthenticated = !current.Logined && !current.IsFactoryDefault;
						if (isUnauthenticated)
						{
							unauthenticatedCount++;
						}
					}
				}
			}
			this.m_AddCameraFromFileData.ListDevices = this.mydevices;
			this.m_AddCameraFromFileData.ExitCount = existCount;
			this.m_AddCameraFromFileData.ConflictCount = conflictCount;
			this.m_AddCameraFromFileData.UninitializedCount = uninitializedCount;
			this.m_AddCameraFromFileData.UnauthenticatedCount = unauthenticatedCount;
			this.m_AddCameraFromFileData.NetWorkFaileCount = networkFailCount;
			// The count is refreshed after the rows because the count text uses the new row total.
			this.UpdateSelected();
		}

		/// <summary>
		/// Counts the selected entries across all of devList, including those hidden by
		/// Removedevices, and copies the total into Device.DeviceCount. With nothing selected, both
		/// end at 0.
		/// </summary>
		public void UpdateSelected()
		{
			this.m_AddCameraFromFileData.CountSelected = 0;
			Device.DeviceCount = 0;
			object lockObj = Discover.lockObj;
			lock (lockObj)
			{
				foreach (Device current in Discover.GetInstance(false).devList)
				{
					bool isSelected = current.IsSelected;
					if (isSelected)
					{
						this.m_AddCameraFromFileData.CountSelected++;
						Device.DeviceCount = this.m_AddCameraFromFileData.CountSelected;
					}
				}
			}
			// The format puts the row total first, as in the other add dialogs: 3 selected of 10
			// listed gives "10 / 3". The total is the visible list, while the selected count covers
			// the whole discovery list, including hidden entries.
			this.m_AddCameraFromFileData.SelectedCount = string.Format("{1} / {0}", this.m_AddCameraFromFileData.CountSelected, this.m_AddCameraFromFileData.ListDevices.Count);
		}

		/// <summary>
		/// Authenticates with DeviceList's login credentials in two phases. First it reselects
		/// devList so that only qualifying entries stay selected. Then it logs the selected online
		/// entries in, one by one, under one log task.
		/// </summary>
		public void MultipleDeviceAuthenticate()
		{
			Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_AUTHORIZATION, "", LogInterface.GetDynamicResByKey("LogAuthenticateRes"));
			string loginPassword = DeviceList.LoginPassword;
			string loginUserName = DeviceList.LoginUserName;
			object lockObj = Discover.lockObj;
			lock (lockObj)
			{
				foreach (Device current in Discover.GetInstance(false).devList)
				{
					// An entry qualifies if it is online and not logged in (the off-subnet case is
					// part of this), online, logged in and on the subnet, or factory default.
					// Online, logged in and off the subnet is deselected, as is any offline entry
					// that is not factory default.
					bool isNoLogin = current.Status.Equals(true) && current.Logined.Equals(false);
					bool isLoginAndInSameSubnet = current.Status.Equals(true) && current.Logined.Equals(true) && current.IsSameSubnet.Equals(true);
					bool isNoLoginAndInDifferentSubnet = current.Status.Equals(true) && current.Logined.Equals(false) && current.IsSameSubnet.Equals(false);
					bool isFactoryDefault = current.IsFactoryDefault.Equals(true);
					bool shouldSelect = isNoLogin || isLoginAndInSameSubnet || isNoLoginAndInDifferentSubnet || isFactoryDefault;
					if (shouldSelect)
					{
						if (!current.IsSelected)
						{
							current.IsSelected = true;
						}
						// The shared flag is raised on the first qualifying entry and lowered at
						// the end of this method; if nothing qualifies, it stays as it was.
						bool isMultipleSet = Discover.GetInstance(false).IsMultipleDevsAuthenticate;
						if (!isMultipleSet)
						{
							Discover.GetInstance(false).IsMultipleDevsAuthenticate = true;
						}
					}
					else
					{
						bool isSelected = current.IsSelected;
						if (isSelected)
						{
							current.IsSelected = false;
						}
					}
				}
			}
			bool isMultipleDevsAuthenticate = Discover.GetInstance(false).IsMultipleDevsAuthenticate;
			if (isMultipleDevsAuthenticate)
			{
				// The three queries are lazy and read devList outside the lock. Selected
				// factory-default entries that are offline fall into none of them and get no
				// login.
				IEnumerable<Device> noLoginDevs = Enumerable.Where<Device>(Discover.GetInstance(false).devList, delegate(Device s)
				{
					if (s.IsSelected)
					{
						bool isOnline = s.Status.Equals(true);
						if (isOnline)
						{
							bool isNotLogined = s.Logined.Equals(false);
							if (isNotLogined)
							{
								bool isSameSubnet = s.IsSameSubnet.Equals(true);
								if (isSameSubnet)
								{
									return true;
								}
							}
						}
					}
					return false;
				});
				IEnumerable<Device> loginDevs = Enumerable.Where<Device>(Discover.GetInstance(false).devList, delegate(Device s)
				{
					if (s.IsSelected)
					{
						bool isOnline = s.Status.Equals(true);
						if (isOnline)
						{
							bool isLogined = s.Logined.Equals(true);
							if (isLogined)
							{
								bool isSameSubnet = s.IsSameSubnet.Equals(true);
								if (isSameSubnet)
								{
									return true;
								}
							}
						}
					}
					return false;
				});
				IEnumerable<Device> noSubnetDevcs = Enumerable.Where<Device>(Discover.GetInstance(false).devList, delegate(Device s)
				{
					if (s.IsSelected)
					{
						bool isOnline = s.Status.Equals(true);
						if (isOnline)
						{
							bool isNotLogined = s.Logined.Equals(false);
							if (isNotLogined)
							{
								bool isDifferentSubnet = s.IsSameSubnet.Equals(false);
								if (isDifferentSubnet)
								{
									return true;
								}
							}
						}
					}
					return false;
				});
				// Logins run group by group: not logged in on the subnet, logged in on the subnet,
				// then not logged in off the subnet. Each login is synchronous, so the method
				// returns only after all of them.
				bool hasLoginDevs = Enumerable.Count<Device>(noLoginDevs) > 0 || Enumerable.Count<Device>(loginDevs) > 0 || Enumerable.Count<Device>(noSubnetDevcs) > 0;
				if (hasLoginDevs)
				{
					foreach (Device current in noLoginDevs.Concat(loginDevs).Concat(noSubnetDevcs))
					{
						this.ChangeAuthenticateThread(guid, loginUserName, loginPassword, current);
					}
				}
				Discover.GetInstance(false).IsMultipleDevsAuthenticate = false;
			}
		}

		/// <summary>
		/// Runs the login synchronously and returns the log task Guid it was given.
		/// </summary>
		private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
		{
			// The Guid, user name, password and log Guid go to DeviceLogin as one array.
			this.DeviceLogin(new string[] { dvc.Guid, _UserName, _Password, guid.ToString() });
			return guid;
		}

		/// <summary>
		/// Logs in the entry named by the Guid in the array; a Guid missing from devList does
		/// nothing. On success it stores the name and the encrypted password and logs under the
		/// task Guid in the last slot. On failure the stored credentials are left untouched.
		/// </summary>
		private void DeviceLogin(object obj)
		{
			string[] param = obj as string[];
			Device device = Enumerable.FirstOrDefault<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == param[0]);
			if (device != null)
			{
				long ret = device.Login(param[1], param[2], true);
				bool isLoggedIn = ret == 0L;
				if (isLoggedIn)
				{
					device.LoginName = param[1];
					device.LoginPSWD = Device.Encrypt(param[2], device.MacAddrUpper, device.IpAddr);
					// IsFactoryDefaultPassword is true only when the password equals this literal
					// exactly, and it is reset to false for any other successful login.
					bool isDefaultPassword = param[2].Equals("1234");
					if (isDefaultPassword)
					{
						device.IsFactoryDefaultPassword = true;
					}
					else
					{
						device.IsFactoryDefaultPassword = false;
					}
					LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(item);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[3]), detail);
					device.RefreshDevice();
					device.ProgressStatus = "Success";
					device.IsAuthenticateSuccess = true;
					bool isInitializeSuccess = device.IsInitializeSuccess;
					if (isInitializeSuccess)
					{
						device.IsInitializeSuccess = false;
					}
				}
				else
				{
					LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(item);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[3]), detail);
					device.IsAuthenticateSuccess = false;
					device.ProgressStatus = "Failed";
				}
				device.LastOperate = "BtnAuth";
			}
		}

		/// <summary>
		/// Handles a click on a row's status icon. The sender is taken as an Image whose
		/// DataContext is a row. The icon's resource path picks a dialog, and a row with conflict
		/// Ids then also opens the conflict dialog.
		/// </summary>
		public void Resolve(object sender, EventArgs e)
		{
			bool issel = false;
			Image image = sender as Image;
			MyDevice selectedDevice = image.DataContext as MyDevice;
			// An unselected row is selected, along with every devList entry sharing its Guid,
			// while its dialog is shown; issel records that this selection is temporary.
			bool isUnselected = !selectedDevice.IsSelected;
			if (isUnselected)
			{
				IEnumerable<Device> sameGuidDevices = Enumerable.Where<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid.Equals(selectedDevice.Guid));
				bool hasSameGuidDevices = sameGuidDevices != null;
				if (hasSameGuidDevices)
				{
					foreach (Device current in sameGuidDevices)
					{
						current.IsSelected = true;
					}
				}
				selectedDevice.IsSelected = true;
				issel = true;
			}
			bool hasIcon = image != null && image.Source != null;
			if (hasIcon)
			{
				// The state is read from the file name in the image source; several dialogs would
				// open in turn only if several names matched.
				bool isUninitialized = image.Source.ToString().Contains("/Resource/Uninitialized.png");
				bool isNetworkFailed = image.Source.ToString().Contains("/Resource/network failure.png");
				bool isUnauthenticated = image.Source.ToString().Contains("/Resource/Unauthenticated.png");
				bool isReady = image.Source.ToString().Contains("/Resource/Ready.png");
				bool isSelected = selectedDevice.IsSelected;
				if (isSelected)
				{
					bool showInitialize = isUninitialized;
					if (showInitialize)
					{
						Device.EventName = "InitializeNew";
						IDialogManager dialogManager = IoC.Get<IDialogManager>(null);
						dialogManager.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
					}
					bool showIpAssignment = isNetworkFailed;
					if (showIpAssignment)
					{
						Device.EventName = "IPAssignmentNew";
						IDialogManager dialogManager = IoC.Get<IDialogManager>(null);
						dialogManager.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
					}
					bool showAuthenticate = isReady | isUnauthenticated;
					if (showAuthenticate)
					{
						// An icon tagged "Ready" ends the handler here with no dialog, so the
						// conflict step below is not reached.
						bool isReadyTag = image != null && image.Tag != null && image.Tag.Equals("Ready");
						if (isReadyTag)
						{
							return;
						}
						Device.EventName = "AuthenticateNew";
						IDialogManager dialogManager = IoC.Get<IDialogManager>(null);
						dialogManager.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));
					}
				}
				// Undoes the temporary selection once the dialogs have returned.
				bool unselectAgain = issel;
				if (unselectAgain)
				{
					IEnumerable<Device> sameGuidDevices = Enumerable.Where<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid.Equals(selectedDevice.Guid));
					bool hasSameGuidDevices = sameGuidDevices != null;
					if (hasSameGuidDevices)
					{
						foreach (Device current in sameGuidDevices)
						{
							current.IsSelected = false;
						}
					}
					selectedDevice.IsSelected = false;
				}
			}
			// ResolvedevList is refilled with the clicked row first. Then, for each conflict Id,
			// it gets a copy of the managed device (IndataBase true) and a copy of the matching
			// row in this list (IndataBase false), whichever are found, all marked online and
			// conflicting.
			bool hasConflicts = selectedDevice != null && selectedDevice.ConflictIds != null && selectedDevice.ConflictIds.Count > 0;
			if (hasConflicts)
			{
				DeviceList.ResolvedevList.Clear();
				selectedDevice.Status = true;
				selectedDevice.IsConflict = true;
				DeviceList.ResolvedevList.Add(selectedDevice);
				foreach (string Guid in selectedDevice.ConflictIds)
				{
					Device device = Enumerable.FirstOrDefault<Device>(DeviceList.devList, (Device x) => x.Guid.Equals(Guid));
					bool isManaged = device != null;
					if (isManaged)
					{
						MyDevice myDevice = new MyDevice();
						myDevice.ID = device.ID;
						myDevice.Guid = device.Guid;
						myDevice.Model = device.Model;
						myDevice.IpAddr = device.IpAddr;
						myDevice.MacAddr = device.MacAddr;
						myDevice.Status = true;
						myDevice.IndataBase = true;
						myDevice.IsConflict = true;
						DeviceList.ResolvedevList.Add(myDevice);
					}
					MyDevice fileDevice = Enumerable.FirstOrDefault<MyDevice>(this.mydevices, (MyDevice x) => x.Guid.Equals(Guid));
					bool isFileEntry = fileDevice != null;
					if (isFileEntry)
					{
						MyDevice myDevice = new MyDevice();
						myDevice.ID = fileDevice.ID;
						myDevice.Guid = fileDevice.Guid;
						myDevice.Model = fileDevice.Model;
						myDevice.IpAddr = fileDevice.IpAddr;
						myDevice.MacAddr = fileDevice.MacAddr;
						myDevice.Status = true;
						myDevice.IndataBase = false;
						myDevice.IsConflict = true;
						DeviceList.ResolvedevList.Add(myDevice);
					}
				}
				IDialogManager dialogManager = IoC.Get<IDialogManager>(null);
				// Blocks on the dialog's Result before going on.
				bool isConfirmed = dialogManager.ShowCustomDialog<ConflictingCameraViewModel>(LogInterface.GetDynamicResByKey("AddCameraFileDiscoverTip")).Result.Equals(DialogResult.OK);
				if (isConfirmed)
				{
					foreach (MyDevice current in DeviceList.ResolvedevList)
					{
						// On OK, entries not from the managed list whose Status is now false are
						// dropped: their Guids join Removedevices, and the rebuild below hides
						// them.
						bool isDropped = !current.IndataBase && !current.Status;
						if (isDropped)
						{
							this.Removedevices.Add(current.Guid);
						}
					}
					this.FilterAllDevice();
					DeviceList.ResolvedevList.Clear();
					// ListDevices is set to an empty list and then back, so the property takes a
					// different value each time instead of the same list it already holds.
					this.m_AddCameraFromFileData.ListDevices = new List<MyDevice>();
					Thread.Sleep(1);
					this.m_AddCameraFromFileData.ListDevices = this.mydevices;
				}
			}
		}

		/// <summary>
		/// Closes with Cancel, as Cancel does, and also sets DeviceList.OpenAdvance to 2.
		/// </summary>
		public void Back()
		{
			this.SetDialogResult(DialogResult.Cancel);
			DeviceList.OpenAdvance = 2;
		}

		public void Cancel()
		{
			this.SetDialogResult(DialogResult.Cancel);
		}

		/// <summary>
		/// Copies each selected row into a new Device and appends it to DeviceList.devList. One
		/// detail is logged per device under a task whose message starts with the count, such as 3
		/// followed by the resource text.
		/// </summary>
		public void Add()
		{
			List<MyDevice> list = this.mydevices.FindAll((MyDevice x) => x.IsSelected);
			List<Device> managedDevices = new List<Device>();
			// managedDevices refers to DeviceList.devList itself, so the Add calls below change
			// that list directly; the list created on the line above is discarded.
			managedDevices = DeviceList.devList;
			string msg = string.Format("{0}{1}", list.Count, LogInterface.GetDynamicResByKey("LogCamerasAddRes"));
			Guid gid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_ADDDEVICEFILE, "Success", msg);
			foreach (MyDevice current in list)
			{
				Device device = new Device();
				device.ID = current.ID;
				device.Guid = current.Guid;
				device.Model = current.Model;
				device.IsHoneywell = current.IsHoneywell;
				device.IpAddr = current.IpAddr;
				device.MacAddr = current.MacAddr;
				device.Version = current.Version;
				device.Status = current.Status;
				device.IsFactoryDefault = current.IsFactoryDefault;
				device.LoginName = current.LoginName;
				device.LoginPSWD = current.LoginPSWD;
				device.Logined = current.Logined;
				device.IsPTZ = current.IsPTZ;
				device.HostName = current.HostName;
				device.FirmwareVersion = current.FirmwareVersion;
				device.ProgressStatus = current.ProgressStatus;
				device.IsOnVifMode = current.IsOnVifMode;
				device.ProgressValue = current.ProgressValue;
				device.ProgressStart = current.ProgressStart;
				device.IsSameSubnet = current.IsSameSubnet;
				device.IsSelected = current.IsSelected;
				device.IsMotionSelected = current.IsMotionSelected;
				device.IsFactoryDefaultPassword = current.IsFactoryDefaultPassword;
				device.XAddr = current.XAddr;
				device.PublicDevice = current.PublicDevice;
				device.VAPackage = current.VAPackage;
				managedDevices.Add(device);
				LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogAddDeviceSuccessRes"));
				List<LogDetail> detail = new List<LogDetail>();
				detail.Add(item);
				LogInterface.GetInstance().AddLogDetails(gid, detail);
			}
			// With nothing selected and an empty managed list, devList is left as it was; either
			// way the dialog closes with OK.
			bool hasDevices = managedDevices != null && managedDevices.Count > 0;
			if (hasDevices)
			{
				DeviceList.devList = managedDevices;
			}
			this.SetDialogResult(DialogResult.OK);
		}
	}
}
