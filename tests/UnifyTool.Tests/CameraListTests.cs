using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.CameraManage.Core;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The camera list and the ways to add cameras (002 DeviceList and the searches the add
    /// dialogs start; 011 Camera Manager). The page and the dialogs hold WPF views, so under Mono
    /// each job starts from the DeviceList settings their dialogs leave.
    /// </summary>
    [Collection("IoC")]
    public class CameraListTests : IDisposable
    {
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.30, 02:00:00:00:00:30, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.31, 02:00:00:00:00:31, CAM-200, 2.0.1, gate, admin, Secret12, , , Acme",
            "192.0.2.40, 02:00:00:00:00:40, CAM-300, 3.0.0, yard, admin, Secret12",
            "192.0.2.50, 02:00:00:00:00:50, CAM-300, 3.0.0, new, admin, ");

        public CameraListTests()
        {
            Discover.GetInstance(true).CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            DeviceList.ScanType = 0;
            DeviceList.ChkIP = false;
            DeviceList.ChkPort = false;
            DeviceList.StartIP = DeviceList.EndIP = DeviceList.StartPort = DeviceList.EndPort = null;
            DeviceList.InitializeUser = DeviceList.InitializePassWord = null;
            Discover.GetInstance(true).CurrIP = "";
            simulated.Dispose();
        }

        /// <summary>
        /// Runs a new search as the add dialogs start it and returns the addresses found.
        /// </summary>
        private static string[] Search()
        {
            var discover = Discover.GetInstance(true);
            var finished = new ManualResetEventSlim();
            Discover.DiscoverFinished done = () => finished.Set();
            discover.ScanNetworkFinished += done;
            try
            {
                Assert.True(discover.StartDiscover());
                Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                discover.ScanNetworkFinished -= done;
            }
            return discover.devList.Select(d => d.IpAddr).OrderBy(ip => ip).ToArray();
        }

        [Fact]
        public void CameraManagerIsMenu0001()
        {
            var menu = new RecordingMenuService("{5} {1} {2} {3} {4}");

            new CameraManageModule(menu).Activate();

            Assert.Equal(new[] { "UnifyTool.Module.CameraManage.ViewModels.CameraManageViewModel 0001 Camera Manager Camera Manager CameraManagerIcon" }, menu.Items);
            Assert.Equal(101, menu.MenuItems[0].Index);
        }

        [Fact]
        public void AutoDiscoveryFindsTheChosenBrandInThatSearchOnly()
        {
            // AdSettingAutoDis leaves the brand in DeviceList.FilterBrand; the add dialog's scan
            // hands it to Discover.
            Discover.GetInstance().SetFilter("Non-Honeywell");
            Assert.Equal(new[] { "192.0.2.31" }, Search());

            Discover.GetInstance().SetFilter("Honeywell");
            Assert.Equal(new[] { "192.0.2.30", "192.0.2.40", "192.0.2.50" }, Search());

            // A later search that sets no brand, as the address add dialog's, finds both.
            Assert.Equal(4, Search().Length);
        }

        [Fact]
        public void AddingByAddressFindsOnlyTheRangeAndPorts()
        {
            // As AdSettingIPDis leaves them: a range .30-.35, port 80 (the cameras answer on it).
            DeviceList.ScanType = 1;
            DeviceList.StartIP = "192.0.2.30";
            DeviceList.EndIP = "192.0.2.35";
            DeviceList.ChkIP = true;
            DeviceList.StartPort = "80";
            Assert.Equal(new[] { "192.0.2.30", "192.0.2.31" }, Search());

            // Without the range box only the start address is asked.
            DeviceList.ChkIP = false;
            Assert.Equal(new[] { "192.0.2.30" }, Search());

            // A port range the cameras don't answer on finds none.
            DeviceList.StartPort = "443";
            DeviceList.EndPort = "450";
            DeviceList.ChkPort = true;
            Assert.Empty(Search());
        }

        [Fact]
        public void AddingByAddressInitializesAFactoryDefaultCameraAsTheSettingsSay()
        {
            DeviceList.ScanType = 1;
            DeviceList.StartIP = "192.0.2.50";
            DeviceList.StartPort = "80";
            DeviceList.InitializeUser = "admin";
            DeviceList.InitializePassWord = "First9pass!";
            Assert.Equal(new[] { "192.0.2.50" }, Search());

            // AddCameraFromIPViewModel.Init hands InitializeDevice1 the settings' user and password.
            Device found = Discover.GetInstance().devList[0];
            Assert.True(found.IsFactoryDefault);
            Assert.Equal(0, found.InitializeDevice(DeviceList.InitializeUser, DeviceList.InitializePassWord));
            Assert.Equal(0, found.Login(DeviceList.InitializeUser, DeviceList.InitializePassWord, false));
        }

        [Fact]
        public void BackReopensTheSettingsOfItsDialogOnly()
        {
            var states = new List<int>();
            DeviceList.OpenAdvanceSettingDelegate reopen = state => states.Add(state);
            DeviceList.OpenAdvanceSetting += reopen;
            try
            {
                DeviceList.OpenAdvance = 1;
                DeviceList.OpenAdvance = 2;
                // Only 0 (auto discovery), 1 (address) and 2 (file) open a dialog.
                DeviceList.OpenAdvance = 3;
                DeviceList.OpenAdvance = -1;
            }
            finally
            {
                DeviceList.OpenAdvanceSetting -= reopen;
            }

            Assert.Equal(new[] { 1, 2 }, states);
            Assert.Equal(2, DeviceList.OpenAdvance);
        }
    }
}
