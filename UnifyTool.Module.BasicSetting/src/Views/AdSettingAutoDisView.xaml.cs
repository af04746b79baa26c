/*
 * A WPF settings view that hides typed passwords and checks a new password against six rules as it
 * is typed. The hiding works by drawing a dotted strike-through over text whose foreground is
 * transparent, and mouse handlers swap between that hidden decoration and the box's own. Each edit
 * of the new password recolours six rule indicators and enables or disables the confirm box and
 * the Discover control. Credential and protocol events are forwarded to AdSettingAutoDisViewModel
 * when it is the DataContext. Copy, cut and paste are blocked in the boxes wired to the preview
 * handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// AdSettingAutoDisView.xaml 的交互逻辑
    /// </summary>
    public partial class AdSettingAutoDisView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Original border brush of CurrPSWDTxt, saved so CurrPassword_LostFocus can restore it.
        /// </summary>
        private Brush currPSWDScb;
        /// <summary>
        /// Masking decoration: a white pen 10 thick with zero-length round-capped dashes draws dots
        /// instead of lines; dash lengths scale by thickness, so the dots are about 10 units wide
        /// and 12 apart.
        /// </summary>
        private TextDecorationCollection pswdTDCHiden = new TextDecorationCollection(new TextDecoration[] {

        new TextDecoration(){
                    Location = TextDecorationLocation.Strikethrough,
                    Pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.White, 10)
                    {
                        DashCap = PenLineCap.Round,
                        StartLineCap = PenLineCap.Round,
                        EndLineCap = PenLineCap.Round,
                        DashStyle = new DashStyle(new double[] { 0, 1.2 }, 0.6)
                    }
                }

        });

        /// <summary>
        /// ConfirmPwd's own decorations from the XAML; the toggle handlers compare against this
        /// reference to tell which state a box is in.
        /// </summary>
        private TextDecorationCollection pswdTDCDisplay;
        public AdSettingAutoDisView()
        {
            InitializeComponent();

            // Must run after InitializeComponent so the named controls exist.
            currPSWDScb = this.CurrPSWDTxt.BorderBrush;
            // Captured before the next line replaces it; reversing the order would store the
            // hidden collection as the display one, and no toggle could unhide.
            pswdTDCDisplay = ConfirmPwd.TextDecorations;
            ConfirmPwd.TextDecorations = this.pswdTDCHiden;
            NewPassword.TextDecorations = this.pswdTDCHiden;
            NewPassword.Text = "";
            ConfirmPwd.Text = "";
            this.Discover.IsEnabled = true;


            // Only the login box is made transparent here; the other two get only the masking
            // decoration.
            LoginPassword.Foreground = Brushes.Transparent;
            LoginPassword.TextDecorations = this.pswdTDCHiden;
        }




        /// <summary>
        /// Compared with string.Empty by both current-password handlers to choose the accepted or
        /// rejected look.
        /// </summary>
        string pswd = "";
        private void NewPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            #region
            // Confirmation stays disabled unless every rule below passes on this edit.
            ConfirmPwd.IsEnabled = false;
            var currPWD = NewPassword.Text;
            bool hasLength = false, hasUpperCase = false, hasNumber = false, hasLowerCase = false, hasSymbol = false, hasSpace = false, hasfirstLow = false;
            // Length is counted after Trim, so "  Ab1!  " counts as 4 and fails even though it
            // holds 8 characters.
            if (currPWD.Trim().Length >= 8)
            {
                changpwdtip1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrLength.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x7E, 0xB3, 0x38));
                hasLength = true;
            }
            else
            {
                changpwdtip1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrLength.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xb0, 0xB0, 0xB0));
                hasLength = false;
            }
            var index = 0;
            // One pass sets every flag; an empty text skips the loop, leaving all flags false, so
            // the first-character rule also fails.
            foreach (var c in currPWD)
            {
                if (c >= '0' && c <= '9' && !hasNumber)
                {
                    hasNumber = true;
                }
                if (c >= 'A' && c <= 'Z' && !hasUpperCase)
                {
                    hasUpperCase = true;
                }
                if (c >= 'a' && c <= 'z' && !hasLowerCase)
                {
                    hasLowerCase = true;
                }
                // Only these sixteen ASCII symbols count; characters such as '?' or '/' do not
                // meet the symbol rule.
                if (c == '!' || c == '@' || c == '#' || c == '$' || c == '%' || c == '^' || c == '.' || c == '-' || c == '_' || c == '~' || c == '=' || c == ',' || c == ';' || c == '&' || c == '*' || c == '+')
                {
                    hasSymbol = true;
                }
                if (c == ' ')
                {
                    hasSpace = true;
                }
                // The first character must be an ASCII letter or digit, so "!Abc1234" fails this
                // rule while "Abc1234!" passes.
                if (index == 0)
                {
                    if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                    {
                        hasfirstLow = true;
                    }
                    else
                    {
                        hasfirstLow = false;
                    }
                }
                index++;
            }
            // Parsed as (true == hasLowerCase) & hasUpperCase, so the indicator turns green only
            // when both cases appear.
            if (true == hasLowerCase & hasUpperCase)
            {
                changpwdtip2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrUpAndLow.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x7E, 0xB3, 0x38));
            }
            else
            {
                changpwdtip2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrUpAndLow.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xb0, 0xB0, 0xB0));
            }
            if (hasNumber)
            {
                changpwdtip3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrNumber.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x7E, 0xB3, 0x38));
            }
            else
            {
                changpwdtip3.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrNumber.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xb0, 0xB0, 0xB0));
            }
            if (hasSymbol)
            {
                changpwdtip4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrSymbol.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x7E, 0xB3, 0x38));
            }
            else
            {
                changpwdtip4.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrSymbol.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xb0, 0xB0, 0xB0));
            }
            if (!hasSpace)
            {
                changpwdtip5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrNoSpace.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x7E, 0xB3, 0x38));
            }
            else
            {
                changpwdtip5.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrNoSpace.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xb0, 0xB0, 0xB0));
            }
            if (hasfirstLow)
            {
                changpwdtip6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrFirstChart.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x7E, 0xB3, 0x38));
            }
            else
            {
                changpwdtip6.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrFirstChart.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xb0, 0xB0, 0xB0));
            }
            // Example: "Abc12345!" has length 9, both cases, a digit, '!', no space and a letter
            // first, so it passes.
            if ((true == hasLength && hasNumber && hasUpperCase && hasLowerCase && hasSymbol && !hasSpace) && hasfirstLow)
            {
                this.ConfirmPwd.IsEnabled = true;
                // This handler can only turn Discover off: when the new password differs from the
                // confirmation or a rule fails, it never re-enables it.
                if (NewPassword.Text != ConfirmPwd.Text)
                {
                    this.Discover.IsEnabled = false;
                }
            }
            else
            {
                this.Discover.IsEnabled = false;
            }
            #endregion
        }

        /// <summary>
        /// Hidden means transparent text under the dot decoration; shown means white text with the
        /// XAML decorations.
        /// </summary>
        private void PSWDDH_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)//确认密码显隐
        {
            if (this.ConfirmPwd.TextDecorations == this.pswdTDCDisplay)
            {
                // Transparent text leaves only the dots visible, so the characters cannot be read.
                ConfirmPwd.Foreground = System.Windows.Media.Brushes.Transparent; //将TextBox的文本色设置为与背景色一致
                ConfirmPwd.TextDecorations = this.pswdTDCHiden;//设置密码样式
            }
            else
            {
                ConfirmPwd.Foreground = System.Windows.Media.Brushes.White;
                ConfirmPwd.TextDecorations = pswdTDCDisplay;
            }
        }

        /// <summary>
        /// Same toggle as the confirmation box, applied to NewPassword.
        /// </summary>
        private void PSWDNewDH_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)//设置新密码密码显隐
        {
            if (this.NewPassword.TextDecorations == this.pswdTDCDisplay)
            {
                NewPassword.Foreground = System.Windows.Media.Brushes.Transparent; //将TextBox的文本色设置为与背景色一致
                NewPassword.TextDecorations = this.pswdTDCHiden;
            }
            else
            {
                NewPassword.Foreground = System.Windows.Media.Brushes.White;
                NewPassword.TextDecorations = pswdTDCDisplay;
            }
        }

        /// <summary>
        /// Same toggle, applied to LoginPassword, which starts hidden.
        /// </summary>
        private void PSWDLoginDH_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)//登录密码显隐
        {
            if (this.LoginPassword.TextDecorations == this.pswdTDCDisplay)
            {
                LoginPassword.Foreground = System.Windows.Media.Brushes.Transparent; //将TextBox的文本色设置为与背景色一致
                LoginPassword.TextDecorations = this.pswdTDCHiden;
            }
            else
            {
                LoginPassword.Foreground = System.Windows.Media.Brushes.White;
                LoginPassword.TextDecorations = pswdTDCDisplay;
            }
        }

        private void PSWDCurrDH_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The login user and password and the confirmation go to the view model, which tells
        /// them apart by the box's name and rechecks Discover.
        /// </summary>
        private void Credential_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as AdSettingAutoDisViewModel)?.ConfirmPwdChanged(sender, e);
        }

        /// <summary>
        /// Forwards to the view model; when the DataContext is null or another type, the event is
        /// ignored.
        /// </summary>
        private void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as AdSettingAutoDisViewModel)?.HttpNHttps_Checked(sender, e);
        }

        /// <summary>
        /// Forwarded the same way as HttpNHttps_Checked.
        /// </summary>
        private void Http_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as AdSettingAutoDisViewModel)?.Http_Checked(sender, e);
        }



        /// <summary>
        /// While pswd is empty, the current-password box takes a blue border and NewPassword is
        /// enabled; otherwise the box turns red and NewPassword is disabled.
        /// </summary>
        private void CurrPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.Empty == pswd)
            {
                this.CurrPSWDTxt.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                this.NewPassword.IsEnabled = true;
            }
            else
            {
                this.CurrPSWDTxt.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                this.NewPassword.IsEnabled = false;
            }
        }

        /// <summary>
        /// The original border comes back only in the empty-pswd case; the red border stays after
        /// focus leaves.
        /// </summary>
        private void CurrPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.Empty == pswd)
            {
                this.CurrPSWDTxt.BorderBrush = currPSWDScb;
            }
        }

        #region copy and paste comand handle

        /// <summary>
        /// Handling Copy, Cut and Paste in the tunnelling preview stage stops the TextBox from ever
        /// running them, so password text cannot go to or come from the clipboard.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
