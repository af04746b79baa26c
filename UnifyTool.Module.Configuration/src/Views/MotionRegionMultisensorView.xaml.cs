/*
 * Code-behind for a user control with a drawing canvas. It keeps draggable thumbs inside the
 * canvas by itself and hands every other canvas, selector, checkbox, text, slider and unload event
 * to the MotionRegionMultisensorViewModel in DataContext, passing the original sender and args.
 * The thumb handlers hold no state. The forwarded events do nothing unless DataContext is that
 * view model type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UnifyTool.Module.Configuration.ViewModels;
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


        /// <summary>
        /// Builds the visual tree from XAML, which attaches the handlers below; DataContext is not
        /// set here, so the forwarding handlers act only once it is assigned.
        /// </summary>
        public MotionRegionMultisensorView()
        {

            InitializeComponent();

        }

        /// <summary>
        /// Moves the dragged thumb by the drag delta, then clamps left to 0..Width-5 and top to
        /// 0..Height-5 of the canvas, keeping the thumb's top-left corner at least 5 units from the
        /// right and bottom edges. Example: on a 400-wide canvas, a thumb at left 390 dragged +20
        /// gives 410, which is clamped to 395; dragged -400 it gives -10, which is clamped to 0.
        /// </summary>
        private void thmEnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thm = (Thumb)sender;

            // The delta is added to the current attached Canvas position, so each DragDelta event
            // moves the thumb on from where the previous one left it.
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

        /// <summary>
        /// Same move-and-clamp as thmEnd_DragDelta, applied to whichever thumb raised the event.
        /// </summary>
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

        /// <summary>
        /// Same move-and-clamp again, for the thumb wired to this handler.
        /// </summary>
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

        /// <summary>
        /// Same clamp rule; because the thumb is taken from sender, any Thumb attached to this
        /// handler gets it.
        /// </summary>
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

        /// <summary>
        /// Drawing logic lives in the view model; the as-cast with ?. drops the event silently when
        /// DataContext is null or of another type.
        /// </summary>
        private void canvasDrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.DrawingArea_MouseLeftButtonDown(sender, e);
        }

        private void canvasDrawingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.DrawingArea_MouseLeftButtonUp(sender, e);
        }

        private void canvasDrawingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.DrawingArea_MouseRightButtonDown(sender, e);
        }

        /// <summary>
        /// Every move is forwarded unfiltered, so any rules about when a move draws are kept in the
        /// view model.
        /// </summary>
        private void canvasDrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.DrawingArea_MouseMove(sender, e);
        }

        private void cboSelRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.SelectionChanged(sender, e);
        }

        /// <summary>
        /// A checkbox click is routed to ChOneData, with the checkbox as sender.
        /// </summary>
        private void chkDetect_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.ChOneData(sender, e);
        }

        private void curName_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.CurNameTextChanged(sender, e);
        }

        /// <summary>
        /// Entering and leaving the slider are forwarded as a pair to matching view-model methods.
        /// </summary>
        private void SizeSld_MouseEnter(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.SizeSld_MouseEnter(sender, e);
        }

        private void SizeSld_MouseLeave(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.SizeSld_MouseLeave(sender, e);
        }

        /// <summary>
        /// Forwards unload so the view model can react when the control leaves the tree; if
        /// DataContext was already cleared, nothing happens.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionMultisensorViewModel)?.UserControl_Unloaded(sender, e);
        }
      }
}
