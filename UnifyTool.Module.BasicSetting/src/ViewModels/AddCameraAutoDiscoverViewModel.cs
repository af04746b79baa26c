/*
 * Runs a camera discovery dialog: it scans the network, shows each found device with existing,
 * conflict and status counts, and appends the devices the user selects to the shared
 * DeviceList.devList. OnLoaded attaches handlers to the Discover singleton's events and calls
 * ScanBlock, which starts discovery while WaitScanBlockAsync holds a busy indicator until bWait is
 * cleared. When the scan finishes, factory-default devices are initialized, the others are logged
 * in on background threads, and FilterAllDevice rebuilds the display copies. Discover's devList is
 * shared with other threads and is read under Discover.lockObj, and selection state lives on those
 * Device objects.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
	[ViewModel(typeof(AddCameraAutoDiscoverView))]
	public class AddCameraAutoDiscoverViewModel : Screen, IDialogScreen, INotifyPropertyChanged
	{
		#region Private
		/// <summary>
		/// View instance taken from GetView; its libResult dispatcher is used to run discovery
		/// callbacks on the UI thread.
		/// </summary>
		private AddCameraAutoDiscoverView virew;
		/// <summary>
		/// True while a scan is in progress: WaitScanBlockAsync loops on it, ScanBlock refuses to
		/// start while it is set, and Discover_ScanNetworkFinished or a stop in Rediscover clears
		/// it.
		/// </summary>
		private bool bWait;
		#endregion
		#region IDialogScreen
		public IDialogParentScreen DialogParent { get; set; }
		#endregion
		/// <summary>
		/// Bound to the view's ColumnSelection; holds the displayed device list, the status
		/// counters and the button state.
		/// </summary>
		private AddCameraAutoDiscoverData m_AddCameraAutoDiscoverViewData = new AddCameraAutoDiscoverData();
		/// <summary>
		/// Display copies produced by the latest rebuild; Add and Resolve read selection and Guids
		/// from this list, not from Discover's devList.
		/// </summary>
		List<MyDevice> mydevices = new List<MyDevice>();
		/// <summary>
		/// Guids of discovered devices that the conflict dialog dropped; FilterAllDevice skips them
		/// on every later rebuild while this dialog lives.
		/// </summary>
		List<string> Removedevices = new List<string>();
		/// <summary>
		/// IP addresses that already have an initialization task in the current scan, so
		/// DoRunsAsync starts at most one task per address; ScanBlock resets it.
		/// </summary>
		List<string> InitDevice = new List<string>();


		public AddCameraAutoDiscoverViewModel()
		{
			// Starts empty, not null, so UpdateSelected can read ListDevices.Count before the
			// first rebuild.
			m_AddCameraAutoDiscoverViewData.ListDevices = new List<MyDevice>();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);
			virew = GetView() as AddCameraAutoDiscoverView;
			virew.ColumnSelection.DataContext = m_AddCameraAutoDiscoverViewData;

		}
		public void SetDialogResult(DialogResult result)
		{
			DialogParent.SetDialogResult(result);
		}
		protected override void OnViewReady(object view)
		{
		}
		public void OnLoaded()
		{
			// ScanType is set to 0 before the first scan starts.
			DeviceList.ScanType = 0;
			virew = GetView() as AddCameraAutoDiscoverView;
			// Handlers are attached before ScanBlock starts discovery, so no finish event from
			// this scan is missed.
			Discover.GetInstance().ScanNetworkOrRefreshFinished += Discover_ScanNetworkOrRefreshFinished;
			Discover.GetInstance().ScanNetworkFinished += Discover_ScanNetworkFinished;
			// The closed dialog lets go of the discovery events, so a later scan doesn't reach it.
			virew.Unloaded += (sender, e) =>
			{
				Discover.GetInstance().ScanNetworkOrRefreshFinished -= Discover_ScanNetworkOrRefreshFinished;
				Discover.GetInstance().ScanNetworkFinished -= Discover_ScanNetworkFinished;
			};
			ScanBlock();
		}

		public void ScanBlock()
		{
			// The reset runs before the bWait check, so the set is emptied even when the call
			// returns without scanning.
			InitDevice = new List<string>(); 
			if (bWait)
			{
				return;
			}
			// The label text doubles as state: Rediscover starts a scan when it reads REDISCOVER
			// and stops one when it reads STOP.
			m_AddCameraAutoDiscoverViewData.ClickEnable = false;
			m_AddCameraAutoDiscoverViewData.DiscoverContent = "STOP";
			Discover.GetInstance().SetFilter(DeviceList.FilterBrand);
			// When StartDiscover returns false, the method returns before the wait loop and the
			// log entry.
			var result = Discover.GetInstance().StartDiscover();
			if (!result)
			{
				return;
			}

			// When no current IP is set yet, the local address is filled in before waiting.
			if (Discover.GetInstance().CurrIP == "")
			{
				Discover.GetInstance().CurrIP = Discover.GetInstance().GetLocalIP();
			}
			// wait
			WaitScanBlockAsync();
			// WaitScanBlockAsync returns at its first await, so this log entry is written while
			// the scan is still running, not after it.
			LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_SCAN, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogScanningRes"));
		}
		/// <summary>
		/// Keeps the busy indicator up by polling bWait every two seconds; disposing the indicator
		/// and re-enabling the button happen only after the loop ends. Example: if bWait is cleared
		/// 3.1 s after the scan starts, the next check at 4 s ends the loop.
		/// </summary>
		public async void WaitScanBlockAsync()
		{
			bWait = true;
			m_AddCameraAutoDiscoverViewData.ClickEnable = false;
			using (var busyHolder = new BusyScreenIndicator(this, LogInterface.GetDynamicResByKey("ScanningRes"), false))
			{
				while (bWait)
				{
					await Task.Delay(TimeSpan.FromSeconds(2));
				}
			}
			m_AddCameraAutoDiscoverViewData.ClickEnable = true;
		}

		/// <summary>
		/// The order matters: Init blocks until every initialization task has finished, login
		/// threads are then started, and only after that is the list rebuilt and bWait released.
		/// Login threads are not awaited, so their results are not in this rebuild.
		/// </summary>
		private void Discover_ScanNetworkFinished()
		{
			if (Discover.GetInstance().devList.Any(s => s.IsFactoryDefault.Equals(true)))
			{
				if (!DeviceList.SkipInitialize)
				{
					Init();
				}
			}
			if (!DeviceList.SkipLogin)
			{
				MultipleDeviceAuthenticate();
			}
			FilterAllDevice();
			bWait = false;
			m_AddCameraAutoDiscoverViewData.DiscoverContent = "REDISCOVER";
		}
		/// <summary>
		/// A null sender means a full refresh and rebuilds the list; a Device sender gets its
		/// progress event hooked so later status changes rebuild the list.
		/// </summary>
		private void Discover_ScanNetworkOrRefreshFinished(object sender, int divceCount)
		{
			Device dev = sender as Device;
			// Dispatcher.Invoke blocks the raising thread until the UI thread has run the
			// delegate.
			this.virew.libResult.Dispatcher.Invoke(new Action(delegate
			{
				if (dev == null)
				{
					FilterAllDevice();
				}
			}));
			if (dev != null)
			{
				BingProgressStatusChanged(dev.MacAddr);
			}
		}
		/// <summary>
		/// A null MAC hooks every device in devList; otherwise only the device with that MAC is
		/// hooked. Each call adds a subscription with +=.
		/// </summary>
		private void BingProgressStatusChanged(string macAddr)
		{
			if (macAddr == null)
			{
				lock (Discover.lockObj)
				{
					foreach (Device devc in Discover.GetInstance().devList)
					{
						devc.ProgressStatusChanged += Devc_ProgressStatusChanged;
					}
				}
			}
			else
			{
				var task = default(Device);
				lock (Discover.lockObj)
				{
					// Looked up under lockObj because the discovery list is changed by other
					// threads.
					task = Discover.GetInstance().devList.First(d => d.MacAddr == macAddr);
				}
				if (task != null)
				{
					task.ProgressStatusChanged += Devc_ProgressStatusChanged;
				}

			}
		}
		/// <summary>
		/// Runs on the UI thread and rebuilds the list only when the reporting device is among the
		/// displayed rows.
		/// </summary>
		private void Devc_ProgressStatusChanged(object sender, string progress)
		{
			virew.libResult.Dispatcher.Invoke(new Action(delegate
			{
				var dev = sender as Device;
				var query = m_AddCameraAutoDiscoverViewData.ListDevices.Find(a => a.MacAddr == dev.MacAddr);
				if (query != null)
				{
					FilterAllDevice();
				}
			}));
		}

		/// <summary>
		/// Builds one display copy and updates the counters by incrementing them rather than
		/// recounting. For conflicts it uses only the first stored device matching by MAC or IP, so
		/// it keeps a single ConflictId where FilterAllDevice gathers a list of ConflictIds.
		/// </summary>
		private void FilterOneDevice(Device devc)
		{
			MyDevice myvdevc = new MyDevice();
			myvdevc.Guid = devc.Guid;
			myvdevc.ID = devc.ID;
			myvdevc.Model = devc.Model;
			myvdevc.IsCydalia = devc.IsCydalia;
			myvdevc.IpAddr = devc.IpAddr;
			myvdevc.MacAddr = devc.MacAddr;
			myvdevc.Version = devc.Version;
			myvdevc.Status = devc.Status;
			myvdevc.IsFactoryDefault = devc.IsFactoryDefault;
			myvdevc.LoginName = devc.LoginName;
			myvdevc.LoginPSWD = devc.LoginPSWD;
			myvdevc.Logined = devc.Logined;
			myvdevc.IsPTZ = devc.IsPTZ;
			myvdevc.HostName = devc.HostName;
			myvdevc.FirmwareVersion = devc.FirmwareVersion;
			myvdevc.ProgressStatus = devc.ProgressStatus;
			myvdevc.IsOnVifMode = devc.IsOnVifMode;
			myvdevc.ProgressValue = devc.ProgressValue;
			myvdevc.ProgressStart = devc.ProgressStart;
			myvdevc.IsSameSubnet = devc.IsSameSubnet;
			myvdevc.IsSelected = devc.IsSelected;
			myvdevc.IsMotionSelected = devc.IsMotionSelected;
			myvdevc.IsFactoryDefaultPassword = devc.IsFactoryDefaultPassword;
			myvdevc.XAddr = devc.XAddr;
			myvdevc.PublicDevice = devc.PublicDevice;

			if (DeviceList.devList != null && DeviceList.devList.Count > 0)
			{
				// Matching is on upper-case MAC or IP; the match counts as existing only when
				// model, MAC and IP are all equal, and otherwise as a conflict.
				var samedeviceip = DeviceList.devList.Where(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr)).FirstOrDefault();
				if (samedeviceip != null)
				{
					myvdevc.IsAllowCheck = false;
					myvdevc.IsSelected = false;
					myvdevc.ConflictId = samedeviceip.ID;
					if (samedeviceip.Model.Equals(devc.Model)
						&& samedeviceip.MacAddrUpper.Equals(devc.MacAddrUpper)
						&& samedeviceip.IpAddr.Equals(devc.IpAddr))
					{
						myvdevc.IsExists = true;
						m_AddCameraAutoDiscoverViewData.ExitCount++;
					}
					else
					{
						myvdevc.IsConflict = true;
						m_AddCameraAutoDiscoverViewData.ConflictCount++;
					}

				}
			}

			mydevices.Add(myvdevc);


			if (!devc.IsSameSubnet && !devc.IsFactoryDefault)
			{
				m_AddCameraAutoDiscoverViewData.NetWorkFaileCount++;
			}
			// ListDevices is given the same list object that mydevices holds.
			m_AddCameraAutoDiscoverViewData.ListDevices = mydevices;
			UpdateSelected();
		}
		/// <summary>
		/// Rebuilds every display copy from Discover's devList and recomputes all counters from
		/// zero, publishing them only after the loop. Devices whose Guid is in Removedevices are
		/// skipped, and UpdateSelected then refreshes the selection text.
		/// </summary>
		private void FilterAllDevice()
		{
			var myexitCount = 0;
			var myconflictCount = 0;
			var mynotWorkCount = 0;
			var myunauthenticatedCount = 0;
			var myuninitializedCount = 0;

			mydevices = new List<MyDevice>();
			lock (Discover.lockObj)
			{
				foreach (var devc in Discover.GetInstance().devList)
				{
					if (Removedevices == null || Removedevices.Count == 0 || !Removedevices.Contains(devc.Guid))
					{

						MyDevice myvdevc = new MyDevice();
						myvdevc.Guid = devc.Guid;
						myvdevc.ID = devc.ID;
						myvdevc.Model = devc.Model;
						myvdevc.IsCydalia = devc.IsCydalia;
						myvdevc.IpAddr = devc.IpAddr;
						myvdevc.MacAddr = devc.MacAddr;
						myvdevc.Version = devc.Version;
						myvdevc.Status = devc.Status;
						myvdevc.IsFactoryDefault = devc.IsFactoryDefault;
						myvdevc.LoginName = devc.LoginName;
						myvdevc.LoginPSWD = devc.LoginPSWD;
						myvdevc.Logined = devc.Logined;
						myvdevc.IsPTZ = devc.IsPTZ;
						myvdevc.HostName = devc.HostName;
						myvdevc.FirmwareVersion = devc.FirmwareVersion;
						myvdevc.ProgressStatus = devc.ProgressStatus;
						myvdevc.IsOnVifMode = devc.IsOnVifMode;
						myvdevc.ProgressValue = devc.ProgressValue;
						myvdevc.ProgressStart = devc.ProgressStart;
						myvdevc.IsSameSubnet = devc.IsSameSubnet;
						myvdevc.IsSelected = devc.IsSelected;
						myvdevc.IsMotionSelected = devc.IsMotionSelected;
						myvdevc.IsFactoryDefaultPassword = devc.IsFactoryDefaultPassword;
						myvdevc.XAddr = devc.XAddr;
						myvdevc.PublicDevice = devc.PublicDevice;
						myvdevc.VAPackage = devc.VAPackage;
					
						if (DeviceList.devList != null && DeviceList.devList.Count > 0)
						{
							// All stored devices sharing the MAC or the IP are collected. They are
							// scanned in order until one matches model, MAC and IP; entries before
							// it go into ConflictIds, and entries after it are not examined.
							// Example: stored A (same IP, other MAC) then B (identical) gives
							// IsExists and IsConflict both true, and the device is counted once in
							// each.
							var samedeviceip = DeviceList.devList.FindAll(x => x.MacAddrUpper.Equals(devc.MacAddrUpper) || x.IpAddr.Equals(devc.IpAddr));
							if (samedeviceip != null && samedeviceip.Count > 0)
							{
								// Only the display copy is deselected; UpdateSelected counts
								// selection from the Device objects in devList.
								myvdevc.IsAllowCheck = false;
								myvdevc.IsSelected = false;
								List<string> sl = new List<string>();
								foreach (Device dvc in samedeviceip)
								{
									if (dvc.Model.Equals(devc.Model)
								   && dvc.MacAddrUpper.Equals(devc.MacAddrUpper)
								   && dvc.IpAddr.Equals(devc.IpAddr))
									{
										myvdevc.IsExists = true;
										myexitCount++;
										break;
									}
									else
									{
										sl.Add(dvc.Guid);
									}
								}
								myvdevc.ConflictIds = sl;
								if (sl != null && sl.Count > 0)
								{
									myvdevc.IsConflict = true;
									myconflictCount++;
								}
							}
						}
						mydevices.Add(myvdevc);
						// A device that is on another subnet and not factory-default counts as a
						// network failure, and if it is also not logged in it counts as
						// unauthenticated too. Factory-default devices count only as
						// uninitialized.
						if (!devc.IsSameSubnet && !devc.IsFactoryDefault)
						{
							mynotWorkCount++;
						}
						if (devc.IsFactoryDefault)
						{
							myuninitializedCount++;
						}
						if (!devc.Logined && !devc.IsFactoryDefault)
						{
							myunauthenticatedCount++;
						}

					}
				}
			}
			m_AddCameraAutoDiscoverViewData.ListDevices = mydevices;
			m_AddCameraAutoDiscoverViewData.ExitCount = myexitCount;
			m_AddCameraAutoDiscoverViewData.ConflictCount = myconflictCount;
			m_AddCameraAutoDiscoverViewData.NetWorkFaileCount = mynotWorkCount;
			m_AddCameraAutoDiscoverViewData.UninitializedCount = myuninitializedCount;
			m_AddCameraAutoDiscoverViewData.UnauthenticatedCount = myunauthenticatedCount;
			UpdateSelected();
		}
		/// <summary>
		/// The selection count comes from Discover's devList and is mirrored into the static
		/// Device.DeviceCount. The format puts the listed total first: 3 selected of 10 listed
		/// shows "10 / 3".
		/// </summary>
		public void UpdateSelected()
		{
			m_AddCameraAutoDiscoverViewData.CountSelected = 0;
			Device.DeviceCount = 0;
			lock (Discover.lockObj)
			{
				foreach (Device dvc in Discover.GetInstance().devList)
				{
					if (dvc.IsSelected)
					{
						m_AddCameraAutoDiscoverViewData.CountSelected = m_AddCameraAutoDiscoverViewData.CountSelected + 1;
						Device.DeviceCount = m_AddCameraAutoDiscoverViewData.CountSelected;
					}
				}
			}
			m_AddCameraAutoDiscoverViewData.SelectedCount = string.Format("{1} / {0}", m_AddCameraAutoDiscoverViewData.CountSelected, m_AddCameraAutoDiscoverViewData.ListDevices.Count);
		}
		/// <summary>
		/// Only rows that allow checking are changed, and the change is made on the matching Device
		/// in devList. An indeterminate checkbox counts as checked, and the rebuild copies the new
		/// flags into the rows.
		/// </summary>
		public void ChkAll(object sender, EventArgs e)
		{
			var chk = sender as CheckBox;
			foreach (MyDevice dvc in m_AddCameraAutoDiscoverViewData.ListDevices)
			{
				if (dvc.IsAllowCheck)
				{
					var DevN = Discover.GetInstance().devList.First(s => s.Guid == dvc.Guid);
					DevN.IsSelected = chk.IsChecked != false;
				}
			}
			FilterAllDevice();
		
		}

		/// <summary>
		/// The checkbox Tag carries the upper-case MAC. Both the display row and the devList device
		/// are updated, and only the count is refreshed, without a rebuild.
		/// </summary>
		public void ChOneData(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if (chk.Tag == null)
			{
				return;
			}
			foreach (Device dvc in m_AddCameraAutoDiscoverViewData.ListDevices)
			{
				if (dvc.MacAddrUpper == chk.Tag.ToString())
				{
					dvc.IsSelected = chk.IsChecked != false;
				}
			}
			var device = Discover.GetInstance().devList.FirstOrDefault(s => s.MacAddrUpper == chk.Tag.ToString());
			if (device != null)
			{
				device.IsSelected = chk.IsChecked != false;
			}
			UpdateSelected();

		}
		/// <summary>
		/// Closes the dialog as cancelled, then resets DeviceList.OpenAdvance to 0.
		/// </summary>
		public void GoBack()
		{
			SetDialogResult(DialogResult.Cancel);
			DeviceList.OpenAdvance = 0;
		}
		/// <summary>
		/// With the label at REDISCOVER a new scan starts; otherwise discovery stops and clearing
		/// bWait ends the wait loop within its next two-second check.
		/// </summary>
		public void Rediscover()
		{
			if (m_AddCameraAutoDiscoverViewData.DiscoverContent == "REDISCOVER")
			{
				ScanBlock();
				m_AddCameraAutoDiscoverViewData.DiscoverContent = "STOP";
			}
			else
			{
				Discover.GetInstance().StopDiscover();
				m_AddCameraAutoDiscoverViewData.DiscoverContent = "REDISCOVER";
				bWait = false;
			}
		}
		public void Cancel()
		{
			SetDialogResult(DialogResult.Cancel);
		}
		/// <summary>
		/// Selection is read from mydevices, so it reflects the latest rebuild. li is the same list
		/// object as DeviceList.devList, so every li.Add lands in the shared list directly.
		/// </summary>
		public void Add()
		{
			var list = mydevices.FindAll(x => x.IsSelected);

			List<Device> li = new List<Device>();
			li = DeviceList.devList;
			// The message is the count followed by localized text, for example 3 selected devices
			// give "3" plus that text.
			string sr = string.Format("{0}{1}", list.Count, LogInterface.GetDynamicResByKey("LogCamerasAddRes"));
			// One parent log entry; each added device appends its own detail under the returned
			// guid.
			Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_ADDDEVICEAUTO, "Success", sr);

			foreach (MyDevice d in list)
			{
				Device mydv = new Device();
				mydv.Guid = d.Guid;
				mydv.ID = d.ID;
				mydv.Model = d.Model;
				mydv.IsCydalia = d.IsCydalia;
				mydv.IpAddr = d.IpAddr;
				mydv.MacAddr = d.MacAddr;
				mydv.Version = d.Version;
				mydv.Status = d.Status;
				mydv.IsFactoryDefault = d.IsFactoryDefault;
				mydv.LoginName = d.LoginName;
				mydv.LoginPSWD = d.LoginPSWD;
				mydv.Logined = d.Logined;
				mydv.IsPTZ = d.IsPTZ;
				mydv.HostName = d.HostName;
				mydv.FirmwareVersion = d.FirmwareVersion;
				mydv.ProgressStatus = d.ProgressStatus;
				mydv.IsOnVifMode = d.IsOnVifMode;
				mydv.ProgressValue = d.ProgressValue;
				mydv.ProgressStart = d.ProgressStart;
				mydv.IsSameSubnet = d.IsSameSubnet;
				mydv.IsSelected = d.IsSelected;			
				mydv.IsMotionSelected = d.IsMotionSelected;
				mydv.IsFactoryDefaultPassword = d.IsFactoryDefaultPassword;
				mydv.XAddr = d.XAddr;
				mydv.PublicDevice = d.PublicDevice;
				mydv.currOperate = d.currOperate;
				mydv.VAPackage = d.VAPackage;
				li.Add(mydv);
				LogDetail log = new LogDetail(mydv, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogAddDeviceSuccessRes"));
				List<LogDetail> detail = new List<LogDetail>();
				detail.Add(log);
				LogInterface.GetInstance().AddLogDetails(guid, detail);
			}

			if (li != null && li.Count > 0)
			{
				DeviceList.devList = li;
			}
			SetDialogResult(DialogResult.Accept);
		}

		/// <summary>
		/// Handles a click on a row's status image. The clicked device becomes the only selected
		/// one in devList, a dialog is chosen from the image path, and conflicts then go to the
		/// conflict dialog. At the end the clicked device is deselected again, while the other
		/// devices stay deselected.
		/// </summary>
		public void Resolve(object sender, EventArgs e)
		{
			Image img = sender as Image;
			MyDevice selectedDevice = img.DataContext as MyDevice;
			bool ispick = false;
			if (selectedDevice == null)
			{
				return;
			}
			foreach (Device dvc in Discover.GetInstance().devList)
			{
				if (dvc.Guid.Equals(selectedDevice.Guid))
				{
					dvc.IsSelected = true;
				}
				else
				{
					dvc.IsSelected = false;
				}
			}
			selectedDevice.IsSelected = true;
			ispick = true;
			if (img != null &&img.Source!=null)
			{
				// The device's state is read from the image source path, not from the device
				// flags.
				bool bUninitialized = img.Source.ToString().Contains("/Resource/Uninitialized.png");
				bool bNetWorkFailed = img.Source.ToString().Contains("/Resource/network failure.png");
				bool bUnauthenticated = img.Source.ToString().Contains("/Resource/Unauthenticated.png");
				bool bReady = img.Source.ToString().Contains("/Resource/Ready.png");
				bool bPassword = img.Source.ToString().Contains("/Resource/passwordstatus.png");
				if (selectedDevice.IsSelected)
				{
					if (bUninitialized)
					{
						IDialogManager dm = IoC.Get<IDialogManager>();
						// The static Device.EventName is set before each dialog is shown.
						Device.EventName = "InitializeNew";
						dm.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
					}
					if (bNetWorkFailed)
					{
						IDialogManager dm = IoC.Get<IDialogManager>();
						Device.EventName = "IPAssignmentNew";
						dm.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
					}
					// The non-short-circuit | gives the same result as || here, since both
					// operands are plain bools.
					if (bUnauthenticated | bReady)
					{
						if (img != null)
						{
							// Returning here skips both the conflict handling and the final
							// deselect, so the clicked device stays selected.
							if (img.Tag != null && img.Tag.Equals("Ready"))
							{
								return;
							}
						}
						IDialogManager dm = IoC.Get<IDialogManager>();
						Device.EventName = "AuthenticateNew";
						dm.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));
					}
				}
			}

			if (selectedDevice != null && selectedDevice.ConflictIds != null && selectedDevice.ConflictIds.Count > 0)
			{
				// The shared ResolvedevList is refilled with the discovered device first, then a
				// copy of each stored conflicting device marked IndataBase.
				DeviceList.ResolvedevList.Clear();
				selectedDevice.Status = true;
				selectedDevice.IsConflict = true;
				DeviceList.ResolvedevList.Add(selectedDevice);
				foreach (string Guid in selectedDevice.ConflictIds)
				{
					var device = DeviceList.devList.FirstOrDefault(x => x.Guid.Equals(Guid));
					if (device != null)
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
				}
				IDialogManager dm = IoC.Get<IDialogManager>();
				var result = dm.ShowCustomDialog<ConflictingCameraViewModel>(LogInterface.GetDynamicResByKey("AddCameraAutoDiscoverTip"));

				// After Accept, each discovered entry that is not in the database and has Status
				// false gets its Guid added to Removedevices when it is a displayed row, so the
				// rebuild drops it.
				if (result.Result.Equals(DialogResult.Accept))
				{
					foreach (MyDevice item in DeviceList.ResolvedevList)
					{
						if (!item.IndataBase && !item.Status)
						{
							if (mydevices.FirstOrDefault(x => x.Guid.Equals(item.Guid)) != null)
							{
								Removedevices.Add(item.Guid);
							}

						}
					}
					FilterAllDevice();
					DeviceList.ResolvedevList.Clear();
					// The list is swapped to an empty one and back, so the bound property is given
					// a different object before receiving mydevices again.
					m_AddCameraAutoDiscoverViewData.ListDevices = new List<MyDevice>();
					Thread.Sleep(1);
					m_AddCameraAutoDiscoverViewData.ListDevices = mydevices;

				}
			}
			// The device picked for the dialogs is deselected in both devList and its display row.
			if (ispick == true)
			{
				IEnumerable<Device> listli = Discover.GetInstance().devList.Where(s => s.Guid.Equals(selectedDevice.Guid));
				if (listli != null)
				{
					foreach (var dv in listli)
					{
						dv.IsSelected = false;
					}

				}
				selectedDevice.IsSelected = false;
			}
		}
		/// <summary>
		/// Reselects devices for login, then starts one background login thread per candidate.
		/// Devices with Status true that are not logged in, devices with Status true that are
		/// logged in on the same subnet, and factory-default devices are selected; all others are
		/// deselected. Example: Status true, logged in, other subnet ends up deselected.
		/// </summary>
		public void MultipleDeviceAuthenticate()
		{
			Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_AUTHORIZATION, string.Empty, LogInterface.GetDynamicResByKey("LogAuthenticateRes"));
			// Credentials come from the static DeviceList settings.
			string password = DeviceList.LoginPassword;
			string userName = DeviceList.LoginUserName;
			lock (Discover.lockObj)
			{
				foreach (var dvc in Discover.GetInstance().devList)
				{
					var value1 = dvc.Status.Equals(true) && dvc.Logined.Equals(false);
					var value2 = dvc.Status.Equals(true) && dvc.Logined.Equals(true) ? dvc.IsSameSubnet.Equals(true) : false;
					var value3 = dvc.Status.Equals(true) && dvc.Logined.Equals(false) ? dvc.IsSameSubnet.Equals(false) : false;
					var value4 = dvc.IsFactoryDefault.Equals(true);
					if (value1 | value2 | value3 | value4)
					{
						if (!dvc.IsSelected)
						{
							dvc.IsSelected = true;
						}
						if (!Discover.GetInstance().IsMultipleDevsAuthenticate)
						{
							Discover.GetInstance().IsMultipleDevsAuthenticate = true;
						}
					}
					else if (dvc.IsSelected)
					{
						dvc.IsSelected = false;
					}
				}
			}
			if (Discover.GetInstance().IsMultipleDevsAuthenticate)
			{
				var listFirst = Discover.GetInstance().devList.Where(s => s.IsSelected == true && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(true));
				var listSecond = Discover.GetInstance().devList.Where(s => s.IsSelected == true && s.Status.Equals(true) && s.Logined.Equals(true) && s.IsSameSubnet.Equals(true));
				var listthird = Discover.GetInstance().devList.Where(s => s.IsSelected == true && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(false));
				if (listFirst.Count() > 0 || listSecond.Count() > 0 || listthird.Count() > 0)
				{
					// The three filters differ in their Logined and IsSameSubnet values, so the
					// concatenation lists no device twice.
					var loginDevices = listFirst.Concat(listSecond).Concat(listthird);
					try
					{
						foreach (Device mdvc in loginDevices)
						{
							ChangeAuthenticateThread(guid, userName, password, mdvc);
						}
					}
					catch
					{

					}
				}
				// The flag is reset as soon as the threads are started, not when the logins
				// finish.
				Discover.GetInstance().IsMultipleDevsAuthenticate = false;
			}
		}
		/// <summary>
		/// Starts a background thread named after the device MAC, so it does not keep the process
		/// alive, and returns the same guid it was given.
		/// </summary>
		Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
		{
			Thread thread = new Thread(DeviceLogin);
			thread.Name = dvc.MacAddr;
			thread.IsBackground = true;
			// Arguments are packed as an array of mac, user, password and guid because the thread
			// takes one object. DeviceLogin reads them in the same order.
			thread.Start(new string[] { dvc.MacAddr, _UserName, _Password, guid.ToString() });
			return guid;

		}
		/// <summary>
		/// The device is looked up again by MAC; if it is no longer in devList, nothing is logged
		/// or changed. Login returning 0 is the success path. The stored password is encrypted with
		/// the device's upper-case MAC and IP, and the factory-default-password flag comes from
		/// comparing the plain password to a fixed literal.
		/// </summary>
		void DeviceLogin(object obj)
		{
			string[] str = obj as string[];
			var device = Discover.GetInstance().devList.FirstOrDefault(s => s.MacAddr == str[0]);
			if (device != null)
			{
				int loginstatus = device.Login(str[1], str[2], true);
				if (loginstatus == 0)
				{
					device.LoginName = str[1];
					device.LoginPSWD = Device.Encrypt(str[2], device.MacAddrUpper, device.IpAddr);
					if (str[2].Equals("1234"))
					{
						device.IsFactoryDefaultPassword = true;
					}
					else
					{
						device.IsFactoryDefaultPassword = false;
					}
					LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(log);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[3]), detail);
					device.RefreshDevice();
					device.ProgressStatus = "Success";
					device.IsAuthenticateSuccess = true;
					// A successful login clears any earlier initialization-success flag.
					if (device.IsInitializeSuccess)
					{
						device.IsInitializeSuccess = false;
					}
				}
				else
				{
					LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(log);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[3]), detail);
					device.IsAuthenticateSuccess = false;
					device.ProgressStatus = "Failed";
				}
				// LastOperate is set whether the login succeeded or failed.
				device.LastOperate = "BtnAuth";
			}
		}
		/// <summary>
		/// Logs one initialization entry, then initializes every factory-default device and blocks
		/// on the result. isChkOneDt is always true, and true.ToString() gives "True", the text
		/// InitializeDevice compares its sixth argument with, so the HTTPS step runs for every
		/// device.
		/// </summary>
		private void Init()
		{
			Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
			var isChkOneDt = true;
			bool isHTTPSOnly = DeviceList.IsHTTPSOnly;
			var listInitDevc = Discover.GetInstance().devList.Where(s => s.IsFactoryDefault.Equals(true)).ToList();
			if (listInitDevc != null && listInitDevc.Count > 0)
			{
                // 采用任务并行方式对多个相机进行同时初始化操作
                DoRunsAsync(listInitDevc, guid, isHTTPSOnly, isChkOneDt).Wait();
			}
		}
		/// <summary>
		/// Starts one Task.Run per factory-default device that is not logged in and whose IP is not
		/// already in InitDevice. The IP is recorded on the calling thread right after the task
		/// starts, and the method completes when every task has ended.
		/// </summary>
		private async Task<string> DoRunsAsync(List<Device> list, Guid guid, bool isHTTPSOnly, bool isChkOneDt)
		{
			List<Task> tasks = new List<Task>();
			foreach (Device dvc in list)
			{
				if (dvc.IsFactoryDefault && !dvc.Logined && !InitDevice.Contains(dvc.IpAddr))
				{
					tasks.Add(Task.Run(() =>
					{
						InitializeDevice(new string[] { dvc.MacAddr, DeviceList.InitializeUser, guid.ToString(), DeviceList.InitializePassWord, isHTTPSOnly.ToString(), isChkOneDt.ToString() });
					}));
					InitDevice.Add(dvc.IpAddr);
				}
			}
			await Task.WhenAll(tasks);
			return "";
		}
		/// <summary>
		/// The argument order is MAC, user, log guid, password, HTTPS-only flag and check flag.
		/// Initialize and login use DeviceList's current credentials, while the stored LoginName
		/// and encrypted password come from the array.
		/// </summary>
		private void InitializeDevice(object obj)
		{
            // 根据传递的参数完成对应相机的初始化，登录操作，同时启动https功能
			string[] str = obj as string[];
			var device = Discover.GetInstance().devList.FirstOrDefault(s => s.MacAddr == str[0]);

			if (device != null)
			{
				string user = DeviceList.InitializeUser;
				string passwd = DeviceList.InitializePassWord;
				// A status of 0 is treated as success. Only then is IsFactoryDefault cleared and a
				// login attempted.
				int status = device.InitializeDevice(user, passwd);
				if (status == 0)
				{
					LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(log);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), detail);
					device.ProgressStatus = "Success";
					device.IsInitializeSuccess = true;
					device.IsFactoryDefault = false;
					int loginstatus = device.Login(user, passwd, false);
					if (loginstatus == 0)
					{

						device.LoginName = str[1];
						device.LoginPSWD = Device.Encrypt(str[3], device.MacAddrUpper, device.IpAddr);
						// Port 443 is the standard HTTPS port. The ONVIF and stream modes follow
						// the HTTPS-only flag: "True" sets both to 1, anything else sets both to
						// 0.
						if (str[5].Equals("True"))
						{
							HttpsMode resultsHttpsModes = new HttpsMode();
							resultsHttpsModes.port = 443;
							resultsHttpsModes.mode = 1;
							resultsHttpsModes.onvifMode = str[4].Equals("True") ? 1 : 0;
							resultsHttpsModes.streamMode = str[4].Equals("True") ? 1 : 0;
							var sethttps = device.SetHttpsSettings(resultsHttpsModes, device.MacAddr);
							if (sethttps.Equals(0))
							{
								// The device logs in again after the HTTPS settings are applied.
								device.Login(user, passwd, false);
								LogDetail loghttps = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
								List<LogDetail> detailhttps = new List<LogDetail>();
								detailhttps.Add(loghttps);
								LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), detailhttps);
								device.ProgressStatus = "Success";
								device.IsHttpsSuceess = true;
							}
							else
							{
								LogDetail loghttps = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
								List<LogDetail> detailhttps = new List<LogDetail>();
								detailhttps.Add(loghttps);
								LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), detailhttps);
								device.ProgressStatus = "Failed";
								device.IsHttpsSuceess = false;
							}
						}
						LogDetail log1 = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
						List<LogDetail> detail1 = new List<LogDetail>();
						detail1.Add(log1);
						LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), detail1);
						device.RefreshDevice();
						// A failure from the HTTPS step is kept; otherwise the status becomes
						// Success.
						device.ProgressStatus = device.ProgressStatus == "Failed" ? "Failed" : "Success";
						device.IsAuthenticateSuccess = true;
						// IsInitializeSuccess was set true above and is cleared here, so a fully
						// successful device ends with only IsAuthenticateSuccess true.
						if (device.IsInitializeSuccess)
						{
							device.IsInitializeSuccess = false;
						}
					}
					else
					{
						LogDetail log1 = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
						List<LogDetail> detail1 = new List<LogDetail>();
						detail1.Add(log1);
						LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), detail1);
						device.IsAuthenticateSuccess = false;
						device.IsInitializeSuccess = false;
						device.ProgressStatus = "Failed";
					}
				}
				else
				{
					LogDetail log = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));
					List<LogDetail> detail = new List<LogDetail>();
					detail.Add(log);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), detail);
					device.ProgressStatus = "Failed";
					device.IsInitializeSuccess = false;
					// After a failed initialization the device is marked factory-default again, so
					// a later scan can retry it.
					if (!device.IsFactoryDefault)
					{
						device.IsFactoryDefault = true;
					}
				}
				device.LastOperate = "BtnInitialize";
			}
		}
	}
}
