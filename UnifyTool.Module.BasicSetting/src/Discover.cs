using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using DiscoverCLR;
using UnifyTool.Module.BasicSetting.Data;

namespace UnifyTool.Module.BasicSetting
{
    /// <summary>
    /// Finds the cameras (through the camera SDK's discovery) and keeps the devices found in
    /// devList. Searches and file imports run on a background thread and report through the
    /// ScanNetwork… and ScanFileNetwork… events; devList is read and changed under lockObj.
    /// </summary>
    public class Discover
    {
        /// <summary>
        /// sender is the device just found or refreshed, or null when the whole list changed;
        /// devCount is the number of devices found so far.
        /// </summary>
        public delegate void DiscoverFinishedHandler(object sender, int devCount);

        public delegate void DiscoverFinished();

        /// <summary>
        /// Raised for each device a search finds, then once with a null sender when it ends.
        /// </summary>
        public event DiscoverFinishedHandler ScanNetworkOrRefreshFinished;

        /// <summary>
        /// Raised when a search has ended (not when it was stopped).
        /// </summary>
        public event DiscoverFinished ScanNetworkFinished;

        /// <summary>
        /// Raised for each device of a file import that answers.
        /// </summary>
        public event DiscoverFinishedHandler ScanFileNetworkOrRefreshFinished;

        /// <summary>
        /// Raised when a file import has ended.
        /// </summary>
        public event DiscoverFinished ScanFileNetworkFinished;

        /// <summary>
        /// Guards devList.
        /// </summary>
        public static object lockObj = new object();

        /// <summary>
        /// How long a search waits for the cameras' answers, in ms.
        /// </summary>
        private const int ProbeTime = 1000;

        private static Discover instance;

        private bool stopping;
        private string filterBrand;
        private List<DeviceItem> uploadItems = new List<DeviceItem>();

        private Discover()
        {
            devList = new List<Device>();
            skipdevList = new List<Device>();
            CurrIP = "";
        }

        public static Discover GetInstance()
        {
            lock (lockObj)
            {
                if (instance == null)
                {
                    instance = new Discover();
                }
                return instance;
            }
        }

        /// <summary>
        /// With bNewList set (and no search running) the devices found before are dropped, so the
        /// next search starts a new list.
        /// </summary>
        public static Discover GetInstance(bool bNewList)
        {
            Discover discover = GetInstance();
            lock (lockObj)
            {
                if (bNewList && !discover.devRunning)
                {
                    discover.devList.Clear();
                }
            }
            return discover;
        }

        #region State

        /// <summary>
        /// The devices found.
        /// </summary>
        public List<Device> devList { get; private set; }

        /// <summary>
        /// Devices a page has set aside from its operation.
        /// </summary>
        public List<Device> skipdevList { get; private set; }

        /// <summary>
        /// True while a search, refresh or file import runs.
        /// </summary>
        public bool devRunning { get; private set; }

        /// <summary>
        /// The computer's address the program works from; "" until chosen.
        /// </summary>
        public string CurrIP { get; set; }

        /// <summary>
        /// The pages' note of whether an operation was started for one device or for the
        /// selection.
        /// </summary>
        public bool IsSingleDevsAuthenticate { get; set; }
        public bool IsMultipleDevsAuthenticate { get; set; }
        public bool IsSingleDevsChngPwd { get; set; }
        public bool IsMultipleDevsChngPwd { get; set; }
        public bool IsSingleDevsGeneralSetting { get; set; }
        public bool IsMultipleDevsGeneralSetting { get; set; }
        public bool IsSingleDevsHttps { get; set; }
        public bool IsMultipleDevsHttps { get; set; }
        public bool IsSingleDevsIPAssignment { get; set; }
        public bool IsMultipleDevsIPAssignment { get; set; }
        public bool IsSingleDevsVideoStream { get; set; }
        public bool IsMultipleDevsVideoStream { get; set; }

        /// <summary>
        /// The MAC (upper case) of the device a single-device HTTPS setting is for.
        /// </summary>
        public string SingleDevsHttpsMacAddress { get; set; }

