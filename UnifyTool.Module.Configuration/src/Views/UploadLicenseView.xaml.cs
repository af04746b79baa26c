/*
 * Code-behind for a user control whose Next button opens UploadLicenseActivationViewModel as a
 * custom dialog through the IoC-resolved dialog manager. It passes in a XAML path read from
 * dynamic resources.
 */
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.ViewModels;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// UploadLicenseView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadLicenseView : UserControl
    {
        TextDecorationCollection pswdTDCHiden = new TextDecorationCollection { new TextDecoration
                {
                    Location=TextDecorationLocation.Strikethrough,
                    Pen=new Pen{Brush=Brushes.White,Thickness = 10,DashCap =PenLineCap.Round,
                        StartLineCap= PenLineCap.Round, EndLineCap=PenLineCap.Round,
                        DashStyle = new DashStyle(new double[]{0,1.2},0.6)}
                }};
        private int countSelected = 0;
        private TextDecorationCollection pswdTDCDisplay = null;
        public UploadLicenseView()
        {
            InitializeComponent();
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
                // IoC.Get resolves the dialog manager from the Caliburn.Micro container at click
                // time, not at construction.
                IDialogManager dialog = IoC.Get<IDialogManager>();
                var xamlPath = string.Empty;
                // A failed lookup of the resource key is ignored and leaves xamlPath at its
                // initial value, and the dialog is still opened.
                try
                {
                    xamlPath = LogInterface.GetDynamicResByKey("UploadLicenseTxtRes");
                }
                catch
                {
                }

                // The view model type is given as the generic argument, and xamlPath is passed on
                // unchanged.
                dialog.ShowCustomDialog<UploadLicenseActivationViewModel>(xamlPath);
        }
    }
}
