/*
 * Changes the login password on the selected devices from a dialog. When the view loads, it sets a
 * single-device or multi-device flag on the shared Discover instance, based on Device.DeviceCount.
 * Apply then reads that flag to choose which devices to process. Apply records one parent log
 * entry and starts one background thread per chosen device. Each thread runs ChangePSWD, which
 * logs in with the current password and then sets the new one. It attaches a success or failure
 * detail to the parent entry by its Guid and updates the device's progress fields.
 */
using Honeywell.Application;
using Honeywell.Application.Controls;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Caliburn.Micro;
using Honeywell.Style.Interfaces;
using System;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Views;
using Honeywell.Application.Interfaces;
using UnifyTool.Module.BasicSetting.Data;
using Honeywell.Style.Controls.Categories;
using Honeywell.Application.Prism;
using Honeywell.Style;
using Honeywell.Style.UiModel;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ChangePasswordViewModel : Screen, IDialogScreen
    {
        public ChangePasswordView curView;
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets exactly one of the two Discover flags that Apply reads later: the single flag when
        /// DeviceCount is 1, the multiple flag when it is above 1. With zero devices neither flag
        /// is set, and Apply falls through to its plain selected-and-logged-in loop.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            curView = view as ChangePasswordView;

            if (Device.DeviceCount.Equals(1))
            {
                Discover.GetInstance().IsSingleDevsChngPwd = true;
                BasicSettingViewModel.GetInstance().SingleDeviceChangePassword();
            }
            else if (Device.DeviceCount > 1)
            {
                Discover.GetInstance().IsMultipleDevsChngPwd = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceChangePassword();
            }

            // Binding is set after the BasicSettingViewModel calls, so the view's fields bind to
            // this instance.
            curView.DataContext = this;

        }

        private string _UserName;
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
                this.OnPropertyChanged("UserName");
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
        /// <summary>
        /// Maps each device's MAC address to the thread that is changing its password.
        /// </summary>
        Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();

        /// <summary>
        /// One parent log entry is created before any thread starts, so every worker can attach its
        /// per-device result to the same Guid.
        /// </summary>
        public void Apply()
        {
            
            Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogChangePSWDTipRes"));
            //判断是单台设备还是多台设备
            if (Discover.GetInstance().IsMultipleDevsChngPwd)
            {
                // The multi-device set takes selected, online devices on the same subnet, plus
                // selected, online devices that are not logged in and sit on a different subnet.
                // The two sequences are joined and each device gets its own thread.
                IEnumerable<Device> diffNetworkDevs = DeviceList.devList.Where(s => s.IsSelected && s.Status.Equals(true) && (s.Logined.Equals(true) || s.Logined.Equals(false)) && s.IsSameSubnet.Equals(true));
                IEnumerable<Device> diffNetworkUnLoginDevs = DeviceList.devList.Where(s => { if (s.IsSelected) { if (s.Status.Equals(true)) { if (s.Logined.Equals(false)) { return s.IsSameSubnet.Equals(false); } } } return false; });
                if (diffNetworkDevs.Count() > 0 || diffNetworkUnLoginDevs.Count() > 0)
                {
                    foreach (var item in diffNetworkDevs.Concat(diffNetworkUnLoginDevs))
                    {
                        ChangePasswordThread(guid, item);
                    }
                }
                // The flag is cleared after use so that a later Apply without a fresh OnViewLoaded
                // does not reuse the multi-device path.
                Discover.GetInstance().IsMultipleDevsChngPwd = false;
            }
            else if (Discover.GetInstance().IsSingleDevsChngPwd)
            {
                // The single-device path takes every selected device whose Status is true,
                // whatever its login or subnet state.
                IEnumerable<Device> diffNetworkDevs = DeviceList.devList.Where(s => s.IsSelected && (s.Logined.Equals(true) || s.Logined.Equals(false)) && s.Status.Equals(true));
                
                foreach (var item in diffNetworkDevs)
                {
                    ChangePasswordThread(guid, item);
                }
                Discover.GetInstance().IsSingleDevsChngPwd = false;
            }
            else
            {
                // Used when neither flag is set: only devices that are both selected and logged in
                // are processed.
                foreach (Device dvc in DeviceList.devList)
                {
                    if (dvc.IsSelected && dvc.Logined)
                    {
                        guid = ChangePasswordThread(guid, dvc);
                    }
                }
            }
            // The dialog closes as soon as the threads are started. Results arrive later through
            // each device's ProgressStatus and IsChangePwdSuccess.
            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Starts a background worker for one device and returns the Guid unchanged. Background
        /// threads do not keep the process alive at exit. The argument array is positional, and
        /// ChangePSWD reads it by index: 0 is the MAC, 1 is the new password taken from
        /// ConfirmPassWord, 2 is the log Guid as text, 3 is the login name, 4 is the current
        /// password. The current password is read from the view's control here, on the calling
        /// thread, before the worker starts.
        /// </summary>
        private Guid ChangePasswordThread(Guid guid, Device dvc)
        {
            Thread changePSWD = new Thread(this.ChangePSWD);
            changePSWD.Name = dvc.MacAddr;
            changePSWD.IsBackground = true;
            changePSWD.Start(new String[] { dvc.MacAddr, this.ConfirmPassWord, guid.ToString(), dvc.LoginName, curView.CurrPassword.Text });
            dicThrds.Add(dvc.MacAddr, changePSWD);
            return guid;
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Runs on a worker thread. It finds the device by MAC; if none matches, it does nothing
        /// and logs nothing. A login result of 0 leads to ModifyPassword, and a result of 0 from
        /// that counts as success. Any other result from either call logs a failure detail and sets
        /// ProgressStatus to "Failed".
        /// </summary>
        private void ChangePSWD(object obj)
        {
            String[] param = obj as String[];
            Device dvc = DeviceList.devList.FirstOrDefault(s => s.MacAddr == param[0]);
            if (dvc != null)
            {
                int iRes = dvc.Login(param[3], param[4], false);
                dvc.LastOperate = "BtnChangePSWD";

                if (iRes.Equals(0))
                {
                    dvc.Logined = false; //改密码后自动登出，由于改密码过程中，设备状态会变成Restart，因此不能刷新设备状态 ，故此处不判断改密码状态，统一为未登陆
                    
                    if (dvc.ModifyPassword(param[1]).Equals(0))
                    {
                        // The stored login password is replaced by the new one, encrypted with
                        // this device's upper-case MAC and IP, so later logins use the changed
                        // credential.
                        dvc.LoginPSWD = Device.Encrypt(param[1], dvc.MacAddrUpper, dvc.IpAddr);
                        LogDetail ld1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogChangePSWDSuccessRes"));
                        List<LogDetail> lstld1 = new List<LogDetail>();
                        lstld1.Add(ld1);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), lstld1);
                        dvc.ProgressStatus = "Success";
                        dvc.IsChangePwdSuccess = true;
                    }
                    else
                    {
                        LogDetail ld1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogChangePSWDFailRes"));
                        List<LogDetail> lstld1 = new List<LogDetail>();
                        lstld1.Add(ld1);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), lstld1);
                        dvc.ProgressStatus = "Failed";
                        dvc.IsChangePwdSuccess = false;
                    }

                }
                else
                {
                    LogDetail ld1 = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogChangePSWDFailRes"));
                    List<LogDetail> lstld1 = new List<LogDetail>();
                    lstld1.Add(ld1);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(param[2]), lstld1);
                    dvc.ProgressStatus = "Failed";
                    dvc.IsChangePwdSuccess = false;
                }
            }
        }
    }
}
