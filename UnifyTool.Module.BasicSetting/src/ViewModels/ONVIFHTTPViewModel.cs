/*
 * Configures HTTPS on discovered devices from a dialog, with a single port number and a choice
 * between HTTPS-only and mixed HTTP/HTTPS. When the view loads, the Discover singleton's
 * single-device or multiple-device flag is set from Device.DeviceCount, and Apply reads that flag
 * to decide which devices to target. Apply writes one task entry to the operation log. It then
 * starts one background thread per device, keyed by MAC address. Each thread calls
 * SetHttpsSettings and appends a success or failure detail under the shared task Guid. The dialog
 * closes with OK without waiting for the threads to finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Media;
using System.Collections;
using System.Windows.Media.Animation;

using System.Runtime.InteropServices;

using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.UiModels;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using Caliburn.Micro;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Data;
using Honeywell.Application;
using UnifyTool.Module.BasicSetting.Views;
using Control = System.Windows.Controls.Control;
using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel(true)]
    public class ONVIFHTTPViewModel : Screen, IDialogScreen
    {
        #region Member
        //成员变更通知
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
        /// Set in OnViewLoaded, and read by Apply and the radio-button handlers to reach the radio
        /// buttons and the HTTPS warning, so those handlers assume the view has loaded.
        /// </summary>
        public ONVIFHTTPView curView;
        #region var 
        private int _PortNumber = new int();
        /// <summary>
        /// Maps a device MAC address to the last thread started for it.
        /// </summary>
        Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();
        #endregion
        public int PortNumber
        {
            get { return _PortNumber; }
            set
            {
                _PortNumber = value;
                OnPropertyChanged("PortNumber");
            } 
        }
        #endregion

        #region IDialogScreen
        /// <summary>
        /// get/set dialogvindow
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// set dialog result
        /// </summary>
        /// <param name="result"></param>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
        #endregion

        #region Binding

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            curView = (ONVIFHTTPView)view;
            // With a count of zero neither flag is set, so Apply falls through to its branch that
            // targets every selected, logged-in device.
            if (Device.DeviceCount == 1)
            {
                // Single select
                Discover.GetInstance(false).IsSingleDevsHttps = true;
                UnifyTool.Module.BasicSetting.ViewModels.BasicSettingViewModel.GetInstance().SingleDeviceHTTPS(string.Empty);
            }
            else if (Device.DeviceCount > 1)
            {
                // Multiple select
                Discover.GetInstance(false).IsMultipleDevsHttps = true;
                UnifyTool.Module.BasicSetting.ViewModels.BasicSettingViewModel.GetInstance().MultipleDeviceHTTPS();

            }
            // The data context is assigned before PortNumber is set, so the binding receives the
            // change notification for the default of 443.
            curView.DataContext = this;
            PortNumber = 443;
            // The warning is hidden only while the HTTPS-only option is checked.
            if (curView.rdbHttpsonly.IsChecked == true)
            {
                curView.HttpsWarn.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                curView.HttpsWarn.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public void Apply()
        {
            // One task entry is created before any thread starts, and every device's detail is
            // attached to its Guid.
            Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_ONVIF, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSTipRes"));
            // IsChecked is a nullable bool, so an indeterminate state counts as not HTTPS-only.
            bool isHTTPSOnly = curView.rdbHttpsonly.IsChecked == true ? true : false;
            if (Discover.GetInstance(false).IsMultipleDevsHttps)
            {
                // Multiple mode targets only devices that are selected, online (Status), logged in
                // and on the same subnet.
                IEnumerable<Device> SelectedElements = DeviceList.devList.Where(s => (s.IsSelected && s.Status.Equals(true) && s.Logined.Equals(true)) && s.IsSameSubnet.Equals(true));
                if (SelectedElements.Count() > 0)
                {
                    foreach (Device dvc in SelectedElements)
                    {
                        ONVIFThread(guid, dvc, isHTTPSOnly);
                    }
                }
                // Each flag is cleared after use, so the next Apply depends on OnViewLoaded
                // setting it again.
                Discover.GetInstance(false).IsMultipleDevsHttps = false;
            }
            else if (Discover.GetInstance(false).IsSingleDevsHttps)
            {
                IEnumerable<Device> SelectedElements = null;
                // The Logined test accepts both values, so in effect only IsSelected and Status
                // filter here.
                SelectedElements = DeviceList.devList.Where(s => (s.IsSelected && (s.Logined.Equals(true) || s.Logined.Equals(false)) && s.Status.Equals(true)) || false);
                if (SelectedElements.Count() == 0)
                {
                    // If nothing is selected and online, this falls back to the device whose
                    // upper-case MAC matches the MAC recorded by Discover.
                    SelectedElements = DeviceList.devList.Where(s => (s.MacAddrUpper.Equals(Discover.GetInstance(false).SingleDevsHttpsMacAddress)));
                }
                foreach (Device dvc in SelectedElements)
                {
                    ONVIFThread(guid, dvc, isHTTPSOnly);
                }
                Discover.GetInstance(false).IsSingleDevsHttps = false;
            }
            else
            {
                // Used when neither flag is set; the targets are all selected, logged-in devices,
                // with no status or subnet check.
                foreach (Device dvc in DeviceList.devList)
                {
                    if (dvc.IsSelected && dvc.Logined)
                    {
                        guid = ONVIFThread(guid, dvc, isHTTPSOnly);
                    }
                }
            }

            SetDialogResult(DialogResult.OK);
        }

        /// <summary>
        /// Handler for the mixed HTTP/HTTPS option: the warning is shown while it is checked and
        /// hidden when it is unchecked.
        /// </summary>
        public void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as RadioButton;
            if (ctrl == null) return;
            if (ctrl.IsChecked == false)
            {
                curView.HttpsWarn.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                curView.HttpsWarn.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Handler for the HTTP option, with the opposite mapping: the warning is hidden while it
        /// is checked.
        /// </summary>
        public void Http_Checked(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as RadioButton;
            if (ctrl == null) return;
            if (ctrl.IsChecked == false)
            {
                curView.HttpsWarn.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                curView.HttpsWarn.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Packs the MAC, the log Guid and the HTTPS-only flag into one semicolon-separated string,
        /// because ParameterizedThreadStart takes a single object. Example: "MAC;Guid;True".
        /// </summary>
        private Guid ONVIFThread(Guid guid, Device dvc, bool isHTTPSOnly)
        {
            Thread t = new Thread(new ParameterizedThreadStart(this.SetHTTPS));
            t.Name = dvc.MacAddr;
            // As a background thread, it does not keep the process alive at shutdown.
            t.IsBackground = true;
            t.Start(dvc.MacAddr + ";" + guid.ToString() + ";" + isHTTPSOnly);
            // The view model is a singleton, so a MAC started by an earlier Apply is replaced.
            dicThrds[dvc.MacAddr] = t;
            return guid;
        }

        private void SetHTTPS(object obj)
        {
            // args[2] is bool.ToString(), so it is exactly "True" or "False".
            string[] args = (obj as string).Split(';');
            // The device is looked up again by MAC and must still be logged in. Otherwise nothing
            // is sent and no log detail is added.
            Device dvc = DeviceList.devList.FirstOrDefault(s => s.MacAddr == args[0] && s.Logined);
            DeviceCLR.HttpsMode _HttpsMode = new DeviceCLR.HttpsMode();
            // PortNumber is read when the thread runs, not when Apply is called.
            _HttpsMode.port = PortNumber;
            _HttpsMode.mode = 1;
            // HTTPS-only sets both onvifMode and streamMode to 1, and the mixed option sets both
            // to 0. mode is always 1.
            _HttpsMode.onvifMode = args[2].Equals("True") ? 1 : 0;
            _HttpsMode.streamMode = args[2].Equals("True")  ? 1 : 0;
            if (dvc != null)
            {
                // A return value of 0 is treated as success, and any other value as failure.
                if (dvc.SetHttpsSettings(_HttpsMode, dvc.MacAddr).Equals(0))
                {
                    LogDetail detlog = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
                    List<LogDetail> loglist = new List<LogDetail>();
                    loglist.Add(detlog);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(args[1]), loglist);
                    dvc.ProgressStatus = "Success";
                    dvc.IsHttpsSuceess = true;
                }
                else
                {
                    LogDetail detlog = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
                    List<LogDetail> loglist = new List<LogDetail>();
                    loglist.Add(detlog);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(args[1]), loglist);
                    dvc.ProgressStatus = "Failed";
                    dvc.IsHttpsSuceess = false;
                }
                // Recorded on both success and failure.
                dvc.LastOperate = "HTTPset";
            }
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }
        #endregion

        #region Private method

        #endregion
    }
}
