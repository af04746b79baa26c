/*
 * Drives the certificate-generation dialog. OnLoaded binds the view's ColumnSelection panel to a
 * GenerateCAData instance and pre-fills a localized default name. Text-box change events copy the
 * name and both passwords into that data, and checkDiscoverState toggles the Generate button after
 * each change. Generate asks ONVIFDevice for a password-protected PKCS blob, saves it as Base64
 * through ConfigDataHelper and writes the public certificate into the working directory before
 * closing with OK. OnLoaded must run before any handler, because the handlers and
 * checkDiscoverState use the view it stores.
 */
using Caliburn.Micro;
using DeviceCLR;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Security.Data;
using UnifyTool.Module.Security.Views;
using UnifyTool.Module.Security.Core;

namespace UnifyTool.Module.Security.ViewModels
{
    /// <summary>
    /// 生成证书对话框的ViewModel类
    /// 负责连接View和ViewModel，即UI和数据处理层
    /// </summary>
    [ViewModel]
    public class GenerateCAViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        private GenerateCAView virew;

        /// <summary>
        /// 获取或设置主对话框的父对象
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// 主数据对象
        /// </summary>
        private GenerateCAData m_Data = new GenerateCAData();

        /// <summary>
        /// 构造 GenerateCAViewModel 的实例
        /// </summary>
        public GenerateCAViewModel()
        {
            
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        /// <summary>
        /// Ui 界面加载完成的回调
        /// </summary>
        public void OnLoaded()
        {
            virew = GetView(null) as GenerateCAView;
            // Seeding the name means the form starts with one of its three required values filled;
            // the user still has to type matching passwords before Generate is enabled.
            m_Data.CertificateName = LogInterface.GetDynamicResByKey("certificateSiteARes");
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
        /// One handler serves all text boxes and tells them apart by Name; any box other than
        /// CertificateName and InitializePassWord is treated as the confirmation field.
        /// </summary>
        public void ConfirmPwdChanged(object sender, EventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                if (textbox.Name == "CertificateName")
                {
                    m_Data.CertificateName = textbox.Text;
                }
                else if (textbox.Name == "InitializePassWord")
                {
                    m_Data.InitializePassWord = textbox.Text.ToString();
                }
                else
                {
                    m_Data.ConfirmPassWord = textbox.Text.ToString();
                    // Equals is ordinal and case-sensitive, so "Abc" and "abc" show the mismatch
                    // label. The label is only re-evaluated on edits to the confirmation box, not
                    // when the first password changes, though checkDiscoverState runs after every
                    // edit.
                    if (m_Data.ConfirmPassWord.Equals(m_Data.InitializePassWord))
                    {
                        virew.passwordError.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        virew.passwordError.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
           checkDiscoverState();
        }

        private bool checkDiscoverState()
        {
            // Example: name "SiteA", password "p1" and confirm "p1" enable Generate; an empty
            // password disables it even when confirm is also empty, because the empty check comes
            // first.
            if (string.IsNullOrEmpty(m_Data.CertificateName) || string.IsNullOrEmpty(m_Data.InitializePassWord) || !m_Data.InitializePassWord.Equals(m_Data.ConfirmPassWord))
            {
                virew.Generate.IsEnabled = false;
                return false;
            }
            else
            {
                virew.Generate.IsEnabled = true;
                return true;
            }
        }

        /// <summary>
        /// Cancel按钮的回调函数
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        public void Generate()
        {
            // The generated PKCS bytes are Base64-encoded so they can be stored as text. The
            // dialog closes only when SaveSettings returns true; otherwise it stays open. The CA's
            // certificate alone is kept as CA.crt for Show detail and the CRT export.
            var certByteToString = Convert.ToBase64String(ONVIFDevice.GeneratePKCS(m_Data.InitializePassWord));
            if(ConfigDataHelper.SaveSettings(m_Data.CertificateName, certByteToString))
            {
                // The stored Base64 text is decoded and opened with the same password;
                // Export(X509ContentType.Cert) yields only the public certificate, which
                // overwrites any existing CA.crt in the process's current directory.
                File.WriteAllBytes(string.Format("{0}\\{1}.crt", Directory.GetCurrentDirectory(), "CA"), new X509Certificate2(Convert.FromBase64String(certByteToString), m_Data.InitializePassWord).Export(X509ContentType.Cert));
                SetDialogResult(DialogResult.OK);
            }
        }
    }
}
