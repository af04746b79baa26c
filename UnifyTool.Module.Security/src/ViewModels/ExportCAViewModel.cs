using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System.ComponentModel;
using UnifyTool.Module.Security.Data;
using UnifyTool.Module.Security.Views;

namespace UnifyTool.Module.Security.ViewModels
{
    /// <summary>
    /// 导出证书对话框的ViewModel类
    /// 负责连接View和ViewModel，即UI和数据处理层
    /// </summary>
    [ViewModel]
    public class ExportCAViewModel : Screen, IDialogScreen, INotifyPropertyChanged
    {
        private ExportCAView virew;

        /// <summary>
        /// 获取或设置主对话框的父对象
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// 类型标志
        /// </summary>
        public static string FileType { get; set; }

        /// <summary>
        /// 主数据对象
        /// </summary>
        private ExportCAData m_Data = new ExportCAData();

        /// <summary>
        /// 构造 ExportCAViewModel 的实例
        /// </summary>
        public ExportCAViewModel()
        {
            // FileType is static, so it outlives this dialog. Each new dialog resets it to CRT,
            // the default format.
            FileType = "CRT";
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
            virew = GetView(null) as ExportCAView;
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
        /// This selects the export format. The choice stays in the static FileType after the dialog
        /// closes.
        /// </summary>
        public void CRTFile()
        {
            FileType = "CRT";
        }

        public void PKCSFile()
        {
            FileType = "PKCS";
        }

        /// <summary>
        /// Cancel按钮的回调函数
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Export closes with DialogResult.OK, which keeps it apart from Cancel; the parent tells
        /// the two outcomes apart only by this value.
        /// </summary>
        public void Export()
        {
            SetDialogResult(DialogResult.OK);
        }
    }
}
