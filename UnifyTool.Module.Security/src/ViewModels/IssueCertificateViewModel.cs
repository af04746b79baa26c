/*
 * Drives the certificate-issue dialog and the background work it starts. OnLoaded reloads the
 * saved certificate name and Base64 PKCS bytes through ConfigDataHelper. Text-box events update
 * the name, password and validity period, show the computed expiry date and toggle Apply. Apply
 * packs one Param per selected, logged-in device into a static ConcurrentQueue, starts up to ten
 * background threads that drain it through IssueCertificate, and closes the dialog without
 * waiting. Each worker calls SignCertificate on its device and records a success or failure detail
 * under the id of the log entry that Apply created.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Data;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Security.Core;
using UnifyTool.Module.Security.Data;
using UnifyTool.Module.Security.Views;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnifyTool.Module.Security.ViewModels
{
    /// <summary>
    /// 下发证书对话框的ViewModel类
    /// 负责连接View和ViewModel，即UI和数据处理层
    /// </summary>
    [ViewModel]
    public class IssueCertificateViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        private IssueCertificateView virew;

        /// <summary>
        /// 主数据对象
        /// </summary>
        private IssueCertificateData m_Data = new IssueCertificateData();

        /// <summary>
        /// 构造 IssueCertificateViewModel 的实例
        /// </summary>
        public IssueCertificateViewModel()
        {

        }

        /// <summary>
        /// 获取或设置主对话框的父对象
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// The view is bound here as well as in OnLoaded; whichever runs first, ColumnSelection
        /// ends up with m_Data as its context.
        /// </summary>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
            virew = this.GetView(null) as IssueCertificateView;
            virew.ColumnSelection.DataContext = m_Data;
        }

        /// <summary>
        /// 当点击主对话框的返回按钮时，调用该方法设置对话框返回值
        /// </summary>
        /// <param name="result">对话框返回值</param>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Cancel按钮的回调函数
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Ui 界面加载完成的回调
        /// </summary>
        public void OnLoaded()
        {
            virew = this.GetView(null) as IssueCertificateView;
            virew.ColumnSelection.DataContext = m_Data;
            // If reading the settings throws, for example on a missing key or a non-Base64 value,
            // the error is swallowed: whatever was assigned before the failure stays and the rest
            // keep their defaults, so the dialog still opens.
            try
            {
                UnifyTool.Module.Security.Core.ConfigDataHelper.GetSettings();
                m_Data.CertificateName = UnifyTool.Module.Security.Core.ConfigDataHelper.SettingVals["SecurityNameKey"];
                var securityValue = UnifyTool.Module.Security.Core.ConfigDataHelper.SettingVals["SecurityValueKey"];
                m_Data.BytePKCS = Convert.FromBase64String(securityValue);
            }
            catch { }
        }

        /// <summary>
        /// 输入框改变时更新数据及有效期显示
        /// </summary>
        public void ConfirmPwdChanged(object sender, EventArgs e)
        {
            TextBox textbox;
            if ((textbox = sender as TextBox) != null)
            {
                if (textbox.Name == "CertificateName")
                {
                    m_Data.CertificateName = textbox.Text;
                }
                else if (textbox.Name == "InitializePassWord")
                {
                    m_Data.InitializePassWord = textbox.Text;
                    // This dialog has no confirmation box; the error label only marks an empty
                    // password.
                    if (!string.IsNullOrEmpty(textbox.Text))
                    {
                        virew.passwordError.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        virew.passwordError.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    // Any other box is the validity period in days. The raw text is stored even
                    // when it is not a number, and in that case the expiry label keeps its
                    // previous text.
                    int ValidPeriod = 0;
                    m_Data.CAValidPeriod = textbox.Text;
                    if (int.TryParse(textbox.Text, out ValidPeriod))
                    {
                        // Typing 30 shows today plus 30 days as a two-digit day, an English
                        // three-letter month and a four-digit year with no separators; a negative
                        // number gives a past date.
                        DateTime ExpiryDate = DateTime.Now.AddDays(ValidPeriod);
                        virew.ExpiryDate.Text = "Expiry: " + ExpiryDate.ToString("ddMMMyyyy", new CultureInfo("en-US"));
                    }
                }
            }

            checkDiscoverState();
        }

        /// <summary>
        /// 校验输入并设置Apply按钮是否可用
        /// </summary>
        private bool checkDiscoverState()
        {
            if (string.IsNullOrEmpty(m_Data.CertificateName) || string.IsNullOrEmpty(m_Data.InitializePassWord) || m_Data.InitializePassWord.Equals(m_Data.CAValidPeriod))
            {
                virew.Apply.IsEnabled = false;
                return false;
            }
            else
            {
                virew.Apply.IsEnabled = true;
                return true;
            }
        }

        /// <summary>
        /// 下发证书
        /// </summary>
        public void Apply()
        {
            // Apply returns silently and leaves the dialog open when the name is empty or the
            // period is not an integer; the button-state check does not test the period.
            if (string.IsNullOrEmpty(m_Data.CertificateName))
                return;
            int period;
            if (!int.TryParse(m_Data.CAValidPeriod, out period))
                return;
            // One log entry is opened before any work, with "Success" as its initial status; its
            // id is copied into every Param so that the workers' details attach to it.
            var taskId = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().ISS_CERTIFICATE, "Success", LogInterface.GetDynamicResByKey("LogIssueCertificateStartRes"));
            foreach (var devc in DeviceList.devList)
            {
                // Only devices that are both ticked and logged in get a job; all other devices
                // keep their previous progress fields.
                if (devc.IsSelected && devc.Logined)
                {
                    devc.IsIssueCertificateFinished = false;
                    // CAValidPeriod was parsed once above, before any device is queued.
                    Param param = new Param()
                    {
                        BytePKCS = m_Data.BytePKCS,
                        InitializePassWord = m_Data.InitializePassWord,
                        Period = period,
                        Guid = devc.Guid,
                        TaskId = taskId
                    };
                    // Every queued Param refers to the same BytePKCS array.
                    myQueue.Enqueue(param);

                    // The lookup finds the first device with this Guid and resets its progress to
                    // 0 for the issue operation.
                    var device = DeviceList.devList.FirstOrDefault(x =>
                        {
                            return x.Guid.Equals(devc.Guid);
                        });
                    if (device != null)
                    {
                        device.ProgressFrom = "IssueCertificate";
                        device.ProgressValue = 0;
                    }
                }
            }

            // The worker count is the queue length capped at ten: 3 queued devices start 3
            // threads, 25 start 10, and each thread keeps taking jobs until the queue is empty.
            // With nothing queued, no thread starts.
            int threadCount = myQueue.Count();
            if (threadCount >= 10)
                threadCount = 10;

            for (int i = 0; i < threadCount; i++)
            {
                Thread RunThread = new Thread(Run) { Name = "DeviceInit" + i, IsBackground = true };
                RunThread.Start();
            }

            // The dialog closes with DialogResult.No while the threads keep running; as background
            // threads, they do not keep the process alive.
            SetDialogResult(DialogResult.No);
        }
        /// <summary>
        /// Static, so the queue is shared by every instance of this view model and by all of their
        /// worker threads.
        /// </summary>
        private static ConcurrentQueue<object> myQueue = new ConcurrentQueue<object>();

        private void Run()
        {
            // TryDequeue lets several threads take jobs without a lock, and it hands each job out
            // once.
            while (myQueue.TryDequeue(out object param))
            {
                IssueCertificate(param);
            }
        }

        /// <summary>
        /// Runs on a worker thread and updates device properties and the log from there.
        /// </summary>
        private void IssueCertificate(Object obj)
        {
            Param param = obj as Param;
            var device = DeviceList.devList.FirstOrDefault(s => s.Guid == param.Guid);
            if (device != null)
            {
                // A return of 0 counts as success; any other value is logged as a failure, and
                // ProgressResult is set only on success.
                if (device.SignCertificate(param.BytePKCS, param.InitializePassWord, param.Period) == 0)
                {
                    device.ProgressResult = 0;
                    LogDetail track = new LogDetail(device, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogIssueCertificateSuccRes"));
                    List<LogDetail> infoArray = new List<LogDetail>();
                    infoArray.Add(track);
                    LogInterface.GetInstance().AddLogDetails(param.TaskId, infoArray);
                    device.IsIssueCertificateFinished = true;
                }
                else
                {
                    LogDetail track = new LogDetail(device, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogIssueCertificateFailRes"));
                    List<LogDetail> infoArray = new List<LogDetail>();
                    infoArray.Add(track);
                    LogInterface.GetInstance().AddLogDetails(param.TaskId, infoArray);
                    device.IsIssueCertificateFinished = false;
                }

                // LastOperate is set whether the issue succeeded or failed.
                device.LastOperate = "BtnSubCertificate";
            }
        }
    }
    /// <summary>
    /// Carries one device's issue job from Apply to the worker threads through the queue.
    /// </summary>
    public class Param
    {
        public String Guid { get; set; }
        public byte[] BytePKCS { get; set; }
        public String InitializePassWord { get; set; }
        public int Period { get; set; }
        public System.Guid TaskId { get; set; }
    }
}
