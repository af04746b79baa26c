namespace UnifyTool.Module.Report.Data
{
    /// <summary>
    /// State of the column selection dialog: what to do with the rows (Copy or Export) and which
    /// device columns to keep. Every column starts checked.
    /// </summary>
    public class ColumnSelectionData
    {
        /// <summary>
        /// "Copy" or "Export", copied from ColumnSelectionViewModel.DataProcessingType.
        /// </summary>
        public string DataProcessingType { get; set; }

        public bool SetIP { get; set; } = true;
        public bool SetName { get; set; } = true;
        public bool SetLicense { get; set; } = true;
        public bool SetMac { get; set; } = true;
        public bool SetModel { get; set; } = true;
        public bool SetOnvif { get; set; } = true;
        public bool SetStatus { get; set; } = true;
        public bool SetVersion { get; set; } = true;
    }
}
