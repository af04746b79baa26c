/*
 * Fills the about window's name from AssemblyInfo's Product for this window's type, and its
 * version from the assembly's version number.
 */
using System.Windows;
using Honeywell.Application.Helper;

namespace UnifyTool.Views
{
    /// <summary>
    /// The program's name and version.
    /// </summary>
    public partial class AboutView : Window
    {
        public AboutView()
        {
            InitializeComponent();
            ProductName.Text = new AssemblyInfo(GetType()).Product;
            ProductVersion.Text = GetType().Assembly.GetName().Version.ToString();
        }
    }
}
