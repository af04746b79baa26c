/*
 * Keeps an in-memory list of operation log entries behind one shared instance and publishes a user
 * notification for most new entries. The upper-case label properties look up a resource key in the
 * running WPF application. If the lookup throws, they return the last value they cached, starting
 * from an English default. Callers add an entry with an AddLogToSys overload, keep the returned
 * TaskId, and later attach LogDetail rows to that entry through AddLogDetail or AddLogDetails.
 * When an entry is created with its notice held back and an expected count, AddLogDetail with its
 * last argument true shows the notice once enough details have arrived. Each new entry also raises
 * LogStatusChanged with its task text.
 */
using Honeywell.Application.Events;
using Honeywell.Style.UiModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Application = System.Windows.Application;

namespace UnifyTool.Module.BasicSetting.Log
{
    public class LogInterface
    {
        public string TASK_INFO_SCAN
        {
            get
            {
                try
                {
                    // A successful lookup overwrites the cached field, so a later failing lookup
                    // returns the last text found rather than the default; the empty catch also
                    // absorbs the exception when Application.Current is null.
                    _task_info_scan = Application.Current.FindResource("LogScanRes").ToString();
                }
                catch
                {
                }
                return _task_info_scan;
            }
        }
        public string TASK_INFO_AUTHORIZATION
        {
            get
            {
                try
                {
                    _task_info_authorization = Application.Current.FindResource("LogAuthorRes").ToString();
                }
                catch
                {
                }
                return _task_info_authorization;
            }
        }
        public string TASK_INFO_CHANGE_PASSWORD
        {
            get
            {
                try
                {
                    _task_info_change_password = Application.Current.FindResource("LogChangePSWDRes").ToString();
                }
                catch
                {
                }
                return _task_info_change_password;
            }
        }
        public string TASK_INFO_ONVIF
        {
            get
            {
                try
                {
                    _task_onvif = Application.Current.FindResource("LogHTTPSRes").ToString();
                }
                catch
                {
                }
                return _task_onvif;
            }
        }

        public string TASK_INFO_INITIALIZE_CHANGE_PASSWORD
        {
            get
            {
                try
                {
                    _task_info_initialize_change_password = Application.Current.FindResource("LogInitializeSuccessRes").ToString();
                }
                catch
                {
                }
                return _task_info_initialize_change_password;
            }
        }
        public string TASK_INFO_HOSTNAME
        {
            get
            {
                try
                {
                    _task_info_authorization = Application.Current.FindResource("LogHostnameRes").ToString();
                }
                catch
                {
                }
                return _task_info_authorization;
            }
        }
        public string TASK_INFO_GENERAL_SETUP
        {
            get
            {
                try
                {
                    _task_info_general_setup = Application.Current.FindResource("LogGeneralRes").ToString();
                }
                catch
                {
                }
                return _task_info_general_setup;
            }
        }
        public string TASK_INFO_IP_ASSIGN
        {
            get
            {
                try
                {
                    _task_info_ip_assign = Application.Current.FindResource("LogIpAssiRes").ToString();
                }
                catch
                {
                }
                return _task_info_ip_assign;
            }
        }
        public string TASK_INFO_LIVE_SHOW
        {
            get
            {
                try
                {
                    _task_info_live_show = Application.Current.FindResource("LogLiveViewRes").ToString();
                }
                catch
                {
                }
                return _task_info_live_show;
            }
        }
        public string TASK_INFO_VIDEO_STREAM
        {
            get
            {
                try
                {
                    _task_info_video_stream = Application.Current.FindResource("LogVdStreamRes").ToString();
                }
                catch
                {
                }
                return _task_info_video_stream;
            }
        }
        public string TASK_INFO_FIRMWARE_UPGRADE
        {
            get
            {
                try
                {
                    _task_info_firmware_upgrade = Application.Current.FindResource("LogFirmUpRes").ToString();
                }
                catch
                {
                }
                return _task_info_firmware_upgrade;
            }
        }
        public string TASK_INFO_IMPORT_CFG
        {
            get
            {
                try
                {
                    _task_info_import_cfg = Application.Current.FindResource("LogImpCfgRes").ToString();
                }
                catch
                {
                }
                return _task_info_import_cfg;
            }
        }
        public string TASK_INFO_RESTORE_CFG
        {
            get
            {
                try
                {
                    _task_info_restore_cfg = Application.Current.FindResource("LogRestoreRes").ToString();
                }
                catch
                {
                }
                return _task_info_restore_cfg;
            }
        }
        public string TASK_INFO_REBOOT_CFG
        {
            get
            {
                try
                {
                    _task_info_reboot_cfg = Application.Current.FindResource("LogRebootRes").ToString();
                }
                catch
                {
                }
                return _task_info_reboot_cfg;
            }
        }
        public string Region_INFO_Save
        {
            get
            {
                try
                {
                    _task_info_regionsave = Application.Current.FindResource("RegionSave").ToString();
                }
                catch
                {
                }
                return _task_info_regionsave;
            }
        }
        /// <summary>
        /// These result labels are only display text; the AddLogToSys switches compare taskresult
        /// against fixed literals, not against these properties.
        /// </summary>
        public string RESULTE_SUCCESS
        {
            get
            {
                try
                {
                    _result_success = Application.Current.FindResource("LogSuccessRes").ToString();
                }
                catch
                {
                }
                return _result_success;
            }
        }
        public string RESULTE_FAIL
        {
            get
            {
                try
                {
                    _result_fail = Application.Current.FindResource("LogFailRes").ToString();
                }
                catch
                {
                }
                return _result_fail;
            }
        }
        public string TASK_INFO_LICENSE_ACTIVATION_FILE
        {
            get
            {
                try
                {
                    _task_info_license_activation_file = Application.Current.FindResource("LogUploadLicenseActivationFileRes").ToString();
                }
                catch
                {
                }
                return _task_info_license_activation_file;
            }
        }
        public string TASK_INFO_EXPORT_LICENSE_ACTIVATION_FILE
        {
            get
            {
                try
                {
                    _task_info_license_activation_file = Application.Current.FindResource("LogExportLicenseActivationFileRes").ToString();
                }
                catch
                {
                }
                return _task_info_license_activation_file;
            }
        }


