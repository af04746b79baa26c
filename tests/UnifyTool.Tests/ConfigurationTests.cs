/*
 * Tests the Configuration page's jobs on two simulated cameras: uploading, listing and removing
 * analytics packages, reading licence status and trying activation, and editing smart and cell
 * motion regions per sensor. xUnit builds a new instance per test, so each test gets its own
 * simulated set, freshly written package files and CurrIP set by the constructor; Dispose clears
 * CurrIP and disposes the set. The IoC collection keeps these tests from running in parallel with
 * the others that change the same shared Discover instance. Most tests get their device from the
 * statically imported LoggedIn helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceCLR;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.Configuration.ViewModels;
using Xunit;
using static UnifyTool.Tests.SimulatedCameras;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The jobs of the Configuration page (menu 0003) on simulated cameras. Its view models and
    /// dialogs are WPF, so each job starts from the camera calls its view model makes.
    /// </summary>
    [Collection("IoC")]
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// The second camera is the one EachSensorOfAMultisensorCameraKeepsItsOwnRegions expects to
        /// report four motion tokens.
        /// </summary>
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.22, 02:00:00:00:00:22, MULTI-400, 1.0.7, yard, admin, Secret12, , 4");

        public ConfigurationTests()
        {
            // The package name and version that tests read back come from these contents, e.g.
            // Counting and 1.0.
            File.WriteAllText(Package("counting.pkg"), "Counting,1.0");
            File.WriteAllText(Package("loitering.pkg"), "Loitering,2.0");
            // Dispose resets CurrIP to empty so later tests in the collection do not inherit this
            // address.
            Discover.GetInstance().CurrIP = "192.0.2.5";
        }

        public void Dispose()
        {
            Discover.GetInstance().CurrIP = "";
            simulated.Dispose();
        }

        /// <summary>
        /// Package files sit in the simulated set's folder, next to the cameras it serves.
        /// </summary>
        private string Package(string name)
        {
            return Path.Combine(simulated.Folder, name);
        }

        /// <summary>
        /// Corners run top-left, top-right, bottom-right, bottom-left, so index 2 is the far
        /// corner: Square(25, 20, 50)[2] is (75, 70), and index 1 is (left + size, top).
        /// </summary>
        private static Point[] Square(float left, float top, float size)
        {
            return new[]
            {
                new Point { _x = left, _y = top }, new Point { _x = left + size, _y = top },
                new Point { _x = left + size, _y = top + size }, new Point { _x = left, _y = top + size }
            };
        }

        [Fact]
        public void ALoggedInCameraIsListedWithItsPackages()
        {
            // The upload uses one login and the check a second one, so the package must persist on
            // the camera rather than in the Device object.
            Assert.Equal(0, LoggedIn("020000000020", "192.0.2.20").UploadVAPackage(Package("counting.pkg")));

            var listed = LoggedIn("020000000020", "192.0.2.20");

            VAPackage package = Assert.Single(listed.VAPackage);
            Assert.Equal("Counting", package.Name);
            Assert.Equal("1.0", package.Version);
            Assert.Equal("Eval", package.Status);
        }

        [Fact]
        public void AnUploadedPackageIsInstalledAndABadFileIsRefused()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");

            Assert.Equal(0, dev.UploadVAPackage(Package("loitering.pkg")));
            Assert.Equal("Success", dev.ProgressStatus);
            Assert.Equal("Loitering", Assert.Single(dev.VAPackage).Name);

            // An empty package is refused, and ProgressStatus changes from Success to Failed.
            File.WriteAllText(Package("empty.pkg"), "");
            Assert.NotEqual(0, dev.UploadVAPackage(Package("empty.pkg")));
            Assert.Equal("Failed", dev.ProgressStatus);
        }

        [Fact]
        public void EveryChosenPackageOfADeviceIsRemoved()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            dev.UploadVAPackage(Package("counting.pkg"));
            dev.UploadVAPackage(Package("loitering.pkg"));

            // The GUIDs are copied first so the loop does not enumerate VAPackage while the
            // removals empty it.
            foreach (string guid in dev.VAPackage.Select(p => p.GUID).ToList())
            {
                Assert.Equal(0, dev.RemoveVAPackage(guid));
            }

            Assert.Empty(dev.VAPackage);
            // Removing a GUID the camera does not hold is refused.
            Assert.NotEqual(0, dev.RemoveVAPackage(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void LicenceStatusIsReadByMacWithoutALogin()
        {
            LoggedIn("020000000020", "192.0.2.20").UploadVAPackage(Package("counting.pkg"));

            // A bare Device with no login reads status by MAC alone; a MAC no camera has gives
            // null.
            VAPackage[] packages = new Device().GetLicenseStatus("020000000020");

            Assert.Equal("Counting", Assert.Single(packages).Name);
            Assert.Null(new Device().GetLicenseStatus("0200000000FF"));
        }

        [Fact]
        public void ActivationIsRefusedAndThePackageStaysUnlicensed()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            dev.UploadVAPackage(Package("counting.pkg"));
            string guid = dev.VAPackage[0].GUID;

            // The key is refused, and the package's status is still Eval afterwards.
            Assert.NotEqual(0, dev.ActiveVAPackage(guid, "AAAA-BBBB-CCCC"));

            Assert.Equal("Eval", dev.GetLicenseStatus(dev.MacAddr)[0].Status);
        }

        [Fact]
        public void ASmartMotionRegionIsSavedAndReadBack()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            // The single-sensor camera has exactly one motion token, and its rule list holds six
            // names.
            string token = Assert.Single(dev.GetMotionToken());
            string[] names = dev.GetMotionRuleName(token);
            Assert.Equal(6, names.Length);
            MotionRegion rule = dev.GetMotionRuleByName(token, names[0]);

            rule._Polygon = Square(25, 20, 50);
            // The smart-rule editor reports its result through an out parameter, the cell editor
            // through ref.
            dev.ModifyMotionRule(token, rule, out int result);

            Assert.Equal(0, result);
            Assert.Equal(75, dev.GetMotionRuleByName(token, names[0])._Polygon[2]._x);
            dev.CreateMotionRule(token, new MotionRegion { _RuleName = "Door", _Polygon = Square(0, 0, 10) }, out result);
            Assert.Equal(0, result);
            Assert.Contains("Door", dev.GetMotionRuleName(token));
        }

        [Fact]
        public void ACellMotionRegionIsSavedAndReadBackApartFromTheSmartRules()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            string token = dev.GetMotionToken()[0];
            string name = dev.GetCellMotionRuleName()[0];
            MotionRegion cell = dev.GetCellMotionRuleByName(name);

            cell._Polygon = Square(10, 10, 30);
            // Presetting -1 means a result the call never writes cannot pass as success.
            int result = -1;
            dev.ModifyCellMotionRule(cell, ref result);

            Assert.Equal(0, result);
            Assert.Equal(40, dev.GetCellMotionRuleByName(name)._Polygon[2]._y);
            // Cell rules are a separate set: the cell rule's name is not found among the smart
            // rules of the token.
            Assert.Null(dev.GetMotionRuleByName(token, name));
        }

        [Fact]
        public void OnNonHwFirmwareEachOfTheFiveZonesIsARuleTheEditorLoadsAndModifies()
        {
            var dev = LoggedIn("020000000020", "192.0.2.20");
            string token = dev.GetMotionToken()[0];
            int cellResult = -1;

            // Each of the first five rules, unchanged, is written back and must be accepted.
            foreach (string name in dev.GetMotionRuleName(token).Take(5))
            {
                dev.ModifyMotionRule(token, dev.GetMotionRuleByName(token, name), out int result);
                Assert.Equal(0, result);
            }
            foreach (string name in dev.GetCellMotionRuleName().Take(5))
            {
                dev.ModifyCellMotionRule(dev.GetCellMotionRuleByName(name), ref cellResult);
                Assert.Equal(0, cellResult);
            }
        }

        [Fact]
        public void EachSensorOfAMultisensorCameraKeepsItsOwnRegions()
        {
            var dev = LoggedIn("020000000022", "192.0.2.22");
            string[] tokens = dev.GetMotionToken();
            Assert.Equal(4, tokens.Length);
            MotionRegion third = dev.GetMotionRuleByName(tokens[2], dev.GetMotionRuleName(tokens[2])[0]);

            third._Polygon = Square(50, 50, 20);
            dev.ModifyMotionRule(tokens[2], third, out int result);

            Assert.Equal(0, result);
            Assert.Equal(70, dev.GetMotionRuleByName(tokens[2], third._RuleName)._Polygon[1]._x);
            // The first sensor's rule of the same name still reads 100 at that corner, so the edit
            // stayed on the third sensor.
            Assert.Equal(100, dev.GetMotionRuleByName(tokens[0], third._RuleName)._Polygon[1]._x);
        }

        [Fact]
        public void ALicenceFileWithABadRowIsMarkedInvalidOnce()
        {
            var invalidFiles = new Dictionary<string, bool>();

            // Both adds return false, and the second, with true, leaves the entry's false value in
            // place.
            Assert.False(invalidFiles.AddSafe("a.csv", false));
            Assert.False(invalidFiles.AddSafe("a.csv", true));

            Assert.False(Assert.Single(invalidFiles).Value);
        }
    }
}
