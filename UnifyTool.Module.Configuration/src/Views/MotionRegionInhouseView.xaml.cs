/*
 * Code-behind for a drawing view that hands canvas mouse, slider, combo box, check box, text box,
 * tab, radio button and unload events to the MotionRegionInhouseViewModel held in DataContext, so
 * the region editing logic runs in that view model. Each forwarder uses an "as" cast with a
 * null-conditional call, so events raised while DataContext is empty or of another type are
 * dropped. The only logic kept here is dragging Thumb controls: four matching handlers move the
 * dragged thumb by the drag delta and clamp it inside canvasDrawingArea. Tab items and radio
 * buttons need a non-null Tag, because their Tag string is what reaches the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using UnifyTool.Module.Configuration.ViewModels;
using System.Windows.Threading;
using Microsoft.VisualBasic.Devices;
using System.Drawing;
using System.Net.NetworkInformation;
using Honeywell.Application;
using ModConfiguration = global::UnifyTool.Module.Configuration;

namespace UnifyTool.Module.Configuration.Views
{
    /// <summary>
    /// MotionRegionInhouseView.xaml 的互動邏輯
    /// </summary>
    public partial class MotionRegionInhouseView : UserControl
    {
        /// <summary>
        /// Builds the visual tree from the XAML, where the handlers below are attached; this class
        /// never sets DataContext, so forwarding only starts once a MotionRegionInhouseViewModel is
        /// assigned from outside.
        /// </summary>
        public MotionRegionInhouseView()
        {
            InitializeComponent();
            

        }
        #region Field
        /// <summary>
        /// Identifies the shape of the item to be defined
        /// </summary>
        enum SelectedShape
        {
            /// <summary>
            /// Circle
            /// </summary>
            Circle,
            /// <summary>
            /// Rectangle
            /// </summary>
            Rectangle,
            /// <summary>
            /// Line
            /// </summary>
            Line,
        }
        #endregion
        
        #region canvasDrawingArea_MouseLeftButtonDown

        /// <summary>
        /// Used to Handle the MouseLeftButtonDown event of the CanvasDrawingArea control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void canvasDrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.DrawingArea_MouseLeftButtonDown(sender, e);
        }

        #endregion

        #region canvasDrawingArea_MouseRightButtonDown
        /// <summary>
        /// Used to Handle the MouseRightButtonDown event of the CanvasDrawingArea control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void canvasDrawingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.DrawingArea_MouseRightButtonDown(sender, e);
        }

        /// <summary>
        /// Together with the two button-down handlers, this passes the press and release on the
        /// canvas to the view model, with the original sender and event args.
        /// </summary>
        private void canvasDrawingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.DrawingArea_MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// Runs for every pointer move over the canvas, not only while a button is held; this
        /// handler passes each move on unchanged.
        /// </summary>
        private void canvasDrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.DrawingArea_MouseMove(sender, e);
        }

        #endregion
        #region thmEnd_DragDelta

        /// <summary>
        /// Used to Handle the DragDelta event of the mouse
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void thmEnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The direct cast throws InvalidCastException if this handler is attached to anything
            // other than a Thumb.
            Thumb tb = (Thumb)sender;

            // Canvas.GetTop and GetLeft return NaN when the thumb has no Canvas.Top or Canvas.Left
            // set; NaN plus the delta stays NaN and fails every comparison below, so such a thumb
            // is never clamped.
            double tmpTop = Canvas.GetTop(tb) + e.VerticalChange;
            double tmpLeft = Canvas.GetLeft(tb) + e.HorizontalChange;

            // Clamp to the canvas origin first: a thumb at left 3 dragged by -10 gives -7, which
            // becomes 0.
            if (tmpLeft <= 0)
            {
                tmpLeft = 0;
            }

            if (tmpTop <= 0)
            {
                tmpTop = 0;
            }


            // The upper bound is the canvas size less 5: with a Width of 400, a left of 398
            // becomes 395. If Width is not set explicitly it is NaN, the comparison is false and
            // no upper clamp applies.
            if (tmpLeft >= canvasDrawingArea.Width - 5)
            {
                tmpLeft = canvasDrawingArea.Width - 5;
            }

            // Same bound on the vertical axis, taken from Height: with a Height of 300, a top of
            // 310 becomes 295.
            if (tmpTop >= canvasDrawingArea.Height - 5)
            {
                tmpTop = canvasDrawingArea.Height - 5;
            }

            // Writing the attached properties back is what moves the thumb, and the next DragDelta
            // starts from these clamped values rather than from the raw sum.
            Canvas.SetLeft(tb, tmpLeft);
            Canvas.SetTop(tb, tmpTop);
        }

        #endregion
        #region thmSnd_DragDelta

        /// <summary>
        /// Used to Handle the DragDelta event of the mouse
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void thmSnd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Same clamp as thmEnd_DragDelta, for the thumb wired to this handler: position plus
            // delta, held between 0 and the canvas size less 5 on each axis.
            Thumb tb = (Thumb)sender;

            double tmpTop = Canvas.GetTop(tb) + e.VerticalChange;
            double tmpLeft = Canvas.GetLeft(tb) + e.HorizontalChange;

            if (tmpLeft <= 0)
            {
                tmpLeft = 0;
            }

            if (tmpTop <= 0)
            {
                tmpTop = 0;
            }

            if (tmpLeft >= canvasDrawingArea.Width - 5)
            {
                tmpLeft = canvasDrawingArea.Width - 5;
            }

            if (tmpTop >= canvasDrawingArea.Height - 5)
            {
                tmpTop = canvasDrawingArea.Height - 5;
            }

            Canvas.SetLeft(tb, tmpLeft);
            Canvas.SetTop(tb, tmpTop);
        }

        #endregion
        #region thmThd_DragDelta

        /// <summary>
        /// Used to Handle the DragDelta event of the mouse
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void thmThd_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Third copy of the same clamp, for the thumb wired to this handler; a change to the
            // bounds has to be made in every copy.
            Thumb tb = (Thumb)sender;

            double tmpTop = Canvas.GetTop(tb) + e.VerticalChange;
            double tmpLeft = Canvas.GetLeft(tb) + e.HorizontalChange;

            if (tmpLeft <= 0)
            {
                tmpLeft = 0;
            }

            if (tmpTop <= 0)
            {
                tmpTop = 0;
            }
            if (tmpLeft >= canvasDrawingArea.Width - 5)
            {
                tmpLeft = canvasDrawingArea.Width - 5;
            }

            if (tmpTop >= canvasDrawingArea.Height - 5)
            {
                tmpTop = canvasDrawingArea.Height - 5;
            }

            Canvas.SetLeft(tb, tmpLeft);
            Canvas.SetTop(tb, tmpTop);
        }

        #endregion
        #region Thumb_DragDelta

        /// <summary>
        /// Used to Handle the DragDelta event of the mouse
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // General Thumb handler with the same clamp; changing its bounds does not affect the
            // three named handlers above, which each keep their own copy.
            Thumb tb = (Thumb)sender;

            double tmpTop = Canvas.GetTop(tb) + e.VerticalChange;
            double tmpLeft = Canvas.GetLeft(tb) + e.HorizontalChange;

            if (tmpLeft <= 0)
            {
                tmpLeft = 0;
            }

            if (tmpTop <= 0)
            {
                tmpTop = 0;
            }

            if (tmpLeft >= canvasDrawingArea.Width - 5)
            {
                tmpLeft = canvasDrawingArea.Width - 5;
            }

            if (tmpTop >= canvasDrawingArea.Height - 5)
            {
                tmpTop = canvasDrawingArea.Height - 5;
            }

            Canvas.SetLeft(tb, tmpLeft);
            Canvas.SetTop(tb, tmpTop);


        }
        #endregion
        #region SliderControlForDwellTime
        /// <summary>
        /// Handles the MouseEnter event of the SizeSld control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void SizeSld_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.SizeSld_MouseEnter(sender, e);
        }

        /// <summary>
        /// Paired with SizeSld_MouseEnter; both pass the slider and the event args to the view
        /// model unchanged.
        /// </summary>
        private void SizeSld_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.SizeSld_MouseLeave(sender, e);
        }

        #endregion
        #region OKClick
        /// <summary>
        /// Hands the region combo box change, with its sender and event args, to the view model's
        /// SelectionChanged.
        /// </summary>
        private void CboSelRegion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.SelectionChanged(sender, e);
        }

        /// <summary>
        /// A click on the detect check box reaches the view model as ChOneData, with the check box
        /// itself as sender.
        /// </summary>
        private void chkDetect_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.ChOneData(sender, e);
        }

        /// <summary>
        /// Every edit to the name text box, one per change, is passed to CurNameTextChanged.
        /// </summary>
        private void curName_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.CurNameTextChanged(sender, e);
        }

        /// <summary>
        /// A tab change (not one of the combo boxes inside the tabs) switches between the object
        /// boxes and the zones.
        /// </summary>
        private void tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so selection changes in combo boxes
            // inside the tab pages also reach this handler; comparing OriginalSource with tabs
            // keeps only real tab switches. The arguments are evaluated only when the view model
            // is present, and then the cast and Tag.ToString() throw if the selected item is not a
            // TabItem or has no Tag.
            if (e.OriginalSource == tabs)
            {
                (DataContext as MotionRegionInhouseViewModel)?.ChTag(tabs.SelectedItem, ((TabItem)tabs.SelectedItem).Tag.ToString());
            }
        }

        /// <summary>
        /// Lets the view model react when the control leaves the visual tree; a WPF control can be
        /// loaded and unloaded more than once, so this can run repeatedly.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.UserControl_Unloaded(sender, e);
        }

        /// <summary>
        /// Handles the Click event of the Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region OK_Clear
        /// <summary>
        /// Handles the Checked event of RadioButton.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            (DataContext as MotionRegionInhouseViewModel)?.ChOneModel(sender, ((RadioButton)sender).Tag.ToString());
        }
        #endregion
        #region ControlEvents

        #region SelectionChanged
        /// <summary>
        /// Handles the SelectionChanged event of the CboSelRegion3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void CboSelRegion3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion
        #endregion
    }
}