        public string TASK_INFO_ADDDEVICEAUTO
        {
            get
            {
                try
                {
                    _task_info_adddeviceauto = Application.Current.FindResource("LogAddDeviceAtuoRes").ToString();
                }
                catch
                {
                }
                return _task_info_adddeviceauto;
            }
        }
      
        public string TASK_INFO_ADDDEVICEIP
        {
            get
            {
                try
                {
                    _task_info_adddeviceip = Application.Current.FindResource("LogAddDeviceIPRes").ToString();
                }
                catch
                {
                }
                return _task_info_adddeviceip;
            }
        }

        public string TASK_INFO_ADDDEVICEFILE
        {
            get
            {
                try
                {
                    _task_info_adddevicefile = Application.Current.FindResource("LogAddDeviceFileRes").ToString();
                }
                catch
                {
                }
                return _task_info_adddevicefile;
            }
        }

        public string TASK_INFO_REMOVEDEVICE
        {
            get
            {
                try
                {
                    _task_info_removedevice = Application.Current.FindResource("LogRemoveDeviceRes").ToString();
                }
                catch
                {
                }
                return _task_info_removedevice;
            }
        }

        public string TASK_INFO_CHECKSTATUS
        {
            get
            {
                try
                {
                    _task_info_checkstatus = Application.Current.FindResource("LogCheckStatusRes").ToString();
                }
                catch
                {
                }
                return _task_info_checkstatus;
            }
        }
        public string CERTIFICATE_AUTHORITY
        {
            get
            {
                try
                {
                    _certificate_authority = Application.Current.FindResource("LogCertificateAuthorityRes").ToString();
                }
                catch
                {
                }
                return _certificate_authority;
            }
        }
        public string ISS_CERTIFICATE
        {
            get
            {
                try
                {
                    _issue_certificate = Application.Current.FindResource("LogissueCertificateRes").ToString();
                }
                catch
                {
                }
                return _issue_certificate;
            }
        }
        public string Download_logs
        {
            get
            {
                try
                {
                    _download_logs = Application.Current.FindResource("LogDownloadlogsRes").ToString();
                }
                catch
                {
                }
                return _download_logs;
            }
        }
        public string Video_Stream
        {
            get
            {
                try
                {
                    _video_Stream = Application.Current.FindResource("LogVideoStreamRes").ToString();
                }
                catch
                {
                }
                return _video_Stream;
            }
        }

