/*
 * Initializes the selected cameras with a user name and password, then logs in and applies HTTPS
 * settings to each one. Apply picks the shared device list and opens one log task. It then starts
 * a background thread for each selected device that is not yet logged in, passing everything the
 * worker needs as one semicolon-joined string. Each InitializeDevice thread looks its device up
 * again by Guid and runs the initialize, login and HTTPS steps in that order. It writes log
 * details under the task id and updates the device's status flags. The checkbox and radio-button
 * handlers only toggle which HTTPS options and warning the view shows.
 */
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Views;

using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnifyTool.Module.BasicSetting.Log;

using System.Windows;
using System.Windows.Input;
using System.Dynamic;
using DeviceCLR;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Thread = System.Threading.Thread;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    [ViewModel]
    public class InitializeViewModel : Caliburn.Micro.Screen, IDialogScreen
    {
        private IDialogManager _dialogManager;

        /// <summary>
        /// Set in OnViewLoaded; the handlers and Apply read controls from it directly.
        /// </summary>
        public InitializeView curView = null;

        private string _UserName;
        private string _ConfirmPassWord;

        public ICommand ShowCommand { get; private set; }

        /// <summary>
        /// Redeclared event that OnPropertyChanged raises; UserName and ConfirmPassWord notify
        /// through it.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Worker threads started by Apply, keyed by device Guid.
        /// </summary>
        private Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();

        /// <summary>
        /// Shared between Apply and every worker thread it starts.
        /// </summary>
        private List<Device> Datas = new List<Device>();

        public InitializeViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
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
       
        public string ConfirmPassWord
        {
            get { return _ConfirmPassWord; }
            set
            {
                _ConfirmPassWord = value;
                OnPropertyChanged("ConfirmPassWord");
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            curView = view as InitializeView;
            curView.DataContext = this;
            // IsChecked is bool?, so != false treats the indeterminate state like checked and
            // shows the HTTPS warning.
            if (curView.rdbHttpNHttps.IsChecked != false)
                curView.HttpsWarn.Visibility = Visibility.Visible;
            else
                curView.HttpsWarn.Visibility = Visibility.Hidden;
        }

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public string NewPassWord
        {
            get; set;
        }
        /// <summary>
        /// Checking the box reveals both HTTPS radio buttons and shows the warning if the
        /// HTTP+HTTPS option is selected. Unchecking hides all three.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            if ((sender as System.Windows.Controls.CheckBox).IsChecked != false)
            {
                curView.rdbHttpNHttps.Visibility = Visibility.Visible;
                curView.rdbHttpsonly.Visibility = Visibility.Visible;

                if (curView.rdbHttpNHttps.IsChecked != false)
                    curView.HttpsWarn.Visibility = Visibility.Visible;
                else
                    curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
            else
            {
                curView.rdbHttpNHttps.Visibility = Visibility.Hidden;
                curView.rdbHttpsonly.Visibility = Visibility.Hidden;
                curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The warning is visible while the HTTP+HTTPS button is checked. Http_Checked below
        /// applies the opposite rule for its own button.
        /// </summary>
        public void HttpNHttps_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            var checkedRadioBtn = sender as RadioButton;
            if (checkedRadioBtn == null)
            {
                return;
            }

            if (checkedRadioBtn.IsChecked != false)
            {
                this.curView.HttpsWarn.Visibility = Visibility.Visible;
            }
            else
            {
                this.curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
        }
        public void Http_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            var checkedRadioBtn = sender as RadioButton;
            if (checkedRadioBtn == null)
            {
                return;
            }

            if (checkedRadioBtn.IsChecked != false)
            {
                this.curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
            else
            {
                this.curView.HttpsWarn.Visibility = Visibility.Visible;
            }
        }

        public void Apply()
        {
            // Workers look devices up in this same list, so it is the list as it stood when Apply
            // ran: the add-camera dialog's (Discover's) when it opened this dialog, else the page's.
            Datas = Device.EventName == "InitializeNew" ? Discover.GetInstance(false).devList : DeviceList.devList;

            // One task entry per Apply call. Its Guid travels to every worker, so each device's
            // details are filed under it.
            var taskInfoId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));

            bool _chkhttps = false;
            // _enhttps is fixed at true, so field 5 is always "True" and the worker runs the HTTPS
            // step. _chkhttps is true only when the HTTPS-only button is checked.
            bool _enhttps = true;

            if (_enhttps)
            {
                _chkhttps = this.curView.rdbHttpsonly.IsChecked == true;

            }

            // Falls back to the text box when the bound ConfirmPassWord is null or empty.
            string cpswd= string.IsNullOrEmpty(this.ConfirmPassWord) ? this.curView.ConfirmPwd.Text : this.ConfirmPassWord; 

            foreach (var device in Datas)
            {
                // Unselected devices and devices that are already logged in get no thread.
                if (!device.IsSelected || device.Logined) continue;

                Thread thrd = new Thread(new System.Threading.ParameterizedThreadStart(InitializeDevice));
                thrd.Name = device.MacAddr;
                thrd.IsBackground = true;
                
                // Field positions are 0 Guid, 1 user name, 2 task id, 3 password, 4 HTTPS-only and
                // 5 HTTPS-enabled. The booleans are written as "True" or "False". InitializeDevice
                // splits on ';' and reads the fields by these positions.
                thrd.Start(device.Guid + ";" + UserName + ";" + taskInfoId.ToString() + ";" + cpswd + ";" + _chkhttps.ToString() + ";" + _enhttps.ToString());
                dicThrds.Add(device.Guid, thrd);
            }

            // Closes the dialog at once. The workers keep running in the background and report
            // only through device fields and the log.
            SetDialogResult(DialogResult.OK);
        }

        public void Cancel()
        {
            this.SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// For example, when initialize, login and the HTTPS settings all return 0, the device ends
        /// with status Success. IsHttpsSuceess and IsAuthenticateSuccess are then true and
        /// IsInitializeSuccess is cleared. A Guid with no match in Datas leaves everything
        /// untouched.
        /// </summary>
        private void InitializeDevice(object obj)
        {
            string[] str = (obj as string).Split(new Char[] { ';' });
            Device dvc = Datas.FirstOrDefault(s => s.Guid == str[0]);
            if (dvc != null)
            {
                // Initialize and Login read the UserName property as it stands on this thread.
                // LoginName instead comes from the copy packed in field 1.
                if (dvc.InitializeDevice(UserName, str[3]) == 0)
                {
                    LogDetail logDetail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
                    List<LogDetail> logList = new List<LogDetail>();
                    logList.Add(logDetail);

                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), logList);
                    dvc.ProgressStatus = "Success";
                    dvc.IsInitializeSuccess = true;
                    dvc.IsFactoryDefault = false;

                    if (dvc.Login(UserName, str[3], false) == 0)
                    {
                        dvc.LoginName = str[1];
                        // The password is passed to Device.Encrypt together with the device's
                        // upper-case MAC and IP.
                        dvc.LoginPSWD = Device.Encrypt(str[3],dvc.MacAddrUpper, dvc.IpAddr);

                        if (str[5].Equals("True"))
                        {
                            // Port 443 and mode 1 are always sent. The ONVIF and stream modes are
                            // 1 for HTTPS-only and 0 for HTTP+HTTPS.
                            HttpsMode httpsoption = new HttpsMode();
                            httpsoption.port = 443;
                            httpsoption.mode = 1;
                            httpsoption.onvifMode = str[4].Equals("True") ? 1 : 0;
                            httpsoption.streamMode = str[4].Equals("True") ? 1 : 0;

                            if (dvc.SetHttpsSettings(httpsoption, dvc.MacAddr).Equals(0))
                            {
                                // Logs in again once the device has accepted the HTTPS settings.
                                dvc.Login(UserName, str[3], false);

                                LogDetail logHttpsSucessDetail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
                                List<LogDetail> loghttpsSucessList = new List<LogDetail>();
                                loghttpsSucessList.Add(logHttpsSucessDetail);

                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), loghttpsSucessList);

                                dvc.ProgressStatus = "Success";
                                dvc.IsHttpsSuceess = true;
                            }
                            else
                            {
                                LogDetail logHttpsErrorDetail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
                                List<LogDetail> loghttpsErrorList = new List<LogDetail>();
                                loghttpsErrorList.Add(logHttpsErrorDetail);

                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), loghttpsErrorList);
                                dvc.ProgressStatus = "Failed";
                                dvc.IsHttpsSuceess = false;
                            }
                        }

                        LogDetail logLoginSucessDetail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
                        List<LogDetail> loginSucessList = new List<LogDetail>();
                        loginSucessList.Add(logLoginSucessDetail);

                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), loginSucessList);
                        // RefreshDevice runs after all the logins, and LoginPSWD is stored again
                        // after it.
                        dvc.RefreshDevice();

                        // A "Failed" set by the HTTPS step above is kept.
                        dvc.ProgressStatus = dvc.ProgressStatus == "Failed" ? "Failed" : "Success";
                        dvc.IsAuthenticateSuccess = true;
                        // IsInitializeSuccess was set true earlier and is cleared here once login
                        // succeeded. IsAuthenticateSuccess is then the marker of success.
                        if (dvc.IsInitializeSuccess) dvc.IsInitializeSuccess = false;

                        dvc.LoginPSWD = Device.Encrypt(str[3], dvc.MacAddrUpper, dvc.IpAddr);
                    }
                    else
                    {
                        // Initialize worked but login failed, so both success flags are cleared
                        // and the status is Failed.
                        LogDetail logLoginFailDetail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
                        List<LogDetail> loginFailList = new List<LogDetail>();
                        loginFailList.Add(logLoginFailDetail);

                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), loginFailList);

                        dvc.IsAuthenticateSuccess = false;
                        dvc.IsInitializeSuccess = false;
                        dvc.ProgressStatus = "Failed";
                    }
                }
                else
                {
                    // Initialize failed, so the device is marked as still factory default.
                    LogDetail logDetail = new LogDetail(dvc, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));
                    List<LogDetail> logList = new List<LogDetail>();
                    logList.Add(logDetail);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(str[2]), logList);
                    dvc.ProgressStatus = "Failed";
                    dvc.IsInitializeSuccess = false;
                    if (!dvc.IsFactoryDefault) dvc.IsFactoryDefault = true;
                }
                // Recorded for every device that was found, whatever the outcome.
                dvc.LastOperate = "BtnInitialize";
            }

        }
    }
}
