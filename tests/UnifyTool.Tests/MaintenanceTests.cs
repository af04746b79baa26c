/*
 * Runs the Maintenance jobs against two simulated cameras and checks what each job leaves on the
 * Device: scan, relogin, firmware upgrade, log download, configuration import, reboot and reset,
 * and factory default. Each test builds its own logged-in Device through LoggedIn, so the tests
 * share only the Discover singleton and the simulated cameras. The constructor sets Discover's
 * CurrIP and Dispose clears it. Sharing the xUnit IoC collection keeps other classes that also set
 * CurrIP from running alongside these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using DeviceCLR;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.Maintenance.ViewModels;
using Xunit;
using static UnifyTool.Tests.SimulatedCameras;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The jobs of the Maintenance page (menu 0004) on simulated cameras. Its dialogs and log
    /// entries are WPF, so each job starts from the camera call its view model makes.
    /// </summary>
    [Collection("IoC")]
    public class MaintenanceTests : IDisposable
    {
        /// <summary>
        /// The tests read these values back: the address, the MAC as 020000000020, model CAM-100 or
        /// CAM-200, firmware 1.2.3, and host name lobby. Changing a field here breaks the matching
        /// assertions.
        /// </summary>
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.21, 02:00:00:00:00:21, CAM-200, 2.0.1, gate, admin, Secret12");

        public MaintenanceTests()
        {
            // Set before any camera call is made; Dispose puts it back to empty for the next class
            // in the collection.
            Discover.GetInstance().CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            Discover.GetInstance().CurrIP = "";
            simulated.Dispose();
        }

        /// <summary>
        /// Writes the lines into the simulated cameras' folder and returns the full path, which the
        /// firmware and backup tests hand to the camera as the file to upload.
        /// </summary>
        private string WriteFile(string name, params string[] lines)
        {
            string path = Path.Combine(simulated.Folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ScanUpdatesTheProgramsCamerasAndRefusesASecondScanWhileRunning()
        {
            // DeviceList.devList is static, so it is saved and put back in finally. moved carries
            // the first camera's MAC with a stale IP and gone carries a MAC that no simulated
            // camera has.
            var saved = DeviceList.devList;
            var moved = new Device { MacAddr = "020000000020", IpAddr = "192.0.2.99" };
            var gone = new Device { MacAddr = "0200000000FF", IpAddr = "192.0.2.98", Status = true };
            DeviceList.devList = new List<Device> { moved, gone };
            var discover = Discover.GetInstance(true);
            var finished = new ManualResetEventSlim();
            // Only a raise with a null sender sets finished; the wait ignores any other raise.
            Discover.DiscoverFinishedHandler handler = (sender, count) => { if (sender == null) finished.Set(); };
            discover.ScanNetworkOrRefreshFinished += handler;
            try
            {
                // The second call returns false because the first scan is still running; the scan
                // then has ten seconds to finish.
                Assert.True(discover.StartDiscover());
                Assert.False(discover.StartDiscover());
                Assert.True(finished.Wait(10000));
            }
            finally
            {
                discover.ScanNetworkOrRefreshFinished -= handler;
                DeviceList.devList = saved;
            }

            // The scan rewrote moved's IP to the address its camera answered from and set its
            // Status, and it cleared Status on gone.
            Assert.Equal("192.0.2.20", moved.IpAddr);
            Assert.True(moved.Status);
            Assert.False(gone.Status);
        }

        [Fact]
        public void RefreshStatusLogsInAgainWithTheStoredPasswordOnly()
        {
            // ReLogin with an empty argument logs in again using the stored LoginPSWD; 0 is
            // success.
            var dev = LoggedIn("020000000020", "192.0.2.20");
            Assert.Equal(0, dev.GetStateDevice());
            Assert.Equal(0, dev.ReLogin(""));

            // Stores a wrong password encrypted with the same MAC and IP arguments, so the relogin
            // fails and Logined goes false.
            dev.LoginPSWD = Device.Encrypt("Wrong123", dev.MacAddrUpper, dev.IpAddr);
            Assert.NotEqual(0, dev.ReLogin(""));
            Assert.False(dev.Logined);
        }

        [Fact]
        public void FirmwareUpgradeChangesTheVersionAndMarksTheDevice()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");

            // The file's one line names the model and the version. A CAM-100 image on this CAM-100
            // camera moves it to 1.3.0, sets both upgrade flags and records the button as
            // LastOperate.
            int result = new FirmwareUpgradeViewModel().UpgradeFirmware(dev, WriteFile("cam100.bin", "CAM-100,1.3.0"));

            Assert.Equal(0, result);
            Assert.Equal("1.3.0", dev.FirmwareVersion);
            Assert.True(dev.IsFirmwareUpgrade);
            Assert.True(dev.IsUpgradeFinished);
            Assert.Equal(nameof(DeviceEventName.BtnFirmwareUpgrade), dev.LastOperate);
        }

        [Fact]
        public void FirmwareOfAnotherModelIsRefused()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");

            // A CAM-200 image returns nonzero and keeps 1.2.3, yet IsUpgradeFinished is still set,
            // so that flag means the job ended, not that it succeeded.
            int result = new FirmwareUpgradeViewModel().UpgradeFirmware(dev, WriteFile("cam200.bin", "CAM-200,2.1.0"));

            Assert.NotEqual(0, result);
            Assert.Equal("1.2.3", dev.FirmwareVersion);
            Assert.False(dev.IsFirmwareUpgrade);
            Assert.True(dev.IsUpgradeFinished);
        }

        [Fact]
        public void DownloadLogsWritesATarIntoTheChosenFolderOnly()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            // The name is built from the upper-case MAC, the model and a timestamp, ending in
            // _log.tar.
            string file = Path.Combine(simulated.Folder, dev.MacAddrUpper + "_" + dev.Model + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_log.tar");

            Assert.Equal(0, dev.DownloadLogs(file));
            byte[] tar = File.ReadAllBytes(file);
            // A tar header begins with the first member's name and holds ustar at byte 257, so the
            // file is a real tar whose first member is system.log.
            Assert.Equal("system.log", Encoding.ASCII.GetString(tar, 0, 10));
            Assert.Equal("ustar", Encoding.ASCII.GetString(tar, 257, 5));

            // A path under a folder that does not exist returns nonzero.
            Assert.NotEqual(0, dev.DownloadLogs(Path.Combine(simulated.Folder, "missing", "x_log.tar")));
        }

        [Fact]
        public void ImportConfigurationNeedsTheBackupPassword()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            string hash;
            using (var sha = SHA256.Create())
            {
                // The backup's first line pairs UNIFYTOOL-CONFIG with the lower-case hex SHA-256
                // of its password, and the restore checks the given password against that hash.
                hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes("backup1")).Select(b => b.ToString("x2")));
            }
            string backup = WriteFile("backup.cfg", "UNIFYTOOL-CONFIG," + hash, "hostname=restored");

            // A wrong password leaves the host name at lobby; the right one applies
            // hostname=restored.
            Assert.NotEqual(0, dev.ResotreBackupConfiguration(backup, "wrong"));
            Assert.Equal("lobby", dev.HostName);
            Assert.Equal(0, dev.ResotreBackupConfiguration(backup, "backup1"));
            Assert.Equal("restored", dev.HostName);
        }

        [Fact]
        public void RebootAndRestoreSettingsKeepTheCameraReachableWithTheDefaultPassword()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            Assert.Equal(0, dev.Reboot());
            Assert.Equal(0, dev.Reset());

            // As RestoreViewModel.Apply does after a restore of settings.
            dev.LoginPSWD = new RestoreViewModel().Encrypt("1234", dev.MacAddrUpper, dev.IpAddr);

            // The relogin with that value succeeds, so after the simulated reset the camera
            // accepts the password that RestoreViewModel encrypts.
            Assert.Equal(0, dev.ReLogin(""));
            Assert.True(dev.Logined);
        }

        [Fact]
        public void FactoryDefaultLeavesTheCameraToBeInitialized()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");

            // After a factory default the program is logged out, and a login with the old
            // credentials returns NotInitialized and sets IsFactoryDefault.
            Assert.Equal(0, dev.FactoryDefault());

            Assert.False(dev.Logined);
            Assert.Equal(ONVIFDevice.NotInitialized, dev.Login("admin", "Secret12"));
            Assert.True(dev.IsFactoryDefault);
        }
    }
}
