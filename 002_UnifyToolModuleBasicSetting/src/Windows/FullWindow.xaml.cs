using System.Windows;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.Views;

namespace UnifyTool.Module.BasicSetting.Windows
{
    /// <summary>
    /// The full-screen window of the live views. It shows one player modally until it is hidden
    /// (Escape or a double click), and can be shown again until it is closed.
    /// </summary>
    public partial class FullWindow : Window
    {
        public FullWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hosts the player and shows the window modally; returns when the window is hidden.
        /// </summary>
        public bool? ShowDialog(UserPlayerView player)
        {
            playerHost.Children.Add(player);
            return ShowDialog();
        }

        /// <summary>
        /// Takes the player out, so its view can host it again.
        /// </summary>
        public void ClearControl()
        {
            playerHost.Children.Clear();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Hide();
            }
        }

        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }
    }
}
