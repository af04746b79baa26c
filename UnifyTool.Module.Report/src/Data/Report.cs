namespace UnifyTool.Module.Report.Data
{
    public class Report
    {
        public Report()
        {
        }
    }

    /// <summary>
    /// Flat string view of one device, used for report output.
    /// </summary>
    public class DeviceReport
    {
        #region definition
        /// <summary>
        /// device hostname
        /// </summary>
        public string HostName { get; set; }
        /// <summary>
        /// device model
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// device logic(eth0) ipaddress
        /// </summary>
        public string IpAddr { get; set; }
        /// <summary>
        /// device mac address
        /// </summary>
        public string MacAddrUpper { get; set; }
        /// <summary>
        /// device firmware version
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Whether support ONVIF
        /// </summary>
        public string ONVIFText { get; set; }

        /// <summary>
        /// analysis license Status
        /// </summary>
        public string VAlicenseStatus { get; set; }
        /// <summary>
        /// Device Status
        /// </summary>
        public string Status { get; set; }

        #endregion

    }
}
