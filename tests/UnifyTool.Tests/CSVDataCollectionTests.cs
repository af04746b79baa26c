/*
 * Runs a licence row's timer by hand against simulated cameras. The constructor logs in to the
 * simulated camera and uploads two package files; the tests expect the one written with a third
 * field to be accepted and the other to end in failure. Each test ticks the row and checks its
 * status text, and disposal removes the simulated cameras.
 */
using System;
using System.IO;
using UnifyTool.Module.BasicSetting;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// A licence row (002 CSVDataCollection) polling its camera's analytics package until it is
    /// accepted or given up.
    /// </summary>
    [Collection("IoC")]
    public class CSVDataCollectionTests : IDisposable
    {
        /// <summary>
        /// One simulated camera described by one comma-separated line. The constructor logs in with
        /// the credentials it lists.
        /// </summary>
        private readonly SimulatedCameras simulated = new SimulatedCameras("192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12");

        /// <summary>
        /// A row whose timer ticks are driven by the test.
        /// </summary>
        private class Row : CSVDataCollection
        {
            public void Tick()
            {
                // Calls the base timer handler directly with null arguments, so no real timer runs
                // and each tick is one poll.
                deviceTimer__Elapsed(this, null);
            }
        }

        public CSVDataCollectionTests()
        {
            var dev = new Device { MacAddr = "020000000020", IpAddr = "192.0.2.20" };
            // Zero is the success code for both login and upload here.
            Assert.Equal(0, dev.Login("admin", "Secret12"));
            File.WriteAllText(Path.Combine(simulated.Folder, "free.pkg"), "Counting,1.0,free");
            File.WriteAllText(Path.Combine(simulated.Folder, "eval.pkg"), "Loitering,2.0");
            Assert.Equal(0, dev.UploadVAPackage(Path.Combine(simulated.Folder, "free.pkg")));
            Assert.Equal(0, dev.UploadVAPackage(Path.Combine(simulated.Folder, "eval.pkg")));
        }

        public void Dispose()
        {
            simulated.Dispose();
        }

        [Fact]
        public void ARowSucceedsOnceItsPackageIsAccepted()
        {
            var row = new Row { MACAddress = "020000000020", PackageName = "Counting" };
            string reported = null;
            row.ProgressStatusChanged += (sender, progress) => reported = progress;

            // The first tick moves the row from Initial to Running. The second finds the package
            // accepted, and the event reports Success as well.
            row.Tick();
            Assert.Equal("Running", row.CSVProgressStatus);
            row.Tick();
            Assert.Equal("Success", row.CSVProgressStatus);
            Assert.Equal("Success", reported);
        }

        [Fact]
        public void ARowFailsAfterItsLastPollOrIsSkippedWhenFlagged()
        {
            var row = new Row { MACAddress = "020000000020", PackageName = "Loitering" };
            // Polls until the row leaves Initial and Running. The progress value ends above 100
            // once the last poll has passed.
            while (row.CSVProgressStatus == "Running" || row.CSVProgressStatus == "Initial")
            {
                row.Tick();
            }
            Assert.Equal("Failed", row.CSVProgressStatus);
            Assert.True(row.CSVProgressValue > 100);

            // A non-empty tooltip message makes the row end as Skipped instead of polling to
            // success.
            var flagged = new Row { MACAddress = "020000000020", PackageName = "Counting", ToolTipMessage = "Not ready" };
            flagged.Tick();
            flagged.Tick();
            Assert.Equal("Skipped", flagged.CSVProgressStatus);
        }

        [Fact]
        public void ARowStaysRunningWhileItsCameraDoesNotAnswer()
        {
            // No camera has this MAC address, so the polls get no answer and the row stays
            // Running.
            var row = new Row { MACAddress = "0200000000FF", PackageName = "Counting" };
            row.Tick();
            row.Tick();
            Assert.Equal("Running", row.CSVProgressStatus);
        }
    }
}
