/*
 * Tests camera discovery and the basic camera actions against simulated cameras described by a
 * small cameras file built in the field initializer. The constructor resets the shared Discover
 * instance and DeviceList before each test, and Dispose undoes that state. Search runs one network
 * scan and waits until it finishes, and several tests read the result back through later
 * GetInstance calls. Because that instance and DeviceList are static state, the class joins the
 * "IoC" collection, so xUnit never runs it in parallel with the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DeviceCLR;
using DiscoverCLR;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// Finding cameras and the camera actions every page builds on (002 Discover and Device),
    /// on the simulated cameras of a cameras file written here.
    /// </summary>
    [Collection("IoC")]
    public class DiscoverAndDeviceTests : IDisposable
    {
        /// <summary>
        /// Each row gives the fields named in the header line. The second row leaves the password
        /// empty, and the tests treat that camera as factory-default. Dispose disposes this object
        /// after every test.
        /// </summary>
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "# IP, MAC, model, firmware, host name, user, password",
            "192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.21, 02:00:00:00:00:21, CAM-200, 2.0.1, gate, admin, ");

        public DiscoverAndDeviceTests()
        {
            // xUnit builds a new instance for each test, so this reset runs before every test and
            // clears values left by an earlier one.
            DeviceList.ScanType = 0;
            // IsSameSubnet in the discovery test is judged against this address.
            Discover.GetInstance(true).CurrIP = "192.0.2.5";
            Discover.GetInstance().SetFilter(null);
        }

        public void Dispose()
        {
            // Clearing CurrIP keeps the address set in the constructor from reaching later tests
            // that share the instance.
            Discover.GetInstance(true).CurrIP = "";
            simulated.Dispose();
        }

        /// <summary>
        /// Runs a search to its end; returns the senders of ScanNetworkOrRefreshFinished.
        /// </summary>
        private static List<object> Search()
        {
            var discover = Discover.GetInstance();
            var senders = new List<object>();
            var finished = new ManualResetEventSlim();
            // Senders are added under a lock because the event can be raised on threads other than
            // the test thread.
            Discover.DiscoverFinishedHandler found = (sender, count) => { lock (senders) senders.Add(sender); };
            Discover.DiscoverFinished done = () => finished.Set();
            discover.ScanNetworkOrRefreshFinished += found;
            discover.ScanNetworkFinished += done;
            try
            {
                // StartDiscover must return true, and ScanNetworkFinished must then arrive within
                // 10 seconds. If either check fails, the finally block still runs.
                Assert.True(discover.StartDiscover());
                Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // Unsubscribing keeps these handlers from firing during later searches on the same
                // shared instance.
                discover.ScanNetworkOrRefreshFinished -= found;
                discover.ScanNetworkFinished -= done;
            }
            return senders;
        }

        [Fact]
        public void DiscoveryFillsDevListWithTheListedCamerasAndRaisesItsEvents()
        {
            var senders = Search();

            var devList = Discover.GetInstance().devList;
            // MacAddrUpper holds the MAC without colons. Sorting makes the check independent of
            // the order in which cameras answer.
            Assert.Equal(new[] { "020000000020", "020000000021" }, devList.Select(d => d.MacAddrUpper).OrderBy(m => m));
            // Two cameras produce three raises, and only the last one has a null sender.
            Assert.Equal(3, senders.Count);
            Assert.Null(senders.Last());
            Device factoryDefault = Discover.GetInstance().FindDevcByIP("192.0.2.21");
            Assert.True(factoryDefault.IsFactoryDefault);
            // This is true only because the constructor set CurrIP to an address in the cameras'
            // range.
            Assert.True(factoryDefault.IsSameSubnet);
            Assert.Equal("CAM-200", factoryDefault.Model);
        }

        [Fact]
        public void FileImportFindsOnlyTheListedCameras()
        {
            var discover = Discover.GetInstance(false);
            var finished = new ManualResetEventSlim();
            Discover.DiscoverFinished done = () => finished.Set();
            discover.ScanFileNetworkFinished += done;
            try
            {
                // The rows as the file import reads them: MAC without dashes, address from the file.
                discover.StartUpload(2);
                discover.UploadDevice(new DeviceItem { _model = "CAM-100", _Mac = "020000000020", _IP = "192.0.2.20", _IsHoneywell = true });
                // Neither this MAC nor this address appears in the cameras file, so no camera
                // answers for this row.
                discover.UploadDevice(new DeviceItem { _model = "CAM-900", _Mac = "0200000000FF", _IP = "192.0.2.99", _IsHoneywell = true });
                discover.StopUploadDevice();
                Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                discover.ScanFileNetworkFinished -= done;
            }

            // Only the row that matches a simulated camera ends up in devList.
            Device dev = Assert.Single(discover.devList);
            Assert.Equal("192.0.2.20", dev.IpAddr);
            Assert.Equal("CAM-100", dev.Model);
        }

        [Fact]
        public void CamerasJoinTheProgramsListBeforeAnyPageListensForIt()
        {
            // DeviceList.devList is static, so the old list is saved here and restored in the
            // finally block.
            var saved = DeviceList.devList;
            var cameras = new List<Device> { new Device { MacAddr = "020000000020", IpAddr = "192.0.2.20" } };
            int refreshed = 0;
            DeviceList.DataRefreshDelegate refresh = () => refreshed++;
            try
            {
                // This assignment happens with no subscriber, and it must not fail.
                DeviceList.devList = cameras;
                DeviceList.DataRefresh += refresh;
                DeviceList.devList = cameras;
            }
            finally
            {
                DeviceList.DataRefresh -= refresh;
                DeviceList.devList = saved;
            }
            // The count is exactly one, so only the assignment made after subscribing raised
            // DataRefresh.
            Assert.Equal(1, refreshed);
        }

        [Fact]
        public void LoginSucceedsWithTheRightPasswordOnly()
        {
            var dev = new Device { MacAddr = "020000000020", IpAddr = "192.0.2.20" };
            // A return of 0 means success. HostName is then filled from the camera's row in the
            // cameras file.
            Assert.Equal(0, dev.Login("admin", "Secret12", true));
            Assert.True(dev.Logined);
            Assert.Equal("lobby", dev.HostName);

            var wrong = new Device { MacAddr = "020000000020", IpAddr = "192.0.2.20" };
            // This password differs from the listed one only in its last character, and any
            // nonzero result counts as a failure.
            Assert.NotEqual(0, wrong.Login("admin", "Secret13"));
            Assert.False(wrong.Logined);
        }

        [Fact]
        public void AOneCharacterFirmwareVersionIsNotTheMakersOwn()
        {
            // A one-character version makes IsVVTKFirmware return true and a longer prefixed one
            // false. A bare Device with no login is enough for this check.
            Assert.True(new Device().IsVVTKFirmware("7"));
            Assert.False(new Device().IsVVTKFirmware("HW1.2"));
        }

        [Fact]
        public void InitializeSetsTheFirstPasswordOfAFactoryDefaultCamera()
        {
            var dev = new Device { MacAddr = "020000000021", IpAddr = "192.0.2.21" };
            // With the right user name, a factory-default camera answers with
            // ONVIFDevice.NotInitialized instead of 0.
            Assert.Equal(ONVIFDevice.NotInitialized, dev.Login("admin", "Secret34"));
            Assert.True(dev.IsFactoryDefault);

            Assert.Equal(0, dev.InitializeDevice("admin", "Secret34"));
            Assert.False(dev.IsFactoryDefault);
            Assert.Equal(0, dev.Login("admin", "Secret34"));
            // Only a factory-default camera takes a first password.
            Assert.NotEqual(0, dev.InitializeDevice("admin", "Other567"));
        }

        [Fact]
        public void SetNetworkConfigMovesTheCameraWhereDiscoveryThenSeesIt()
        {
            var dev = new Device { MacAddr = "020000000020", IpAddr = "192.0.2.20" };
            Assert.Equal(0, dev.Login("admin", "Secret12"));
            Func<string, NetWorkCfg> address = ip => new NetWorkCfg { _dhcp = false, _ip = ip, _subnetMask = "255.255.255.0", _defaultGateWay = "192.0.2.1" };

            // The last part is 300, which is above 255, so the address is rejected.
            Assert.NotEqual(0, dev.SetNetworkConfig(address("192.0.2.300")));
            // -4: the address is held by the other camera.
            Assert.Equal(-4, dev.SetNetworkConfig(address("192.0.2.21")));
            // Neither failed call changed IpAddr.
            Assert.Equal("192.0.2.20", dev.IpAddr);

            Assert.Equal(0, dev.SetNetworkConfig(address("192.0.2.50")));
            // A fresh search must see the camera at its new address. FindDevcByMac takes the colon
            // form of the MAC.
            Search();
            Assert.Equal("192.0.2.50", Discover.GetInstance().FindDevcByMac("02:00:00:00:00:20").IpAddr);
            // No camera answers at the old address any more.
            Assert.Null(Discover.GetInstance().FindDevcByIP("192.0.2.20"));
        }
    }
}
