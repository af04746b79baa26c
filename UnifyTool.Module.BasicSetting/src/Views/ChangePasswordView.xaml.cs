/*
 * Drives a change-password form whose three text boxes hide their contents with a dotted
 * strikethrough instead of being password boxes. Typing in the current-password box unlocks the
 * new-password box. Every edit of the new password re-runs six rules and repaints a check or
 * warning icon and a label color for each rule. The confirm box is enabled only when all six rules
 * pass. Apply is enabled only when the new and confirm texts match. Mouse-down handlers switch
 * each box between hidden and plain display, and clipboard commands are blocked during preview.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// ChangePasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class ChangePasswordView : UserControl
    {
        /// <summary>
        /// Captured in the constructor so CurrPassword_LostFocus can restore both current-password
        /// borders to this default.
        /// </summary>
        private Brush currPSWDScb;//当前密码textbox1的边框颜色
        /// <summary>
        /// Counts characters outside letters, digits, space and the sixteen allowed symbols; it is
        /// reset at the start of each NewPassword_TextChanged run, and any nonzero value fails the
        /// symbol rule.
        /// </summary>
        private int errorSymbolCount = 0;//错误六种密码输入符号计数
        private string pswd = "";//当前密码
        /// <summary>
        /// Taken from ConfirmPwd before hiding, but used as the plain-display value for all three
        /// boxes; the toggle handlers compare against it by reference.
        /// </summary>
        private TextDecorationCollection pswdTDCDisplay;//保存密码明文模式框的下划线丰富程度
        /// <summary>
        /// Zero-length dashes with round caps draw a row of white dots 10 units wide over the text,
        /// because WPF dash lengths scale with pen thickness; with the transparent foreground the
        /// hide toggles set, the characters themselves disappear.
        /// </summary>
        private TextDecorationCollection pswdTDCHiden = new TextDecorationCollection { new TextDecoration()//设置密码隐藏状态下划线密度
        {
            Location=TextDecorationLocation.Strikethrough,
            Pen=new Pen { DashCap=PenLineCap.Round, EndLineCap=PenLineCap.Round, StartLineCap=PenLineCap.Round, Thickness=10, Brush=Brushes.White,
                DashStyle=new DashStyle(new List<double> { 0,1.2},0.6f)}
        } };
        public ChangePasswordView()
        {
            InitializeComponent();
            currPSWDScb = CurrPSWDTxt.BorderBrush;
            // Read before the next line overwrites it, otherwise the plain-display value would be
            // lost.
            pswdTDCDisplay = ConfirmPwd.TextDecorations;
            ConfirmPwd.TextDecorations = pswdTDCHiden;
            NewPassword.TextDecorations = pswdTDCHiden;
            CurrPassword.TextDecorations = pswdTDCHiden;
            NewPassword.Text = "";
            ConfirmPwd.Text = "";
            CurrPassword.Text = "";
            // Set after the text resets so Apply starts disabled, even if clearing the boxes ran
            // ConfirmPwd_TextChanged, where two empty texts count as a match.
            Apply.IsEnabled = false;
        }
        private void NewPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            errorSymbolCount = 0;//当前符号计数清零
            // Disabled at the start and enabled again only at the end when every rule passes, so
            // an edit that fails any rule leaves the confirm box disabled.
            ConfirmPwd.IsEnabled = false;//确认密码框设置为不可用，等待新密码正确输入
            string PSWdin = NewPassword.Text;//获取新密码框中内容
            bool lengthOK = false;//密码长度检查标志
            bool lowOK = false;//小写字母检查标志
            bool upOK = false;//大写字母检查标志
            bool otherOk = false;//数字检查标志
            bool wellSymbolOk = false;//可用密码符号检查标志
            bool speaceOk = false;//空格检查标志
            bool symbolFrist = false;//符号开头检查标志
            int iCalc2 = 0;
            // Only the length rule ignores leading and trailing spaces: "  Ab1!  " is checked as 4
            // characters, while the space rule still sees the spaces.
            if (PSWdin.Trim().Length >= 8)
            {
                changpwdtip1.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                // Green marks a passed rule and gray a failed one; every rule below uses the same
                // two colors with the check or important icon.
                ChrLength.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
                lengthOK = true;
            }
            else
            {
                changpwdtip1.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrLength.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
                lengthOK = false;
            }
            foreach (char c in PSWdin)
            {
                // ASCII ranges: 0x41–0x5A is A–Z, 0x61–0x7A is a–z, and 0x30–0x39 is 0–9. Each
                // character falls into one bucket only, so a non-ASCII letter or a symbol such as
                // '?' counts as an error character.
                if (c > 0x40 && c < 0x5B) upOK = true;
                else if (c > 0x60 && c < 0x7B) lowOK = true;
                else if (c > 0x2F && c < 0x3A) otherOk = true;
                else if (c == '@' || c == '!' || c == '#' || c == '$' || c == '%' || c == '^' || c == '*' || c == '=' || c == '+' || c == '~' || c == ';' || c == ',' || c == '&' || c == '.' || c == '_' || c == '-') wellSymbolOk = true;
                else if (c == ' ') speaceOk = true;
                else errorSymbolCount++;
                // Only the character at index 0 sets symbolFrist, and it must be a letter or
                // digit: "!Abcdef1" fails this rule while "Abcdef1!" passes, and an empty text
                // leaves the flag false.
                if (iCalc2 == 0)
                {
                    if ((c > 0x60 && c < 0x7B) || (c > 0x40 && c < 0x5B) || (c > 0x2F && c < 0x3A))
                    {
                        symbolFrist = true;//密码首位符号
                    }
                    else symbolFrist = false;
                }
                iCalc2++;
            }
            // The symbol rule needs at least one allowed symbol and no disallowed character:
            // "Abcdef1!?" contains '!', but '?' raises the count, so the rule fails.
            if (errorSymbolCount != 0) wellSymbolOk = false;
            if (upOK && lowOK)
            {
                changpwdtip2.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrUpAndLow.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip2.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrUpAndLow.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }
            if (otherOk)
            {
                changpwdtip3.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrNumber.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip3.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrNumber.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }
            if (wellSymbolOk)
            {
                changpwdtip4.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrSymbol.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip4.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrSymbol.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }
            // Inverted flag: this rule passes when no space was found.
            if (!speaceOk)
            {
                changpwdtip5.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrNoSpace.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip5.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrNoSpace.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }
            if (symbolFrist)
            {
                changpwdtip6.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsCheck16px.png"));
                ChrFirstChart.Foreground = new SolidColorBrush(Color.FromArgb(255, 126, 179, 56));
            }
            else
            {
                changpwdtip6.Source = new BitmapImage(new Uri("pack://application:,,,../Resource/ActionsImportant16px.png"));
                ChrFirstChart.Foreground = new SolidColorBrush(Color.FromArgb(255, 176, 176, 176));
            }
            // Example: "Abcdef1!" is 8 characters long, has an uppercase letter, lowercase
            // letters, the digit 1 and '!', contains no space and starts with a letter, so the
            // confirm box is enabled; Apply then depends on whether the confirm text already
            // equals it.
            if (lengthOK && otherOk && lowOK && upOK && wellSymbolOk && !speaceOk && symbolFrist)
            {
                ConfirmPwd.IsEnabled = true;
                if (NewPassword.Text == ConfirmPwd.Text)
                {
                    Apply.IsEnabled = true;
                }
                else Apply.IsEnabled = false;
            }
            else Apply.IsEnabled = false;
        }

        /// <summary>
        /// Compares only the two texts; the rules are not re-run here because this box stays
        /// disabled unless NewPassword_TextChanged found them all passing.
        /// </summary>
        private void ConfirmPwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (NewPassword.Text == ConfirmPwd.Text)
            {
                Apply.IsEnabled = true;
            }
            else Apply.IsEnabled = false;
        }

        /// <summary>
        /// If the box is in plain display, hide it with transparent text plus dots; in any other
        /// state, show white text with the original decorations. The new and current password
        /// handlers below follow the same pattern.
        /// </summary>
        private void PSWDDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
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
        /// Same hidden/plain toggle as for the confirm box, applied to the new-password box.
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

        private void PSWDCurrDH_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (CurrPassword.TextDecorations == pswdTDCDisplay)
            {
                CurrPassword.Foreground = Brushes.Transparent;
                CurrPassword.TextDecorations = pswdTDCHiden;
            }
            else
            {
                CurrPassword.Foreground = Brushes.White;
                CurrPassword.TextDecorations = pswdTDCDisplay;
            }
        }

        /// <summary>
        /// Any edit, including clearing the box, enables the new-password box; this class never
        /// disables it again.
        /// </summary>
        private void CurrPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            NewPassword.IsEnabled = true;
        }

        /// <summary>
        /// Restores the saved default border brushes of CurrPSWDTxt and CurrPSWDBtn only when the
        /// text equals pswd; on a mismatch the borders are left as they are.
        /// </summary>
        private void CurrPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            if (CurrPassword.Text == pswd)
            {
                CurrPSWDTxt.BorderBrush = currPSWDScb;
                CurrPSWDBtn.BorderBrush = currPSWDScb;
            }
        }

        /// <summary>
        /// Marking these commands handled in the preview phase stops copy, cut and paste from
        /// running, so password text cannot pass through the clipboard; other commands go through.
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
