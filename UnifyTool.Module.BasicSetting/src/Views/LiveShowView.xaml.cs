/*
 * Shows one video player inside the showImg panel, moves it into a separate FullWindow on a
 * double-click or an image click, and moves it back when that window hides. The player is detached
 * from showImg before FrmFullView.ShowDialog receives it. The IsVisibleChanged handler attached on
 * load puts _currentPlayer back at a fixed size and raises ctrVideoPlayerFullScreenEvent.
 * Unloading closes FrmFullView and sets _fullViewClosed, and the next load creates a fresh window.
 */
using Caliburn.Micro;
using System;
using UnifyTool.Module.BasicSetting.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// LiveShowView.xaml 的交互逻辑
    /// </summary>
    public partial class LiveShowView : UserControl
    {
        #region 字段
        /// <summary>
        /// The player that is put back into showImg whenever the full-screen window hides; set to
        /// ctrPlayer in the constructor.
        /// </summary>
        private UserPlayerView _currentPlayer;
        #endregion

        public LiveShowView()
        {
            InitializeComponent();
            _currentPlayer = ctrPlayer;
            ctrPlayer.ctrBasePlayerDoubleClickEvent += ctrLayoutBox1_ctrPlayerDoubleClickEvent;
        }

        /// <summary>全屏事件</summary>
        [Category("自定义")]
        [Description("全屏或者退出全屏事件")]
        [Browsable(true)]
        public event DependencyPropertyChangedEventHandler ctrVideoPlayerFullScreenEvent;

        /// <summary>
        /// 是否全屏
        /// </summary>
        public bool IsFullScreen
        {
            get { return FrmFullView.IsVisible; }
        }

        /// <summary>
        /// Created with the view, and again on a load after an unload closed it; reused for every
        /// full-screen entry in between. IsFullScreen reads its visibility.
        /// </summary>
        public FullWindow FrmFullView = new FullWindow();

        /// <summary>
        /// Set by UserControl_Unloaded after FrmFullView.Close(). A closed WPF window cannot be
        /// shown again, so UserControl_Loaded checks this flag and replaces the window before
        /// reuse.
        /// </summary>
        private bool _fullViewClosed;

        private void ctrLayoutBox1_ctrPlayerDoubleClickEvent(object sender, EventArgs e)
        {
            if (IsFullScreen) { return; }

            WinToMax();
        }
        /// <summary>
        /// 全屏
        /// </summary>
        public void WinToFull(int mpIndex = -1)
        {
            WinToMax(mpIndex);
        }

        /// <summary>
        /// 最大化
        /// </summary>
        public void WinToMax(int mpIndex = -1)
        {
            UserPlayerView mpPlayer;
            if (mpIndex == -1)
            {
                mpPlayer = this.ctrPlayer;
            }
            else
            {
                mpPlayer = this.ctrPlayer;
            }

            if (mpPlayer != null)
            {
                FullWindow(mpPlayer);
            }
        }

        /// <summary>
        /// 退出全屏
        /// </summary>
        public void ExitFull()
        {
            // Hiding rather than closing keeps FrmFullView reusable; the visibility change runs
            // frm_IsVisibleChanged, which moves the player back.
            FrmFullView.Hide();
        }

        private void FullWindowMulit()
        {

        }

        /// <summary>
        /// 单窗口全屏
        /// </summary>
        private void FullWindow(UserPlayerView mpPlayer)
        {
            // A WPF element can have only one parent, so the player is removed from showImg before
            // the full-screen window takes it; the empty Style drops the styling it had in this
            // view.
            showImg.Children.Clear();
            mpPlayer.Style = new Style();
            FrmFullView.ShowDialog(mpPlayer);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_fullViewClosed)
            {
                FrmFullView = new FullWindow();
                _fullViewClosed = false;
            }
            var parentWindow = Window.GetWindow(this);
            parentWindow.Activated += parentWindow_Activated;
            parentWindow.Deactivated += parentWindow_Deactivated;
            FrmFullView.IsVisibleChanged += frm_IsVisibleChanged;
        }

        private void parentWindow_Deactivated(object sender, EventArgs e)
        {

        }

        private void parentWindow_Activated(object sender, EventArgs e)
        {

        }

        private void frm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //隐藏窗体：添加的ctrVideoPlayer清理出去放到容器中
            if (!(bool)e.NewValue)
            {
                // Only the hide transition restores the layout: the window releases the player
                // first, then the player is put back alone in showImg at 800 by 465 with no
                // margin.
                FrmFullView.ClearControl();
                showImg.Children.Clear();
                showImg.Children.Add(_currentPlayer);
                _currentPlayer.Margin = new Thickness(0);
                _currentPlayer.Width = 800;
                _currentPlayer.Height = 465;
            }
            // Raised on both showing and hiding, with the window as sender, so subscribers read
            // e.NewValue to tell entering from leaving full screen.
            if (ctrVideoPlayerFullScreenEvent != null)
            {
                ctrVideoPlayerFullScreenEvent(sender, e);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Close the full-screen window with the view so it does not outlive it, and stop the
            // stream.
            FrmFullView.Close();
            _fullViewClosed = true;
            (DataContext as ViewModels.LiveShowViewModel)?.OnUnLoaded();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (IsFullScreen) { return; }

            WinToMax();
        }
    }
}
