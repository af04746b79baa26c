/*
 * Declares plain data holders with no behavior; Param and Param1 both carry a task Guid, and
 * KeyValue pairs string keys and values with a Mac and tab index.
 */
using Caliburn.Micro;
using DeviceManager;
using System;
using System.Collections.Generic;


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
        /// Typed as string, not System.Guid; TaskId below still uses the System.Guid type.
        /// </summary>
        public string Guid { get; set; }
        public Guid TaskId { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<int> StreamIDCurr { get; set; }
    }
}
