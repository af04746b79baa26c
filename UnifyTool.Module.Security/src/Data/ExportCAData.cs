namespace UnifyTool.Module.Security.Data
{
    /// <summary>
    /// The export-CA dialog's data: the chosen format is kept in ExportCAViewModel.FileType.
    /// </summary>
    public class ExportCAData
    {
    }
}
