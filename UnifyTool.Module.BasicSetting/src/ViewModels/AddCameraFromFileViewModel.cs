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
	[ViewModel]
	public class AddCameraFromFileViewModel : Screen, IDialogScreen
	{
		private AddCameraFromFileView virew;

		private bool bWait;

		private int DeviceCount;

		public IDialogParentScreen DialogParent
		{
			get;
			set;
		}

		private AddCameraFromFileData m_AddCameraFromFileData = new AddCameraFromFileData();

		private List<MyDevice> mydevices = new List<MyDevice>();

		private List<string> Removedevices = new List<string>();

		public AddCameraFromFileViewModel()
		{
			this.DeviceCount = -1;
			this.m_AddCameraFromFileData.ListDevices = new List<MyDevice>();
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);
			this.virew = (this.GetView(null) as AddCameraFromFileView);
			this.virew.ColumnSelection.DataContext = this.m_AddCameraFromFileData;
		}

		public void SetDialogResult(DialogResult result)
		{
			this.DialogParent.SetDialogResult(result);
		}

		public void OnLoaded()
		{
			// ScanType is set before subscribing and uploading, since the discovery code reads it
			// while scanning.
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
			this.ScanBlock();
		}

		public void ChkAll(object sender, EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			foreach (MyDevice dvc in this.m_AddCameraFromFileData.ListDevices)
			{
				if (dvc.IsAllowCheck)
				{
					// First throws if a listed device is no longer present in the discovery list.
					Enumerable.First<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == dvc.Guid).IsSelected = checkBox.IsChecked != false;
				}
			}
			this.FilterAllDevice();
		}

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
			// bWait stops a second upload from starting while the busy indicator from the first is
			// still waiting for the scan-finished event.
			if (!this.bWait)
			{
				this.m_AddCameraFromFileData.ClickEnable = false;
				Discover.GetInstance(false).StartUpload(Enumerable.Count<DiscoverCLR.DeviceItem>(DeviceList.deviceItemList));
				// An empty CurrIP is filled with the local address before any device is uploaded.
				if (Discover.GetInstance(false).CurrIP == "")
				{
					Discover.GetInstance(false).CurrIP = Discover.GetInstance(false).GetLocalIP();
				}
				// The wait loop is started before Upload so the indicator is showing for the whole
				// upload.
				this.WaitScanBlockAsync();
				this.Upload();
			}
		}

		private void Upload()
		{
			// DeviceCount starts at the number of uploaded items and is decreased by one for each
			// per-device finished event.
			this.DeviceCount = DeviceList.deviceItemList.Count;
			foreach (DiscoverCLR.DeviceItem current in DeviceList.deviceItemList)
			{
				Discover.GetInstance(false).UploadDevice(current);
			}
			Discover.GetInstance(false).StopUploadDevice();
		}

		/// <summary>
		/// This is async void, so the caller does not wait for it. It polls every 2 seconds until
		/// Discover_ScanNetworkFinished clears bWait, and only then closes the busy indicator.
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

		private void Discover_ScanNetworkFinished()
		{
			this.GetState();
			this.FilterAllDevice();
			this.bWait = false;
			this.m_AddCameraFromFileData.ClickEnable = true;
		}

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
					// First throws if no device has this Guid, so the null check below never sees
					// a missing device.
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

		private void Devc_ProgressStatusChanged(object sender, string progress)
		{
			// Progress events may arrive on worker threads, and the rebuild updates bound data, so
			// it is marshalled to the UI dispatcher.
			this.virew.libResult.Dispatcher.Invoke(delegate
			{
				Device dev = sender as Device;
				// Only devices still shown in the dialog trigger a rebuild. Hidden or unknown
				// devices are ignored.
				if (m_AddCameraFromFileData.ListDevices.Find((MyDevice a) => a.Guid == dev.Guid) != null)
				{
					this.FilterAllDevice();
				}
			});
		}

		private void GetState()
		{
			List<Device> list = Enumerable.ToList<Device>(Discover.GetInstance(false).devList);
			if (list != null && list.Count > 0)
			{
				// This blocks the event thread until every state query has finished, so the counts
				// computed by the following FilterAllDevice reflect the queried states.
				AddCameraFromFileViewModel.DoRunsAsync(list).Wait();
			}
		}

		private static async Task<string> DoRunsAsync(List<Device> list)
		{
			List<Task> tasks = new List<Task>();
			foreach (Device dvc in list)
			{
				// State is queried only for cameras that are not logged in and are on the local
				// subnet. The queries run in parallel on the thread pool.
				if (!dvc.Logined && dvc.IsSameSubnet)
				{
					tasks.Add(Task.Run<int>(() => dvc.GetStateDevice()));
				}
			}
			await Task.WhenAll(tasks);
			return "";
		}

		private void Init()
		{
			// One log task groups every initialization below. Its Guid travels in the parameter
			// string and is parsed back for each detail entry.
			Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
			bool flag = false;
			bool flag2 = true;
			bool flag3 = flag2;
			if (flag3)
			{
				flag = true;
			}
			List<Device> list = Enumerable.ToList<Device>(Enumerable.Where<Device>(Discover.GetInstance(false).devList, (Device s) => s.IsFactoryDefault.Equals(true)));
			if (list != null && list.Count > 0)
			{
				foreach (Device current in list)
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
							flag.ToString(),
							flag2.ToString()
						});
					}
				}
			}
		}

		private void InitializeDevice(object obj)
		{
			string[] param = obj as string[];
			Device device = Enumerable.FirstOrDefault<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == param[0]);
			if (device != null)
			{
				string userName = DeviceList.InitializeUser;
				string pwd = DeviceList.InitializePassWord;
				bool flag = device.InitializeDevice(userName, pwd) == 0;
				if (flag)
				{
					LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
					List<LogDetail> list = new List<LogDetail>();
					list.Add(item);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), list);
					device.ProgressStatus = "Success";
					device.IsInitializeSuccess = true;
					device.IsFactoryDefault = false;
					long ret3 = device.Login(userName, pwd, false);
					if (ret3 == 0L)
					{
						device.LoginName = param[1];
						// The stored password is encrypted with the camera's MAC and IP, so a
						// later change of address changes the key inputs.
						device.LoginPSWD = Device.Encrypt(param[3], device.MacAddrUpper, device.IpAddr);
						if (param[5].Equals("True"))
						{
							HttpsMode httpsMode = new HttpsMode();
							httpsMode.port = 443;
							httpsMode.mode = 1;
							// param[4] and param[5] come from bool.ToString, so they compare
							// against "True" exactly.
							httpsMode.onvifMode = (param[4].Equals("True") ? 1 : 0);
							httpsMode.streamMode = (param[4].Equals("True") ? 1 : 0);
							bool flag2 = device.SetHttpsSettings(httpsMode, device.MacAddr) == 0;
							if (flag2)
							{
								LogDetail item2 = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
								List<LogDetail> list2 = new List<LogDetail>();
								list2.Add(item2);
								LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), list2);
								device.ProgressStatus = "Success";
								device.IsHttpsSuceess = true;
							}
							else
							{
								LogDetail item3 = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
								List<LogDetail> list3 = new List<LogDetail>();
								list3.Add(item3);
								LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), list3);
								device.ProgressStatus = "Failed";
								device.IsHttpsSuceess = false;
							}
						}
						LogDetail item4 = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
						List<LogDetail> list4 = new List<LogDetail>();
						list4.Add(item4);
						LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), list4);
						device.RefreshDevice();
						device.ProgressStatus = device.ProgressStatus == "Failed" ? "Failed" : "Success";
						device.IsAuthenticateSuccess = true;
						// After a successful login, the transient initialize-success flag is
						// cleared, leaving IsAuthenticateSuccess as the visible result.
						bool isInitializeSuccess = device.IsInitializeSuccess;
						if (isInitializeSuccess)
						{
							device.IsInitializeSuccess = false;
						}
					}
					else
					{
						LogDetail item5 = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
						List<LogDetail> list5 = new List<LogDetail>();
						list5.Add(item5);
						LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), list5);
						device.IsAuthenticateSuccess = false;
						device.IsInitializeSuccess = false;
						device.ProgressStatus = "Failed";
					}
				}
				else
				{
					LogDetail item6 = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));
					List<LogDetail> list6 = new List<LogDetail>();
					list6.Add(item6);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), list6);
					device.ProgressStatus = "Failed";
					device.IsInitializeSuccess = false;
					// A failed initialization leaves the camera marked as factory default, so it
					// still counts as uninitialized.
					bool isFactoryDefault = device.IsFactoryDefault;
					if (!isFactoryDefault)
					{
						device.IsFactoryDefault = true;
					}
				}
				device.LastOperate = "BtnInitialize";
			}
		}

		private void FilterAllDevice()
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			// The list is rebuilt as a new object rather than cleared, so the binding sees a new
			// reference when it is assigned to ListDevices.
			this.mydevices = new List<MyDevice>();
			object lockObj = Discover.lockObj;
			lock (lockObj)
			{
				foreach (Device current in Discover.GetInstance(false).devList)
				{
					// Entries the user dropped in the conflict dialog stay hidden on every
					// rebuild, because the list is regenerated from the discovery list each time.
					bool flag = this.Removedevices == null || this.Removedevices.Count == 0 || !this.Removedevices.Contains(current.Guid);
					if (flag)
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
						List<string> list = new List<string>();
						bool flag2 = this.mydevices != null && this.mydevices.Count > 0;
						if (flag2)
						{
							// A camera that shares a MAC address or IP address with one already
							// listed earlier from the file is locked out of selection and records
							// those earlier entries as conflicts. The MAC test needs a non-empty
							// address, so blank MACs never match each other, but the IP test has
							// no such guard.
							List<MyDevice> list2 = this.mydevices.FindAll((MyDevice x) => x.MacAddrUpper.Length > 0 && x.MacAddrUpper.Equals(current.MacAddrUpper) || x.IpAddr.Equals(current.IpAddr));
							bool flag3 = list2 != null && list2.Count > 0;
							if (flag3)
							{
								myDevice.IsAllowCheck = false;
								myDevice.IsSelected = false;
								foreach (MyDevice current2 in list2)
								{
									list.Add(current2.Guid);
								}
							}
						}
						bool flag4 = DeviceList.devList != null && DeviceList.devList.Count > 0;
						if (flag4)
						{
							// Any managed camera sharing the MAC or the IP blocks selection of
							// this entry, even when it turns out to be the same camera.
							List<Device> list3 = DeviceList.devList.FindAll((Device x) => x.MacAddrUpper.Equals(current.MacAddrUpper) || x.IpAddr.Equals(current.IpAddr));
							bool flag5 = list3 != null && list3.Count > 0;
							if (flag5)
							{
								myDevice.IsAllowCheck = false;
								myDevice.IsSelected = false;
								foreach (Device current3 in list3)
								{
									// An entry that matches an already managed camera on model,
									// MAC and IP counts as existing rather than conflicting. The
									// loop stops at that match, so conflicts added before it stay
									// in the list and those after it are not collected.
									bool flag6 = current3.Model.Equals(current.Model) && current3.MacAddrUpper.Equals(current.MacAddrUpper) && current3.IpAddr.Equals(current.IpAddr);
									if (flag6)
									{
										myDevice.IsExists = true;
										num++;
										break;
									}
									list.Add(current3.Guid);
								}
							}
						}
						bool flag7 = list != null && list.Count > 0;
						if (flag7)
						{
							myDevice.ConflictIds = list;
							bool flag8 = list != null && list.Count > 0;
							if (flag8)
							{
								myDevice.IsConflict = true;
								num2++;
							}
						}
						this.mydevices.Add(myDevice);
						bool flag9 = !current.IsSameSubnet && !current.IsFactoryDefault;
						if (flag9)
						{
							num3++;
						}
						bool isFactoryDefault = current.IsFactoryDefault;
						if (isFactoryDefault)
						{
							num5++;
						}
						bool flag10 = !current.Logined && !current.IsFactoryDefault;
						if (flag10)
						{
							num4++;
						}
					}
				}
			}
			this.m_AddCameraFromFileData.ListDevices = this.mydevices;
			this.m_AddCameraFromFileData.ExitCount = num;
			this.m_AddCameraFromFileData.ConflictCount = num2;
			this.m_AddCameraFromFileData.UninitializedCount = num5;
			this.m_AddCameraFromFileData.UnauthenticatedCount = num4;
			this.m_AddCameraFromFileData.NetWorkFaileCount = num3;
			this.UpdateSelected();
		}

		public void UpdateSelected()
		{
			this.m_AddCameraFromFileData.CountSelected = 0;
			// Device.DeviceCount is shared state that ends up equal to the number of selected
			// devices, or 0 when none is selected.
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
			// The format puts the selected count first, for example 3 selected of 10 listed gives
			// "3 / 10". The total is the visible list, while the selected count covers the whole
			// discovery list, including hidden entries.
			this.m_AddCameraFromFileData.SelectedCount = string.Format("{1} / {0}", this.m_AddCameraFromFileData.CountSelected, this.m_AddCameraFromFileData.ListDevices.Count);
		}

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
					// Every online camera that is not logged in, every online logged-in camera on
					// the local subnet, and every factory-default camera is selected. All others
					// are unselected, so the user's earlier selection is replaced.
					bool flag = current.Status.Equals(true) && current.Logined.Equals(false);
					bool flag2 = current.Status.Equals(true) && current.Logined.Equals(true) && current.IsSameSubnet.Equals(true);
					bool flag3 = current.Status.Equals(true) && current.Logined.Equals(false) && current.IsSameSubnet.Equals(false);
					bool flag4 = current.IsFactoryDefault.Equals(true);
					bool flag5 = flag || flag2 || flag3 || flag4;
					if (flag5)
					{
						if (!current.IsSelected)
						{
							current.IsSelected = true;
						}
						bool isMultipleDevsAuthenticate2 = Discover.GetInstance(false).IsMultipleDevsAuthenticate;
						if (!isMultipleDevsAuthenticate2)
						{
							Discover.GetInstance(false).IsMultipleDevsAuthenticate = true;
						}
					}
					else
					{
						bool isSelected2 = current.IsSelected;
						if (isSelected2)
						{
							current.IsSelected = false;
						}
					}
				}
			}
			bool isMultipleDevsAuthenticate3 = Discover.GetInstance(false).IsMultipleDevsAuthenticate;
			if (isMultipleDevsAuthenticate3)
			{
				IEnumerable<Device> source = Enumerable.Where<Device>(Discover.GetInstance(false).devList, delegate(Device s)
				{
					if (s.IsSelected)
					{
						bool flag6 = s.Status.Equals(true);
						if (flag6)
						{
							bool flag7 = s.Logined.Equals(false);
							if (flag7)
							{
								bool flag8 = s.IsSameSubnet.Equals(true);
								if (flag8)
								{
									return true;
								}
							}
						}
					}
					return false;
				});
				IEnumerable<Device> source2 = Enumerable.Where<Device>(Discover.GetInstance(false).devList, delegate(Device s)
				{
					if (s.IsSelected)
					{
						bool flag6 = s.Status.Equals(true);
						if (flag6)
						{
							bool flag7 = s.Logined.Equals(true);
							if (flag7)
							{
								bool flag8 = s.IsSameSubnet.Equals(true);
								if (flag8)
								{
									return true;
								}
							}
						}
					}
					return false;
				});
				IEnumerable<Device> source3 = Enumerable.Where<Device>(Discover.GetInstance(false).devList, delegate(Device s)
				{
					if (s.IsSelected)
					{
						bool flag6 = s.Status.Equals(true);
						if (flag6)
						{
							bool flag7 = s.Logined.Equals(false);
							if (flag7)
							{
								bool flag8 = s.IsSameSubnet.Equals(false);
								if (flag8)
								{
									return true;
								}
							}
						}
					}
					return false;
				});
				// Only selected online cameras are authenticated. The three groups do not overlap,
				// so no camera is logged in twice. Factory-default cameras selected above are not
				// logged in unless they also fall into a group.
				bool flag9 = Enumerable.Count<Device>(source) > 0 || Enumerable.Count<Device>(source2) > 0 || Enumerable.Count<Device>(source3) > 0;
				if (flag9)
				{
					foreach (Device current2 in source.Concat(source2).Concat(source3))
					{
						this.ChangeAuthenticateThread(guid, loginUserName, loginPassword, current2);
					}
				}
				// The multi-authenticate flag is reset only when it was set above. With no
				// qualifying camera, it keeps whatever value it had before.
				Discover.GetInstance(false).IsMultipleDevsAuthenticate = false;
			}
		}

		private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
		{
			// The Guid, user name, password and log Guid go to DeviceLogin as one array.
			this.DeviceLogin(new string[] { dvc.Guid, _UserName, _Password, guid.ToString() });
			return guid;
		}

		private void DeviceLogin(object obj)
		{
			string[] param = obj as string[];
			Device device = Enumerable.FirstOrDefault<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid == param[0]);
			if (device != null)
			{
				long ret = device.Login(param[1], param[2], true);
				bool flag = ret == 0L;
				if (flag)
				{
					device.LoginName = param[1];
					device.LoginPSWD = Device.Encrypt(param[2], device.MacAddrUpper, device.IpAddr);
					// The factory-default-password flag reflects whether the accepted password
					// equals this literal.
					bool flag2 = param[2].Equals("1234");
					if (flag2)
					{
						device.IsFactoryDefaultPassword = true;
					}
					else
					{
						device.IsFactoryDefaultPassword = false;
					}
					LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
					List<LogDetail> list = new List<LogDetail>();
					list.Add(item);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[3]), list);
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
					LogDetail item2 = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
					List<LogDetail> list2 = new List<LogDetail>();
					list2.Add(item2);
					LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[3]), list2);
					device.IsAuthenticateSuccess = false;
					device.ProgressStatus = "Failed";
				}
				device.LastOperate = "BtnAuth";
			}
		}

		public void Resolve(object sender, EventArgs e)
		{
			bool issel = false;
			Image image = sender as Image;
			MyDevice selectedDevice = image.DataContext as MyDevice;
			// A row that is not ticked is selected for the duration of the follow-up dialog, so
			// that dialog acts on it. It is unselected again afterwards through issel.
			bool flag = !selectedDevice.IsSelected;
			if (flag)
			{
				IEnumerable<Device> enumerable = Enumerable.Where<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid.Equals(selectedDevice.Guid));
				bool flag2 = enumerable != null;
				if (flag2)
				{
					foreach (Device current in enumerable)
					{
						current.IsSelected = true;
					}
				}
				selectedDevice.IsSelected = true;
				issel = true;
			}
			bool flag3 = image != null && image.Source != null;
			if (flag3)
			{
				// The action is chosen by the status icon's source path, so these strings must
				// match the resource file names used by the view.
				bool flag4 = image.Source.ToString().Contains("/Resource/Uninitialized.png");
				bool flag5 = image.Source.ToString().Contains("/Resource/network failure.png");
				bool flag6 = image.Source.ToString().Contains("/Resource/Unauthenticated.png");
				bool flag7 = image.Source.ToString().Contains("/Resource/Ready.png");
				bool isSelected = selectedDevice.IsSelected;
				if (isSelected)
				{
					bool flag9 = flag4;
					if (flag9)
					{
						Device.EventName = "InitializeNew";
						IDialogManager dialogManager = IoC.Get<IDialogManager>(null);
						dialogManager.ShowCustomDialog<InitializeViewModel>(LogInterface.GetDynamicResByKey("InitializeTitleinfoRes"));
					}
					bool flag10 = flag5;
					if (flag10)
					{
						Device.EventName = "IPAssignmentNew";
						IDialogManager dialogManager3 = IoC.Get<IDialogManager>(null);
						dialogManager3.ShowCustomDialog<IpAssignmentViewModel>(LogInterface.GetDynamicResByKey("IpassignRes"));
					}
					bool flag11 = flag7 | flag6;
					if (flag11)
					{
						// A Ready icon whose Tag is "Ready" needs no action. Returning here also
						// skips the unselect step and the conflict dialog.
						bool flag12 = image != null && image.Tag != null && image.Tag.Equals("Ready");
						if (flag12)
						{
							return;
						}
						Device.EventName = "AuthenticateNew";
						IDialogManager dialogManager4 = IoC.Get<IDialogManager>(null);
						dialogManager4.ShowCustomDialog<AuthenticateViewModel>(LogInterface.GetDynamicResByKey("AuthenticateRes"));
					}
				}
				bool flag13 = issel;
				if (flag13)
				{
					IEnumerable<Device> enumerable2 = Enumerable.Where<Device>(Discover.GetInstance(false).devList, (Device s) => s.Guid.Equals(selectedDevice.Guid));
					bool flag14 = enumerable2 != null;
					if (flag14)
					{
						foreach (Device current2 in enumerable2)
						{
							current2.IsSelected = false;
						}
					}
					selectedDevice.IsSelected = false;
				}
			}
			bool flag15 = selectedDevice != null && selectedDevice.ConflictIds != null && selectedDevice.ConflictIds.Count > 0;
			if (flag15)
			{
				// ResolvedevList is shared with the conflict dialog. It holds the clicked camera
				// first, then each conflicting managed camera, marked IndataBase, and each
				// conflicting file entry.
				DeviceList.ResolvedevList.Clear();
				selectedDevice.Status = true;
				selectedDevice.IsConflict = true;
				DeviceList.ResolvedevList.Add(selectedDevice);
				foreach (string Guid in selectedDevice.ConflictIds)
				{
					Device device = Enumerable.FirstOrDefault<Device>(DeviceList.devList, (Device x) => x.Guid.Equals(Guid));
					bool flag16 = device != null;
					if (flag16)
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
					MyDevice myDevice2 = Enumerable.FirstOrDefault<MyDevice>(this.mydevices, (MyDevice x) => x.Guid.Equals(Guid));
					bool flag17 = myDevice2 != null;
					if (flag17)
					{
						MyDevice myDevice3 = new MyDevice();
						myDevice3.ID = myDevice2.ID;
						myDevice3.Guid = myDevice2.Guid;
						myDevice3.Model = myDevice2.Model;
						myDevice3.IpAddr = myDevice2.IpAddr;
						myDevice3.MacAddr = myDevice2.MacAddr;
						myDevice3.Status = true;
						myDevice3.IndataBase = false;
						myDevice3.IsConflict = true;
						DeviceList.ResolvedevList.Add(myDevice3);
					}
				}
				IDialogManager dialogManager5 = IoC.Get<IDialogManager>(null);
				bool flag18 = dialogManager5.ShowCustomDialog<ConflictingCameraViewModel>(LogInterface.GetDynamicResByKey("AddCameraFileDiscoverTip")).Result.Equals(DialogResult.OK);
				if (flag18)
				{
					foreach (MyDevice current3 in DeviceList.ResolvedevList)
					{
						// Only file entries the user unticked in the conflict dialog are dropped.
						// Managed cameras (IndataBase) are never removed here.
						bool flag19 = !current3.IndataBase && !current3.Status;
						if (flag19)
						{
							this.Removedevices.Add(current3.Guid);
						}
					}
					this.FilterAllDevice();
					DeviceList.ResolvedevList.Clear();
					// Assigning an empty list first and then the rebuilt one forces the grid to
					// re-read the rows, even though mydevices was already assigned by
					// FilterAllDevice.
					this.m_AddCameraFromFileData.ListDevices = new List<MyDevice>();
					Thread.Sleep(1);
					this.m_AddCameraFromFileData.ListDevices = this.mydevices;
				}
			}
		}

		public void Back()
		{
			this.SetDialogResult(DialogResult.Cancel);
			// OpenAdvance 2 tells the caller to reopen the previous step. Cancel leaves it
			// untouched.
			DeviceList.OpenAdvance = 2;
		}

		public void Cancel()
		{
			this.SetDialogResult(DialogResult.Cancel);
		}

		public void Add()
		{
			// Each selected entry is copied into a new Device, so later changes in this dialog do
			// not reach the managed list.
			List<MyDevice> list = this.mydevices.FindAll((MyDevice x) => x.IsSelected);
			List<Device> list2 = new List<Device>();
			// This is the same list object, not a copy. Adding to it changes DeviceList.devList
			// directly, and the reassignment below only restores the reference.
			list2 = DeviceList.devList;
			string msg = string.Format("{0}{1}", list.Count, LogInterface.GetDynamicResByKey("LogCamerasAddRes"));
			// The summary log records the selected count as successful before any camera is added.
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
				list2.Add(device);
				LogDetail item = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogAddDeviceSuccessRes"));
				List<LogDetail> list3 = new List<LogDetail>();
				list3.Add(item);
				LogInterface.GetInstance().AddLogDetails(gid, list3);
			}
			bool flag = list2 != null && list2.Count > 0;
			if (flag)
			{
				DeviceList.devList = list2;
			}
			this.SetDialogResult(DialogResult.OK);
		}
	}
}
