/*
 * OperationLog represents one logged task: its task text, status, result text, time, a unique
 * TaskId, the expected number of detail rows, and the LogDetail rows attached to it. Both
 * constructors create the detail list and a fresh Guid, so LogInterface can find an entry by id
 * and append rows at once.
 */
using System;
using System.Collections.Generic;

namespace UnifyTool.Module.BasicSetting.Log
{
    public class OperationLog
    {
        public OperationLog()
        {
            this.SysLogList = new List<LogDetail>();
            this.TaskId = Guid.NewGuid();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one also stamps DtTime. With the other
        /// constructor, DtTime stays at DateTime.MinValue until a caller sets it.
        /// </summary>
        public OperationLog(string taskinfo, string taskresult, string sname, string strproc)
        {
            this.StrTaskInfo = taskinfo;
            this.StrTaskResult = taskresult;
            this.StrTaskInfo = sname;
            this.StrProcInfo = strproc;
            this.DtTime = DateTime.Now;
            this.TaskId = Guid.NewGuid();
            this.SysLogList = new List<LogDetail>();
        }

        /// <summary>
        /// Overwrites this entry's header fields and appends one detail row. After repeated calls
        /// all the rows remain, but only the latest header values are kept. Returns false on every
        /// path.
        /// </summary>
        public bool AddLogToSys(string taskinfo, string taskresult, string strName, string strmodel, string strIp, string strmac, string strproc, string strdesc)
        {
            bool flag = false;
            this.DtTime = DateTime.Now;
            this.StrProcInfo = strproc;
            this.StrProcStatus = taskresult;
            this.StrTaskInfo = taskinfo;
            this.StrTaskResult = taskresult;
            LogDetail logDetail = new LogDetail();
            logDetail.StrDescription = strdesc;
            logDetail.StrIpaddr = strIp;
            logDetail.StrModel = strmodel;
            logDetail.StrName = strName;
            logDetail.StrprocInfo = strproc;
            this.SysLogList.Add(logDetail);
            return flag;
        }

        public List<LogDetail> SysLogList { get; set; }

        public string StrTaskInfo { get; set; }

        public DateTime DtTime { get; set; }

        public string StrProcStatus { get; set; }

        public string StrProcInfo { get; set; }

        public string StrTaskResult { get; set; }

        /// <summary>
        /// The setter is public, but changing the id after the entry is stored means lookups by the
        /// old id no longer find it.
        /// </summary>
        public Guid TaskId { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Defaults to 0 unless an overload that takes expCount sets it.
        /// </summary>
        public int ExpectCount { get; set; }
    }
}
