/*
 * Runs a dialog that switches devices to HTTPS on a chosen port, optionally HTTPS-only, using one
 * background thread per device. When the view loads, it sets a single- or multi-device flag on the
 * Discover singleton, calls into BasicSettingViewModel, binds itself as DataContext and defaults
 * the port to 443. Apply picks target devices from DeviceList.devList according to Discover's
 * HTTPS flags, clears the flag it used, and starts a thread per device that runs SetHTTPS. Every
 * thread adds its result to the one log task created in Apply. The radio-button handlers only show
 * or hide the HTTPS warning.
 */
using UnifyTool.Module.BasicSetting.Views;
using System;
using Honeywell.Application.Core;
using Honeywell.Application;
using System.Collections.Generic;
using System.Threading;
using UnifyTool.Module.BasicSetting.Data;
using System.Linq;
using UnifyTool.Module.BasicSetting.Log;
using Honeywell.Application.Interfaces;
using System.ComponentModel;
using System.Windows;
using UnifyTool.Com;
using Caliburn.Micro;
using System.Windows.Controls;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class ONVIFHTTPViewModel : Screen, IDialogScreen
    {
        public ONVIFHTTPView curView;
        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Worker threads keyed by device MAC address; Dictionary.Add throws if an entry for the
        /// same MAC already exists in this instance.
        /// </summary>
        Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            this.curView = view as ONVIFHTTPView;

            // A count of zero matches neither branch, so no Discover flag is set and no HTTPS
            // preparation runs.
            if (1 == Device.DeviceCount)
            {
                Discover.GetInstance().IsSingleDevsChngPwd = true;
                BasicSettingViewModel.GetInstance().SingleDeviceHTTPS(string.Empty);
            }
            else if (1 < Device.DeviceCount)
            {
                Discover.GetInstance().IsMultipleDevsChngPwd = true;
                BasicSettingViewModel.GetInstance().MultipleDeviceHTTPS();
            }

            // The port is assigned after DataContext is set, so the binding receives the
            // PropertyChanged notification for 443.
            curView.DataContext = this;

            this.PortNumber = 443;
            // Sets the warning's starting state to match the HTTPS-only radio button, because the
            // Checked handlers react only to later changes.
            if (curView.rdbHttpsonly.IsChecked == true)
            {
                curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
            else
            {
                curView.HttpsWarn.Visibility = Visibility.Visible;
            }
        }

        private int _PortNumber;
        public int PortNumber
        {
            get { return _PortNumber; }
            set
            {
                _PortNumber = value;
                this.OnPropertyChanged("PortNumber");
            }
        }

        #region IDialogScreen 成员

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        #endregion

        /// <summary>
        /// OK按钮
        /// </summary>
        public void Apply()
        {
            // Creates one log task up front; its id goes to every worker so that all per-device
            // results are grouped under it.
            Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_ONVIF, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSTipRes"));

            // Read once on the UI thread and passed to the workers as text, so they never touch
            // the view.
            bool isHTTPSOnly = curView.rdbHttpsonly.IsChecked == true;

            if (Discover.GetInstance().IsMultipleDevsHttps)
            {
                // Multi-device path: only selected devices that are online, logged in and on the
                // same subnet are included. If none match, no thread starts, but the flag is still
                // cleared.
                IEnumerable<Device> enuDev = from s in DeviceList.devList where s.IsSelected && (true == s.Status) && (true == s.Logined) && (true == s.IsSameSubnet) select s;
                if (enuDev.Count() > 0)
                {
                    foreach (Device dvc in enuDev)
                    {
                        guid = ONVIFThread(guid, dvc, isHTTPSOnly);
                    }
                }
                Discover.GetInstance().IsMultipleDevsHttps = false;
            }
            else if (Discover.GetInstance().IsSingleDevsHttps)
            {
                IEnumerable<Device> enuDev = null;
                // Single-device path: filters on IsSelected, Status and the Logined value.
                enuDev = from s in DeviceList.devList where s.IsSelected && (true == s.Logined || false == s.Logined) && (true == s.Status) select s;

                // Falls back to the device whose upper-case MAC matches the one Discover stored
                // for the single-device request.
                if (enuDev.Count() == 0)
                {
                    enuDev = from s in DeviceList.devList where s.MacAddrUpper.Equals(Discover.GetInstance().SingleDevsHttpsMacAddress) select s;
                }
                foreach (Device dvc in enuDev)
                {
                    guid = ONVIFThread(guid, dvc, isHTTPSOnly);
                }

                Discover.GetInstance().IsSingleDevsHttps = false;
            }
            else
            {
                foreach (Device dvc in DeviceList.devList)
                {
                    if (dvc.IsSelected && dvc.Logined)
                    {
                        guid = ONVIFThread(guid, dvc, isHTTPSOnly);
                    }
                }
            }
            // Closes the dialog right away; the worker threads keep running in the background and
            // report through each Device's ProgressStatus.
            this.SetDialogResult(DialogResult.Yes);
        }

        /// <summary>
        /// Shows the HTTPS warning when this radio button becomes checked and hides it when it is
        /// cleared; a sender that is not a RadioButton is ignored.
        /// </summary>
        public void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (null == rdb)
            {
                return;
            }
            else
            {
                if (rdb.IsChecked != false)
                {
                    curView.HttpsWarn.Visibility = Visibility.Visible;
                }
                else
                {
                    curView.HttpsWarn.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Mirror of HttpNHttps_Checked: checking this radio button hides the warning.
        /// </summary>
        public void Http_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rdb = sender as RadioButton;
            if (null == rdb)
            {
                return;
            }
            else
            {
                if (rdb.IsChecked != false)
                {
                    curView.HttpsWarn.Visibility = Visibility.Hidden;
                }
                else
                {
                    curView.HttpsWarn.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Starts a background worker for one device and returns the guid unchanged, so Apply keeps
        /// passing the same log task id to every device.
        /// </summary>
        private Guid ONVIFThread(Guid guid,Device dvc, bool isHTTPSOnly)
        {

            Thread onvifchngpwdThread = new Thread(SetHTTPS);
            // Naming the thread after the MAC makes it easy to identify in a debugger.
            onvifchngpwdThread.Name = dvc.MacAddr;
            onvifchngpwdThread.IsBackground = true;
            // Packs MAC, log guid and the HTTPS-only flag into one string as "mac;guid;True".
            // SetHTTPS splits it back by position, so the order must stay the same.
            onvifchngpwdThread.Start(dvc.MacAddr + ";" + guid.ToString() + ";" + isHTTPSOnly.ToString());

            dicThrds.Add(dvc.MacAddr, onvifchngpwdThread);

            return guid;
        }

        /// <summary>
        /// Worker body. It looks up the device again by MAC and requires Logined; if no logged-in
        /// device matches, it does nothing at all, not even a log entry.
        /// </summary>
        private void SetHTTPS(object obj)
        {
            string[] macAddr = (obj as string).Split(';');
            Device dvc = DeviceList.devList.FirstOrDefault(s => s.MacAddr == macAddr[0] && s.Logined);
            DeviceCLR.HttpsMode mode = new DeviceCLR.HttpsMode();
            // PortNumber is read when the thread runs, not when it was started.
            mode.port = this.PortNumber;
            mode.mode = 1;
            // bool.ToString() gives "True" or "False", so both ONVIF and stream modes follow the
            // HTTPS-only choice.
            mode.onvifMode = macAddr[2].Equals("True") ? 1 : 0;
            mode.streamMode = macAddr[2].Equals("True") ? 1 : 0;

            if (dvc != null)
            {
                // A return value of 0 counts as success; any other value goes to the failure
                // branch.
                if (dvc.SetHttpsSettings(mode, dvc.MacAddr).Equals(0))
                {
                    LogDetail ld = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
                    List<LogDetail> logDetails = new List<LogDetail>();
                    logDetails.Add(ld);
                    // Appends the detail under the task guid carried in the message, not under a
                    // new entry.
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(macAddr[1]), logDetails);

                    dvc.ProgressStatus = "Success";
                    dvc.IsHttpsSuceess = true;
                }
                else
                {
                    LogDetail ld = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
                    List<LogDetail> logDetails = new List<LogDetail>();
                    logDetails.Add(ld);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(macAddr[1]), logDetails);

                    dvc.ProgressStatus = "Failed";
                    dvc.IsHttpsSuceess = false;
                }
                // Set in both outcomes, after the status fields.
                dvc.LastOperate = "HTTPset";
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public void Cancel()
        {
            this.SetDialogResult(DialogResult.No);
        }

    }
}
