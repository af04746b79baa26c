/*
 * Shows a single video player inside showImg, moves it into a separate full-screen window on a
 * double-click or image click, and moves it back when that window hides. Entering goes WinToFull
 * or WinToMax to FullWindow, which empties showImg and hands the player to FrmFullView. Leaving is
 * driven by the window's IsVisibleChanged, which re-adds the player at a fixed size and relays the
 * change through ctrVideoPlayerFullScreenEvent. FrmFullView is closed on unload and replaced on
 * the next load, and that load attaches the visibility handler to the new window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.Windows;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// LiveShowView.xaml 的交互逻辑
    /// </summary>
    public partial class LiveShowView : UserControl
    {
        #region 事件相关
        /// <summary>
        /// 全屏或者退出全屏事件。
        /// </summary>
        [Category("自定义"), Description("全屏或者退出全屏事件")]
        [Browsable(true)]
        public event DependencyPropertyChangedEventHandler ctrVideoPlayerFullScreenEvent;

        #endregion

        #region 参数
        /// <summary>
        /// The player set at construction; it is the element put back into showImg after full
        /// screen ends.
        /// </summary>
        private UserPlayerView _currentPlayer;
        /// <summary>
        /// Full-screen state is read from the window itself, so hiding FrmFullView by any route
        /// counts as leaving full screen.
        /// </summary>
        public bool IsFullScreen
        {
            get
            {
                return FrmFullView.IsVisible;
            }
        }
        /// <summary>
        /// One full-screen window per view, created with it, closed on unload and created again on
        /// the next load.
        /// </summary>
        public FullWindow FrmFullView = new FullWindow();//全屏界面
        private bool _fullViewClosed;
        #endregion
        /// <summary>
        /// 构造函数。
        /// </summary>
        public LiveShowView()
        {
            InitializeComponent();
            _currentPlayer = this.ctrPlayer;
            ctrPlayer.ctrBasePlayerDoubleClickEvent += new EventHandler(ctrLayoutBox1_ctrPlayerDoubleClickEvent);
        }


        private void ctrLayoutBox1_ctrPlayerDoubleClickEvent(object sender, EventArgs e)
        {
            // Double-clicks while already full screen are ignored, so the player is not handed to
            // the window again.
            if (IsFullScreen)
            {
                return;
            }
            WinToMax();
        }
        /// <summary>
        /// 打开指定的窗口到桌面---App中调用（最大化）
        /// </summary>
        /// <param name="mpIndex">-1表示单窗口方式打开，默认模式</param>
        public void WinToFull(int mpIndex = -1)
        {
            WinToMax(mpIndex);
        }

        /// <summary>
        /// 窗口最大化（回调函数，用于内部调用）
        /// </summary>
        /// <param name="mpIndex"></param>
        public void WinToMax(int mpIndex = -1)
        {
            UserPlayerView mpPlayer = null;
            // Both branches pick ctrPlayer, so any mpIndex, -1 or not, shows the same player.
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
        /// 退出全屏。
        /// </summary>
        public void ExitFull()
        {
            FrmFullView.Hide();
        }


        private void FullWindowMulit()
        {

        }
        /// <summary>
        /// 全屏---单窗口全屏。
        /// </summary>
        /// <param name="mpPlayer"></param>
        private void FullWindow(UserPlayerView mpPlayer)
        {
            #region 取消原来父窗口对象
            // The player must leave showImg before the full-screen window can host it, since a WPF
            // element can have only one parent.
            this.showImg.Children.Clear();
            #endregion
            //清除行列分割线
            mpPlayer.Style = new Style();
            FrmFullView.ShowDialog(mpPlayer);
        }

        /// <summary>
        /// 界面加载。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing here rather than in the constructor means a window recreated after an
            // unload also gets the visibility handler.
            if (_fullViewClosed)
            {
                FrmFullView = new FullWindow();
                _fullViewClosed = false;
            }
            Window parentWindow = Window.GetWindow(this);
            parentWindow.Activated += new EventHandler(parentWindow_Activated);
            parentWindow.Deactivated += new EventHandler(parentWindow_Deactivated);
            FrmFullView.IsVisibleChanged += frm_IsVisibleChanged;
        }
        private void parentWindow_Deactivated(object sender, EventArgs e)
        {
 
        }

        private void parentWindow_Activated(object sender, EventArgs e)
        {
  
        }
        #region 窗口相关
        /// <summary>
        /// 全屏查看界面显示或者隐藏时触发。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only hiding restores the player; showing skips to raising the event. The player gets
            // back a zero margin and the fixed 800 by 465 size.
            if (!(bool)e.NewValue)
            {
                FrmFullView.ClearControl();
                this.showImg.Children.Clear();
                this.showImg.Children.Add(_currentPlayer);
                _currentPlayer.Margin = new Thickness(0);
                _currentPlayer.Width = 800;
                _currentPlayer.Height = 465;
            }

            // Raised for both showing and hiding with the window's own sender and arguments, so
            // NewValue true means full screen began and false means it ended.
            if (this.ctrVideoPlayerFullScreenEvent != null)
            {
                this.ctrVideoPlayerFullScreenEvent.Invoke(sender, e);
            }
        }
        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closing makes the window unusable, so the next load creates a new one.
            FrmFullView.Close();
            _fullViewClosed = true;
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same entry path as a double-click on the player, guarded the same way.
            if (IsFullScreen)
            {
                return;
            }

            WinToMax();
        }
    }
}
