using System;
using System.IO;
using DeviceCLR;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.Security.Core;
using Xunit;
using static UnifyTool.Tests.SimulatedCameras;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The jobs of the Security page (menu 0006) on simulated cameras. Its view models hold their
    /// views in fields, so under Mono each job starts from the settings and camera calls they make.
    /// </summary>
    [Collection("IoC")]
    public class SecurityTests : IDisposable
    {
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.30, 02:00:00:00:00:30, CAM-100, HW1.2.3, lobby, admin, Secret12",
            "192.0.2.31, 02:00:00:00:00:31, CAM-200, HW2.0.1, gate, admin, Secret12");
        private readonly string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Security.ini");

        public SecurityTests()
        {
            Discover.GetInstance().CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            Discover.GetInstance().CurrIP = "";
            simulated.Dispose();
            File.Delete(settings);
        }

        [Fact]
        public void ModuleRegistersTheSecurityScreenAsMenu0006()
        {
            var menu = new RecordingMenuService("{0} {1} {4}");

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
            var lobby = LoggedIn("020000000030", "192.0.2.30");
            var gate = LoggedIn("020000000031", "192.0.2.31");
            Assert.Equal("", lobby.CertificateState);

            Assert.NotEqual(0, lobby.SignCertificate(pkcs, "Wrong123", 365));
            Assert.Equal("", lobby.CertificateState);

            Assert.Equal(0, lobby.SignCertificate(pkcs, "CaPass12", 365));
            Assert.Equal(0, gate.SignCertificate(pkcs, "CaPass12", 10));

            Assert.Equal("1", lobby.CertificateState);
            Assert.Equal("0", gate.CertificateState);
            Assert.Equal(DateTime.Now.AddDays(365).ToString("yyyy-MM-dd"), lobby.CertificateValidityPeriod.Substring(13));
            Assert.Equal("1", LoggedIn("020000000030", "192.0.2.30").CertificateState);
        }
    }
}