        /// <summary>
        /// These fields hold the defaults returned until a resource lookup succeeds, and afterwards
        /// the last text found.
        /// </summary>
        private string _task_info_scan = "Scan device";
        private string _task_info_authorization = "Authenticate";
        private string _task_info_change_password = "Change Password";
        private string _task_info_general_setup = "General Setup";
        private string _task_info_ip_assign = "Ip Assignment";
        private string _task_info_live_show = "Live Show";
        private string _task_info_video_stream = "VideoStream";
        private string _task_info_firmware_upgrade = "Firmware Upgrade";
        private string _task_info_import_cfg = "Import Config";
        private string _task_info_restore_cfg = "Restore";
        private string _task_info_reboot_cfg = "Reboot";
        private string _task_info_initialize_change_password = "Initialize";
        private string _task_info_adddeviceauto = "Add Camera - Auto Disover";
        private string _task_info_adddeviceip = "Add Camera - IP Address";
        private string _task_info_adddevicefile = "Add Camera - From File";
        private string _task_info_removedevice = "Remove Camera";
        
        private string _task_info_checkstatus = "Check Status";
        private string _certificate_authority = "Certificate Authority";
        private string _issue_certificate = "Issue/Renew Sub-certificate";
        private string _download_logs = "Download Logs";
        private string _video_Stream = "Video Stream";


        private string _task_info_regionsave = "Save rgion motion";
        private string _result_success = "Success";
        private string _result_fail = "Fail";
        private string _task_info_license_activation_file = "License Activation File";
        private string _task_onvif = "ONVIF";


        /// <summary>
        /// Created once when the type is initialized; GetInstance hands out this object, though the
        /// public constructor still allows separate instances with their own lists.
        /// </summary>
        private static LogInterface m_operationLog = new LogInterface(); //注意对象的声明方式
        /// <summary>
        /// Entries in insertion order; lookups by TaskId and by task text scan it from the front.
        /// </summary>
        private List<OperationLog> m_lstSysLog;



        //记录日志状态改变的Event

        public delegate void LogChangedHandler(object sender, string logName);
        /// <summary>
        /// Handlers receive this instance as sender and the new entry's task text as logName.
        /// </summary>
        public event LogChangedHandler LogStatusChanged;


        /// <summary>
        /// Unlike the label properties, returns an empty string instead of a default when the key
        /// is missing or the lookup fails.
        /// </summary>
        public static string GetDynamicResByKey(string strKey)
        {
            string strRes = "";
            try
            {
                strRes = Application.Current.FindResource(strKey).ToString();
            }
            catch
            {
            }
            return strRes;

        }

        //构造方法
        public LogInterface()
        {
            m_lstSysLog = new List<OperationLog>();

        }


        //得到唯一对象
        public static LogInterface GetInstance()
        {
            // Returns the same static object on every call, so every caller of GetInstance shares
            // one list and one LogStatusChanged event.
            return m_operationLog;


        }

        //添加一条日志记录
        public bool AddLogToSys(string taskinfo,string taskresult,string strName,string strmodel,string strIp,string strmac,string strproc,string strdesc)
        {

            // Stores one entry holding a single LogDetail built from the device fields, then
            // raises LogStatusChanged; this overload publishes no notification and does not return
            // the TaskId, so no details can later be attached by id.
            bool bRet = false;

            OperationLog sysLog = new OperationLog();

            sysLog.DtTime = DateTime.Now;
            sysLog.StrProcInfo = strproc;
            sysLog.StrProcStatus = taskresult;
            sysLog.StrTaskInfo = taskinfo;
            // Here the status string also becomes the result text, whereas the other overloads
            // store resultDesc in StrTaskResult.
            sysLog.StrTaskResult = taskresult;


            LogDetail log = new LogDetail();
            log.StrDescription = strdesc;
            log.StrIpaddr = strIp;
            log.StrModel = strmodel;
            log.StrName = strName;
            log.StrprocInfo = strproc;

            sysLog.SysLogList.Add(log);

            m_lstSysLog.Add(sysLog);

            // Raised after the entry is in the list, so a handler reading LstSysLog sees it.
            if (LogStatusChanged  != null)
            {
                LogStatusChanged(this, taskinfo);
            }


            return bRet;
        }

