/*
 * Drives the certificate-import dialog. Browse picks a PKCS or CRT file and fills the path and a
 * default name, text-box events update the name and password, and checkDiscoverState enables
 * Import once all three are set. Import reads the file whole and has ONVIFDevice.ImportPKCS check
 * it against the password. On success it stores the bytes as Base64 through ConfigDataHelper,
 * writes the public certificate to CA.crt and closes with OK. All state lives in one ImportCAData
 * bound to the view's ColumnSelection panel in OnLoaded, which must run before the handlers
 * because they use the stored view.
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
using UnifyTool.Module.Security.Core;
using UnifyTool.Module.Security.Data;
using UnifyTool.Module.Security.Views;

namespace UnifyTool.Module.Security.ViewModels
{
    /// <summary>
    /// 导入证书对话框的ViewModel类
    /// 负责连接View和ViewModel，即UI和数据处理层
    /// </summary>
    [ViewModel]
    public class ImportCAViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        private ImportCAView virew;

        /// <summary>
        /// 获取或设置主对话框的父对象
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// 主数据对象
        /// </summary>
        private ImportCAData m_Data = new ImportCAData();

        /// <summary>
        /// 构造 ImportCAViewModel 的实例
        /// </summary>
        public ImportCAViewModel()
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
            virew = this.GetView(null) as ImportCAView;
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

        public void Browse()
        {
            System.Windows.Forms.OpenFileDialog openfiledialog = new System.Windows.Forms.OpenFileDialog();
            // Multi-select is allowed, but only the first chosen file is used below.
            openfiledialog.Multiselect = true;
            openfiledialog.Filter = "PKCS File(*.pfx; *.p12)|*.pfx; *.p12|CRT File (*.crt)|*.crt";
            openfiledialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            openfiledialog.ShowDialog();
            // A cancelled dialog leaves FileName empty, so the earlier path and name stay as they
            // were.
            if (string.IsNullOrWhiteSpace(openfiledialog.FileName))
            {
                return;
            }
            m_Data.FilePath = openfiledialog.FileNames[0];
            // Keeps everything after the last backslash, extension included: "C:\certs\site.pfx"
            // gives "site.pfx". With no backslash, LastIndexOf returns -1, the start index becomes
            // 0 and the whole string is kept.
            m_Data.CertificateName = openfiledialog.FileNames[0].Remove(0, openfiledialog.FileNames[0].LastIndexOf("\\") + 1);
            // Browse does not raise the text-box events, so the button state has to be refreshed
            // here.
            checkDiscoverState();
        }

        /// <summary>
        /// Boxes other than CertificateName and InitializePassWord change no data; they only
        /// re-check the button state.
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
            }

            checkDiscoverState();
        }

        /// <summary>
        /// Import is enabled when the file path, name and password are non-empty.
        /// </summary>
        private bool checkDiscoverState()
        {
            // FilePath is set only by Browse, so typing a name and password alone keeps Import
            // disabled.
            if (string.IsNullOrEmpty(m_Data.FilePath) || string.IsNullOrEmpty(m_Data.CertificateName) || string.IsNullOrEmpty(m_Data.InitializePassWord))
            {
                virew.Import.IsEnabled = false;
                return false;
            }
            else
            {
                virew.Import.IsEnabled = true;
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

        public void Import()
        {
            byte[] byFile;
            // FileMode.Open throws if the file is gone by the time Import runs; the whole file is
            // loaded into one array sized from its length cast to int.
            FileStream file = new FileStream(m_Data.FilePath, FileMode.Open);
            BinaryReader br = new BinaryReader(file);
            byFile = new byte[file.Length];
            br.Read(byFile, 0, (int)file.Length);
            br.Close();
            file.Close();

            var InitializePassWord = m_Data.InitializePassWord;
            var strSecutiryName = m_Data.CertificateName;
            // Nothing is saved unless ImportPKCS accepts the bytes with this password; on false
            // the dialog stays open. On success the raw file bytes are stored Base64-encoded under
            // the certificate name, the same form Generate saves, and the CA's certificate alone
            // as CA.crt. The dialog closes whatever SaveSettings returns.
            bool isSuss = ONVIFDevice.ImportPKCS(byFile, InitializePassWord);
            if (isSuss) {
                var certByteToString = Convert.ToBase64String(byFile);
                ConfigDataHelper.SaveSettings(strSecutiryName, certByteToString);//证书验证结果保存
                // The file bytes are opened as an X509Certificate2 with the entered password and
                // only the public part is exported, overwriting CA.crt in the current directory.
                File.WriteAllBytes(string.Format("{0}\\{1}.crt", Directory.GetCurrentDirectory(), "CA"), new X509Certificate2(byFile, InitializePassWord).Export(X509ContentType.Cert));

                if (isSuss)
                    SetDialogResult(DialogResult.OK);
            }
                
        }
    }
}