        #endregion

        #region Search

        /// <summary>
        /// Limits the next search to a brand: "Honeywell", "Non-Honeywell"; anything else finds
        /// all.
        /// </summary>
        public void SetFilter(string brand)
        {
            filterBrand = brand;
        }

        /// <summary>
        /// Starts a search in the background; false when one is already running. With
        /// DeviceList.ScanType 1 only cameras in DeviceList's address and port range are kept.
        /// </summary>
        public bool StartDiscover()
        {
            lock (lockObj)
            {
                if (devRunning)
                {
                    return false;
                }
                devRunning = true;
                stopping = false;
            }
            new Thread(Search) { IsBackground = true, Name = "Discover" }.Start();
            return true;
        }

        /// <summary>
        /// Ends the running search; the devices found so far stay and no finished event is raised.
        /// </summary>
        public void StopDiscover()
        {
            stopping = true;
        }

        /// <summary>
        /// Asks the devices in devList for their state again, in the background, then raises
        /// ScanNetworkOrRefreshFinished with a null sender.
        /// </summary>
        public void RefreshDevices()
        {
            lock (lockObj)
            {
                if (devRunning)
                {
                    return;
                }
                devRunning = true;
            }
            new Thread(() =>
            {
                DeviceItem[] items = DeviceSearch.Search(LocalIP);
                lock (lockObj)
                {
                    UpdateDevices(devList, items);
                }
                UpdateDevices(DeviceList.devList.ToList(), items);
                devRunning = false;
                ScanNetworkOrRefreshFinished?.Invoke(null, devList.Count);
            }) { IsBackground = true, Name = "Discover" }.Start();
        }

        private void Search()
        {
            for (int waited = 0; waited < ProbeTime && !stopping; waited += 100)
            {
                Thread.Sleep(100);
            }
            string localIp = LocalIP;
            DeviceItem[] items = DeviceSearch.Search(localIp);
            var found = new List<Device>();
            foreach (DeviceItem item in items.Where(Wanted))
            {
                if (stopping)
                {
                    break;
                }
                Device dev;
                lock (lockObj)
                {
                    dev = devList.FirstOrDefault(d => d.MacAddrUpper == item._Mac.ToUpper());
                }
                if (dev != null)
                {
                    dev.Update(item);
                }
                else
                {
                    dev = new Device(item);
                    lock (lockObj)
                    {
                        devList.Add(dev);
                        dev.ID = devList.Count;
                    }
                }
                found.Add(dev);
                ScanNetworkOrRefreshFinished?.Invoke(dev, found.Count);
            }
            filterBrand = null;
            if (stopping)
            {
                devRunning = false;
                return;
            }
            lock (lockObj)
            {
                devList.RemoveAll(d => !found.Contains(d));
                for (int i = 0; i < devList.Count; i++)
                {
                    devList[i].ID = i + 1;
                }
            }
            UpdateDevices(DeviceList.devList.ToList(), items);
            devRunning = false;
            ScanNetworkOrRefreshFinished?.Invoke(null, found.Count);
            ScanNetworkFinished?.Invoke();
        }

        /// <summary>
        /// The brand filter, and with ScanType 1 the address and port range of DeviceList.
        /// </summary>
        private bool Wanted(DeviceItem item)
        {
            if (filterBrand == "Honeywell" && !item._IsHoneywell || filterBrand == "Non-Honeywell" && item._IsHoneywell)
            {
                return false;
            }
            if (DeviceList.ScanType != 1)
            {
                return true;
            }
            uint ip = ToNumber(item._IP);
            uint start = ToNumber(DeviceList.StartIP);
            uint end = DeviceList.ChkIP ? ToNumber(DeviceList.EndIP) : start;
            int startPort, endPort;
            if (!int.TryParse(DeviceList.StartPort, out startPort))
            {
                startPort = 0;
                endPort = 65535;
            }
            else if (!DeviceList.ChkPort || !int.TryParse(DeviceList.EndPort, out endPort))
            {
                endPort = startPort;
            }
            return ip >= start && ip <= end && item._port >= startPort && item._port <= endPort;
        }

