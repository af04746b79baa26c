using System;
using DeviceCLR;
using UnifyTool.Module.BasicSetting;
using Xunit;
using static UnifyTool.Tests.SimulatedCameras;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The 002 dialogs that change a camera's settings, on simulated cameras. Their view models
    /// hold their views and log through WPF resources, so each job starts from the camera calls
    /// its view model's worker makes, in its order and with the values it builds.
    /// </summary>
    [Collection("IoC")]
    public class CameraSettingsTests : IDisposable
    {
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.21, 02:00:00:00:00:21, CAM-200, 2.0.1, gate, admin, Secret12",
            "192.0.2.22, 02:00:00:00:00:22, CAM-300, 2.0.1, yard, admin, ",
            "198.51.100.30, 02:00:00:00:00:30, CAM-400, 2.0.1, remote, admin, Secret12");

        public CameraSettingsTests()
        {
            Discover.GetInstance().CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            Discover.GetInstance().CurrIP = "";
            simulated.Dispose();
        }

        /// <summary>
        /// The different-subnet call as IpAssignmentViewModel and DiffNtIpAssignViewModel make it.
        /// </summary>
        private static int AssignFromAnotherSubnet(Device dev, string ip, string pwd)
        {
            dev.LoginName = "admin";
            var discover = Discover.GetInstance();
            return dev.SetDiffSubnetCfg(discover.CurrIP, discover.GetMacByIPConfigByIp(discover.CurrIP), false, ip, "255.255.255.0", "192.0.2.1", pwd);
        }

        [Fact]
        public void InitializeGivesTheFirstPasswordAndTheProtocolChosen()
        {
            // InitializeViewModel.InitializeDevice with "HTTP and HTTPS": mode 1, ONVIF mode 0.
            var dev = new Device { MacAddr = "020000000022", IpAddr = "192.0.2.22" };
            Assert.Equal(0, dev.InitializeDevice("admin", "First9pass!"));
            Assert.Equal(0, dev.Login("admin", "First9pass!", false));
            dev.LoginName = "admin";
            dev.LoginPSWD = Device.Encrypt("First9pass!", dev.MacAddrUpper, dev.IpAddr);
            Assert.Equal(0, dev.SetHttpsSettings(new HttpsMode { port = 443, mode = 1, onvifMode = 0, streamMode = 0 }, dev.MacAddr));
            dev.RefreshDevice();

            Assert.False(dev.IsFactoryDefault);
            Assert.False(dev.IsOnVifMode);
            Assert.StartsWith("http://", dev.XAddr);
            // The page logs in again later with what it stored.
            Assert.Equal(0, new Device { MacAddr = "020000000022", IpAddr = "192.0.2.22", LoginName = "admin", LoginPSWD = dev.LoginPSWD }.ReLogin(""));
        }

        [Fact]
        public void ChangePasswordLeavesOnlyTheNewPasswordWorking()
        {
            // ChangePasswordViewModel.ChangePSWD: login with the current password, then the new one.
            var dev = LoggedIn("020000000020", "192.0.2.20", false);
            Assert.Equal(0, dev.Login(dev.LoginName, "Secret12"));
            Assert.Equal(0, dev.ModifyPassword("Changed7pass!"));
            dev.LoginPSWD = Device.Encrypt("Changed7pass!", dev.MacAddrUpper, dev.IpAddr);

            Func<string, int> login = pwd => new Device { MacAddr = "020000000020", IpAddr = "192.0.2.20" }.Login("admin", pwd);
            Assert.NotEqual(0, login("Secret12"));
            Assert.Equal(0, login("Changed7pass!"));
            Assert.Equal(0, dev.ReLogin(""));
        }

        [Fact]
        public void IpAssignmentFromAnotherSubnetMovesTheCameraWhereItIsFound()
        {
            var dev = new Device { MacAddr = "020000000030", IpAddr = "198.51.100.30" };
            Assert.NotEqual(0, dev.GetStateDevice());
            Assert.False(dev.IsSameSubnet);

            Assert.Equal(0, AssignFromAnotherSubnet(dev, "192.0.2.60", "Secret12"));
            // DiffNtIpAssignViewModel then sets DNS as the user the camera just took.
            Assert.Equal(0, dev.SetDNS(new DNSCfg { _primaryDNS = "192.0.2.1", _secondaryDNS = "" }));

            // The page's re-check after the assignment finds it here, on this subnet.
            var found = new Device { MacAddr = "020000000030" };
            Assert.Equal(0, found.GetStateDevice());
            Assert.Equal("192.0.2.60", found.IpAddr);
            Assert.True(found.IsSameSubnet);
        }

        [Fact]
        public void IpAssignmentIsRefusedForAWrongPasswordABadAddressOrOneInUse()
        {
            var dev = new Device { MacAddr = "020000000030", IpAddr = "198.51.100.30" };

            Assert.Equal(-2, AssignFromAnotherSubnet(dev, "192.0.2.60", "Secret13"));
            Assert.NotEqual(0, AssignFromAnotherSubnet(dev, "192.0.2", "Secret12"));
            // -4: another camera holds the address (the conflict the dialogs report).
            Assert.Equal(-4, AssignFromAnotherSubnet(dev, "192.0.2.21", "Secret12"));
            Assert.Equal("198.51.100.30", dev.IpAddr);
        }

        [Fact]
        public void GeneralSetupReachesTheCamera()
        {
            // GeneralSetupViewModel.SetDevcparam, section by section, then the host name edit.
            var dev = LoggedIn("020000000020", "192.0.2.20", false);
            Assert.Equal(0, dev.SetVideoFormate(true));
            Assert.True(dev.GetVideoFormate());

            var manual = new SYS_TIME { _year = 2030, _month = 6, _day = 15, _hour = 10, _minute = 20, _second = 30, _timeZone = "(GMT+01:00) Amsterdam", _daylightSaving = true };
            Assert.Equal(0, dev.SetSysTime(manual, true));
            Assert.Equal(0, dev.GetSysTime());
            Assert.Equal(new[] { 2030, 6, 15, 10 }, new[] { dev.sysTime._year, dev.sysTime._month, dev.sysTime._day, dev.sysTime._hour });
            Assert.Equal("(GMT+01:00) Amsterdam", dev.TimeZone);
            Assert.False(dev.sysTime._fromNTP);

            Assert.Equal(0, dev.SetSysTime(new SYS_TIME { _timeZone = "(GMT+01:00) Amsterdam" }, false));
            Assert.Equal(0, dev.SetNTP(new NTPCfg { _dhcp = false, _ntpServer = "clock.isc.org" }));
            Assert.Equal(0, dev.GetSysTime());
            Assert.True(dev.sysTime._fromNTP);
            Assert.Equal(0, dev.GetNTP());
            Assert.Equal("clock.isc.org", dev.NTPCnfg._ntpServer);

            Assert.Equal(0, dev.SetNetworkFailure(new NetworkFailure { bEnable = true, interval = 30, strHostIP = "192.0.2.1" }));
            NetworkFailure nfr = dev.GetNetworkFailure();
            Assert.Equal(new object[] { true, 30, "192.0.2.1" }, new object[] { nfr.bEnable, nfr.interval, nfr.strHostIP });

            Assert.Equal(0, dev.SetHostName("lobby-2"));
            dev.RefreshDevice();
            Assert.Equal("lobby-2", dev.HostName);

            // A blank time server and a malformed host address are refused.
            Assert.NotEqual(0, dev.SetNTP(new NTPCfg { _dhcp = false, _ntpServer = "" }));
            Assert.NotEqual(0, dev.SetNetworkFailure(new NetworkFailure { bEnable = true, interval = 30, strHostIP = "192.0.2" }));
        }

        [Fact]
        public void HttpsSettingsReachEachSelectedCamera()
        {
            // ONVIFHTTPViewModel.SetHTTPS per camera with "HTTPS only" on port 443.
            foreach (var dev in new[] { LoggedIn("020000000020", "192.0.2.20", false), LoggedIn("020000000021", "192.0.2.21", false) })
            {
                Assert.Equal(0, dev.SetHttpsSettings(new HttpsMode { port = 443, mode = 1, onvifMode = 1, streamMode = 1 }, dev.MacAddr));
                Assert.True(dev.IsOnVifMode);
                dev.RefreshDevice();
                Assert.StartsWith("https://", dev.XAddr);
            }
        }
    }
}
