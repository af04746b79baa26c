/*
 * Backs a dialog for choosing reboot, restore settings or factory default, then applies that
 * choice to every selected, logged-in device. Each option setter turns on ApplyEnable, which the
 * view binds to enable its apply action. Apply runs the device calls, resets affected devices'
 * stored passwords, writes per-device and summary log entries, and closes the dialog through
 * DialogParent, which must be set before OK, Cancel or Apply is called.
 */
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Maintenance.Views;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    [ViewModel]
    public class RestoreViewModel : Screen, IDialogScreen
    {
        bool _RebootOnly;
        bool _RestoreSetting;
        bool _RestoreToFactory;
        bool _ApplyEnable;

        public override event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public RestoreViewModel()
        {
        }
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Relative To Reboot
        /// </summary>
        public bool RebootOnly
        {
            get { return _RebootOnly; }
            set
            {
                _RebootOnly = value;
                // ApplyEnable is only ever raised here, never cleared, so unchecking an option
                // leaves it enabled.
                if (value) ApplyEnable = value;
                OnPropertyChanged("RebootOnly");
            }
        }

        /// <summary>
        /// Relative To Restore
        /// </summary>
        public bool RestoreSetting
        {
            get { return _RestoreSetting; }
            set
            {
                _RestoreSetting = value;
                if (value) ApplyEnable = value;
                OnPropertyChanged("RestoreSetting");
            }
        }

        /// <summary>
        /// Relative To Restore
        /// </summary>
        public bool RestoreToFactory
        {
            get { return _RestoreToFactory; }
            set
            {
                _RestoreToFactory = value;
                if (value) ApplyEnable = value;
                OnPropertyChanged("RestoreToFactory");
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            (view as RestoreView).DataContext = this;
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public void OK()
        {
            SetDialogResult(DialogResult.OK);
        }

        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        public bool ApplyEnable {
            get { return _ApplyEnable; }
            set 
            { 
                _ApplyEnable = value;
                OnPropertyChanged("ApplyEnable");
            }
        }

        public string Encrypt(string encryptStr, string key, string ip)
        {
            // A null or empty key falls back to the IP address.
            if (string.IsNullOrEmpty(key)) key = ip;
            StringBuilder s1 = new StringBuilder();
            // Repeats the key until it is at least 32 characters long: a 12-character key gives
            // 32/12+1 = 3 copies, or 36 characters, while a 40-character key gets one copy.
            for (int i = 0; i < 32 / key.Length + 1; i++)
            {
                s1.Append(key);
            }
            // Keeps exactly 32 characters; when they are ASCII this yields a 32-byte, 256-bit AES
            // key.
            byte[] keyBytes = Encoding.UTF8.GetBytes(s1.ToString().Substring(0, 32));
            byte[] clearBytes = Encoding.UTF8.GetBytes(encryptStr);
            RijndaelManaged rm = new RijndaelManaged
            {
                Key = keyBytes,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };
            // ECB uses no IV, so the same plaintext and key always give the same Base64 output.
            byte[] resultBytes = rm.CreateEncryptor().TransformFinalBlock(clearBytes, 0, clearBytes.Length);
            return Convert.ToBase64String(resultBytes, 0, resultBytes.Length); //將返回結果64位編碼
        }

        /// <summary>
        /// Relative To Restore
        /// </summary>
        public void Apply()
        {
            List<LogDetail> details = new List<LogDetail>();
            details = new List<LogDetail>();
            // The overall result starts as success and switches to failure once any device call
            // returns nonzero.
            string resulte = LogInterface.GetInstance().RESULTE_SUCCESS;

            LogDetail detail;
            string operateStr = "";
            foreach (Device dev in BasicSetting.Data.DeviceList.devList)
            {
                if (dev.IsSelected && dev.Logined)
                {
                    Int32 nResult = 0;
                    // The three checks are independent, so if several options are true they all
                    // run in this order and only the last one's result code and name are logged.
                    if (RebootOnly)
                    {
                        nResult = dev.Reboot();
                        operateStr = "reboot";
                    }

                    if (RestoreSetting)
                    {
                        nResult = dev.Reset();
                        operateStr = "restore setting";

                        // After a reset, the stored login password becomes a fixed default
                        // encrypted under the device's uppercase MAC address, or under its IP
                        // address when the MAC is empty.
                        dev.LoginPSWD = Encrypt("1234", dev.MacAddrUpper, dev.IpAddr);
                    }

                    if (RestoreToFactory)
                    {
                        nResult = dev.FactoryDefault();
                        operateStr = "restore to factory";

                        dev.LoginPSWD = Encrypt("1234", dev.MacAddrUpper, dev.IpAddr);
                    }

                    // Zero means success; with no option set nResult stays 0 and the device is
                    // logged as successful with an empty operation name.
                    if (nResult == 0)
                    {
                        detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_SUCCESS, "The device " + operateStr + " successfully.");
                        details.Add(detail);
                    }
                    else
                    {
                        detail = new LogDetail(dev, LogInterface.GetInstance().RESULTE_FAIL, "The device " + operateStr + " is faild.");
                        details.Add(detail);
                        resulte = LogInterface.GetInstance().RESULTE_FAIL;
                    }

                    dev.LastOperate = "BtnRestore";
                }
            }

            string resultStr = "";
            if (resulte == LogInterface.GetInstance().RESULTE_FAIL)
            {
                resultStr = LogInterface.GetDynamicResByKey("LogFailedDueOfflineRes");
            }
            else
            {
                // Uses operateStr from the last processed device; if none was selected the summary
                // still reports success with an empty operation name.
                resultStr = "The devices " + operateStr + " successfully.";
            }

            LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().TASK_INFO_RESTORE_CFG, resulte, resultStr, details);

            // Closes the dialog as OK whether or not any device failed.
            SetDialogResult(DialogResult.OK);
        }
    }
}
