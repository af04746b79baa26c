using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionView.xaml 的交互逻辑
    /// </summary>
    public partial class MotionRegionView : UserControl
    {

        /// <summary>画布区域构造函数</summary>
        public MotionRegionView()
        {
            InitializeComponent();
        }

        private void canvasDrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void canvasDrawingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

      
        /// <summary>主控制点的拖动事件</summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var ctr = e.Source as UIElement;
            var left = Canvas.GetLeft(ctr) + e.HorizontalChange;
            if (left <= 0)
            {
                left = 0.0;
            }
            var top = Canvas.GetTop(ctr) + e.VerticalChange;
            if (top <= 0)
            {
              top = 0.0;
            }
            if (left >= canvasDrawingArea.Width - 5)
            {
                left = canvasDrawingArea.Width - 5;
            }
            if (top >= canvasDrawingArea.Height - 5)
            {
                top= canvasDrawingArea.Height - 5;
            }

            Canvas.SetLeft(ctr, left);
            Canvas.SetTop(ctr, top);
        }

        /// <summary>
        /// 四边型终点拖动
        /// </summary>
        private void thmEnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var ctr = (Thumb) sender;
            var top = Canvas.GetTop(ctr) + e.VerticalChange;
            var left = Canvas.GetLeft(ctr) + e.HorizontalChange;
            if (left<=0)
            {
                left = 0.0;
            }
            if ( top<=0)
            {
                top = 0.0;
            }
            if (left >= canvasDrawingArea.Width - 5)
            {
                left = canvasDrawingArea.Width - 5;
            }
            if (top >= canvasDrawingArea.Height - 5)
            {
                top = canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(ctr, left );
            Canvas.SetTop(ctr,top );
        }
        /// <summary>
        /// 四边型第二个点拖动
        /// </summary>
        private void thmSnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var ctr = (Thumb)sender;
            var top = Canvas.GetTop(ctr) + e.VerticalChange;
            var left = Canvas.GetLeft(ctr) + e.HorizontalChange;

            if (left <= 0)
            {
                left = 0.0;
            }
            if (top <= 0)
            {
                top = 0.0;
            }
            if (left >= canvasDrawingArea.Width - 5)
            {
                left = canvasDrawingArea.Width - 5;
            }
            if (top >= canvasDrawingArea.Height - 5)
            {
                top = canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(ctr, left);
            Canvas.SetTop(ctr, top);

        }
        /// <summary>
        /// 四边型第三个点拖动
        /// </summary>
        private void thmThd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var ctr = (Thumb)sender;
            var top = Canvas.GetTop(ctr) + e.VerticalChange;
            var left = Canvas.GetLeft(ctr) + e.HorizontalChange;

            if (left <= 0)
            {
                left = 0.0;
            }
            if (top <= 0)
            {
                top = 0.0;
            }
            if (left >= canvasDrawingArea.Width - 5)
            {
                left = canvasDrawingArea.Width - 5;
            }
            if (top >= canvasDrawingArea.Height - 5)
            {
                top = canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(ctr, left);
            Canvas.SetTop(ctr,top );
        }


        enum SelectedShape
        {
            Circle,
            Rectangle,
            Line,
        }


        private void SizeSld_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 选区域改变事件的功能函数
        /// </summary>
        private void CboSelRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
