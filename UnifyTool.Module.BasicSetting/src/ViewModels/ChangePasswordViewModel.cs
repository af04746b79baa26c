/*
 * Runs the change-password dialog for discovered devices. When the view loads, the device count
 * sets a single- or multi-device flag on the shared Discover instance. Apply uses that flag to
 * choose devices from DeviceList.devList, opens one task log entry and starts one background
 * thread per device. Each thread logs in, sets the new password and adds a detail under the task's
 * log Guid. The dialog closes as soon as the threads start.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Events;

using Honeywell.Application.Core;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Data;
using System.Threading;
using System.Windows.Threading;

using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ChangePasswordViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Set in OnViewLoaded; ChangePasswordThread reads the current password from its
        /// CurrPassword box, so Apply must not run before the view has loaded.
        /// </summary>
        public ChangePasswordView curView;
        string _UserName;

        /// <summary>
        /// 属性发生变化时触发
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            curView = view as ChangePasswordView;
            // A count of 0 sets neither flag, so Apply falls through to its last branch.
            if (Device.DeviceCount == 1)
            {
                Discover.GetInstance().IsSingleDevsChngPwd = true;
                BasicSettingViewModel.GetInstance().SingleDeviceChangePassword();
            }
            else if (Device.DeviceCount > 1)
            {
                Discover.GetInstance().IsMultipleDevsChngPwd = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceChangePassword();
            }

            curView.DataContext = this;

        }

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }

        }

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public string NewPassWord { get; set; }

        public string ConfirmPassWord { get; set; }

        public string CurrPassWord { get; set; }

        public void Apply()
        {
            // AddLogToSys returns the Guid of the new task entry; every worker thread adds its
            // per-device detail under this Guid, which it receives as a string.
            Guid GUID = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogChangePSWDTipRes"));
            if (Discover.GetInstance().IsMultipleDevsChngPwd)
            {
                // query1 takes selected devices whose Status is true on the host's subnet,
                // whatever their login state; query2 adds selected devices whose Status is true on
                // another subnet, but only if they are not logged in.
                var query1 = from s in DeviceList.devList where s.IsSelected && s.Status.Equals(true) && (s.Logined.Equals(true) || s.Logined.Equals(false)) && s.IsSameSubnet.Equals(true)
                             select s;
                var query2 = from s in DeviceList.devList where s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(false) && s.IsSameSubnet.Equals(false)
                             select s;
                if (query1.Count() > 0 || query2.Count() > 0)
                {
                    foreach (var device in query1.Concat(query2))
                    {
                        ChangePasswordThread(GUID, device);
                    }
                }
                Discover.GetInstance().IsMultipleDevsChngPwd = false;
            }
            else if (Discover.GetInstance().IsSingleDevsChngPwd)
            {
                // Single mode ignores the subnet: any selected device whose Status is true gets a
                // thread, logged in or not.
                var query = from s in DeviceList.devList where s.IsSelected && (s.Logined.Equals(true) || s.Logined.Equals(false)) && s.Status.Equals(true) select s;
                foreach (var device in query)
                {
                    ChangePasswordThread(GUID, device);
                }
                Discover.GetInstance().IsSingleDevsChngPwd = false;
            }

            else
            {
                // With neither flag set, only selected devices already marked Logined get a
                // thread; Status and subnet are not checked.
                foreach (Device dvc in DeviceList.devList)
                {
                    if (dvc.IsSelected)
                    {
                        if (dvc.Logined)
                        {
                            GUID = ChangePasswordThread(GUID, dvc);
                        }
                    }
                }
            }
            // Returns OK right after starting the threads; results arrive later through each
            // device's ProgressStatus and IsChangePwdSuccess.
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Packs the arguments in the order ChangePSWD reads them: MAC, new password, log Guid,
        /// login name, current password. The current password is read here, on the calling thread,
        /// because WPF controls may only be used on the thread that owns them. Returns the Guid
        /// unchanged.
        /// </summary>
        private Guid ChangePasswordThread(Guid guid, Device dvc)
        {
            Thread threadChangPwd = new Thread(ChangePSWD);
            threadChangPwd.Name = dvc.MacAddr;
            threadChangPwd.IsBackground = true;
            threadChangPwd.Start(new string[] { dvc.MacAddr, ConfirmPassWord, guid.ToString(), dvc.LoginName, curView.CurrPassword.Text });
            dicThrds.Add(dvc.MacAddr, threadChangPwd);
            return guid;
        }

        /// <summary>
        /// Worker threads keyed by MAC address; Dictionary.Add throws if that MAC is already a key.
        /// </summary>
        Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Thread body. If no device matches the MAC in srt[0], it returns with nothing logged.
        /// Login and ModifyPassword each return 0 on success; only when both do is the device
        /// marked "Success", otherwise "Failed" with a fail detail under the same Guid.
        /// </summary>
        private void ChangePSWD(object obj)
        {
            string[] srt = obj as string[];

            Device dvc = DeviceList.devList.FirstOrDefault(s => s.MacAddr == srt[0]);

            if (dvc != null)
            {
                int loginStatus = dvc.Login(srt[3], srt[4]);
                dvc.LastOperate = "BtnChangePSWD";
                if (loginStatus.Equals(0))
                {
                    dvc.Logined = false;

                    if (dvc.ModifyPassword(srt[1]).Equals(0))
                    {
                        // The stored password becomes Device.Encrypt of the new password with the
                        // upper-case MAC and IP, so later logins use the changed value.
                        dvc.LoginPSWD = Device.Encrypt(srt[1], dvc.MacAddrUpper, dvc.IpAddr);
                        LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogChangePSWDSuccessRes"));
                        List<LogDetail> lst = new List<LogDetail>();
                        lst.Add(detail);

                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(srt[2]), lst);

                        dvc.ProgressStatus = "Success";
                        dvc.IsChangePwdSuccess = true;
                    }
                    else
                    {
                        LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogChangePSWDFailRes"));
                        List<LogDetail> lst = new List<LogDetail>();
                        lst.Add(detail);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(srt[2]), lst);
                        dvc.ProgressStatus = "Failed";
                        dvc.IsChangePwdSuccess = false;
                    }
                }
                else
                {
                    LogDetail detail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogChangePSWDFailRes"));
                    List<LogDetail> lst = new List<LogDetail>();
                    lst.Add(detail);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(srt[2]), lst);
                    dvc.ProgressStatus = "Failed";
                    dvc.IsChangePwdSuccess = false;
                }

            }
        }

    }
}
