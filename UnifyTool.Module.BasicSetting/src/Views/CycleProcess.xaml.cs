/*
 * Shows a busy overlay with a spinning element and holds helpers for drawing a progress arc.
 * Setting IsBusy to true shows LayoutRoot at 0.9 opacity and calls Rotate, which spins the fan
 * element through a shared storyboard. Setting IsBusy to false stops that storyboard and collapses
 * the overlay. SetValue maps a fraction to the end point of an arc on a circle of radius 14 and
 * builds a path geometry from it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// CycleProcess.xaml 的交互逻辑
    /// </summary>
    public partial class CycleProcess : UserControl
    {
        /// <summary>
        /// Shared by Rotate and the IsBusy setter, so turning busy off stops the same storyboard
        /// that Rotate started.
        /// </summary>
        Storyboard storyboard = new Storyboard();
        private int _counter = 0;

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                if (value)
                {
                    LayoutRoot.Visibility = Visibility.Visible;
                    LayoutRoot.Opacity = 0.9;
                    Rotate();
                }
                else
                {
                    storyboard.Stop();
                    LayoutRoot.Visibility = Visibility.Collapsed;
                };
            }
        }

        public CycleProcess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives fan a new RotateTransform, then animates its Angle from 0 to 360 over 2 seconds;
        /// with SpeedRatio 2, one turn takes 1 second and repeats until the storyboard is stopped.
        /// </summary>
        public void Rotate()
        {
            DoubleAnimation myDoubleAnimation2 = new DoubleAnimation();
            RotateTransform myRotateTransform = new RotateTransform();
            fan.RenderTransform = myRotateTransform;
            storyboard.RepeatBehavior = RepeatBehavior.Forever;//不断重复
            storyboard.SpeedRatio = 2;//加速2倍
            myDoubleAnimation2.From = 0;
            myDoubleAnimation2.To = 360;
            myDoubleAnimation2.Duration = new Duration(new TimeSpan(0, 0, 2));
            Storyboard.SetTarget(myDoubleAnimation2, fan);
            Storyboard.SetTargetProperty(myDoubleAnimation2, new PropertyPath("RenderTransform.Angle"));
            storyboard.Children.Add(myDoubleAnimation2);
            storyboard.Begin(fan);
        }

        /// <summary>
        /// Starts the spin without changing LayoutRoot visibility, unlike setting IsBusy.
        /// </summary>
        public void BeginLoading()
        {
            Rotate();
        }

        /// <summary>
        /// Write-only; SetValue multiplies the value by 360, so 1 means a full circle.
        /// </summary>
        public double CurrentValue1
        {

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// The circle's center is (17, 17), with x taken from r2 and y from y2 + r. The arc starts
        /// at the top point (17, 3) and runs clockwise, and each branch uses the angle remaining
        /// within its quadrant.
        /// </summary>
        private void SetValue(double percentValue)
        {
            double angle = percentValue * 360;

            var r = 14;//半径
            var r2 = 17; //环心坐标
            var y2 = 3; //y坐标

            double rotatingPointX = 0;
            double rotatingPointY = 0;
            var isLargeArc = false;

            if (angle <= 90)
            {
                // Example: 0.25 gives 90°, so a = 0 and the end point is (31, 17), the rightmost
                // point of the circle.
                var a = (90 - angle) * Math.PI / 180;
                rotatingPointX = r2 + Math.Cos(a) * r;
                rotatingPointY = y2 + r - Math.Sin(a) * r;
            }
            else if (angle <= 180)
            {
                // Example: 0.5 gives 180°, so a = 90° and the end point is (17, 31), the bottom
                // point of the circle.
                var a = (angle - 90) * Math.PI / 180;
                rotatingPointX = r2 + Math.Cos(a) * r;
                rotatingPointY = y2 + r + Math.Sin(a) * r;
            }
            else if (angle <= 270)
            {
                // Past 180° the arc covers more than half the circle, so the large-arc flag must
                // be set; otherwise the ArcSegment would take the short way to the same end point.
                isLargeArc = true;
                var a = (angle - 180) * Math.PI / 180;
                rotatingPointX = r2 - Math.Sin(a) * r;
                rotatingPointY = y2 + r + Math.Cos(a) * r;
            }
            else if (angle < 360)
            {
                isLargeArc = true;
                var a = (angle - 270) * Math.PI / 180;
                rotatingPointX = r2 - Math.Cos(a) * r;
                rotatingPointY = y2 + r - Math.Sin(a) * r;
            }
            else
            {
                isLargeArc = true;
                //画360度的时候会发生和起点重叠的问题，所以减一个微小微小的值，让下划弧画不完整就可以了
                rotatingPointX = r2 - 0.001;
                rotatingPointY = y2 + 0;
            }

            var rotatingPoint = new Point(rotatingPointX, rotatingPointY);
            // Equal radii of 14 make the ellipse a circle that matches the center math above.
            var arcSize = new Size(r, r);
            var sweepDirection = SweepDirection.Clockwise;
            // Arguments are rotation 0, the computed large-arc flag, a clockwise sweep, and
            // stroked set to true.
            var arcSegment = new ArcSegment(rotatingPoint, arcSize, 0, isLargeArc, sweepDirection, true);
            var pathSegmentCollection = new PathSegmentCollection();
            pathSegmentCollection.Add(arcSegment);
            var pathFigure = new PathFigure();
            // Starts at the top of the circle, the same point that 0° maps to.
            pathFigure.StartPoint = new Point(r2, y2);
            pathFigure.Segments = pathSegmentCollection;
            var pathFigureCollection = new PathFigureCollection();
            pathFigureCollection.Add(pathFigure);
            var pathGeometry = new PathGeometry();
            pathGeometry.Figures = pathFigureCollection;
        }

        /// <summary>
        /// Installs a scale transform and then a rotate transform, both at their identity values,
        /// as one group on the element, and centers the transform origin.
        /// </summary>
        public void ScaleEasingAnimationShow(UIElement element, double from, double to)
        {
            RotateTransform myRotateTransform = new RotateTransform();
            ScaleTransform myScaleTransform = new ScaleTransform();
            TransformGroup myTransformGroup = new TransformGroup();
            myTransformGroup.Children.Add(myScaleTransform);
            myTransformGroup.Children.Add(myRotateTransform);
            element.RenderTransform = myTransformGroup;

            // 设置旋转中心 (location)  
            element.RenderTransformOrigin = new Point(0.5, 0.5);  
        }  

    }
}
