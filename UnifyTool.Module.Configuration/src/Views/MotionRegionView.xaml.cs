/*
 * Forwards mouse, checkbox, text, slider, selection and unload events from the drawing canvas and
 * its controls to the MotionRegionViewModel held in DataContext, and handles the dragging of the
 * control-point thumbs right here. Each drag handler adds the drag offset to the thumb's
 * Canvas.Left and Canvas.Top and clamps the result so the thumb stays inside canvasDrawingArea;
 * the view model takes no part in these drags.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using UnifyTool.Module.Configuration.ViewModels;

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

        /// <summary>
        /// Every forwarder casts DataContext with as and calls through ?., so an event is dropped
        /// without error whenever the DataContext is not a MotionRegionViewModel, for example
        /// before one is assigned; the sender and event args are passed on unchanged.
        /// </summary>
        private void canvasDrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.DrawingArea_MouseLeftButtonDown(sender, e);
        }
        private void canvasDrawingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.DrawingArea_MouseRightButtonDown(sender, e);
        }
        private void canvasDrawingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.DrawingArea_MouseLeftButtonUp(sender, e);
        }
        private void canvasDrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.DrawingArea_MouseMove(sender, e);
        }
        /// <summary>
        /// The detection checkbox click goes to ChOneData, not to a method named after the event.
        /// </summary>
        private void chkDetect_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.ChOneData(sender, e);
        }
        private void curName_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.CurNameTextChanged(sender, e);
        }
        private void SizeSld_MouseLeave(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.SizeSld_MouseLeave(sender, e);
        }
        /// <summary>
        /// Unload is forwarded so the view model's handler runs when this control is unloaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.UserControl_Unloaded(sender, e);
        }

      
        /// <summary>主控制点的拖动事件</summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Uses e.Source rather than sender, so the element moved is the one that raised the
            // drag, cast to UIElement for the Canvas attached-property calls.
            var ctr = e.Source as UIElement;
            var left = Canvas.GetLeft(ctr) + e.HorizontalChange;
            // The new position is the current Canvas.Left plus the drag offset; anything at or
            // past the left edge is pinned to 0.
            if (left <= 0)
            {
                left = 0.0;
            }
            var top = Canvas.GetTop(ctr) + e.VerticalChange;
            if (top <= 0)
            {
              top = 0.0;
            }
            // The upper bound is the canvas size minus 5 on each axis; e.g. Width 400, Left 390
            // and HorizontalChange 20 give 410, which is clamped to 395.
            if (left >= canvasDrawingArea.Width - 5)
            {
                left = canvasDrawingArea.Width - 5;
            }
            if (top >= canvasDrawingArea.Height - 5)
            {
                top= canvasDrawingArea.Height - 5;
            }

            // Writing the clamped values back to the attached Left and Top properties is what
            // moves the thumb, and the next DragDelta starts from these values.
            Canvas.SetLeft(ctr, left);
            Canvas.SetTop(ctr, top);
        }

        /// <summary>
        /// 四边型终点拖动
        /// </summary>
        private void thmEnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Same clamping as the main control point, applied to the end thumb taken from sender;
            // top is computed before left, but each axis is clamped on its own, so the order has
            // no effect.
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
            // Second-point thumb with the same bounds: 0 up to the canvas size minus 5 on each
            // axis.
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
            // Third-point thumb, clamped the same way; e.g. Top 10 and VerticalChange -25 give
            // -15, which is pinned to 0.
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


        /// <summary>
        /// Forwarded alongside SizeSld_MouseLeave, so the view model is told both when the pointer
        /// enters the size slider and when it leaves.
        /// </summary>
        private void SizeSld_MouseEnter(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.SizeSld_MouseEnter(sender, e);
        }

        /// <summary>
        /// 选区域改变事件的功能函数
        /// </summary>
        private void CboSelRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as MotionRegionViewModel)?.SelectionChanged(sender, e);
        }
    }
}
