using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UserControl = System.Windows.Controls.UserControl;


namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionMultisensorView.xaml 的交互逻辑
    /// </summary>
    public partial class MotionRegionMultisensorView : UserControl
    {
        enum SelectedShape
        {
            Circle,//圆形
            Rectangle,//矩形
            Line
        }


        public MotionRegionMultisensorView()
        {

            InitializeComponent();

        }

        private void thmEnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thm = (Thumb)sender;

            double top = Canvas.GetTop(thm) + e.VerticalChange;
            double left = Canvas.GetLeft(thm) + e.HorizontalChange;
            if (left <= 0)
            {
                left = 0;
                
            }
            if (top <= 0)
            {
                top = 0;
            }
            if (left >= this.canvasDrawingArea.Width - 5)
            {
                left = this.canvasDrawingArea.Width - 5;
            }
            if (top >= this.canvasDrawingArea.Height - 5)
            {
                top = this.canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(thm, left);
            Canvas.SetTop(thm, top);
        }

        private void thmSnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thm = (Thumb)sender;

            double top = Canvas.GetTop(thm) + e.VerticalChange;
            double left = Canvas.GetLeft(thm) + e.HorizontalChange;
            if (left <= 0)
            {
                left = 0;

            }
            if (top <= 0)
            {
                top = 0;
            }
            if (left >= this.canvasDrawingArea.Width - 5)
            {
                left = this.canvasDrawingArea.Width - 5;
            }
            if (top >= this.canvasDrawingArea.Height - 5)
            {
                top = this.canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(thm, left);
            Canvas.SetTop(thm, top);
        }

        private void thmThd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thm = (Thumb)sender;

            double top = Canvas.GetTop(thm) + e.VerticalChange;
            double left = Canvas.GetLeft(thm) + e.HorizontalChange;
            if (left <= 0)
            {
                left = 0;

            }
            if (top <= 0)
            {
                top = 0;
            }
            if (left >= this.canvasDrawingArea.Width - 5)
            {
                left = this.canvasDrawingArea.Width - 5;
            }
            if (top >= this.canvasDrawingArea.Height - 5)
            {
                top = this.canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(thm, left);
            Canvas.SetTop(thm, top);
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thm = (Thumb)sender;

            double top = Canvas.GetTop(thm) + e.VerticalChange;
            double left = Canvas.GetLeft(thm) + e.HorizontalChange;
            if (left <= 0)
            {
                left = 0;

            }
            if (top <= 0)
            {
                top = 0;
            }
            if (left >= this.canvasDrawingArea.Width - 5)
            {
                left = this.canvasDrawingArea.Width - 5;
            }
            if (top >= this.canvasDrawingArea.Height - 5)
            {
                top = this.canvasDrawingArea.Height - 5;
            }
            Canvas.SetLeft(thm, left);
            Canvas.SetTop(thm, top);
        }

      }
}
