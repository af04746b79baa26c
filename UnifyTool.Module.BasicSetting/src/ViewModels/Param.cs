/*
 * Plain data classes with only auto-properties and no logic, grouping values that travel together,
 * such as a task id with a device.
 */
using System;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    public class Param
    {
        public Guid TaskId { get; set; }
        public Device device { get; set; }
    }

    public class KeyValue
    {
        public string Mac { get; set; }
        public string Key { get; set; }

        public string Value { get; set; }

        public int TabIndex { get; set; }

    }

    public class Param1
    {
        /// <summary>
        /// This string property shares its name with the System.Guid type that TaskId uses.
        /// </summary>
        public string Guid { get; set; }
        public Guid TaskId { get; set; }
        public int streamIDCurr { get; set; }
    }
}