        private static uint ToNumber(string ip)
        {
            IPAddress address;
            if (ip == null || !IPAddress.TryParse(ip.Trim(), out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return 0;
            }
            return BitConverter.ToUInt32(address.GetAddressBytes().Reverse().ToArray(), 0);
        }

        /// <summary>
        /// Brings the devices up to what the search saw: a camera that answered takes its address
        /// and state, one that did not is offline.
        /// </summary>
        private static void UpdateDevices(IEnumerable<Device> devices, DeviceItem[] items)
        {
            foreach (Device dev in devices)
            {
                DeviceItem item = items.FirstOrDefault(i => i._Mac.ToUpper() == dev.MacAddrUpper);
                if (item != null)
                {
                    dev.Update(item);
                }
                else
                {
                    dev.Status = false;
                }
            }
        }

        #endregion

        #region File import

        /// <summary>
        /// Starts a file import of count cameras: devList is emptied for the cameras of the file.
        /// </summary>
        public void StartUpload(int count)
        {
            lock (lockObj)
            {
                devRunning = true;
                devList.Clear();
                uploadItems = new List<DeviceItem>(count);
            }
        }

        /// <summary>
        /// Adds a camera of the file to the import.
        /// </summary>
        public void UploadDevice(DeviceItem item)
        {
            lock (lockObj)
            {
                uploadItems.Add(item);
            }
        }

        /// <summary>
        /// Asks each camera of the import, in the background. Those that answer join devList
        /// (ScanFileNetworkOrRefreshFinished for each), then ScanFileNetworkFinished is raised.
        /// </summary>
        public void StopUploadDevice()
        {
            List<DeviceItem> items;
            lock (lockObj)
            {
                items = uploadItems;
                uploadItems = new List<DeviceItem>();
            }
            new Thread(() =>
            {
                string localIp = LocalIP;
                foreach (DeviceItem fileItem in items)
                {
                    DeviceItem item = DeviceSearch.Probe(fileItem, localIp);
                    if (item == null)
                    {
                        continue;
                    }
                    lock (lockObj)
                    {
                        if (devList.Any(d => d.MacAddrUpper == item._Mac.ToUpper()))
                        {
                            continue;
                        }
                    }
                    Device dev = new Device(item);
                    lock (lockObj)
                    {
                        devList.Add(dev);
                        dev.ID = devList.Count;
                    }
                    ScanFileNetworkOrRefreshFinished?.Invoke(dev, devList.Count);
                }
                devRunning = false;
                ScanFileNetworkFinished?.Invoke();
            }) { IsBackground = true, Name = "DiscoverUpload" }.Start();
        }

        #endregion

        #region Lookups

        /// <summary>
        /// CurrIP, or the computer's address when none is chosen.
        /// </summary>
        internal string LocalIP
        {
            get { return string.IsNullOrEmpty(CurrIP) ? GetLocalIP() : CurrIP; }
        }

        /// <summary>
        /// The first IPv4 address of a working network adapter; 127.0.0.1 when there is none.
        /// </summary>
        public string GetLocalIP()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address.Address.ToString();
                    }
                }
            }
            return "127.0.0.1";
        }

        /// <summary>
        /// The MAC (12 hex digits) of the computer's adapter with address ip; "" when none has it.
        /// </summary>
        public string GetMacByIPConfigByIp(string ip)
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == ip))
                {
                    return nic.GetPhysicalAddress().ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// The device in devList with address ip, or null.
        /// </summary>
        public Device FindDevcByIP(string ip)
        {
            lock (lockObj)
            {
                return devList.FirstOrDefault(d => d.IpAddr == ip);
            }
        }

        /// <summary>
        /// The device in devList with that MAC (any case, with or without separators), or null.
        /// </summary>
        public Device FindDevcByMac(string mac)
        {
            string key = (mac ?? "").Replace(":", "").Replace("-", "").ToUpper();
            lock (lockObj)
            {
                return devList.FirstOrDefault(d => d.MacAddrUpper == key);
            }
        }

        #endregion
    }
}
