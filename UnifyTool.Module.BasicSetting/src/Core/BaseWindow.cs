/*
 * Dims its owner while it is shown as a modal dialog. ShowDialog wraps the owner's content in a
 * new Grid with a half-transparent black Grid on top, and Window_Closed unwraps it again. Closing
 * assumes the owner still holds that wrapper Grid, so the window must be opened through
 * ShowDialog(Window).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UnifyTool.Module.BasicSetting.Core
{
    public class BaseWindow : Window
    {
        public BaseWindow()
        {
            this.Closed += Window_Closed;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ResizeMode = ResizeMode.NoResize;
        }

        public void SyncComplete()
        {
            // Dispatcher.Invoke lets SyncComplete be called from a worker thread.
            Dispatcher.Invoke(() =>
            {
                MessageBox.Show(this, "操作完成！", "提示");
            });
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Grid g = Owner.Content as Grid;
            // Child 0 is the owner's original content, because ShowDialog added it before the
            // overlay.
            UIElement ui = VisualTreeHelper.GetChild(g, 0) as UIElement;
            g.Children.Remove(ui);
            Owner.Content = ui;
        }

        public bool? ShowDialog(Window owner)
        {
            Grid g = new Grid
            {
                Background = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0))
            };
            UIElement t = owner.Content as UIElement;
            // The content is cleared first because a WPF element can have only one parent.
            owner.Content = null;
            Grid root = new Grid();
            root.Children.Add(t);
            root.Children.Add(g);
            owner.Content = root;
            Owner = owner;
            return base.ShowDialog();
        }

    }
}
