/*
 * Code-behind for a user control that loads its XAML and keeps a text decoration that draws dots
 * over text.
 */
using Caliburn.Micro;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UnifyTool.Module.BasicSetting.Log;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// ExportLicenseView.xaml 的交互逻辑
    /// </summary>
    public partial class ExportLicenseView : UserControl
    {
        /// <summary>
        /// A zero-length dash with round caps renders as a dot, and dash values scale by the pen
        /// thickness, so dots 10 wide repeat every 12 units from an offset of 6, hiding the text
        /// under white dots.
        /// </summary>
        TextDecorationCollection pswdTDCHiden = new TextDecorationCollection{ new TextDecoration
                {
                    Location=TextDecorationLocation.Strikethrough,
                    Pen=new Pen{Brush=Brushes.White,Thickness = 10,DashCap =PenLineCap.Round,
                        StartLineCap= PenLineCap.Round, EndLineCap=PenLineCap.Round,
                        DashStyle = new DashStyle(new double[]{0,1.2},0.6)}
                }};
        private int countSelected = 0;
        private TextDecorationCollection pswdTDCDisplay = null;
        public ExportLicenseView()
        {
            // Any exception from loading the XAML is swallowed, so construction still succeeds.
            try
            {
                InitializeComponent();
            }
            catch (Exception) {

            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
