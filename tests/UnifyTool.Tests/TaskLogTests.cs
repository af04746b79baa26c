/*
 * Checks the LogInterface singleton's task log. AddLogToSys records a task and raises
 * LogStatusChanged with the task name. Details are appended by task id, and lookups by name and by
 * id return the same entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// The task log every job writes to (002 LogInterface). The overloads that publish a notice
    /// read WPF resources, so tasks are added here through the one that only records.
    /// </summary>
    [Collection("IoC")]
    public class TaskLogTests
    {
        [Fact]
        public void TasksAreRecordedAndFoundWithTheirDeviceDetails()
        {
            var log = LogInterface.GetInstance();
            // The log is a process-wide singleton, so a Guid in the name keeps this task apart
            // from other tasks the tests add.
            string task = "IP Assignment " + Guid.NewGuid();
            var raised = new List<string>();
            LogInterface.LogChangedHandler changed = (sender, name) => raised.Add(name);
            log.LogStatusChanged += changed;
            try
            {
                log.AddLogToSys(task, "Success", "lobby", "CAM-100", "192.0.2.20", "020000000020", "Done", "Address set");
            }
            finally
            {
                log.LogStatusChanged -= changed;
            }

            Assert.Equal(new[] { task }, raised);
            // Assert.Single proves the name matched exactly once; the entry's TaskId is then the
            // key for adding details.
            OperationLog entry = Assert.Single(log.FindTaskByTaskName(task));
            Assert.Equal("Success", entry.StrTaskResult);
            var gate = new Device { HostName = "gate", Model = "CAM-200", IpAddr = "192.0.2.21", MacAddr = "020000000021" };
            Assert.True(log.AddLogDetails(entry.TaskId, new List<LogDetail> { new LogDetail(gate, "Success", "Address set") }));
            Assert.True(log.AddLogDetail(entry.TaskId, new LogDetail(gate, "Failed", "DNS refused")));

            OperationLog found = log.FindTaskByTaskId(entry.TaskId);
            Assert.Same(entry, found);
            Assert.Equal(new[] { "lobby", "gate", "gate" }, found.SysLogList.Select(d => d.StrName));
            // The first row, from AddLogToSys, has a null StrMacaddr; each detail row takes its
            // name and MAC from the gate Device.
            Assert.Equal(new[] { null, "020000000021", "020000000021" }, found.SysLogList.Select(d => d.StrMacaddr));
        }

        [Fact]
        public void AnUnknownTaskTakesNoDetailsAndIsNotFound()
        {
            var log = LogInterface.GetInstance();
            Guid unknown = Guid.NewGuid();

            Assert.False(log.AddLogDetails(unknown, new List<LogDetail> { new LogDetail(null, "Success", "") }));
            Assert.False(log.AddLogDetail(unknown, new LogDetail()));
            // FindTaskByTaskId returns an entry rather than null for an unknown id, but that
            // entry's TaskId differs from the one asked for.
            Assert.NotEqual(unknown, log.FindTaskByTaskId(unknown).TaskId);
            Assert.DoesNotContain(log.LstSysLog, l => l.TaskId == unknown);
        }
    }
}
