/*
 * Code-behind for a WPF settings view that checks a new password against a set of rules as it is
 * typed, masks and unmasks password boxes, and passes address, port, credential and protocol
 * events to AdSettingIPDisViewModel. The new-password handler lights six rule indicators and
 * enables the confirmation box only when every rule passes. The Discover button is enabled only
 * when the new and confirmation texts match. Masking uses a shared dotted decoration compared by
 * reference, so the toggle handlers depend on the fields the constructor sets.
 */
namespace UnifyTool.Module.BasicSetting.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Caliburn.Micro;
    using System.Windows.Media.Imaging;
    using System;
    using Honeywell.Application;
    using UnifyTool.Module.BasicSetting.ViewModels;
    /// <summary>
    /// AdSettingIPDisView.xaml 的交互逻辑
    /// </summary>
    public partial class AdSettingIPDisView : UserControl
    {
        /// <summary>
        /// Compared with the empty string in the current-password handlers to decide whether
        /// NewPassword is enabled and which border the current-password box gets.
        /// </summary>
        string pswd = "";
        /// <summary>
        /// Taken from the XAML in the constructor so CurrPassword_LostFocus can restore it after
        /// the handlers replace it.
        /// </summary>
        private Brush currPSWDScb;
        //外部輸入的密碼邊框顏色

        private TextDecorationCollection pswdTDCDisplay;
        //外部輸入的密碼下劃線

        private TextDecorationCollection pswdTDCHiden = new TextDecorationCollection
         (                    
             new[] 
             { 
                new TextDecoration
                { 
                    // Pen dash lengths are multiples of the pen thickness. Zero-length dashes with
                    // round caps draw dots 10 units wide every 12 units, starting 6 units in. Laid
                    // over transparent text, the dots mask each character.
                    Location = TextDecorationLocation.Strikethrough, 
                    Pen = new Pen(Brushes.White, 10) 
                    { 
                        DashCap = PenLineCap.Round,
                        DashStyle = new DashStyle(new double[] { 0, 1.2 }, 0.6f),
                        StartLineCap = PenLineCap.Round, 
                        EndLineCap = PenLineCap.Round, 
                    } 
                } 
            }
         );       
        /// <summary>
        /// InitializeComponent must run first, because the named controls read and set below are
        /// null before it.
        /// </summary>
        public AdSettingIPDisView()
        {
            InitializeComponent();
            // Kept so the border can be restored later; the handlers below overwrite it with new
            // brushes.
            currPSWDScb = CurrPSWDTxt.BorderBrush;
            pswdTDCDisplay = ConfirmPwd.TextDecorations;
            ConfirmPwd.TextDecorations = pswdTDCHiden;
            NewPassword.TextDecorations = pswdTDCHiden;
            NewPassword.Text = "";
            ConfirmPwd.Text = "";
            // Runs after the text resets, so Discover ends disabled even if a TextChanged handler
            // enabled it when both texts were equal.
            Discover.IsEnabled = false;

            LoginPassword.Foreground = Brushes.Transparent;
            LoginPassword.TextDecorations = pswdTDCHiden;
        }

        /// <summary>
        /// Re-evaluates all seven rules on every keystroke and updates each indicator icon and
        /// label. Worked example: "Abcdef1!" passes length, both cases, digit and symbol, has no
        /// space and starts with a letter. "abc 12" fails length, upper case, symbol and space.
        /// </summary>
        private void NewPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            ConfirmPwd.IsEnabled = false;
            string newPwd = NewPassword.Text;
            bool hasLength = false;
            bool upperCase = false;
            bool lowerCase = false;
            bool hasDigit = false;
            bool specialChar = false;
            bool specialNum = false;
            bool noSpace = false;

            //密碼長度超過8個字元
            if (newPwd.Trim().Length >= 8)
            {
                // Length is counted after Trim, so leading and trailing spaces do not count. The
                // other checks scan the untrimmed text.
                changpwdtip1.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrLength.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
                hasLength = true;
            }
            else
            {
                changpwdtip1.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrLength.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
                hasLength = false;
            }
            // Index within the scan; only the character at index 0 decides the first-character
            // rule. An empty text leaves that rule false.
            int i = 0;

            //修改密碼：8位以上，包括英文大写+小写+数字+特殊字符组成(须含有 特殊字符和 字母,数字)
            foreach (char ch in newPwd)
            {
                //判斷是否含有大小寫字母
                if (ch >= 65 && ch <= 90)
                {
                    // Only ASCII 'A' to 'Z' counts as upper case; accented or other non-ASCII
                    // letters do not.
                    upperCase = true;

                }

                if (ch >= 97 && ch <= 122)
                {
                    lowerCase = true;
                }

                if (ch >= 48 && ch <= 57)
                {
                    hasDigit = true;
                }

                if (ch == '#'
                    || ch == '!'
                    || ch == '@'
                    || ch == '$'
                    || ch == '%'
                    || ch == '^'
                    || ch == '='
                    || ch == '+'
                    || ch == '*'
                    || ch == ','
                    || ch == '.'
                    || ch == '~'
                    || ch == '-'
                    || ch == '_'
                    || ch == ';'
                    || ch == '&'
                    )
                {
                    specialChar = true;
                }

                //判斷是否含有空格
                if (ch == ' ')
                {
                    noSpace = true;
                }

                //判斷密碼是否以大小寫字母或數字開頭
                if (i == 0)
                {
                    if ((ch >= 97 && ch <= 122)
                    || (ch >= 65 && ch <= 90)
                    || (ch >= 48 && ch <= 57)
                    )
                    {
                        // Passes only when the password begins with an ASCII letter or digit.
                        specialNum = true;
                    }
                    else
                    {
                        specialNum = false;
                    }
                }
                i = i + 1;
            }

            //判斷有無大小寫字母
            if (upperCase && lowerCase)
            {
                changpwdtip2.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrUpAndLow.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip2.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrUpAndLow.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }

            //判斷有無數字
            if (hasDigit)
            {
                changpwdtip3.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrNumber.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip3.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrNumber.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }

            //判斷有無特殊字符
            if (specialChar)
            {
                changpwdtip4.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrSymbol.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip4.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrSymbol.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }

            //判斷有無空格
            if (!noSpace)
            {
                changpwdtip5.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrNoSpace.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip5.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrNoSpace.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }

            //判斷密碼是否以大小寫字母或數字開頭
            if (specialNum)
            {
                changpwdtip6.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrFirstChart.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip6.Source = new BitmapImage(new Uri(@"pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrFirstChart.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }

            // All seven flags must hold. Because the match is checked here too, editing the new
            // password after confirming it updates Discover at once.
            if (hasLength && hasDigit && upperCase && lowerCase && specialChar && !noSpace && specialNum)
            {
                ConfirmPwd.IsEnabled = true;
                if (NewPassword.Text == ConfirmPwd.Text)
                    Discover.IsEnabled = true;
                else
                    Discover.IsEnabled = false;
            }
            else
            {
                Discover.IsEnabled = false;
            }



        }
        /// <summary>
        /// Enables Discover on equality alone without re-checking the rules. Those rules are
        /// enforced by ConfirmPwd being enabled only after they pass.
        /// </summary>
        private void ConfirmPwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (NewPassword.Text == ConfirmPwd.Text)
                Discover.IsEnabled = true;
            else
                Discover.IsEnabled = false;
        }
        private void PSWDDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reference comparison against the captured collection. Starting masked, the first
            // click shows white text with the original decorations, and the next click masks it
            // again.
            if (ConfirmPwd.TextDecorations == pswdTDCDisplay)
            {
                ConfirmPwd.Foreground = Brushes.Transparent;
                ConfirmPwd.TextDecorations = pswdTDCHiden;
            }
            else
            {
                ConfirmPwd.Foreground = Brushes.White;
                ConfirmPwd.TextDecorations = pswdTDCDisplay;
            }

        }
        /// <summary>
        /// Same reference-based toggle as PSWDDH_MouseDown, applied to the new-password box.
        /// </summary>
        private void PSWDNewDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NewPassword.TextDecorations == pswdTDCDisplay)
            {
                NewPassword.Foreground = Brushes.Transparent;
                NewPassword.TextDecorations = pswdTDCHiden;
            }
            else
            {
                NewPassword.Foreground = Brushes.White;
                NewPassword.TextDecorations = pswdTDCDisplay;
            }
        }
        /// <summary>
        /// Same toggle for the login box, which the constructor starts masked with a transparent
        /// foreground.
        /// </summary>
        private void PSWDLoginDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LoginPassword.TextDecorations == pswdTDCDisplay)
            {
                LoginPassword.Foreground = Brushes.Transparent;
                LoginPassword.TextDecorations = pswdTDCHiden;
            }
            else
            {
                LoginPassword.Foreground = Brushes.White;
                LoginPassword.TextDecorations = pswdTDCDisplay;
            }
        }
        private void PSWDCurrDH_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The view model takes the view before its OnViewLoaded reads it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as AdSettingIPDisViewModel)?.OnLoaded();
        }

        /// <summary>
        /// Address and port boxes go to the view model with their name (start or end); the login
        /// boxes and the confirmation likewise, which it tells apart by name.
        /// </summary>
        private void IpText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is used without a null check, so this handler must be attached only to
            // TextBox controls. The box's name tells the view model which field changed.
            TextBox box = sender as TextBox;
            (DataContext as AdSettingIPDisViewModel)?.BegIpTextChanged(box.Name, box.Text);
        }

        private void PortText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            (DataContext as AdSettingIPDisViewModel)?.BegPortTextChanged(box.Name, box.Text);
        }

        /// <summary>
        /// This handler and the ones below do nothing when DataContext is not an
        /// AdSettingIPDisViewModel, because of the null-conditional call.
        /// </summary>
        private void Credential_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as AdSettingIPDisViewModel)?.ConfirmPwdChanged(sender, e);
        }

        private void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as AdSettingIPDisViewModel)?.HttpNHttps_Checked(sender, e);
        }

        private void Http_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as AdSettingIPDisViewModel)?.Http_Checked(sender, e);
        }

        /// <summary>
        /// When pswd is empty, the current-password box gets one border colour and NewPassword is
        /// enabled. Otherwise it gets a second colour and NewPassword is locked.
        /// </summary>
        private void CurrPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.Empty == pswd)
            {
                CurrPSWDTxt.BorderBrush = new SolidColorBrush(Color.FromRgb(69, 167, 234));
                NewPassword.IsEnabled = true;
            }
            else
            {
                CurrPSWDTxt.BorderBrush = new SolidColorBrush(Color.FromRgb(241, 90, 79));
                NewPassword.IsEnabled = false;
            }
        }

        /// <summary>
        /// Restores the XAML border only in the empty-pswd case; otherwise the border set on text
        /// change stays.
        /// </summary>
        private void CurrPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.Empty == pswd)
                CurrPSWDTxt.BorderBrush = currPSWDScb;
        }
        /// <summary>
        /// PreviewExecuted tunnels ahead of the TextBox's own command handling. Marking copy, cut
        /// and paste as handled stops them, so the masked text cannot be copied out or pasted in.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut ||
                e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }
    }
}
