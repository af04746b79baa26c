namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// The kind of rules a motion editor reads and writes.
    /// </summary>
    public enum MotionRegionType
    {
        NORMAL,
        Video,
        CellMotion,
        SmartMotion,
        BaseMotion
    }
}
