using System;
using System.Linq;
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
            // The player fills the window; its view gives it back its own size when it takes it
            // again. The video is a Windows Forms panel, so a double click on it reaches the
            // window only through the player's event.
            player.Width = double.NaN;
            player.Height = double.NaN;
            player.ctrBasePlayerDoubleClickEvent += Player_DoubleClick;
            playerHost.Children.Add(player);
            return ShowDialog();
        }

        /// <summary>
        /// Takes the player out, so its view can host it again.
        /// </summary>
        public void ClearControl()
        {
            foreach (UserPlayerView player in playerHost.Children.OfType<UserPlayerView>())
            {
                player.ctrBasePlayerDoubleClickEvent -= Player_DoubleClick;
            }
            playerHost.Children.Clear();
        }

        private void Player_DoubleClick(object sender, EventArgs e)
        {
            Hide();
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