        //添加一条日志记录
        public bool AddLogToSys(string taskinfo, string taskresult, string resultDesc, List<LogDetail> lgdetail)
        {

            // Stores an entry with any supplied details and publishes a notice chosen by
            // taskresult.
            bool bRet = false;

            OperationLog sysLog = new OperationLog();

            sysLog.DtTime = DateTime.Now;
            sysLog.StrProcStatus = taskresult;
            sysLog.StrTaskInfo = taskinfo;
            sysLog.StrTaskResult = resultDesc;
            // Raised before the entry is appended, so a handler reading LstSysLog at this moment
            // does not yet find it; the Guid-returning overloads keep the same order.
            if (LogStatusChanged != null)
            {
                this.LogStatusChanged(this, taskinfo);
            }
            // A null list leaves the entry without details instead of throwing; AddRange puts the
            // rows into the entry's own list rather than keeping the caller's list object.
            if (lgdetail != null)
            {
                sysLog.SysLogList.AddRange(lgdetail);
            }

            m_lstSysLog.Add(sysLog);


            // Exact, case-sensitive match: "Success" gives a success notice, "Failed" a warning,
            // and any other value, "success" included, a plain message; each notice carries
            // resultDesc as its text.
            switch (taskresult)
            {
                case "Success":
                    string strSuccess = "";
                    try
                    {
                        strSuccess = Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc)
                        .Publish();
                    break;
                case "Failed":
                    
                    new ShowNotificationEvent<WarningNotification>(resultDesc)
                        .Publish();
                    break;
                default:
                    
                    new ShowNotificationEvent<MessageNotification>(resultDesc)
                        .Publish();
                    break;
            }
            return bRet;
        }

        //添加一条日志记录
        public Guid AddLogToSys(string taskinfo, string taskresult, string resultDesc)
        {
            // Creates the entry without details and returns its TaskId, which callers pass to
            // AddLogDetail or AddLogDetails to attach rows later.
            OperationLog sysLog = new OperationLog();

            sysLog.DtTime = DateTime.Now;
            sysLog.StrProcStatus = taskresult;
            sysLog.StrTaskInfo = taskinfo;
            sysLog.StrTaskResult = resultDesc;

            if (LogStatusChanged != null)
            {
                this.LogStatusChanged(this, taskinfo);
            }

            m_lstSysLog.Add(sysLog);


            switch (taskresult)
            {
                case "Success":
                    string strSuccess = "";
                    try
                    {
                        strSuccess = Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc)
                             .Publish();
                    break;
                // Only this overload recognises "SuccessFolder" and publishes a
                // SuccessFolderNotification for it; the other overloads send that value to the
                // plain message branch.
                case "SuccessFolder":
                    string strFolder = "";
                    try
                    {
                        strFolder = Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessFolderNotification>(resultDesc)
                        .Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc)
                        .Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc)
                        .Publish();
                    break;
            }


