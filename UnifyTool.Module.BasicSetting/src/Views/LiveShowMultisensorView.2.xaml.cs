/*
 * Shows a single player control and moves it into a separate full-screen window when the player is
 * double-clicked or the image area is clicked, unless that window is already visible. When the
 * window hides, the player goes back into showImg at 800 by 465 and ctrVideoPlayerFullScreenEvent
 * is raised; the event is also raised when the window becomes visible. The window's visibility
 * handler is attached on Loaded. On Unloaded the window is closed, detached and replaced, so the
 * next load attaches to a fresh window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UnifyTool.Module.BasicSetting.Windows;


namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// LiveShowMultisensorView.xaml 的交互逻辑
    /// </summary>
    public partial class LiveShowMultisensorView : UserControl
    {
        #region 成员变量
        /// <summary>
        /// The player returned to showImg when full screen ends; it is ctrPlayer, the same control
        /// that is sent to the window.
        /// </summary>
        UserPlayerView _currentPlayer;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LiveShowMultisensorView()
        {
            InitializeComponent();
            _currentPlayer = ctrPlayer;
            // Forwards the player's double-click to the handler that opens full screen.
            ctrPlayer.ctrBasePlayerDoubleClickEvent += (s, e) => { ctrLayoutBox1_ctrPlayerDoubleClickEvent(s, e); };
        }
        #endregion

        #region Events 事件区
        #region 自定义事件
        /// <summary>
        /// 全屏或者退出全屏事件
        /// </summary>
        [Category("自定义"), Description("全屏或者退出全屏事件"), Browsable(true)]
        public event DependencyPropertyChangedEventHandler ctrVideoPlayerFullScreenEvent;
        #endregion
        #region UserEvent 用户事件

        private void ctrLayoutBox1_ctrPlayerDoubleClickEvent(object sender, EventArgs e)
        {
            if (IsFullScreen)
            {
                return;
            }
            WinToMax();
        }

        #endregion
        #endregion

        #region Properties 属性区
        /// <summary>
        ///判断当前窗口是否全屏
        /// </summary>
        public bool IsFullScreen
        {
            // Full-screen state is the visibility of FrmFullView, so it follows Hide and Close on
            // that window.
            get { return FrmFullView.IsVisible; }
        }

        #endregion

        #region Methods 函数区
        #region Public  公共函数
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
            // Both branches choose ctrPlayer, so mpIndex has no effect on which player opens.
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
        /// <summary>
        /// 退出全屏
        /// </summary>
        public void ExitFull()
        {
            FrmFullView.Hide();
        }
        /// <summary>
        /// One full screen window is created per view and reused for every opening; it is closed
        /// when the view unloads and replaced with a new one.
        /// </summary>
        public FullWindow FrmFullView = new FullWindow();

        #endregion

        #region Private  私有函数
        /// <summary>
        /// 全屏分屏
        /// </summary>
        private void FullWindowMulit()
        {
        }
        /// <summary>
        /// 全屏单屏
        /// </summary>
        private void FullWindow(UserPlayerView mpPlayer)
        {
            // Detaches the player from showImg before handing it to the window, since a WPF
            // element can have only one parent; its style is then replaced by an empty one for the
            // full-screen view.
            showImg.Children.Clear();
            mpPlayer.Style = new System.Windows.Style();
            this.FrmFullView.ShowDialog(mpPlayer);

        }

        #endregion
        #endregion

        #region  Internal Methods|内部函数
        /// <summary>
        /// 控件加载时自动调用的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window parentWindow = System.Windows.Window.GetWindow(this);
            parentWindow.Activated += new EventHandler(parentWindow_Activated);
            parentWindow.Deactivated += new EventHandler(parentWindow_Deactivated);
            // Hooking visibility here rather than in the constructor pairs it with the unhook in
            // Unloaded.
            this.FrmFullView.IsVisibleChanged += frm_IsVisibleChanged;
        }
        void parentWindow_Deactivated(object sender, EventArgs e)
        {
        }
        void parentWindow_Activated(object sender, EventArgs e)
        {
        }
        void frm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only on hiding: the window releases the player, which goes back into showImg
            // with zero margin and its fixed size.
            if (!((bool)e.NewValue))
            {
                FrmFullView.ClearControl();
                showImg.Children.Clear();
                showImg.Children.Add(_currentPlayer);
                _currentPlayer.Margin = new Thickness(0);
                _currentPlayer.Width = 800;
                _currentPlayer.Height = 465;
            }
            if (ctrVideoPlayerFullScreenEvent != null)
            {
                ctrVideoPlayerFullScreenEvent(sender, e);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            FrmFullView.Close();
            FrmFullView.IsVisibleChanged -= frm_IsVisibleChanged;
            // The closed window is replaced with a new one, which the next Loaded hooks.
            FrmFullView = new FullWindow();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the image does nothing while full screen is already showing.
            if (IsFullScreen)
            {
                return;
            }
           WinToMax();
        }
        #endregion
    }

}
