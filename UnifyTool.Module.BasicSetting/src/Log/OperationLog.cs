/*
 * Represents one logged operation. It holds a task text, status, result text, timestamp, a TaskId
 * that LogInterface uses for lookups, and the LogDetail rows attached to it. Both constructors
 * create a new Guid and an empty detail list, so SysLogList is non-null unless a caller assigns
 * null.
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
            // A fresh Guid per entry lets AddLogDetail and FindTaskByTaskId tell entries apart;
            // DtTime is left for the caller to set, as LogInterface does.
            this.TaskId = Guid.NewGuid();
        }

        /// <summary>
        /// Also stamps the entry with the current local time and gives it its own Guid and empty
        /// detail list.
        /// </summary>
        public OperationLog(string taskinfo,string taskresult,string sname,string strproc)
        {
            this.StrTaskInfo = taskinfo;
            this.StrTaskResult = taskresult;
            this.StrTaskInfo = sname;
            this.StrProcInfo = strproc;

            this.DtTime = DateTime.Now;
            this.TaskId = Guid.NewGuid();
            this.SysLogList = new List<LogDetail>();


        }




        private List<LogDetail> _lstSyslog;
        private string _strTaskInfo;
        private DateTime _dtTime;
        private string _strProcStatus;
        private string _strProcInfo;
        private string _strTaskResult;
        private Guid _taskid;
        private bool _bIsSelect;
        private int _expectedCount;


        public List<LogDetail> SysLogList { get => _lstSyslog; set => _lstSyslog = value; }
        public string StrTaskInfo { get => _strTaskInfo; set => _strTaskInfo = value; }
        public DateTime DtTime { get => _dtTime; set => _dtTime = value; }
        public string StrProcStatus { get => _strProcStatus; set => _strProcStatus = value; }
        public string StrProcInfo { get => _strProcInfo; set => _strProcInfo = value; }
        public string StrTaskResult { get => _strTaskResult; set => _strTaskResult = value; }
        public Guid TaskId { get => _taskid; set => _taskid = value; }
        public bool IsSelected { get => _bIsSelect; set => _bIsSelect = value; }
        /// <summary>
        /// Number of details to wait for before a deferred notice is shown; zero unless a caller
        /// sets it.
        /// </summary>
        public int ExpectCount { get => _expectedCount; set => _expectedCount = value; }


        //添加一条任务日志记录
        public bool AddLogToSys(string taskinfo, string taskresult, string strName, string strmodel, string strIp, string strmac, string strproc, string strdesc)
        {

            // Rewrites this entry's fields in place and appends one detail built from the device
            // fields, keeping the existing TaskId. The status string also becomes the result text,
            // as in the matching LogInterface overload.
            bool bRet = false;

            this.DtTime = DateTime.Now;
            this.StrProcInfo = strproc;
            this.StrProcStatus = taskresult;
            this.StrTaskInfo = taskinfo;
            this.StrTaskResult = taskresult;


            LogDetail log = new LogDetail();
            log.StrDescription = strdesc;
            log.StrIpaddr = strIp;
            log.StrModel = strmodel;
            log.StrName = strName;
            log.StrprocInfo = strproc;

            this.SysLogList.Add(log);

            return bRet;
        }

    }
}