            return sysLog.TaskId;
        }
        //添加一条日志记录
        public Guid AddLogToSys(string taskinfo, string taskresult, string resultDesc,int expCount)
        {

            OperationLog sysLog = new OperationLog();

            sysLog.DtTime = DateTime.Now;
            sysLog.StrProcStatus = taskresult;
            sysLog.StrTaskInfo = taskinfo;
            sysLog.StrTaskResult = resultDesc;
            // ExpectCount is the number of details that AddLogDetail with blastshow true waits for
            // before showing the notice; overloads without expCount leave it at zero.
            sysLog.ExpectCount = expCount;

            if (LogStatusChanged != null)
            {
                this.LogStatusChanged(this, taskinfo);
            }

            m_lstSysLog.Add(sysLog);


            switch (taskresult)
            {
                case "Success":
                    string strSuccess = "";
                    try
                    {
                        strSuccess = Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc)
                             .Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc)
                        .Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc)
                        .Publish();
                    break;
            }


            return sysLog.TaskId;
        }

        //添加一条日志记录
        public Guid AddLogToSys(string taskinfo, string taskresult, string resultDesc, int expCount,bool bshowNtf)
        {

            OperationLog sysLog = new OperationLog();

            sysLog.DtTime = DateTime.Now;
            sysLog.StrProcStatus = taskresult;
            sysLog.StrTaskInfo = taskinfo;
            sysLog.StrTaskResult = resultDesc;
            sysLog.ExpectCount = expCount;

            if (LogStatusChanged != null)
            {
                this.LogStatusChanged(this, taskinfo);
            }

            m_lstSysLog.Add(sysLog);
            // With bshowNtf false, the entry is stored and the event raised, but the notice is
            // held back. Example: expCount 3 with bshowNtf false, then three AddLogDetail calls
            // with blastshow true show the notice on the third.
            if (!bshowNtf)
                return sysLog.TaskId;

            switch (taskresult)
            {
                case "Success":
                    string strSuccess = "";
                    try
                    {
                        strSuccess = Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc)
                             .Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc)
                        .Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc)
                        .Publish();
                    break;
            }


            return sysLog.TaskId;
        }

        //添加一条日志记录
        public bool AddLogDetails(Guid taskid, List<LogDetail> lgdetail)
        {

            bool bRet = false;

            // List.Find returns the first entry with this id, or null when none matches.
            OperationLog sysLog = m_lstSysLog.Find(a => a.TaskId == taskid);

            if (sysLog != null)
            {
                if (lgdetail != null)
                {
                    sysLog.SysLogList.AddRange(lgdetail);
                    bRet = true;
                }
            }
            // True only when the entry exists and the list is non-null; an empty list still counts
            // as success.
            return bRet;
        }

        //添加一条日志记录
        public bool AddLogDetail(Guid taskid, LogDetail lgdetail)
        {

            bool bRet = false;

            OperationLog sysLog = m_lstSysLog.Find(a => a.TaskId == taskid);

            if (sysLog != null)
            {
                if (lgdetail != null)
                {
                    sysLog.SysLogList.Add(lgdetail);
                    bRet = true;
                }
            }
            return bRet;
        }

        //添加一条日志记录
        public bool AddLogDetail(Guid taskid, LogDetail lgdetail,bool blastshow)
        {

            bool bRet = false;

            // Same lookup and add as the two-argument overload, with an optional notice once
            // enough details are present.
            OperationLog sysLog = m_lstSysLog.Find(a => a.TaskId == taskid);

            if (sysLog != null)
            {
                if (lgdetail != null)
                {
                    sysLog.SysLogList.Add(lgdetail);
                    bRet = true;

                    if(blastshow)
                    {
                        // The comparison comes after the add and uses <=, so the notice shows when
                        // the count first reaches ExpectCount and again on every later detail;
                        // with ExpectCount 0, every call shows it.
                        if (sysLog.ExpectCount <= sysLog.SysLogList.Count)//全部接收完毕后，输出到界面
                        {
                            // The stored status picks the notice kind and the stored description
                            // is its text.
                            ShowLogToUi(sysLog.StrTaskInfo, sysLog.StrProcStatus, sysLog.StrTaskResult);
                        }
                    }
                }
            }
            return bRet;
        }


        /// <summary>
        /// Uses the same status-to-notice mapping as the AddLogToSys overloads but does not touch
        /// the log list; it always returns true.
        /// </summary>
        public bool ShowLogToUi(string taskinfo, string taskresult, string resultDesc)
        {

            switch (taskresult)
            {
                case "Success":
                    string strSuccess = "";
                    try
                    {
                        strSuccess = Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc)
                             .Publish();
                    break;
                case "Failed":

                    new ShowNotificationEvent<WarningNotification>(resultDesc)
                        .Publish();
                    break;
                default:

                    new ShowNotificationEvent<MessageNotification>(resultDesc)
                        .Publish();
                    break;
            }
            return true;
        }

        public List<OperationLog> FindTaskByTaskName(string taskinfo)
        {
            List<OperationLog> tasklist = new List<OperationLog>();

            foreach (OperationLog log in m_lstSysLog)
            {
                // Case-sensitive substring match, so an empty taskinfo returns every entry; every
                // stored entry needs a non-null StrTaskInfo or the call throws.
                if (log.StrTaskInfo.Contains(taskinfo))
                {
                    tasklist.Add(log);
                }
            }

            return tasklist;
        }

        public OperationLog FindTaskByTaskId(Guid taskid)
        {
            // Starts from a fresh OperationLog, so an unknown id yields an empty entry with its
            // own new TaskId rather than null; a miss cannot be detected by a null check.
            OperationLog log = new OperationLog();

            foreach (OperationLog log1 in m_lstSysLog)
            {
                if (log1.TaskId == taskid)
                {
                    log = log1;
                    break;
                }
            }
        
            return log;
        }

        /// <summary>
        /// Exposes the live list itself; a replacement list receives all later adds and lookups,
        /// and assigning null makes them throw.
        /// </summary>
        public List<OperationLog> LstSysLog { get => m_lstSysLog; set => m_lstSysLog = value; }


    }
}
