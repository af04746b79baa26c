using System;
using System.Collections.Generic;
using System.IO;
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.Security.Core;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The jobs of the Security page (menu 0006) on simulated cameras. Its view models hold their
    /// views in fields, so under Mono each job starts from the settings and camera calls they make.
    /// </summary>
    [Collection("IoC")]
    public class SecurityTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sec-" + Guid.NewGuid().ToString("N"));
        private readonly string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Security.ini");

        public SecurityTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "cameras.txt"), new[]
            {
                "192.0.2.30, 02:00:00:00:00:30, CAM-100, HW1.2.3, lobby, admin, Secret12",
                "192.0.2.31, 02:00:00:00:00:31, CAM-200, HW2.0.1, gate, admin, Secret12",
            });
            Environment.SetEnvironmentVariable("UNIFYTOOL_CAMERAS", Path.Combine(folder, "cameras.txt"));
            Discover.GetInstance().CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            Discover.GetInstance().CurrIP = "";
            Environment.SetEnvironmentVariable("UNIFYTOOL_CAMERAS", null);
            Directory.Delete(folder, true);
            File.Delete(settings);
        }

        private static Device LoggedInCamera(string ip, string mac)
        {
            var dev = new Device { MacAddr = mac, IpAddr = ip, LoginName = "admin" };
            dev.LoginPSWD = Device.Encrypt("Secret12", dev.MacAddrUpper, dev.IpAddr);
            Assert.Equal(0, dev.Login("admin", "Secret12", true));
            return dev;
        }

        private class MenuService : IMenuService
        {
            public readonly List<string> Items = new List<string>();

            public NavigationMenuItem RegisterMenuItem<T>(Func<string> caption, ToolTipInfo toolTip, MenuIcon menuIcon = null, string menuId = null, NavigationMenuItem parentMenuItem = null) where T : Screen
            {
                Items.Add(typeof(T).Name + " " + menuId + " " + (menuIcon as ResourceIcon)?.ResourceName);
                return new NavigationMenuItem { Id = menuId };
            }

            public void RefreshMenuItems()
            {
            }

            public bool IsCollapsible()
            {
                return false;
            }
        }

        [Fact]
        public void ModuleRegistersTheSecurityScreenAsMenu0006()
        {
            var menu = new MenuService();

            new SecurityModule(menu).Activate();

            Assert.Equal(new[] { "SecurityViewModel 0006 SecurityIcon" }, menu.Items);
        }

        /// <summary>
        /// Generate and import keep the CA as the settings file's name and Base64 bytes; the bytes
        /// open only with the CA's password, so an import with another password is refused.
        /// </summary>
        [Fact]
        public void GeneratedCAIsKeptAndOpensOnlyWithItsPassword()
        {
            Assert.True(ConfigDataHelper.SaveSettings("SiteA", Convert.ToBase64String(ONVIFDevice.GeneratePKCS("CaPass12"))));

            ConfigDataHelper.GetSettings();

            Assert.Equal("SiteA", ConfigDataHelper.SettingVals["SecurityNameKey"]);
            byte[] pfx = Convert.FromBase64String(ConfigDataHelper.SettingVals["SecurityValueKey"]);
            Assert.True(ONVIFDevice.ImportPKCS(pfx, "CaPass12"));
            Assert.False(ONVIFDevice.ImportPKCS(pfx, "Wrong123"));
        }

        [Fact]
        public void WithNoCAOrARemovedOneBothKeysReadEmpty()
        {
            ConfigDataHelper.GetSettings();
            Assert.Equal("", ConfigDataHelper.SettingVals["SecurityNameKey"]);

            ConfigDataHelper.SaveSettings("SiteA", "AAAA");
            Assert.True(ConfigDataHelper.SaveSettings("", ""));
            ConfigDataHelper.GetSettings();

            Assert.Equal("", ConfigDataHelper.SettingVals["SecurityNameKey"]);
            Assert.Equal("", ConfigDataHelper.SettingVals["SecurityValueKey"]);
        }

        /// <summary>
        /// As IssueCertificateViewModel does for each selected, logged-in camera: the stored CA
        /// signs the camera's certificate for the days given, and the camera's certificate state
        /// follows; a wrong CA password issues nothing.
        /// </summary>
        [Fact]
        public void IssuingCertificatesSetsEachCamerasCertificateState()
        {
            ConfigDataHelper.SaveSettings("SiteA", Convert.ToBase64String(ONVIFDevice.GeneratePKCS("CaPass12")));
            ConfigDataHelper.GetSettings();
            byte[] pkcs = Convert.FromBase64String(ConfigDataHelper.SettingVals["SecurityValueKey"]);
            var lobby = LoggedInCamera("192.0.2.30", "020000000030");
            var gate = LoggedInCamera("192.0.2.31", "020000000031");
            Assert.Equal("", lobby.CertificateState);

            Assert.NotEqual(0, lobby.SignCertificate(pkcs, "Wrong123", 365));
            Assert.Equal("", lobby.CertificateState);

            Assert.Equal(0, lobby.SignCertificate(pkcs, "CaPass12", 365));
            Assert.Equal(0, gate.SignCertificate(pkcs, "CaPass12", 10));

            Assert.Equal("1", lobby.CertificateState);
            Assert.Equal("0", gate.CertificateState);
            Assert.Equal(DateTime.Now.AddDays(365).ToString("yyyy-MM-dd"), lobby.CertificateValidityPeriod.Substring(13));
            Assert.Equal("1", LoggedInCamera("192.0.2.30", "020000000030").CertificateState);
        }
    }
}
