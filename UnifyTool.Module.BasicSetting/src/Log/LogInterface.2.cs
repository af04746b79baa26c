/*
 * Keeps an in-memory list of OperationLog entries behind one shared static instance, and exposes
 * localized task and result labels read from application resources, each with an English fallback.
 * Callers open an entry through an AddLogToSys overload. It stamps the current time, appends the
 * entry to m_lstSysLog, raises LogStatusChanged with the task text and, in most overloads,
 * publishes a UI notification chosen by the exact result string. The Guid-returning overloads hand
 * back a TaskId. AddLogDetail and AddLogDetails use that id to attach LogDetail rows later, and
 * AddLogDetail can repeat the notification once ExpectCount rows exist. The Find methods search
 * the same list.
 */
using Honeywell.Application.Events;
using Honeywell.Style.UiModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace UnifyTool.Module.BasicSetting.Log
{
    public class LogInterface
    {
        /// <summary>
        /// Subscribers receive the instance that logged and the task text passed to AddLogToSys; no
        /// result or detail data is sent.
        /// </summary>
        public delegate void LogChangedHandler(object sender, string logName);

        /// <summary>
        /// Built at type initialization and returned by GetInstance, so every caller that uses
        /// GetInstance shares this one log list.
        /// </summary>
        private static LogInterface m_operationLog = new LogInterface();

        /// <summary>
        /// Returns the resource's ToString text. If FindResource throws, for a missing key or when
        /// there is no current Application, the exception is swallowed and the empty string is
        /// returned.
        /// </summary>
        public static string GetDynamicResByKey(string strKey)
        {
            string str = "";
            try
            {
                return Application.Current.FindResource((object)strKey).ToString();
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Each label works this way: the field holds the English fallback, and the getter looks
        /// the resource up again on every read and overwrites the field. After one successful
        /// lookup, that localized text becomes the fallback if a later lookup fails.
        /// </summary>
        private string _task_info_scan = "Scan device";
        public string TASK_INFO_SCAN
        {
            get
            {
                try
                {
                    _task_info_scan = Application.Current.FindResource("LogScanRes").ToString();
                }
                catch
                {
                }
                return _task_info_scan;
            }
        }

        private string _task_info_authorization = "Authenticate";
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

        private string _task_info_change_password = "Change Password";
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

        private string _task_onvif = "ONVIF";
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

        private string _task_info_initialize_change_password = "Initialize";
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
        private string _task_info_general_setup = "General Setup";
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

        private string _task_info_ip_assign = "Ip Assignment";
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

        private string _task_info_live_show = "Live Show";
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

        private string _task_info_video_stream = "VideoStream";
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

        private string _task_info_firmware_upgrade = "Firmware Upgrade";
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

        private string _task_info_import_cfg = "Import Config";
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

        private string _task_info_restore_cfg = "Restore";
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

        private string _task_info_reboot_cfg = "Reboot";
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
        private string _task_info_regionsave = "Save rgion motion";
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
        /// The notification switches below compare taskresult to the literal "Success", not to this
        /// label. If a localized label that differs from "Success" is passed as taskresult, it
        /// falls to the plain message branch.
        /// </summary>
        private string _result_success = "Success";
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

        /// <summary>
        /// The fallback "Fail" is not equal to the "Failed" case tested by the notification
        /// switches, so passing this text as taskresult produces a plain message rather than a
        /// warning.
        /// </summary>
        private string _result_fail = "Fail";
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
        private string _task_info_license_activation_file = "License Activation File";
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

        private string _task_info_adddeviceauto = "Add Camera - Auto Disover";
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

        private string _task_info_adddeviceip = "Add Camera - IP Address";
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

        private string _task_info_adddevicefile = "Add Camera - From File";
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
        
        private string _task_info_removedevice = "Remove Camera";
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

        private string _task_info_checkstatus = "Check Status";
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
        private string _certificate_authority = "Certificate Authority";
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
        private string _issue_certificate = "Issue/Renew Sub-certificate";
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
        private string _download_logs = "Download Logs";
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

        private string _video_Stream = "Video Stream";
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
        /// Raised by each AddLogToSys overload. AddLogDetail, AddLogDetails and ShowLogToUi never
        /// raise it.
        /// </summary>
        public event LogInterface.LogChangedHandler LogStatusChanged;

        /// <summary>
        /// Callers that want the shared log should use this rather than the public constructor.
        /// </summary>
        public static LogInterface GetInstance()
        {
            return m_operationLog;
        }

        /// <summary>
        /// A LogInterface made with new has its own empty list, separate from the shared instance's
        /// list.
        /// </summary>
        public LogInterface()
        {
            m_lstSysLog = new List<OperationLog>();
        }

        /// <summary>
        /// Records a single-device entry: taskresult fills both StrProcStatus and StrTaskResult,
        /// and one LogDetail is built from the device fields. This overload publishes no
        /// notification and returns false on every path.
        /// </summary>
        public bool AddLogToSys(string taskinfo, string taskresult, string strName, string strmodel, string strIp, string strmac, string strproc, string strdesc)
        {
            bool flag = false;

            OperationLog operationLog = new OperationLog();
            operationLog.DtTime = DateTime.Now;
            operationLog.StrProcInfo = strproc;
            operationLog.StrProcStatus = taskresult;
            operationLog.StrTaskInfo = taskinfo;
            operationLog.StrTaskResult = taskresult;

            LogDetail item = new LogDetail();
            item.StrDescription = strdesc;
            item.StrIpaddr = strIp;
            item.StrModel = strmodel;
            item.StrName = strName;
            item.StrprocInfo = strproc;
            operationLog.SysLogList.Add(item);

            // Here the entry is stored before LogStatusChanged fires, so a handler can already
            // find it in LstSysLog.
            this.m_lstSysLog.Add(operationLog);
            if (this.LogStatusChanged != null)
            {
                this.LogStatusChanged((object)this, taskinfo);
            }

            return flag;
        }

        /// <summary>
        /// StrTaskResult takes resultDesc, and taskresult only selects the notification kind.
        /// Returns false on every path.
        /// </summary>
        public bool AddLogToSys(string taskinfo, string taskresult, string resultDesc, List<LogDetail> lgdetail)
        {
            bool flag = false;

            OperationLog operationLog = new OperationLog();
            operationLog.DtTime = DateTime.Now;
            operationLog.StrProcStatus = taskresult;
            operationLog.StrTaskInfo = taskinfo;
            operationLog.StrTaskResult = resultDesc;
            // The event fires before the entry is added to the list, so a handler that searches
            // LstSysLog by task text will not find this entry yet.
            if (LogStatusChanged != null)
            {
                this.LogStatusChanged((object)this, taskinfo);
            }

            // Null adds no detail rows. Otherwise the LogDetail objects themselves are added to
            // the entry's own list, so later changes to them show in the log.
            if (lgdetail != null)
            {
                operationLog.SysLogList.AddRange((IEnumerable<LogDetail>)lgdetail);
            }
            this.m_lstSysLog.Add(operationLog);
            // For example, taskresult "Failed" publishes a warning with resultDesc as its text,
            // and "failed" or "Fail" publishes a plain message, because the match is exact and
            // case-sensitive.
            switch (taskresult)
            {
                case "Success":
                    try
                    {
                        Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc).Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc).Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc).Publish();
                    break;
            }
            return flag;
        }

        /// <summary>
        /// Returns the new entry's TaskId, which callers keep in order to attach detail rows later
        /// through AddLogDetail or AddLogDetails.
        /// </summary>
        public Guid AddLogToSys(string taskinfo, string taskresult, string resultDesc)
        {
            OperationLog operationLog = new OperationLog();
            operationLog.DtTime = DateTime.Now;
            operationLog.StrProcStatus = taskresult;
            operationLog.StrTaskInfo = taskinfo;
            operationLog.StrTaskResult = resultDesc;

            if (LogStatusChanged != null)
            {
                this.LogStatusChanged((object)this, taskinfo);
            }
            this.m_lstSysLog.Add(operationLog);
            switch (taskresult)
            {
                case "Success":
                    try
                    {
                        Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }

                    new ShowNotificationEvent<SuccessNotification>(resultDesc).Publish();
                    break;
                // Only this overload maps "SuccessFolder" to its own notification type.
                // ShowLogToUi and the other overloads show that status as a plain message.
                case "SuccessFolder":
                    try
                    {
                        Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessFolderNotification>(resultDesc).Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc).Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc).Publish();
                    break;
            }
            // The Guid was generated by the OperationLog constructor, so it is unique to this
            // entry.
            return operationLog.TaskId;
        }

        /// <summary>
        /// ExpectCount is the number of detail rows after which AddLogDetail with blastshow set to
        /// true shows the notification again.
        /// </summary>
        public Guid AddLogToSys(string taskinfo, string taskresult, string resultDesc, int expCount)
        {
            OperationLog operationLog = new OperationLog();
            operationLog.DtTime = DateTime.Now;
            operationLog.StrProcStatus = taskresult;
            operationLog.StrTaskInfo = taskinfo;
            operationLog.StrTaskResult = resultDesc;
            operationLog.ExpectCount = expCount;
            if (LogStatusChanged != null)
            {
                this.LogStatusChanged((object)this, taskinfo);
            }
            this.m_lstSysLog.Add(operationLog);
            switch (taskresult)
            {
                case "Success":
                    try
                    {
                        Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc).Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc).Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc).Publish();
                    break;
            }
            return operationLog.TaskId;
        }

        /// <summary>
        /// Same as the previous overload, except that bshowNtf false skips the notification. The
        /// entry is still stored and the event still fires.
        /// </summary>
        public Guid AddLogToSys(string taskinfo, string taskresult, string resultDesc, int expCount, bool bshowNtf)
        {
            OperationLog operationLog = new OperationLog();
            operationLog.DtTime = DateTime.Now;
            operationLog.StrProcStatus = taskresult;
            operationLog.StrTaskInfo = taskinfo;
            operationLog.StrTaskResult = resultDesc;
            operationLog.ExpectCount = expCount;
            if (LogStatusChanged != null)
            {
                this.LogStatusChanged((object)this, taskinfo);
            }
            this.m_lstSysLog.Add(operationLog);
            if (bshowNtf)
            {
                switch (taskresult)
                {
                    case "Success":
                        try
                        {
                            Application.Current.FindResource("LogSuccessRes").ToString();
                        }
                        catch
                        {
                        }
                        new ShowNotificationEvent<SuccessNotification>(resultDesc).Publish();
                        break;
                    case "Failed":
                        new ShowNotificationEvent<WarningNotification>(resultDesc).Publish();
                        break;
                    default:
                        new ShowNotificationEvent<MessageNotification>(resultDesc).Publish();
                        break;
                }
            }

            return operationLog.TaskId;
        }

        /// <summary>
        /// Looks the entry up by a linear search for TaskId. It returns false, and drops the rows
        /// silently, when the id is unknown or lgdetail is null. Otherwise it appends all rows and
        /// returns true.
        /// </summary>
        public bool AddLogDetails(Guid taskid, List<LogDetail> lgdetail)
        {
            bool flag = false;
            OperationLog operationLog = this.m_lstSysLog.Find((Predicate<OperationLog>)(a => a.TaskId == taskid));
            if (operationLog != null && lgdetail != null)
            {
                operationLog.SysLogList.AddRange((IEnumerable<LogDetail>)lgdetail);
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Same as AddLogDetails for a single row: false for an unknown id or a null row, true once
        /// the row is appended.
        /// </summary>
        public bool AddLogDetail(Guid taskid, LogDetail lgdetail)
        {
            bool flag = false;
            OperationLog operationLog = this.m_lstSysLog.Find((Predicate<OperationLog>)(a => a.TaskId == taskid));
            if (operationLog != null && lgdetail != null)
            {
                operationLog.SysLogList.Add(lgdetail);
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// blastshow true re-shows the entry's notification after the row is added, once enough
        /// rows exist. The return value reports only whether the row was added.
        /// </summary>
        public bool AddLogDetail(Guid taskid, LogDetail lgdetail, bool blastshow)
        {
            bool flag = false;
            OperationLog operationLog = this.m_lstSysLog.Find((Predicate<OperationLog>)(a => a.TaskId == taskid));
            if (operationLog != null && lgdetail != null)
            {
                operationLog.SysLogList.Add(lgdetail);
                flag = true;
                if (blastshow)
                {
                    // For example, with ExpectCount 3 the third row brings the count to 3 and
                    // shows the notification, and a fourth row shows it again because 3 <= 4.
                    // Entries made by overloads without expCount keep ExpectCount 0, so every row
                    // triggers it.
                    if (operationLog.ExpectCount <= operationLog.SysLogList.Count)
                    {
                        // StrProcStatus is passed as the switch key and StrTaskResult as the message.
                        // The notification kind depends on whether the stored status is exactly
                        // "Success" or "Failed"; anything else is shown as a plain message.
                        this.ShowLogToUi(operationLog.StrTaskInfo, operationLog.StrProcStatus, operationLog.StrTaskResult);
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Publishes only, without storing or changing anything. "Success" gives a success
        /// notification, "Failed" a warning, and any other status, including "SuccessFolder", a
        /// plain message. Returns true in every case.
        /// </summary>
        public bool ShowLogToUi(string taskinfo, string taskresult, string resultDesc)
        {
            switch (taskresult)
            {
                case "Success":
                    try
                    {
                        Application.Current.FindResource("LogSuccessRes").ToString();
                    }
                    catch
                    {
                    }
                    new ShowNotificationEvent<SuccessNotification>(resultDesc).Publish();
                    break;
                case "Failed":
                    new ShowNotificationEvent<WarningNotification>(resultDesc).Publish();
                    break;
                default:
                    new ShowNotificationEvent<MessageNotification>(resultDesc).Publish();
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns a new list of matching entries in insertion order. A match is a case-sensitive
        /// substring test on StrTaskInfo, so an empty taskinfo matches every entry.
        /// </summary>
        public List<OperationLog> FindTaskByTaskName(string taskinfo)
        {
            List<OperationLog> operationLogList = new List<OperationLog>();
            foreach (OperationLog operationLog in this.m_lstSysLog)
            {
                // A null taskinfo, or an entry whose StrTaskInfo is null, makes this throw instead
                // of skipping.
                if (operationLog.StrTaskInfo.Contains(taskinfo))
                    operationLogList.Add(operationLog);
            }
            return operationLogList;
        }

        /// <summary>
        /// Never returns null. When no entry has the id, the result is a fresh, unstored
        /// OperationLog with its own new TaskId, so callers should compare TaskId rather than test
        /// for null.
        /// </summary>
        public OperationLog FindTaskByTaskId(Guid taskid)
        {
            // This placeholder is not added to m_lstSysLog, so changes made to it are lost.
            OperationLog operationLog1 = new OperationLog();
            foreach (OperationLog operationLog2 in this.m_lstSysLog)
            {
                if (operationLog2.TaskId == taskid)
                {
                    operationLog1 = operationLog2;
                    break;
                }
            }
            return operationLog1;
        }

        /// <summary>
        /// The setter replaces the whole list: entries held in the previous list drop out of every
        /// later search. Setting null makes later adds and searches throw.
        /// </summary>
        private List<OperationLog> m_lstSysLog;
        public List<OperationLog> LstSysLog
        {
            get
            {
                return this.m_lstSysLog;
            }
            set
            {
                this.m_lstSysLog = value;
            }
        }
    }
}
