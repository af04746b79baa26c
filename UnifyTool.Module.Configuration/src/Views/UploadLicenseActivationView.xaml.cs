/*
 * Code-behind for a user control that passes its check-box clicks to
 * UploadLicenseActivationViewModel, which it expects as its DataContext. It also keeps the same
 * dot-style masking decoration as the other license views.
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
    /// UploadLicenseActivationView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadLicenseActivationView : UserControl
    {
        /// <summary>
        /// White round-capped dots, 10 wide and 12 apart, are drawn as a strikethrough to mask
        /// text.
        /// </summary>
        TextDecorationCollection pswdTDCHiden = new TextDecorationCollection { new TextDecoration
                {
                    Location=TextDecorationLocation.Strikethrough,
                    Pen=new Pen{Brush=Brushes.White,Thickness = 10,DashCap =PenLineCap.Round,
                        StartLineCap= PenLineCap.Round, EndLineCap=PenLineCap.Round,
                        DashStyle = new DashStyle(new double[]{0,1.2},0.6)}
                }};
        private int countSelected = 0;
        private TextDecorationCollection pswdTDCDisplay = null;
        public UploadLicenseActivationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The null-conditional call makes the click do nothing when the DataContext is not this
        /// view model, for example before the binding is set.
        /// </summary>
        private void checkAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as UploadLicenseActivationViewModel)?.ChkAll(sender, e);
        }

        private void chkOneData_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as UploadLicenseActivationViewModel)?.ChOneData(sender, e);
        }
    }
}
