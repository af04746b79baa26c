/*
 * A dialog that logs into the selected devices with one user name and password, starting one
 * background thread per device. Loading the view and calling Apply both set the single- or
 * multiple-device flag on the Discover singleton according to Device.DeviceCount. Apply picks
 * devices according to that flag, creates one authorization task log entry and starts their
 * threads through ChangeAuthenticateThread. Each thread runs DeviceLogin, which finds its device
 * in Dates by Guid, calls Login and records the outcome on the device and as a log detail under
 * the task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Views;
using Honeywell.Application;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Core;
using Caliburn.Micro;
using System.Threading;
using Honeywell.Application.Events;
using UnifyTool.Module.BasicSetting.Data;
using System.Runtime.Remoting;
using UnifyTool.Module.BasicSetting.Log;


namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class AuthenticateViewModel : Screen, IDialogScreen
    {
        public AuthenticateView curView;

        private string _UserName;

        private bool _ApplyEnable;

        /// <summary>
        /// UserName and ApplyEnable raise this on every set, even when the value is unchanged.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            curView = view as AuthenticateView;
            curView.DataContext = this;


            // A DeviceCount of zero sets neither flag.
            if (Device.DeviceCount == 1)
            {
                Discover.GetInstance(false).IsSingleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().SingleDeviceAuthentication();
            }
            else if (Device.DeviceCount > 1)
            {
                Discover.GetInstance(false).IsMultipleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceAuthenticate();
            }
        }

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        public void OK()
        {
            SetDialogResult(DialogResult.Yes);
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.No);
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

        public bool ApplyEnable
        {
            get { return _ApplyEnable; }
            set
            {
                _ApplyEnable = value;
                OnPropertyChanged("ApplyEnable");
            }
        }

        public void Apply()
        {
            // For "AuthenticateNew", the Discover list is copied with ToList; otherwise the static
            // DeviceList.devList is used as is.
            if (Device.EventName.Equals("AuthenticateNew"))
            {
                Dates = Discover.GetInstance(false).devList.ToList();
            }
            else
            {
                Dates = DeviceList.devList;
            }

            // One task Guid is shared by every thread that this Apply starts, so all their log
            // details group under one entry.
            Guid TASK_guid = LogInterface.GetInstance().AddLogToSys(
                LogInterface.GetInstance().TASK_INFO_AUTHORIZATION,
                "",
                LogInterface.GetDynamicResByKey("LogAuthenticateRes")
                );

            // Credentials are read straight from the text boxes, not from the UserName property.
            string password = curView.UserPSWD.Text;
            string username = curView.UserName.Text;
            if(Device.DeviceCount==1)
            {
                Discover.GetInstance(false).IsSingleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().SingleDeviceAuthentication();
            }
            else if(Device.DeviceCount>1)
            {
                Discover.GetInstance(false).IsMultipleDevsAuthenticate = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceAuthenticate();
            }
            //Define three conditions
            if (Discover.GetInstance(false).IsMultipleDevsAuthenticate)
            {
                // The three filters are disjoint, so the concatenation holds no duplicates. Only
                // selected, online devices are taken. For example, a device that is logged in on
                // another subnet matches none of the filters and is skipped.
                var dvs1 = Dates.Where(s => (s.IsSelected) && (s.Status.Equals(true)) && (s.Logined.Equals(false)) && (s.IsSameSubnet.Equals(true)));
                var dvs2 = Dates.Where(s => (s.IsSelected) && (s.Status.Equals(true)) && (s.Logined.Equals(true)) && (s.IsSameSubnet.Equals(true)));
                var dvs3 = Dates.Where(s => (s.IsSelected) && (s.Status.Equals(true)) && (s.Logined.Equals(false)) && (s.IsSameSubnet.Equals(false)));

                if (dvs1.Count() > 0 || dvs2.Count() > 0 || dvs3.Count() > 0)
                {
                    foreach (Device device in dvs1.Concat<Device>(dvs2.Concat<Device>(dvs3)))
                    {
                        ChangeAuthenticateThread(TASK_guid, username, password, device);
                    }
                }

                // Flags are reset after use so that a later Apply does not reuse them.
                Discover.GetInstance(false).IsMultipleDevsAuthenticate = false;
            }
            else if (Discover.GetInstance(false).IsSingleDevsAuthenticate)
            {
                // The single-device path ignores Status and subnet; it only needs the device to be
                // selected and not logged in.
                var dvs4 = Dates.Where(s => (s.IsSelected) && (s.Logined.Equals(false)));
                foreach (Device device in dvs4)
                {
                    ChangeAuthenticateThread(TASK_guid, username, password, device);
                }
                Discover.GetInstance(false).IsSingleDevsAuthenticate = false;
            }
            else
            {
                // This path runs when neither flag is set at this point, and it takes only
                // same-subnet, selected devices that are not logged in.
                foreach (Device item in Dates)
                {
                    if ((item.IsSameSubnet) && (item.IsSelected) && (!item.Logined))
                    {
                        // The same Guid comes back, so this assignment leaves TASK_guid unchanged.
                        TASK_guid = ChangeAuthenticateThread(TASK_guid, username, password, item);
                    }
                }
            }
            SetDialogResult(DialogResult.Yes);
        }

        /// <summary>
        /// Keyed by device Guid. Entries are never removed here, and starting the same device again
        /// on this instance replaces its entry.
        /// </summary>
        private Dictionary<string, System.Threading.Thread> dicThrds = new Dictionary<string, System.Threading.Thread>();

        private List<Device> Dates = new List<Device>();

        private Guid ChangeAuthenticateThread(Guid guid, string _UserName, string _Password, Device dvc)
        {
            // The thread is named after the device Guid and marked as background, and the call
            // returns without waiting for the login.
            System.Threading.Thread _device = new System.Threading.Thread(new ParameterizedThreadStart(DeviceLogin));
            _device.Name = dvc.Guid;
            _device.IsBackground = true;
            // ParameterizedThreadStart takes a single object, so the arguments travel as
            // { device, user, password, task }.
            _device.Start(new string[] { dvc.Guid, _UserName, _Password, guid.ToString() });
            dicThrds[dvc.Guid] = _device;
            return guid;
        }

        private void DeviceLogin(object obj)
        {
            // The argument array holds the device Guid, user, password and task Guid, in that
            // order.
            string[] p = obj as string[];
            Device dvc = Dates.FirstOrDefault(s => s.Guid == p[0]);
            // If no device in Dates has the Guid, the thread ends without changing a device or
            // writing a log.
            if (dvc != null)
            {
                // A Login result of 0 is taken as success; any other value follows the failure
                // path.
                if (dvc.Login(p[1], p[2], false) == 0)
                {
                    dvc.RefreshDevice();
                    dvc.LoginName = p[1];
                    // The password is stored through Device.Encrypt, with the device's MAC and IP
                    // as further inputs.
                    dvc.LoginPSWD = Device.Encrypt(p[2], dvc.MacAddrUpper, dvc.IpAddr);

                    if (p[2].Equals("1234"))
                    {
                        dvc.IsFactoryDefaultPassword = true;
                    }
                    else
                    {
                        dvc.IsFactoryDefaultPassword = false;
                    }

                    //认证成功		
                    LogDetail Log = new LogDetail(
                        dvc,
                        LogInterface.GetInstance().RESULTE_SUCCESS,
                        LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes")
                    );

                    List<LogDetail> Logs = new List<LogDetail>();
                    Logs.Add(Log);

                    LogInterface.GetInstance().AddLogDetails(
                        Guid.Parse(p[3]),
                        Logs
                    );

                    dvc.ProgressStatus = "Success";
                    dvc.IsAuthenticateSuccess = true;

                    // A successful authentication clears any earlier initialize-success mark.
                    if (dvc.IsInitializeSuccess)
                    {
                        dvc.IsInitializeSuccess = false;
                    }
                }
                else
                {
                    //认证失败	
                    LogDetail Log = new LogDetail(
                        dvc,
                        LogInterface.GetInstance().RESULTE_FAIL,
                        LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes")
                    );

                    List<LogDetail> Logs = new List<LogDetail>();
                    Logs.Add(Log);

                    LogInterface.GetInstance().AddLogDetails(
                        Guid.Parse(p[3]),
                        Logs
                    );

                    dvc.IsAuthenticateSuccess = false;
                    dvc.ProgressStatus = "Failed";
                }
                // LastOperate is set after both outcomes.
                dvc.LastOperate = "BtnAuth";
            }
        }

    }
}
