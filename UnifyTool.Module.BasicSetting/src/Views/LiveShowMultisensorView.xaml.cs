/*
 * Shows one live player, ctrPlayer, and moves it into a FullWindow on a double-click or an image
 * click. When that window hides, the player goes back into showImg. IsFullScreen is the window's
 * visibility and blocks a second entry while the window is shown. Unloading closes the window,
 * marks it closed so the next Loaded creates a new one, and calls the view model's OnUnLoaded.
 * Every visibility change of the window is raised again through ctrVideoPlayerFullScreenEvent.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Ink;
using UnifyTool.Module.BasicSetting.Windows;
namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// LiveShowMultisensorView.xaml 的交互逻辑
    /// </summary>
    public partial class LiveShowMultisensorView : UserControl
    {
        #region Property
        /// <summary>
        /// 全屏播放器
        /// </summary>
        public FullWindow FrmFullView = new FullWindow();

        /// <summary>
        /// 全屏或者退出全屏
        /// </summary>
        [Category("自定义"), Description("全屏或者退出全屏事件"), Browsable(true)]
        public event DependencyPropertyChangedEventHandler ctrVideoPlayerFullScreenEvent;

        #endregion

        /// <summary>
        /// 是否处于全屏
        /// </summary>
        public bool IsFullScreen
        {
            get { return FrmFullView.IsVisible; }
        }


        /// <summary>
        /// The player put back into showImg when full screen ends. The constructor sets it to
        /// ctrPlayer.
        /// </summary>
        private UserPlayerView _currentPlayer;

        /// <summary>
        /// Set on Unload because a WPF Window cannot be shown again once closed. Loaded then
        /// replaces FrmFullView.
        /// </summary>
        private bool _fullViewClosed;

        public LiveShowMultisensorView()
        {
            InitializeComponent();

            _currentPlayer = ctrPlayer;
            // A double-click on the player requests full screen.
            ctrPlayer.ctrBasePlayerDoubleClickEvent += new EventHandler(ctrLayoutBox1_ctrPlayerDoubleClickEvent);
        }

        private void ctrLayoutBox1_ctrPlayerDoubleClickEvent(object sender, EventArgs e)
        {
            // Ignored while the full-screen window is visible, so the player is not moved twice.
            if (IsFullScreen)
            {
                return;
            }
            WinToMax();
        }

        #region 方法
        /// <summary>
        /// 切换到全屏
        /// </summary>
        /// <param name="mpIndex">窗口索引</param>
        public void WinToFull(int mpIndex = -1)
        {
            // Same as WinToMax with the same index.
            WinToMax(mpIndex);
        }

        /// <summary>
        /// 大窗体预览视频
        /// </summary>
        public void WinToMax(int mpIndex = -1)
        {
            // Both branches pick ctrPlayer, so mpIndex does not change the result.
            UserPlayerView mpPlayer;
            if (mpIndex == -1)
            {
                mpPlayer = ctrPlayer;
            }
            else
            {
                mpPlayer = ctrPlayer;
            }

            if (mpPlayer != null)
            {
                FullWindow(mpPlayer);
            }
        }

        public void ExitFull()
        {
            FrmFullView.Hide();
        }

        private void FullWindowMulit()
        {
        }

        /// <summary>
        /// showImg is emptied first so the player has no parent before FullWindow takes it. A WPF
        /// element can only have one logical parent.
        /// </summary>
        private void FullWindow(UserPlayerView mpPlayer)
        {
            showImg.Children.Clear();
            // The player's style is replaced with an empty Style before the hand-over.
            mpPlayer.Style = new Style();
            FrmFullView.ShowDialog(mpPlayer);
        }
        #endregion

        #region Control Event

        /// <summary>
        /// Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A window closed by an earlier Unload cannot be reused, so a new one is created
            // before subscribing.
            if (_fullViewClosed)
            {
                FrmFullView = new FullWindow();
                _fullViewClosed = false;
            }
            Window parentWindow = Window.GetWindow((this));
            parentWindow.Activated += new EventHandler(parentWindow_Activated);
            parentWindow.Deactivated += new EventHandler(parentWindow_Deactivated);
            // Subscribes to the current FrmFullView, which is the new instance after an unload.
            FrmFullView.IsVisibleChanged += new DependencyPropertyChangedEventHandler(frm_IsVisibleChanged);

        }

        /// <summary>
        /// 父窗体去激活事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void parentWindow_Deactivated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 父窗体激活事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void parentWindow_Activated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 窗体显示状态改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On hide, FullWindow releases the player through ClearControl. The player is then
            // re-added to showImg with zero margin at 800×465.
            if ((bool)e.NewValue == false)
            {
                FrmFullView.ClearControl();
                showImg.Children.Clear();
                showImg.Children.Add(_currentPlayer);
                _currentPlayer.Margin = new Thickness(0);
                _currentPlayer.Width = 800;
                _currentPlayer.Height = 465;
            }
            // Listeners are told about both showing and hiding.
            if (ctrVideoPlayerFullScreenEvent != null)
            {
                ctrVideoPlayerFullScreenEvent(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// 卸载窗口资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The full-screen window is closed with this view so it does not stay open after the
            // pane goes, and the stream stops.
            FrmFullView.Close();
            // Makes the next Loaded build a new FullWindow.
            _fullViewClosed = true;
            (DataContext as ViewModels.LiveShowMultisensorViewModel)?.OnUnLoaded();
        }

        /// <summary>
        /// A channel's stream button: its Tag is the stream index, 2n for channel n+1 main and
        /// 2n+1 for its sub stream.
        /// </summary>
        private void Stream_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ViewModels.LiveShowMultisensorViewModel)?.Stream(sender, (string)((FrameworkElement)sender).Tag);
        }

        #region 流
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // Same guard as the double-click path: no second entry while the window is shown.
            if (IsFullScreen)
            {
                return;
            }
            WinToMax();
        }
        #endregion
    }
}
