namespace UnifyTool.Module.Configuration.Data
{
    /// <summary>
    /// One analytics package chosen for removal from one device.
    /// </summary>
    public class GuidList
    {
        public string devicGuid { get; set; }

        public string vaGuid { get; set; }
    }
}
