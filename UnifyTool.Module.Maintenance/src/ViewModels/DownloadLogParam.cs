/*
 * Carries one log download request: a Guid task id, a separate string Guid, and the log's name and
 * file.
 */
using System;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    public class DownloadLogParam
    {
        public Guid TaskId { get; set; }
        public string Guid { get; set; }
        public string DownloadLogName { get; set; }
        public string DownloadLogFile { get; set; }
    }
}
