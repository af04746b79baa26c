/*
 * Defines two property-only carriers with no behaviour: one links a task Guid and device to a
 * last-item flag, and the other holds a keyed value tagged with channel and tab index.
 */
using System;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    public class ParamMultisensor
    {
        public Guid TaskId { get; set; }
        public int Id { get; set; }
        public Device device { get; set; }
        public bool isLast { get; set; }
    }
    public class KeyValueMultisensor
    {
        public string Channel { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public int TabIndex { get; set; }
    }
}
