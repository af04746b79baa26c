/*
 * Tracks one device-license row and polls the device on a timer until its package reaches a final
 * status. On each tick a string state machine in CSVProgressStatus moves from Initial to Running
 * and then to Success, Skipped or Failed. Each Running tick queries the device's packages through
 * ONVIFDevice using MACAddress, looks up PackageName, and raises ProgressStatusChanged with the
 * current status. CSVProgressValue counts ticks and limits the wait, so once it passes 99 a
 * package that is still not accepted is marked Failed. The timer is disabled when a final status
 * is set and disposed by the finalizer.
 */
using System;
using System.Linq;
using System.Timers;
using DeviceCLR;
namespace UnifyTool.Module.BasicSetting
{
    public class CSVDataCollection
    {
        /// <summary>
        /// This is only the first tick period: every device query in GetVAPackagesStatus sets the
        /// interval to 1000 ms, so later ticks come about once a second.
        /// </summary>
        const int TimerInterval = 1800; //in ms
        public delegate void ProgressStatusChangedHandler(object sender,string progress);
        public event ProgressStatusChangedHandler ProgressStatusChanged;
        public string CSVProgressStatus { get; set; }
        public int CSVProgressValue { get; set; }
        public int CSVProgressResult { get; set; }
        public DateTime CSVProgressStart { get; set; }
        public string MACAddress { get; set; }
        public string PackageID { get; set; }
        public string PackageName { get; set; }
        public string License { get; set; }
        public string FileName { get; set; }
        public bool IsSelected { get; set; }
        public int SerialCount { get; set; }
        public int _licenseCurrentStatus = -403;

        public int LicenseCurrentStatus
        {
            get { return _licenseCurrentStatus; }
            set { _licenseCurrentStatus = value; }
        }
        public int _licenseFinalStatus = -403;

        public int LicenseFinalStatus
        {
            get { return _licenseFinalStatus; }
            set { _licenseFinalStatus = value; }
        }
        public bool IsReadyForUpload { get; set; }
        public string ToolTipMessage { get; set; }
        public bool IsValidCSVlicense { get; set; }
        public bool IsValidCSVFile { get; set; }
        public bool IsAnyRecordsEmpty { get; set; }
        public bool IsValidRecord { get; set; }
        Timer deviceTimer = new Timer(TimerInterval);

        /// <summary>
        /// The constructor only subscribes the Elapsed handler and leaves the timer stopped; the
        /// handler itself sets Enabled when it processes the Initial state.
        /// </summary>
        public CSVDataCollection()
        {
            CSVProgressStatus = "Initial";
            CSVProgressValue = 0;
            deviceTimer.Elapsed += deviceTimer__Elapsed;
        }
        /// <summary>
        /// The finalizer stops the timer before disposing it.
        /// </summary>
        ~CSVDataCollection()
        {
            if (deviceTimer.Enabled)
            {
                deviceTimer.Enabled = false;
            }
            deviceTimer.Dispose();
        }
        protected void deviceTimer__Elapsed(object sender, ElapsedEventArgs e)
        {
            // A package is accepted only when its Status equals one of these strings exactly,
            // because the array's Contains uses ordinal string equality.
            string[] AcceptLicenseStatus =
            {
                "Free",
                "Activated",
            };
            switch (CSVProgressStatus)
            {
                // Initial resets the counter and records the start time; the increment below then
                // makes CSVProgressValue 1, so polling starts on the next tick.
                case "Initial":
                    CSVProgressValue = 0;
                    CSVProgressStatus = "Running";
                    deviceTimer.Enabled = true;
                    CSVProgressStart = DateTime.Now;
                    break;
                case "Running":
                    // While a MAC is set and the counter is between 1 and 99, a non-empty
                    // ToolTipMessage ends the row as Skipped and an accepted package ends it as
                    // Success; anything else keeps polling. For example, tick 1 handles Initial,
                    // ticks 2 to 100 see values 1 to 99, and from tick 101 (value 100) the branch
                    // below applies.
                    if (!string.IsNullOrWhiteSpace(MACAddress) && CSVProgressValue > 0 && CSVProgressValue <= 99)
                    {
                        VAPackage FindPackage = GetPackageStatus();
                        if (!string.IsNullOrWhiteSpace(ToolTipMessage))
                        {
                            CSVProgressStatus = "Skipped";
                            break;
                        }

                        if (FindPackage != null && AcceptLicenseStatus.Contains(FindPackage.Status))
                        {
                            CSVProgressStatus = "Success";
                            break;
                        }
                        break;
                    }
                    // This is reached when the MAC is empty or the counter is outside 1 to 99. A
                    // final status is set only when the counter is past 99, a MAC is set and the
                    // package was found: a non-empty ToolTipMessage gives Skipped and an
                    // unaccepted status gives Failed. Otherwise the status stays Running.
                    VAPackage FindPackage1 = GetPackageStatus();
                    if (FindPackage1 != null && !string.IsNullOrWhiteSpace(MACAddress) && CSVProgressValue > 99)
                    {
                        if (!string.IsNullOrWhiteSpace(ToolTipMessage))
                        {
                            CSVProgressStatus = "Skipped";
                        }
                        else if (!AcceptLicenseStatus.Contains(FindPackage1.Status))
                        {
                            CSVProgressStatus = "Failed";
                        }
                    }
                    break;
            }
            // Listeners are notified on every tick, even when the status did not change; once
            // Success, Skipped or Failed is reached, the timer stops after that notification.
            CSVProgressValue = CSVProgressValue + 1;
            if (CSVProgressStatus == "Success" || CSVProgressStatus == "Skipped" || CSVProgressStatus == "Failed")
            {
                deviceTimer.Enabled = false;
            }
            if (ProgressStatusChanged != null)
            {
                ProgressStatusChanged(this, CSVProgressStatus);
            }
        }
        /// <summary>
        /// Returns the first package whose Name equals PackageName exactly. A null query result is
        /// replaced by an empty array, so the lookup returns null instead of throwing.
        /// </summary>
        private VAPackage GetPackageStatus()
        {
            VAPackage FindPackage =
                (GetVAPackagesStatus(MACAddress) ?? new VAPackage[0]).FirstOrDefault(s => s.Name.Equals(PackageName));
            return FindPackage;
        }
        /// <summary>
        /// Any exception from constructing the device or reading its license status is swallowed
        /// and null is returned, which GetPackageStatus treats as no package found.
        /// </summary>
        public VAPackage[] GetVAPackagesStatus(string MacAddr)
        {
            VAPackage[] onvifDevice = null;
            deviceTimer.Interval = 1000;
            try
            {
                {
                    onvifDevice = new ONVIFDevice(MacAddr, "", "", "").GetLicenseStatus();
                }
            }
            catch
            {
            }
            return onvifDevice;
        }
    }
}
