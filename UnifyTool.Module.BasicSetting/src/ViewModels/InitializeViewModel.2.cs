/*
 * Runs a dialog that sets a new password on the selected devices and can also switch them to HTTPS
 * and set a lens type. When the view loads, the view model makes itself the DataContext, sets the
 * HTTPS warning and fills the lens list from a selected device of the one model that supports
 * lenses. The checkbox and radio handlers then show or hide the HTTPS choices and the warning.
 * Apply writes one task log entry, packs the dialog's choices into a semicolon-separated string
 * and starts one background thread for each selected device that is not logged in, then closes the
 * dialog at once. Each thread runs InitializeDevice, which initializes and logs in, applies lens
 * and HTTPS settings, writes log details under the task Guid and sets status fields on the shared
 * Device object.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Helper;
using UnifyTool.Module.BasicSetting.Common;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// View model behind InitializeView. It works on named controls of curView directly, so
    /// OnViewLoaded must set curView before any handler or Apply runs.
    /// </summary>
    [ViewModel]
    public class InitializeViewModel : Screen, IDialogScreen
    {
        IDialogManager _dialogManager;//ExitVerify

        /// <summary>
        /// Set in OnViewLoaded and null until the view has loaded.
        /// </summary>
        public Views.InitializeView curView;
        public ICommand ShowCommand { get; private set; }

        public override event PropertyChangedEventHandler PropertyChanged;//ExitVerify PropertyChanged

        void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Threads started by Apply, keyed by device Guid.
        /// </summary>
        Dictionary<string, Thread> dicThrds = new Dictionary<string, Thread>();
        /// <summary>
        /// Holds the list Apply reads. InitializeDevice looks devices up here by the Guid in its
        /// payload, so the threads update the same Device objects.
        /// </summary>
        List<Device> Datas = new List<Device>();

        public InitializeViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
        }

        private string _UserName;
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }
        private string _ConfirmPassWord;
        public string ConfirmPassWord
        {
            get { return _ConfirmPassWord; }
            set
            {
                _ConfirmPassWord = value;
                OnPropertyChanged("ConfirmPassWord");
            }
        }
        private List<string> _LensList = new List<string>();
        public List<string> LensList
        {
            get { return _LensList; }
            set 
            { 
                _LensList = value; 
            }
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            curView = view as Views.InitializeView;
            curView.DataContext = this;
            // IsChecked is a nullable bool, so "!= false" treats both checked and indeterminate as
            // checked.
            if (curView.rdbHttpNHttps.IsChecked != false)
            {
                curView.HttpsWarn.Visibility = Visibility.Visible;
            }
            else {
                curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
            // 修改C50a LensList Item 由Model決定
            var thermalDev = DeviceList.devList
                            .Where(d => d.IsSelected && d.Model == "HC35WP5B")
                            .FirstOrDefault();
            // FirstOrDefault returns null when no selected device has that model, and the lens
            // list then stays empty.
            if (thermalDev != null)
            {
                Array.ForEach<string>(thermalDev.GetLensTypes(), (lens) => _LensList.Add(lens));
            }
            // 如無支援此功能
            if (_LensList.Count == 0)
            {
                curView.LensGrid.Visibility = System.Windows.Visibility.Hidden;
            }
            else 
            {
                curView.LensGrid.Visibility = System.Windows.Visibility.Visible;
                // Preselecting the first lens gives Apply a valid index to send. When the grid is
                // hidden, no index is set here.
                curView.LensList.SelectedIndex = 0;
            }
        }
        public IDialogParentScreen DialogParent { get; set; }//ExitVerify
        /// <summary>
        /// Passes the result to DialogParent, which must be assigned before Apply or Cancel is
        /// called.
        /// </summary>
        public void SetDialogResult(DialogResult result)//ExitVerify
        {
            DialogParent.SetDialogResult(result);
        }
        public string NewPassWord { get; set; }//ExitVerify

        public void ChOneData(Object sender, EventArgs e)
        {

            // Unchecking hides both HTTPS choices and the warning. Checking shows them again and
            // sets the warning from the HTTP-and-HTTPS button's state.
            if ((sender as CheckBox).IsChecked != false)
            {
                curView.rdbHttpNHttps.Visibility = Visibility.Visible;
                curView.rdbHttpsonly.Visibility = Visibility.Visible;
                if (curView.rdbHttpNHttps.IsChecked != false)
                {
                    curView.HttpsWarn.Visibility = Visibility.Visible;
                }
                else {
                   curView.HttpsWarn.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                curView.rdbHttpNHttps.Visibility = Visibility.Hidden;
                curView.rdbHttpsonly.Visibility = Visibility.Hidden;
                curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
        }
        public void HttpNHttps_Checked(Object sender, RoutedEventArgs e)
        {
            // Shows the warning while the sending radio button is checked and hides it otherwise.
            // A sender that is not a RadioButton is ignored.
            var rb = sender as RadioButton;
            if (null == rb) return;
            var checkHttps = true;
            var checkHttpsonly = rb.IsChecked != false;
            if (!checkHttps) curView.HttpsWarn.Visibility = Visibility.Hidden;
            if (checkHttps && checkHttpsonly )
            {
                curView.HttpsWarn.Visibility = Visibility.Visible;
            }
            else {
                curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
        }
        public void Http_Checked(Object sender, RoutedEventArgs e)
        {
            // Works the opposite way to HttpNHttps_Checked: the warning is hidden while this
            // button is checked and shown when it is not.
            var rb = sender as RadioButton;
            if (null == rb) return;
            var checkHttps = true;
            var checkHttpsonly = rb.IsChecked != false;
            if (!checkHttps) curView.HttpsWarn.Visibility = Visibility.Hidden;
            if (checkHttps && checkHttpsonly)
            {
                curView.HttpsWarn.Visibility = Visibility.Hidden;
            }
            else
            {
                curView.HttpsWarn.Visibility = Visibility.Visible;
            }
        }
        public void Apply()
        {
            // Guid
            Datas = DeviceList.devList;
            // One task-level log entry is written before any thread starts. Its Guid goes into the
            // payload, so each thread files its per-device details under it.
            Guid guid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_INITIALIZE_CHANGE_PASSWORD
                 , LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitializePSWDTipRes"));
            bool isHttps = false;
            bool isAuthenticate = true;
            if (isAuthenticate) {
                // "== true" makes an unchecked or indeterminate HTTPS-only button give false.
                isHttps = curView.rdbHttpsonly.IsChecked == true;
            }

            // The bound ConfirmPassWord wins. The ConfirmPwd text box is read only when that
            // property is null or empty.
            var newPassword = string.IsNullOrEmpty(ConfirmPassWord) ? curView.ConfirmPwd.Text : ConfirmPassWord;

            foreach (var dv in Datas)
            {
                // Unselected devices and devices already logged in are skipped.
                if(dv.IsSelected && !dv.Logined)
                { 
                    // Background threads do not keep the process alive, and the MAC address used
                    // as Name identifies each thread.
                    Thread thrd = new Thread(InitializeDevice)
                    {
                        Name = dv.MacAddr,
                        IsBackground = true,
                    };
                    // The field order is fixed, and InitializeDevice reads the fields by index: 0
                    // device Guid, 1 user name, 2 log task Guid, 3 password, 4 HTTPS-only flag, 5
                    // authenticate flag, 6 lens index. For example, "d1;admin;<task
                    // guid>;pw;False;True;0" asks for no HTTPS-only mode and the first lens.
                    thrd.Start(dv.Guid + ";" + UserName + ";" + guid.ToString() + ";" + newPassword + ";" + isHttps.ToString() + ";" + isAuthenticate.ToString() + ";" + curView.LensList.SelectedIndex);
                    // The threads are recorded but not joined here, so Apply sets the OK result
                    // while they are still running.
                    dicThrds.Add(dv.Guid, thrd);
                }
            }
            // SetDialogResult
            SetDialogResult(DialogResult.OK);
        }
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }
        void InitializeDevice(object obj)
        {
            // Splits the payload built by Apply back into its seven fields. Bool values arrive as
            // "True" or "False" from bool.ToString.
            var dtString = ((string)obj).Split(';');
            // If no device in Datas has this Guid, nothing is done, not even the LastOperate
            // update.
            var dv = Datas.FirstOrDefault(s => s.Guid == dtString[0]);
            bool isLoginUpdate = false;
            if (dv != null)
            {
                // Initialization and login read UserName from the view model when the thread
                // runs, while the password and the stored LoginName and LoginPSWD come from the
                // payload.
                if (dv.InitializeDevice(UserName, dtString[3]) == (int)ErrorCodeBase.ERROR_SUCCESS)
                {
                    // Each log detail is written as a one-item list under the task Guid parsed
                    // from field 2.
                    LogDetail logDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceInitializeSuccessRes"));
                    List<LogDetail> listLogs = new List<LogDetail>();
                    listLogs.Add(logDetail);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), listLogs);

                    dv.ProgressStatus = "Success";
                    dv.IsInitializeSuccess = true;
                    //https我們建立tool沒建立憑證，初始化後強制請重新初始化
                    dv.IsFactoryDefault = false;

                    //If login
                    if (dv.Login(UserName, dtString[3], isLoginUpdate) == (int)ErrorCodeBase.ERROR_SUCCESS)
                    {
                        // The login name comes from field 1, which was captured when Apply ran.
                        dv.LoginName = dtString[1];
                        // The password is stored encrypted, with MacAddrUpper and IpAddr passed as
                        // inputs.
                        dv.LoginPSWD = Device.Encrypt(dtString[3], dv.MacAddrUpper, dv.IpAddr);
                        if (dv.Model == "HC35WP5B")
                        {
                            // Field 6 is the selected index of the lens list. A lens failure marks
                            // the device Failed, but the HTTPS and refresh steps still run.
                            int iLensType = int.Parse(dtString[6]);
                            if (dv.SetLensType(iLensType) == (int)ErrorCodeBase.ERROR_SUCCESS)
                            {
                                var lensSuccessDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogInitLensSuccessRes"));
                                var logInitLensSuccess = new List<LogDetail>();
                                logInitLensSuccess.Add(lensSuccessDetail);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), logInitLensSuccess);
                                dv.ProgressStatus = "Success";
                            }
                            else {
                                var lensFailDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogInitLensFailRes"));
                                var logInitLensFail = new List<LogDetail>();
                                logInitLensFail.Add(lensFailDetail);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), logInitLensFail);
                                dv.ProgressStatus = "Failed";
                            }
                            
                        }

                        // Field 5 is the authenticate flag, which Apply sets to true, so this
                        // block runs for every device that logs in.
                        if (dtString[5].Equals("True"))
                        {
                            DeviceCLR.HttpsMode httpsMode = new DeviceCLR.HttpsMode();
                            httpsMode.port = 443;
                            httpsMode.mode = 1;
                            // Both modes follow the HTTPS-only choice: "True" gives 1 and anything
                            // else gives 0. Port 443 and mode 1 are used in either case.
                            httpsMode.onvifMode = dtString[4].Equals("True") ? 1 : 0;
                            httpsMode.streamMode = dtString[4].Equals("True") ? 1 : 0;
                            if (dv.SetHttpsSettings(httpsMode, dv.MacAddr).Equals((int)ErrorCodeBase.ERROR_SUCCESS))
                            {
                                // The device is logged in again after its HTTPS settings change,
                                // and the result of this login is not checked.
                                dv.Login(UserName, dtString[3], isLoginUpdate);
                                var httpsSuccessDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogHTTPSSuccessRes"));
                                var logHttpsSuccess = new List<LogDetail>();
                                logHttpsSuccess.Add(httpsSuccessDetail);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), logHttpsSuccess);

                                // A "Failed" set by the lens step is kept.
                                dv.ProgressStatus = dv.ProgressStatus == "Failed" ? "Failed" : "Success";
                                dv.IsHttpsSuceess = true;
                            }
                            else {
                                var httpsFailDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogHTTPSFailRes"));
                                var logHttpsFail = new List<LogDetail>();
                                logHttpsFail.Add(httpsFailDetail);
                                LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), logHttpsFail); 
                                // An HTTPS failure is logged and marks the device Failed, but the
                                // login-success detail below is still written.
                                dv.ProgressStatus = "Failed";
                                dv.IsHttpsSuceess = false;
                            }   
                        }

                        var logLoginSucces = new LogDetail(dv, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogDeviceLoginSuccessRes"));
                        var logLogin = new List<LogDetail>();
                        logLogin.Add(logLoginSucces);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), logLogin);
                        

                        // The status is saved before RefreshDevice and reapplied after it, so
                        // whatever RefreshDevice leaves in ProgressStatus is replaced.
                        var configStatus = dv.ProgressStatus;
                        dv.RefreshDevice();
                        // Any "Failed" set by the lens or HTTPS steps above is kept.
                        dv.ProgressStatus = configStatus == "Failed" ? "Failed" : "Success";
                        dv.IsAuthenticateSuccess = true;
                        // IsInitializeSuccess, set to true above, ends up false after a successful
                        // login, while IsAuthenticateSuccess stays true.
                        if (dv.IsInitializeSuccess)
                        {
                            dv.IsInitializeSuccess = false;
                        }
                        // This is recomputed after RefreshDevice, so it uses the IpAddr the device
                        // holds after the refresh.
                        dv.LoginPSWD = Device.Encrypt(dtString[3], dv.MacAddrUpper, dv.IpAddr);
                    }
                    else
                    {
                        // Initialization succeeded but login failed. Both success flags are
                        // cleared and the device is marked Failed, while IsFactoryDefault stays
                        // false from the step above.
                        var logLoginSucces = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceLoginFailRes"));
                        var logLogin = new List<LogDetail>();
                        logLogin.Add(logLoginSucces);
                        LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), logLogin);
                        dv.IsAuthenticateSuccess = false;
                        dv.IsInitializeSuccess = false;
                        dv.ProgressStatus = "Failed";

                    }

                }
                else
                {
                    // Initialization failed. The device is marked Failed and flagged as factory
                    // default again.
                    LogDetail logDetail = new LogDetail(dv, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogDeviceInitializeFailRes"));
                    List<LogDetail> listLogs = new List<LogDetail>();
                    listLogs.Add(logDetail);
                    LogInterface.GetInstance().AddLogDetails(Guid.Parse(dtString[2]), listLogs);

                    dv.ProgressStatus = "Failed";
                    dv.IsInitializeSuccess = false;
                    if (dv.IsFactoryDefault == false)
                    {
                        dv.IsFactoryDefault = true;
                    }
                }
                // refresh UI
                dv.LastOperate = "BtnInitialize";
            }
        }
    }
}
