/*
 * Displays the operation log as a filterable task list, plus the details of one selected task.
 * Each rebuild copies entries from LogInterface's LstSysLog into a new ListLogInfo, keeps only
 * those whose StrTaskInfo contains the search text, and marks one entry as selected. The
 * FindLoginfo overloads differ in how that entry is chosen: by a given TaskId string, by the last
 * entry in the full log, or by CurrentLogId. FindLogDetailinfo looks up CurrentLogId inside
 * ListLogInfo, so the task list must be rebuilt before the details are. Row checkbox events update
 * CurrentLogId and then refresh both lists.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Honeywell.Application.Core;
using System.Windows.Controls;
using System.Windows;
using UnifyTool.Module.BasicSetting.Log;
using System.ComponentModel;
using UnifyTool.Module.BasicSetting.Views;
using System.Windows.Media;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel(true)]
    public class UserLogViewModel : Screen, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// Guid.Empty means no task is selected. No task in ListLogInfo normally matches it, so the
        /// detail list ends up empty.
        /// </summary>
        public Guid CurrentLogId { get; set; }
        /// <summary>
        /// Holds the last task-list search text, so rebuilds from OnViewReady and ChOneData keep
        /// the user's filter.
        /// </summary>
        private string _findText;
        List<OperationLog> m_lstSysLog;          //ログ列表
        List<LogDetail> m_lstLogDetail;     //ログ詳細
        public List<OperationLog> ListLogInfo
        {
            get { return m_lstSysLog; }
            set
            {
                m_lstSysLog = value;
                OnPropertyChanged("ListLogInfo");
            }
        }
        public List<LogDetail> ListLogDetail
        {
            get { return m_lstLogDetail; }
            set
            {
                m_lstLogDetail = value;
                OnPropertyChanged("ListLogDetail");
            }
        }
        UserLogView ulv;


        #endregion

        public UserLogViewModel()
        {
            _findText = "";
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            ulv = view as UserLogView;
            ((UserLogView)view).DataContext = this;
            // On first load, the filter is empty, so every entry is included and the last log
            // entry becomes the selected task.
            FindLoginfo(_findText, true);
            FindLogDetailinfo("");
        }

        protected override void OnViewReady(object view)
        {
            // The list is rebuilt again once the view is ready, this time keeping the selection
            // from CurrentLogId.
            FindLoginfo(_findText);
        }

        /// <summary>
        /// A depth-first search of the visual tree for the first T that satisfies the predicate. It
        /// descends only into children that are not T, so a T that fails the predicate hides its
        /// own descendants. Returns null if there is no match.
        /// </summary>
        public T GetVisualChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childCount; ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T castedChild = child as T;
                if (castedChild == null)
                {
                    castedChild = this.GetVisualChild<T>(child, predicate);
                    if (castedChild != null)
                        return castedChild;
                }
                else
                {
                    if (predicate(castedChild)) return castedChild;
                }
            }
            return null;
        }
        public void LogHeadClick(object sender, EventArgs e)
        {

            CheckBox ctrl = sender as CheckBox;
            if (ctrl.Tag == null)
            {
                return;
            }
            // datanum tracks the row index alongside the log entries, assuming the grid rows
            // follow m_lstSysLog's order.
            int datanum = 0;
            foreach (OperationLog l in m_lstSysLog)
            {
                if (l.TaskId.ToString() == ctrl.Tag.ToString())
                {
                    CurrentLogId = l.TaskId;
                }
                // Each row's first-column checkbox is unchecked, so only the clicked checkbox
                // remains checked after the loop.
                DataGridRow row = (DataGridRow)ulv.lstLogInformation.ItemContainerGenerator.ContainerFromIndex(datanum);
                FrameworkElement cell = ulv.lstLogInformation.Columns[0].GetCellContent(row);
                CheckBox chk = GetVisualChild<CheckBox>(cell, v => v.Name == "chkOneData");
                if (chk != null)
                {
                    if (chk.IsChecked == true) chk.IsChecked = false;
                }
                datanum++;
            }
            ctrl.IsChecked = true;
            FindLogDetailinfo("");

        }

        public void ChOneData(object sender, EventArgs e)
        {

            CheckBox ctrl = sender as CheckBox;
            if (ctrl.Tag == null)
            {
                return;
            }
            // Unchecking clears the selection. Checking selects the first task whose TaskId string
            // equals the Tag.
            if (ctrl.IsChecked == false)
            {
                CurrentLogId = Guid.Empty;
            }
            else
            {
                foreach (OperationLog l in m_lstSysLog)
                {
                    if (l.TaskId.ToString() == ctrl.Tag.ToString())
                    {
                        CurrentLogId = l.TaskId;
                        break;
                    }
                }
            }
            // Rebuilds the list, marking the row whose TaskId matches this Tag as selected when checked.
            FindLoginfo(_findText, ctrl.IsChecked == false ? "" : ctrl.Tag.ToString());
            FindLogDetailinfo("");

        }
        public void UnChOneData(object sender, EventArgs e)
        {
            // Unlike ChOneData, the task list is not rebuilt here. Only the detail list is
            // refreshed, and it becomes empty.
            CurrentLogId = Guid.Empty;

            FindLogDetailinfo("");

        }
        public void FindTextChanged(object sender, EventArgs e)
        {

            TextBox ctrl = sender as TextBox;
            // Trimmed and stored before filtering. StrTaskInfo.Contains compares ordinally, so
            // this filter is case-sensitive.
            _findText = ctrl.Text.Trim();
            FindLoginfo(ctrl.Text.Trim());
        }

        public void FindDetailChanged(object sender, EventArgs e)
        {

            TextBox ctrl = sender as TextBox;
            // Upper-casing the search text matches FindLogDetailinfo, which upper-cases each
            // field, so the detail search ignores case.
            FindLogDetailinfo(ctrl.Text.Trim().ToUpper());
        }

        /// <summary>
        /// Marks as selected the entry whose TaskId string equals strguid. An empty strguid selects
        /// nothing, and CurrentLogId is not changed here.
        /// </summary>
        private void FindLoginfo(string strlog, string strguid)
        {
            List<OperationLog> loglist = new List<OperationLog>();
            foreach (OperationLog l in LogInterface.GetInstance().LstSysLog)
            {

                if (string.IsNullOrEmpty(strlog) || l.StrTaskInfo.Contains(strlog))
                {
                    OperationLog log = new OperationLog();
                    log.StrProcInfo = l.StrProcInfo == null ? "" : l.StrProcInfo;
                    log.StrProcStatus = l.StrProcStatus;
                    log.StrTaskInfo = l.StrTaskInfo;
                    log.StrTaskResult = l.StrTaskResult;
                    // SysLogList is assigned, not rebuilt, so the copy refers to the same detail
                    // collection as the source entry.
                    log.SysLogList = l.SysLogList;
                    log.TaskId = l.TaskId;
                    log.DtTime = l.DtTime;
                    if (strguid == log.TaskId.ToString())
                        log.IsSelected = true;
                    else
                        log.IsSelected = false;

                    loglist.Add(log);
                }

            }
            ListLogInfo = loglist;


        }
        /// <summary>
        /// Selects the entry at the last index of the full log and sets CurrentLogId to it. bfirst
        /// does not affect the result. Example: with 3 log entries and no filter, index 2 is
        /// selected. If that entry is filtered out, nothing is selected and CurrentLogId keeps its
        /// value.
        /// </summary>
        private void FindLoginfo(string strlog, bool bfirst)
        {
            List<OperationLog> loglist = new List<OperationLog>();
            int alldatanum = LogInterface.GetInstance().LstSysLog.Count;
            for (int i = 0; i < alldatanum; i++)
            {
                OperationLog oriLog = LogInterface.GetInstance().LstSysLog[i];

                if (string.IsNullOrEmpty(strlog) || oriLog.StrTaskInfo.Contains(strlog))
                {
                    OperationLog log = new OperationLog();
                    log.StrProcInfo = oriLog.StrProcInfo == null ? "" : oriLog.StrProcInfo;
                    log.StrProcStatus = oriLog.StrProcStatus;
                    log.StrTaskInfo = oriLog.StrTaskInfo;
                    log.StrTaskResult = oriLog.StrTaskResult;
                    log.SysLogList = oriLog.SysLogList;
                    log.TaskId = oriLog.TaskId;
                    log.DtTime = oriLog.DtTime;
                    if (i == alldatanum - 1)
                    {
                        log.IsSelected = true;
                        CurrentLogId = log.TaskId;
                    }
                    else
                        log.IsSelected = false;

                    loglist.Add(log);
                }

            }
            ListLogInfo = loglist;

        }
        /// <summary>
        /// Keeps the selection on whichever copied entry has CurrentLogId as its TaskId.
        /// </summary>
        private void FindLoginfo(string strlog)
        {
            List<OperationLog> loglist = new List<OperationLog>();
            foreach (OperationLog l in LogInterface.GetInstance().LstSysLog)
            {

                if (string.IsNullOrEmpty(strlog) || l.StrTaskInfo.Contains(strlog))
                {
                    OperationLog log = new OperationLog();
                    log.StrProcInfo = l.StrProcInfo == null ? "" : l.StrProcInfo;
                    log.StrProcStatus = l.StrProcStatus;
                    log.StrTaskInfo = l.StrTaskInfo;
                    log.StrTaskResult = l.StrTaskResult;
                    log.SysLogList = l.SysLogList;
                    log.TaskId = l.TaskId;
                    log.DtTime = l.DtTime;
                    if (CurrentLogId == log.TaskId)
                        log.IsSelected = true;
                    else
                        log.IsSelected = false;

                    loglist.Add(log);
                }

            }
            ListLogInfo = loglist;


        }

        /// <summary>
        /// Finds the task for CurrentLogId in the current ListLogInfo, not in the full log, so a
        /// task hidden by the task filter yields no details.
        /// </summary>
        private void FindLogDetailinfo(string strlog)
        {
            OperationLog oplog = null;
            List<LogDetail> dtllog = new List<LogDetail>();
            foreach (OperationLog l in ListLogInfo)
            {
                if (l.TaskId == CurrentLogId)
                {
                    oplog = l;
                    break;
                }
            }
            if (oplog != null)
            {
                foreach (LogDetail l in oplog.SysLogList)
                {
                    // With an empty search text, every detail passes. Otherwise a detail passes if
                    // any of name, model, MAC, IP or description contains the text.
                    if (!string.IsNullOrEmpty(strlog))
                    {
                        bool bsel = false;
                        if (l.StrName != null && l.StrName.ToUpper().Contains(strlog))
                            bsel = true;
                        if (l.StrModel.ToUpper().Contains(strlog))
                            bsel = true;
                        if (l.StrMacaddr.ToUpper().Contains(strlog))
                            bsel = true;
                        if (l.StrIpaddr.ToUpper().Contains(strlog))
                            bsel = true;
                        if (l.StrDescription.ToUpper().Contains(strlog))
                            bsel = true;
                        if (!bsel)
                            continue;
                    }
                    LogDetail dtl = new LogDetail();
                    dtl.StrDescription = l.StrDescription;
                    dtl.StrIpaddr = l.StrIpaddr;
                    dtl.StrMacaddr = l.StrMacaddr;
                    dtl.StrModel = l.StrModel;
                    dtl.StrName = l.StrName;
                    // Null process info and status become empty strings in the copy. The other
                    // fields are copied as they are.
                    dtl.StrprocInfo = l.StrprocInfo == null ? "" : l.StrprocInfo;
                    dtl.Strprocstatus = l.Strprocstatus == null ? "" : l.Strprocstatus;
                    dtllog.Add(dtl);
                }
            }
            ListLogDetail = dtllog;
        }
    }
}
