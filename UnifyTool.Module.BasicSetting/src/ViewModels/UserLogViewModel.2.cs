/*
 * Shows the operation log: a header grid of tasks taken from LogInterface's LstSysLog and a detail
 * list for the one task whose id is in CurrentLogId. Each FindLoginfo overload rebuilds
 * ListLogInfo from fresh copies of the matching log entries. The overloads differ only in how they
 * pick the selected row: by a guid string, by last position, or by CurrentLogId. FindLogDetailinfo
 * looks up CurrentLogId in ListLogInfo, so it has to run after the header list is rebuilt.
 * Checkbox handlers change CurrentLogId, and text boxes filter headers by task info and details by
 * several fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using Honeywell.Application.Core;
using UnifyTool.Com;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Caliburn.Micro;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class UserLogViewModel : Screen, INotifyPropertyChanged
    {
        /// <summary>
        /// Current header filter text, kept so that later rebuilds of the header list still apply
        /// it.
        /// </summary>
        private string _findText;

        #region Event
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Id of the header whose details are shown; Guid.Empty means none is selected.
        /// </summary>
        public Guid CurrentLogId { get; set; }

        private List<OperationLog> m_lstSysLog;
        /// <summary>
        /// 日志信息
        /// </summary>
        public List<OperationLog> ListLogInfo
        {
            get { return this.m_lstSysLog; }
            set
            {
                m_lstSysLog = value;
                OnPropertyChanged("ListLogInfo");
            }
        }

        private List<LogDetail> m_lstLogDetail;
        /// <summary>
        /// 详细日志信息
        /// </summary>
        public List<LogDetail> ListLogDetail
        {
            get { return this.m_lstLogDetail; }
            set
            {
                m_lstLogDetail = value;
                OnPropertyChanged("ListLogDetail");
            }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public UserLogViewModel()
            : base()
        {
            _findText = "";
        }
        #endregion

        private UserLogView ulv;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            ulv = (view as UserLogView);

            (view as UserLogView).DataContext = this;

            // The first load selects the last entry in LstSysLog, if it passes the filter, and
            // sets CurrentLogId to it. The details list is then filled for that entry.
            FindLoginfo(_findText, true);
            FindLogDetailinfo("");
        }
        protected override void OnViewReady(object view)
        {
            // Runs again once the view is ready, now keeping the selection made in OnViewLoaded
            // through CurrentLogId.
            FindLoginfo(_findText);//为了添加滚动条
        }
        #region Method
        /// <summary>
        /// Depth-first search of the visual tree for the first T that satisfies the predicate. It
        /// only descends into children that are not T, so a T that fails the predicate has its own
        /// subtree skipped. Returns null when nothing matches.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i ++)
            {
                DependencyObject depchild = VisualTreeHelper.GetChild(parent, i);
                T child = depchild as T;
                if (null == child)
                {
                    child = GetVisualChild<T>(depchild, predicate);
                    if (null != child)
                        return child;
                }
                else if (predicate(child)) //符合定制的条件返回
                {
                    return child;
                }
            }
            return null;
        }
       
        /// <summary>
        /// Makes the clicked header checkbox the only checked one. The Tag must hold a TaskId; a
        /// null Tag does nothing.
        /// </summary>
        public void LogHeadClick(object sender, EventArgs e) { 
            CheckBox cb = sender as CheckBox;
            if (null == cb.Tag)
            {
                return;
            }
            int i = 0;
            // Walks m_lstSysLog and the grid rows by the same index i, so row i is taken to show
            // log i. The matching log becomes CurrentLogId, and every row's chkOneData box is
            // cleared.
            foreach (OperationLog lg in m_lstSysLog)
            {
                if (lg.TaskId.ToString() == cb.Tag.ToString())
                {
                    CurrentLogId = lg.TaskId;
                }
                DataGridRow row = (DataGridRow)ulv.lstLogInformation.ItemContainerGenerator.ContainerFromIndex(i);
                FrameworkElement fc = ulv.lstLogInformation.Columns[0].GetCellContent(row);
                CheckBox chk = GetVisualChild<CheckBox>(fc, v => v.Name == "chkOneData");
                if (null != chk)
                {
                    if (chk.IsChecked == true)
                    {
                        chk.IsChecked = false;
                    }
                }
                
                i++;
            }
            // The sender is checked again after the loop, which may have cleared it as one of the
            // rows.
            cb.IsChecked = true;
            FindLogDetailinfo("");
        }

        /// <summary>
        /// When the box is checked, its Tag's TaskId becomes CurrentLogId; when it is cleared,
        /// CurrentLogId becomes Guid.Empty.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (null == cb.Tag)
            {
                return;
            }
            if (cb.IsChecked == false)
            {
                CurrentLogId = Guid.Empty;
            }
            else
            {
                foreach (OperationLog lg in m_lstSysLog)
                {
                    if (lg.TaskId.ToString() == cb.Tag.ToString())
                    {
                        CurrentLogId = lg.TaskId;
                        break;
                    }
                }
            }
            // An unchecked box passes "", which never equals a Guid string, so no row comes back
            // selected and the details list is empty.
            FindLoginfo(_findText, cb.IsChecked == false ? "" : cb.Tag.ToString());//为了添加滚动条
            FindLogDetailinfo("");
        }

        /// <summary>
        /// Clears the selection and empties the details without rebuilding the header list.
        /// </summary>
        public void UnChOneData(object sender, EventArgs e)
        {
            CurrentLogId = Guid.Empty;
            FindLogDetailinfo("");
        }

        public void FindTextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            // The filter is trimmed and case-sensitive; an empty result shows every log.
            _findText = tb.Text.Trim();
            FindLoginfo(tb.Text.Trim());
        }

        public void FindDetailChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;

            // Upper-cases the query here because FindLogDetailinfo upper-cases only the detail
            // fields. For example, typing "cam" finds a model "CAM-1".
            FindLogDetailinfo(tb.Text.Trim().ToUpper());
        }
        /// <summary>
        /// 根据条件查询日志头信息
        /// </summary>
        /// <param name="strlog"></param>
        private void FindLoginfo(string strlog, string strguid)
        {
            List<OperationLog> lstrs = new List<OperationLog>();

            foreach (OperationLog syslog in LogInterface.GetInstance().LstSysLog)
            {
                if (string.IsNullOrEmpty(strlog) || syslog.StrTaskInfo.Contains(strlog))
                {
                    OperationLog syslogNew = new OperationLog();
                    // Each entry is copied so that setting IsSelected does not change the shared
                    // entries in LstSysLog; a null StrProcInfo becomes "". SysLogList is assigned
                    // by reference.
                    syslogNew.StrProcInfo = syslog.StrProcInfo == null ? "" : syslog.StrProcInfo;
                    syslogNew.StrProcStatus = syslog.StrProcStatus;
                    syslogNew.StrTaskInfo = syslog.StrTaskInfo;
                    syslogNew.StrTaskResult = syslog.StrTaskResult;
                    syslogNew.SysLogList = syslog.SysLogList;
                    syslogNew.TaskId = syslog.TaskId;
                    syslogNew.DtTime = syslog.DtTime;
                    if (strguid == syslogNew.TaskId.ToString())
                    {
                        syslogNew.IsSelected = true;
                    }
                    else
                    {
                        syslogNew.IsSelected = false;
                    }
                    lstrs.Add(syslogNew);
                }
            }

            this.ListLogInfo = lstrs;
        }
        /// <summary>
        /// Marks the entry at the last index of LstSysLog as selected and stores its id in
        /// CurrentLogId. With three logs, index 2 is chosen. If the filter excludes it, no row is
        /// selected and CurrentLogId keeps its old value.
        /// </summary>
        private void FindLoginfo(string strlog, bool bfirst)
        {
            List<OperationLog> lstrs = new List<OperationLog>();
            int iCount = LogInterface.GetInstance().LstSysLog.Count;
            for (int i = 0; i< iCount; i++)
            {
                OperationLog syslog = LogInterface.GetInstance().LstSysLog[i];
                if (string.IsNullOrEmpty(strlog) || syslog.StrTaskInfo.Contains(strlog))
                {
                    OperationLog syslogNew = new OperationLog();
                    syslogNew.StrProcInfo = syslog.StrProcInfo == null ? "" : syslog.StrProcInfo;
                    syslogNew.StrProcStatus = syslog.StrProcStatus;
                    syslogNew.StrTaskInfo = syslog.StrTaskInfo;
                    syslogNew.StrTaskResult = syslog.StrTaskResult;
                    syslogNew.SysLogList = syslog.SysLogList;
                    syslogNew.TaskId = syslog.TaskId;
                    syslogNew.DtTime = syslog.DtTime;
                    if (i == iCount - 1)
                    {
                        syslogNew.IsSelected = true;
                        CurrentLogId = syslogNew.TaskId;
                    }
                    else
                    {
                        syslogNew.IsSelected = false;
                    }
                    lstrs.Add(syslogNew);
                }
            }
            this.ListLogInfo = lstrs;
        }

        /// <summary>
        /// Selection follows CurrentLogId. If the current log is filtered out, no row is selected,
        /// but CurrentLogId keeps its value.
        /// </summary>
        private void FindLoginfo(string strlog)
        {
            List<OperationLog> lstrs = new List<OperationLog>();

            foreach (OperationLog syslog in LogInterface.GetInstance().LstSysLog)
            {
                if (string.IsNullOrEmpty(strlog) || syslog.StrTaskInfo.Contains(strlog))
                {
                    OperationLog syslogNew = new OperationLog();
                    syslogNew.StrProcInfo = syslog.StrProcInfo == null ? "" : syslog.StrProcInfo;
                    syslogNew.StrProcStatus = syslog.StrProcStatus;
                    syslogNew.StrTaskInfo = syslog.StrTaskInfo;
                    syslogNew.StrTaskResult = syslog.StrTaskResult;
                    syslogNew.SysLogList = syslog.SysLogList;
                    syslogNew.TaskId = syslog.TaskId;
                    syslogNew.DtTime = syslog.DtTime;
                    if (this.CurrentLogId == syslogNew.TaskId)
                    {
                        syslogNew.IsSelected = true;
                    }
                    else
                    {
                        syslogNew.IsSelected = false;
                    }
                    lstrs.Add(syslogNew);
                }
            }
            this.ListLogInfo = lstrs;
        }

        /// <summary>
        /// 根据ＩＤ和条件查询对应的详细信息
        /// </summary>
        /// <param name="strlog"></param>
        private void FindLogDetailinfo(string strlog)
        {
            OperationLog log = null;
            List<LogDetail> lstrs = new List<LogDetail>();

            foreach (OperationLog syslog in this.ListLogInfo)
            {
                if (syslog.TaskId == this.CurrentLogId)
                {
                    log = syslog;
                    break;
                }
            }
            if (log != null)
            {
                foreach (LogDetail detail in log.SysLogList)
                {
                    if (!string.IsNullOrEmpty(strlog))
                    {
                        bool bfinde = false;
                        // StrName is null-checked before matching; a null name just does not
                        // match.
                        if (detail.StrName != null && detail.StrName.ToUpper().Contains(strlog))
                        {
                            bfinde = true;
                        }
                        if (detail.StrModel.ToUpper().Contains(strlog))
                        {
                            bfinde = true;
                        }
                        if (detail.StrMacaddr.ToUpper().Contains(strlog))
                        {
                            bfinde = true;
                        }
                        if (detail.StrIpaddr.ToUpper().Contains(strlog))
                        {
                            bfinde = true;
                        }
                        if (detail.StrDescription.ToUpper().Contains(strlog))
                        {
                            bfinde = true;
                        }
                        if (!bfinde)
                        {
                            continue;
                        }

                    }
                    // Copies each detail, turning null proc info and status into "" for display.
                    LogDetail detail2 = new LogDetail();
                    detail2.StrDescription = detail.StrDescription;
                    detail2.StrIpaddr = detail.StrIpaddr;
                    detail2.StrMacaddr = detail.StrMacaddr;
                    detail2.StrModel = detail.StrModel;
                    detail2.StrName = detail.StrName;
                    detail2.StrprocInfo = detail.StrprocInfo == null ? "" : detail.StrprocInfo;
                    detail2.Strprocstatus = detail.Strprocstatus == null ? "" : detail.Strprocstatus;
                    lstrs.Add(detail2);
                }
            }
            this.ListLogDetail = lstrs;
        }

        

        #endregion
    }

}
