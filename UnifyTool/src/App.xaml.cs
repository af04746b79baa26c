using System.Windows;
using UnifyTool.Core;

namespace UnifyTool
{
    /// <summary>
    /// The program: its resources come first, then the bootstrapper starts the shell.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            new Bootstrapper();
        }
    }
}
