/*
 * Checks that a Device raises ProgressStatusChanged only after its state has changed. Copies
 * records chosen fields at each raise, and each test compares the recorded sequence. The jobs
 * covered are initialize and login, firmware upgrade and certificate signing, a refresh after a
 * host name change, and a stream write that must raise nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DeviceCLR;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.Maintenance.ViewModels;
using Xunit;
using static UnifyTool.Tests.SimulatedCameras;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The pages copy a camera when it raises ProgressStatusChanged: each raise must already show
    /// the camera's new state.
    /// </summary>
    [Collection("IoC")]
    public class ProgressStatusTests : IDisposable
    {
        /// <summary>
        /// The second camera is the one the initialize test sets up from scratch.
        /// </summary>
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.22, 02:00:00:00:00:22, CAM-300, 2.0.1, yard, admin, ");

        public ProgressStatusTests()
        {
            Discover.GetInstance().CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            Discover.GetInstance().CurrIP = "";
            simulated.Dispose();
        }

        /// <summary>
        /// What a page copies of the camera at each raise, through the given fields.
        /// </summary>
        private static List<string> Copies(Device dev, Func<Device, string> copy)
        {
            var copies = new List<string>();
            // The handler reads the sender rather than dev and copies at once, so each entry shows
            // the state at the moment of the raise, prefixed by the progress text.
            dev.ProgressStatusChanged += (sender, progress) => copies.Add(progress + " " + copy((Device)sender));
            return copies;
        }

        [Fact]
        public void InitializeTellsTheLoginThroughItsSecondSuccess()
        {
            // InitializeViewModel.InitializeDevice: Success once initialized, again after the login.
            var dev = new Device { MacAddr = "020000000022", IpAddr = "192.0.2.22" };
            var copies = Copies(dev, d => d.Logined.ToString());
            Assert.Equal(0, dev.InitializeDevice("admin", "First9pass!"));
            dev.ProgressStatus = "Success";
            Assert.Equal(0, dev.Login("admin", "First9pass!", false));
            dev.RefreshDevice();
            dev.ProgressStatus = "Success";

            // There are three copies. The first Success comes before the login, so Logined is
            // false. The later two both see True, so the login is visible to every raise that
            // follows it.
            Assert.Equal(new[] { "Success False", "Success True", "Success True" }, copies);
        }

        [Fact]
        public void FirmwareUpgradeAndSigningTellTheirSuccessWithTheCameraReadBack()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            // Each copy is the firmware version and then the certificate state, which stays empty
            // until a certificate is signed.
            var copies = Copies(dev, d => d.FirmwareVersion + " " + d.CertificateState);
            string firmware = Path.Combine(simulated.Folder, "cam100.bin");
            File.WriteAllLines(firmware, new[] { "CAM-100,1.3.0" });

            Assert.Equal(0, new FirmwareUpgradeViewModel().UpgradeFirmware(dev, firmware));
            Assert.Equal(0, dev.SignCertificate(ONVIFDevice.GeneratePKCS("CaPass12"), "CaPass12", 365));

            // Each job raises Running and then Success. The upgrade's Success already shows 1.3.0,
            // and the signing's Success already shows state 1.
            Assert.Equal(new[] { "Running 1.2.3 ", "Success 1.3.0 ", "Running 1.3.0 ", "Success 1.3.0 1" }, copies);
        }

        [Fact]
        public void RefreshTellsThePagesWhatItRead()
        {
            // HostnameEditView.EditHostName: the name is set, then the page's camera is refreshed.
            var dev = LoggedIn("020000000020", "192.0.2.20");
            // A second Device for the same camera sets the name, so dev still holds the old one
            // until RefreshDevice reads it. Copies is attached only afterwards, so this set is not
            // recorded.
            Assert.Equal(0, LoggedIn("020000000020", "192.0.2.20").SetHostName("entrance"));
            var copies = Copies(dev, d => d.HostName);

            dev.RefreshDevice();

            // There is one raise, with an empty progress text and the new name, so a refresh
            // raises even without a status.
            Assert.Equal(new[] { " entrance" }, copies);
        }

        [Fact]
        public void AStreamWriteLeavesTheProgressAlone()
        {
            // DeviceGroupViewModel copies its rows on each raise; a stream write must not raise.
            var dev = LoggedIn("020000000020", "192.0.2.20");
            // The first profile's configuration is read and then written back unchanged.
            VideoProfile p = dev.GetProfile()[0];
            var copies = Copies(dev, d => d.HostName);
            EncodingConfiguration c = dev.GetVideoEncodingConfiguration(p.VideoProfileName, p.VideoProfileToken);

            Assert.Equal(0, dev.SetVideoEncodingConfiguration(p.VideoProfileName, p.VideoProfileToken, c));

            Assert.Empty(copies);
            // Nothing is copied and ProgressStatus stays empty, so the write succeeds without any
            // raise.
            Assert.Equal("", dev.ProgressStatus);
        }
    }
}
