using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UnifyTool.Module.BasicSetting.ViewModels;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// The first user and password of factory-default cameras, and the HTTP/HTTPS choice. The
    /// named elements bind to the view model by name; the protocol choice is handed to it here,
    /// and a password that breaks the rules leaves Apply disabled.
    /// </summary>
    public partial class InitializeView : UserControl
    {
        public InitializeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The symbols a password may hold besides letters and numbers. The view model hands the
        /// password on in a ';'-separated string, so ';' is not among them.
        /// </summary>
        private const string Symbols = "@!#$%^*=+~,&._-";

        /// <summary>
        /// Apply is enabled only for a user name and a password that keeps the rules shown (at
        /// least 8 characters, upper and lower case letters, a number and an allowed symbol,
        /// starting with a letter or number, nothing else) and equals its confirmation.
        /// </summary>
        private void Password_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Apply == null)
            {
                return;
            }
            string pswd = NewPassWord.Text;
            bool rules = pswd.Trim().Length >= 8
                && pswd.Any(c => c >= 'A' && c <= 'Z') && pswd.Any(c => c >= 'a' && c <= 'z')
                && pswd.Any(c => c >= '0' && c <= '9') && pswd.Any(c => Symbols.IndexOf(c) >= 0)
                && pswd.All(c => char.IsLetterOrDigit(c) && c < 0x80 || Symbols.IndexOf(c) >= 0)
                && char.IsLetterOrDigit(pswd[0]);
            Apply.IsEnabled = rules && pswd == ConfirmPwd.Text && UserName.Text.Trim().Length > 0;
        }

        private void HttpNHttps_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as InitializeViewModel)?.HttpNHttps_Checked(sender, e);
        }

        private void Http_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as InitializeViewModel)?.Http_Checked(sender, e);
        }
    }
}
