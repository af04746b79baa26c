/*
 * Draws a horizontal time ruler on TheCanvas and lets the user pan, zoom, select a span and place
 * a play marker on it. Everything depends on Range, the visible window. The pixel conversions at
 * the bottom map it onto TheCanvas.ActualWidth, and every draw pass uses them. DrawTimeLine
 * rebuilds all canvas children from scratch whenever Range, the canvas size or the selection
 * changes. Mouse handlers keep anchor fields between down, move and up events, and rewrite Range
 * or Selection from those anchors. Only the player marker is moved in place without a full redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Honeywell.Style.Resources;

namespace Honeywell.Style.TimeLineControls
{
    /// <summary>
    /// Interaction logic for TimeLineNavigationControl.xaml
    /// </summary>
    public partial class TimeLineNavigationControl
    {
        static readonly TimeSpan Seconds1 = TimeSpan.FromSeconds(1);
        static readonly TimeSpan Seconds5 = TimeSpan.FromSeconds(5);
        static readonly TimeSpan Seconds10 = TimeSpan.FromSeconds(10);
        static readonly TimeSpan Seconds30 = TimeSpan.FromSeconds(30);

        static readonly TimeSpan Minutes1 = TimeSpan.FromMinutes(1);
        static readonly TimeSpan Minutes5 = TimeSpan.FromMinutes(5);
        static readonly TimeSpan Minutes10 = TimeSpan.FromMinutes(10);
        static readonly TimeSpan Minutes30 = TimeSpan.FromMinutes(30);

        static readonly TimeSpan Hours1 = TimeSpan.FromHours(1);
        static readonly TimeSpan Hours2 = TimeSpan.FromHours(2);
        static readonly TimeSpan Hours6 = TimeSpan.FromHours(6);
        static readonly TimeSpan Hours12 = TimeSpan.FromHours(12);

        /// <summary>
        /// Each array runs from the smallest step to the largest. So FirstOrDefault with a
        /// pixel-width test picks the finest step wider than MinimumSpace, and returns
        /// TimeSpan.Zero when none qualifies.
        /// </summary>
        static readonly TimeSpan[] Seconds = { Seconds1, Seconds5, Seconds10, Seconds30 };
        static readonly TimeSpan[] Minutes = { Minutes1, Minutes5, Minutes10, Minutes30 };
        static readonly TimeSpan[] Hours = { Hours1, Hours2, Hours6, Hours12 };
        /// <summary>
        /// Union keeps first-seen order, so AllTimes runs from 1 second up to 12 hours.
        /// DrawTimeLine searches it for the snapping step used by Ctrl+Shift selection.
        /// </summary>
        private static readonly TimeSpan[] AllTimes = Seconds.Union(Minutes).Union(Hours).ToArray();

        /// <summary>
        /// Fallback day for the default Range and for null assignments through the Range property;
        /// the default window runs from it to one day later.
        /// </summary>
        private static readonly DateTime CreateDate = new DateTime(2019, 06, 06);

        /// <summary>
        /// Two brush resource keys, indexed 0 or 1 by day parity in DrawDays, so adjacent days get
        /// different backgrounds.
        /// </summary>
        public static readonly string[] DayBrushes = { Honeywell.Style.Resources.Brushes.Neutral11, Honeywell.Style.Resources.Brushes.Neutral12 };

        /// <summary>
        /// The visible window. Every change redraws through OnRangeUpdated. It binds two-way by
        /// default, so pans and zooms done here are pushed back to the bound source.
        /// </summary>
        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register(
            "Range",
            typeof(TimeLineRange),
            typeof(TimeLineNavigationControl),
            new FrameworkPropertyMetadata(
                new TimeLineRange {Start = CreateDate, End = CreateDate.AddDays(1)},
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnRangeUpdated));

        /// <summary>
        /// Stays null until a Shift-drag creates a span; a right click sets it back to null.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register(
            "Selection",
            typeof(TimeLineRange),
            typeof(TimeLineNavigationControl),
            new FrameworkPropertyMetadata(
                null, // The default value for this property.
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The default DateTime.Now is evaluated once, when the dependency property is registered.
        /// Every instance without a local or bound value reports that same instant.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position",
            typeof(DateTime),
            typeof(TimeLineNavigationControl),
            new FrameworkPropertyMetadata(
                DateTime.Now, // The default value for this property.
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Null hides the marker. A change only repositions the marker through RedrawMarker and
        /// does not rebuild the ruler.
        /// </summary>
        public static readonly DependencyProperty PlayerPositionProperty = DependencyProperty.Register(
            "PlayerPosition",
            typeof(DateTime?),
            typeof(TimeLineNavigationControl),
            new FrameworkPropertyMetadata(
                null, // The default value for this property.
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnPlayerPositionChanged));

        /// <summary>
        /// Written from OnCanvasChanged so bindings can see the canvas width. The pixel conversions
        /// here read TheCanvas.ActualWidth directly instead.
        /// </summary>
        public static readonly DependencyProperty CanvasWidthProperty = DependencyProperty.Register(
            "CanvasWidth",
            typeof(double),
            typeof(TimeLineNavigationControl),
            new FrameworkPropertyMetadata(
                (double) 0, // The default value for this property.
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Lower bound on the step selection edges snap to; the default is one second.
        /// </summary>
        public static readonly DependencyProperty MinimumSnapIntervalProperty = DependencyProperty.Register(
            "MinimumSnapInterval",
            typeof(TimeSpan),
            typeof(TimeLineNavigationControl),
            new FrameworkPropertyMetadata(
                Seconds1, // The default value for this property.
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Tick lengths in pixels; each tick line starts at HandleLevel from the canvas bottom and
        /// extends upward by this height.
        /// </summary>
        public double SecondHeight { get; set; } = 10;

        public double MinuteHeight { get; set; } = 15;

        public double HalfHourHeight { get; set; } = 25;

        public double HourHeight { get; set; } = 35;

        /// <summary>
        /// Bottom offsets for the hour labels and the day-number labels.
        /// </summary>
        public double HourTextLocation { get; set; } = 50;

        public double DayTextLocation { get; set; } = 70;

        public double HandleLevel { get; set; } = 25;

        /// <summary>
        /// Bottom offset of the minute labels; second labels sit 5 pixels higher.
        /// </summary>
        public double TextLevel { get; set; } = 2;

        /// <summary>
        /// Pixel threshold: tick spacing must exceed it to be drawn, and hour or day labels
        /// narrower than it are dropped.
        /// </summary>
        public int MinimumSpace { get; set; } = 20;

        /// <summary>
        /// Set on mouse down and read on mouse up to tell a plain click, which moves the player,
        /// from the end of a drag or selection.
        /// </summary>
        enum MouseOperation
        {
            None,
            Drag,
            Selection
        };

        /// <summary>
        /// Range.Start captured when a drag begins. Moves are measured from this and from
        /// _startDragPosition rather than from the current Range, so repeated move events do not
        /// compound.
        /// </summary>
        private DateTime _startDragDate = DateTime.MinValue;

        private MouseOperation _currentMouseOperation;

        /// <summary>
        /// The player marker element, kept between RedrawMarker calls so it can be moved instead of
        /// recreated. ClearItems nulls it because clearing the canvas detaches it.
        /// </summary>
        private Border _marker;

        /// <summary>
        /// Canvas X of the press that began a drag or a selection; null when that operation is not
        /// in progress.
        /// </summary>
        private double? _startDragPosition;
        private double? _startSelectionPosition;
        /// <summary>
        /// Selection bounds drawn by DrawSelection. They are kept apart from the Selection
        /// property, so a right click must clear both.
        /// </summary>
        private DateTime? _selectionStart;
        private DateTime? _selectionEnd;

        /// <summary>
        /// Snapping step recomputed at the end of each DrawTimeLine from the current zoom; read by
        /// Ctrl+Shift selection moves.
        /// </summary>
        private TimeSpan _timeInterval;

        /// <summary>
        /// Draws once after the XAML is loaded; OnCanvasChanged redraws when the canvas receives
        /// its real size.
        /// </summary>
        public TimeLineNavigationControl()
        {
            InitializeComponent();
            DrawTimeLine();
        }

        public double CanvasWidth
        {
            get => (double)GetValue(CanvasWidthProperty);
            set => SetValue(CanvasWidthProperty, value);
        }

        public TimeLineRange Range
        {
            get => (TimeLineRange)GetValue(RangeProperty);
            // Null becomes a one-day window starting at CreateDate. WPF bindings call SetValue
            // directly, so this substitution only applies to assignments made through this
            // property.
            set
            {
                if (value == null)
                {
                    value = new TimeLineRange { Start = CreateDate, End = CreateDate.AddDays(1) };
                }
                SetValue(RangeProperty, value);
            }
        }

        public TimeLineRange Selection
        {
            get => (TimeLineRange)GetValue(SelectionProperty);
            set
            {
                SetValue(SelectionProperty, value);
            }
        }

        public DateTime Position
        {
            get => (DateTime)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public TimeSpan MinimumSnapInterval
        {
            get => (TimeSpan)GetValue(MinimumSnapIntervalProperty);
            set => SetValue(MinimumSnapIntervalProperty, value);
        }

        public DateTime? PlayerPosition
        {
            get => (DateTime?)GetValue(PlayerPositionProperty);
            set => SetValue(PlayerPositionProperty, value);
        }

        private static void OnRangeUpdated(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeLineNavigationControl)d).DrawTimeLine();
        }

        private static void OnPlayerPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimeLineNavigationControl)d).RedrawMarker();
        }

        /// <summary>
        /// Every pixel position is derived from ActualWidth, so a resize changes all positions and
        /// the whole ruler must be rebuilt.
        /// </summary>
        private void OnCanvasChanged(object sender, SizeChangedEventArgs e)
        {
            CanvasWidth = TheCanvas.ActualWidth;
            DrawTimeLine();
        }

        /// <summary>
        /// A positive wheel delta zooms in, a negative or zero delta zooms out. The pointer X is
        /// the pivot, so the time under the pointer stays at the same pixel.
        /// </summary>
        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var zoomIn = e.Delta > 0;

            var position = e.GetPosition(TheCanvas);
            var pivot = position.X;

            Zoom(zoomIn, pivot);

            DrawTimeLine();

            var time = e.GetPosition(TheCanvas).X;
        }

        /// <summary>
        /// Handles Ctrl-drag panning and Shift-drag selection from the anchors set in OnMouseDown,
        /// redrawing once at the end if either ran.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var update = false;
            var position = e.GetPosition(TheCanvas);

            var time = position.X;

            // Requires exactly Control. With Ctrl+Shift only the selection branch runs, and uses
            // the coarser snap step.
            if (_startDragPosition != null              &&
                Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Example: 86400 seconds shown over 864 pixels gives 100 seconds per pixel. A
                // 50-pixel move right gives moveTime 5000 s, so Start becomes the drag-start date
                // minus 5000 s. Earlier times scroll in, and the Period length is kept.
                var measure = time - _startDragPosition.Value;

                var moveTime = WidthToTime(measure);

                var range = Range.Period;

                var newTime = _startDragDate.Subtract(moveTime);

                Range = new TimeLineRange
                {
                    Start = newTime,
                    End = newTime.Add(range)
                };

                update = true;
            }

            if (_startSelectionPosition != null &&
                (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                // Ctrl+Shift snaps to the current tick step from DrawTimeLine; Shift alone snaps
                // to MinimumSnapInterval.
                var interval = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                                   ? _timeInterval
                                   : MinimumSnapInterval;

                // Keeps the snap step at least MinimumSnapInterval even when zoomed in far enough
                // that _timeInterval is smaller.
                if (interval < MinimumSnapInterval)
                {
                    interval = MinimumSnapInterval;
                }

                // Handles dragging in either direction by swapping which point feeds the start, so
                // _selectionStart is always the left point. RoundDown is applied to the left point
                // and RoundUp to the right one.
                if (time > _startSelectionPosition.Value)
                {
                    _selectionStart =
                        WidthToDate(_startSelectionPosition.Value).RoundDown(interval);
                    _selectionEnd = WidthToDate(time).RoundUp(interval);
                }
                else
                {
                    _selectionStart = WidthToDate(time).RoundDown(interval);
                    _selectionEnd = 
                        WidthToDate(_startSelectionPosition.Value).RoundUp(interval);
                    
                }

                // Publishes the span on every move, so a bound Selection follows the drag live.
                Selection = new TimeLineRange { Start = _selectionStart.Value, End = _selectionEnd.Value };

                update = true;
            }

            if (update)
            {
                DrawTimeLine();
            }
        }

        /// <summary>
        /// Moves the window forward by half its Period; for example, a two-hour window is passed a
        /// one-hour shift for ShiftTime.
        /// </summary>
        private void NextPeriod_Click(object sender, RoutedEventArgs e)
        {
            var amt = TimeSpan.FromSeconds(Range.Period.TotalSeconds / 2);
            Range = Range.ShiftTime(amt);
            DrawTimeLine();
        }

        /// <summary>
        /// Same half-period step, negated to move the window back.
        /// </summary>
        private void PreviousPeriod_Click(object sender, RoutedEventArgs e)
        {
            var amt = TimeSpan.FromSeconds(Range.Period.TotalSeconds / 2);
            Range = Range.ShiftTime(-amt);
            DrawTimeLine();
        }

        /// <summary>
        /// Zooms around the canvas centre, keeping the middle time in place.
        /// </summary>
        private void ZoomOut_Click(object sender, RoutedEventArgs e)
        {
            Zoom(false, TheCanvas.ActualWidth / 2);
            DrawTimeLine();
        }

        private void ZoomIn_Click(object sender, RoutedEventArgs e)
        {
            Zoom(true, TheCanvas.ActualWidth / 2);
            DrawTimeLine();
        }

        /// <summary>
        /// Resets the operation on every press. Capturing the canvas keeps move and up events
        /// arriving even when the pointer leaves it mid-drag.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            _currentMouseOperation = MouseOperation.None;
            var position = e.GetPosition(TheCanvas);
            
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Mouse.Capture(TheCanvas, CaptureMode.Element);

                // Exact Control starts a pan. Otherwise any combination including Shift starts a
                // selection. A left press with neither leaves the operation at None, so releasing
                // it counts as a click.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    _startDragPosition = position.X;
                    _startDragDate = Range.Start;
                    _currentMouseOperation = MouseOperation.Drag;
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    _startSelectionPosition = position.X;
                    _selectionStart = WidthToDate(position.X);
                    // Provisional one-minute span; the first mouse move replaces both bounds with
                    // snapped values.
                    _selectionEnd = WidthToDate(position.X).AddMinutes(1);
                    _currentMouseOperation = MouseOperation.Selection;
                }
            }
        }

        /// <summary>
        /// Releases capture for either button before acting.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(TheCanvas, CaptureMode.None);

            if (e.ChangedButton == MouseButton.Left)
            {
                if (_currentMouseOperation != MouseOperation.Drag &&
                    _currentMouseOperation != MouseOperation.Selection)
                {
                    // This represents a mouse "click" - move the play head
                    var position = e.GetPosition(TheCanvas);
                    // A plain click places the player at the clicked time, rounded with
                    // RoundToNearest to one second. The PlayerPosition change moves the marker
                    // through RedrawMarker.
                    PlayerPosition = WidthToDate(position.X).RoundToNearest(Seconds1);
                }
                else
                {
                    // Ends the drag or selection by clearing its anchor. _currentMouseOperation
                    // keeps its value until the next press resets it.
                    _startDragPosition = null;
                    _startSelectionPosition = null;
                }
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                // A right click clears the selection anchor, both selection bounds, Selection and
                // PlayerPosition, then redraws without the selection bar.
                _startDragPosition = null;
                _startSelectionPosition = null;
                Selection = null;
                _selectionEnd = null;
                _selectionStart = null;
                PlayerPosition = null;
                DrawTimeLine();
            }
        }

        /// <summary>
        /// Children are added in paint order: day backgrounds first, then the selection bar, the
        /// ticks and labels, and finally the main line and the marker on top.
        /// </summary>
        private void DrawTimeLine()
        {
            if (Range == null)
            {
                return;
            }

            ClearItems();
            
            DrawDays();
            DrawSelection();
            DrawSeconds();
            DrawMinutes();
            DrawHours();
            DrawMisc();

            // Example: one day over 864 pixels gives 100 seconds per pixel, so 30 s is 0.3 px, 30
            // min is 18 px (not above 20) and 1 h is 36 px. That makes _timeInterval one hour.
            _timeInterval = AllTimes.FirstOrDefault(t => TimeToWidth(t) > MinimumSpace);
            // FirstOrDefault yields TimeSpan.Zero when even 12 hours is 20 pixels or narrower; one
            // day is then used as the snap step.
            if (_timeInterval == TimeSpan.Zero)
            {
                _timeInterval = TimeSpan.FromDays(1);
            }
        }

        private void ClearItems()
        {
            TheCanvas.Children.Clear();
            _marker = null;
        }

        /// <summary>
        /// Draws the selection as a 10-pixel bar at HandleLevel, clipped to the visible width.
        /// </summary>
        private void DrawSelection()
        {
            if (_selectionStart.HasValue && 
                _selectionEnd.HasValue)
            {
                var sWidth = DateToWidth(_selectionEnd.Value) - DateToWidth(_selectionStart.Value);
                var sLeft = DateToWidth(_selectionStart.Value);

                // A selection starting right of the canvas is not drawn.
                if (sLeft > TheCanvas.ActualWidth)
                {
                    return;
                }

                // Example: a left edge of -30 with width 100 becomes a left edge of 0 with width
                // 70, leaving only the visible part.
                if (sLeft < 0)
                {
                    sWidth += sLeft;
                    sLeft = 0;
                }

                if (sLeft + sWidth > TheCanvas.ActualWidth)
                {
                    sWidth = TheCanvas.ActualWidth - sLeft;
                }

                // Nothing is drawn if clipping leaves no width, for example when the selection
                // ends before Range.Start.
                if (sWidth <= 0)
                {
                    return;
                }

                var rect = new Rectangle
                    {
                        Fill = Honeywell.Style.Resources.Brushes.LoadBrush(Honeywell.Style.Resources.Brushes.MediumBlue50),
                        Width = sWidth,
                        Height = 10
                    };

                Canvas.SetLeft(rect, sLeft);
                Canvas.SetBottom(rect, HandleLevel);

                TheCanvas.Children.Add(rect);
            }
        }

        private void DrawDays()
        {
            var backIndex = Range.End.DayOfYear % 2;
            // When the whole window lies within one calendar day, a single background fills the
            // canvas and no day number is drawn.
            if (Range.Start.Date == Range.End.Date)
            {
                // The sum of day-of-year parity and year parity, taken mod 2, changes between
                // consecutive days within a year. For example, day 40 of an even year gives 0, and
                // day 41 gives 1.
                backIndex = (Range.End.DayOfYear % 2 + Range.End.Year % 2) % 2;

                var dayBack = new Rectangle
                {
                    Width = TheCanvas.ActualWidth,
                    Height = TheCanvas.ActualHeight
                };

                dayBack.SetResourceReference(Shape.FillProperty, DayBrushes[backIndex]);

                Canvas.SetTop(dayBack, 0);
                Canvas.SetLeft(dayBack, 0);

                TheCanvas.Children.Add(dayBack);

                return;
            }

            // Walks backward from Range.End one calendar day per pass, drawing each day's visible
            // part from its midnight to its last visible instant.
            double x = 0;
            var end = Range.End;
            do
            {
                // Time elapsed since midnight of the current day; its width in pixels is that
                // day's visible width.
                TimeSpan offset = end - end.Date;

                backIndex = (end.DayOfYear % 2 + end.Year % 2) % 2;

                // Pixel position of that day's midnight; negative when the day began before
                // Range.Start.
                x = DateToWidth(end.Date);

                var w = TimeToWidth(offset);

                var dayBack = new Rectangle
                {
                    Width = w,
                    Height = TheCanvas.ActualHeight
                };
                dayBack.SetResourceReference(Shape.FillProperty, DayBrushes[backIndex]);

                Canvas.SetTop(dayBack, 0);

                // Clips the day that straddles the left edge so its rectangle and label start at
                // pixel 0.
                if (x < 0)
                {
                    w = w + x;
                    dayBack.Width = w;
                    x = 0;
                }

                Canvas.SetLeft(dayBack, x);

                TheCanvas.Children.Add(dayBack);

                // The day number is shown only when the day's visible width reaches MinimumSpace;
                // it is centred over that width.
                if (w >= MinimumSpace)
                {
                    var dayBorder = new Border
                    {
                        Width = w,
                    };

                    var dayText = new TextBlock
                    {
                        Text = $"{end.Day}",
                        HorizontalAlignment = HorizontalAlignment.Center
                    };

                    dayBorder.Child = dayText;

                    Canvas.SetLeft(dayBorder, x);
                    Canvas.SetBottom(dayBorder, DayTextLocation);

                    TheCanvas.Children.Add(dayBorder);
                }

                // Steps to the last second of the previous day. The loop ends once a day has
                // reached the left edge, because x is then 0 or less.
                end = end.Date.AddSeconds(-1);
            } while (x > 0);
        }

        /// <summary>
        /// Draws second ticks and labels only when a step from 1 to 30 seconds is wider than
        /// MinimumSpace. It walks backward from the rounded-down Range.End to Range.Start.
        /// </summary>
        private void DrawSeconds()
        {
            var interval = Seconds.FirstOrDefault(t => TimeToWidth(t) > MinimumSpace);
            if (interval != TimeSpan.Zero)
            {
                var curTime = Range.End.RoundDown(interval);
                while (curTime > Range.Start)
                {
                    // Whole minutes get no second tick or label, leaving those positions to the
                    // minute and hour passes.
                    if (curTime.TimeOfDay.Seconds != 0)
                    {
                        var offset = DateToWidth(curTime);

                        var marker = new Line
                            {
                                StrokeThickness = 1,
                                X1 = 0,
                                X2 = 0,
                                Y1 = 0,
                                Y2 = SecondHeight,
                            };

                        marker.SetResourceReference(Shape.StrokeProperty,
                            Honeywell.Style.Resources.Brushes.Text);

                        Canvas.SetLeft(marker, offset);
                        Canvas.SetBottom(marker, HandleLevel);

                        TheCanvas.Children.Add(marker);
                        var innerBorder = new Border
                            {
                                Width = 30
                            };
                        var innerText = new TextBlock
                            {
                                Text = $"{curTime.TimeOfDay.Seconds}\"",
                                FontSize = 10,
                                HorizontalAlignment = HorizontalAlignment.Center
                            };
                        innerBorder.Child = innerText;

                        // Each label sits in a 30-pixel box centred on its tick.
                        Canvas.SetLeft(innerBorder, offset - innerBorder.Width / 2);
                        Canvas.SetBottom(innerBorder, TextLevel + 5);

                        TheCanvas.Children.Add(innerBorder);
                    }

                    curTime = curTime.Subtract(interval);
                }
            }
        }

        /// <summary>
        /// Draws minute ticks and labels at the finest minute step wider than MinimumSpace.
        /// Half-hour ticks use HalfHourHeight.
        /// </summary>
        private void DrawMinutes()
        {
            var interval = Minutes.FirstOrDefault(t => TimeToWidth(t) > MinimumSpace);
            if (interval != TimeSpan.Zero)
            {
                var curTime = Range.End.RoundDown(interval);
                while (curTime > Range.Start)
                {
                    var offset = DateToWidth(curTime);
                    // No minute tick is drawn at minute 0, where the hour tick is, but the label
                    // "0'" is still added below.
                    if (curTime.TimeOfDay.Minutes != 0)
                    {
                        var half = curTime.TimeOfDay.Minutes == 30;

                        var marker = new Line
                            {
                                StrokeThickness = 1,
                                X1 = 0,
                                X2 = 0,
                                Y1 = 0,
                                Y2 = half ? HalfHourHeight : MinuteHeight
                            };

                        marker.SetResourceReference(Shape.StrokeProperty,
                            Honeywell.Style.Resources.Brushes.Text);

                        Canvas.SetLeft(marker, offset);
                        Canvas.SetBottom(marker, HandleLevel);

                        TheCanvas.Children.Add(marker);
                    }

                    var border = new Border
                        {
                            Width = 30
                        };
                    var text = new TextBlock
                        {
                            Text = $"{curTime.TimeOfDay.Minutes}'",
                            FontSize = 10,
                            FontWeight = FontWeights.DemiBold,
                            HorizontalAlignment = HorizontalAlignment.Center
                        };
                    border.Child = text;

                    Canvas.SetLeft(border, offset - border.Width/2);
                    Canvas.SetBottom(border, TextLevel);

                    TheCanvas.Children.Add(border);

                    curTime = curTime.Subtract(interval);
                }
            }
        }

        /// <summary>
        /// Two passes: hour ticks at each step inside the window, then hour labels, each centred
        /// over the span of one step.
        /// </summary>
        private void DrawHours()
        {
            var interval = Hours.FirstOrDefault(t => TimeToWidth(t) > MinimumSpace);
            if (interval != TimeSpan.Zero)
            {
                var curTime = Range.End.RoundDown(interval);
                while (curTime > Range.Start)
                {
                    var offset = DateToWidth(curTime);

                    var marker = new Line
                        {
                            StrokeThickness = 1,
                            X1 = 0,
                            X2 = 0,
                            Y1 = 0,
                            Y2 = HourHeight
                        };

                    marker.SetResourceReference(Shape.StrokeProperty,
                                                Honeywell.Style.Resources.Brushes.Text);

                    Canvas.SetLeft(marker, offset);
                    Canvas.SetBottom(marker, HandleLevel);

                    TheCanvas.Children.Add(marker);

                    curTime = curTime.Subtract(interval);
                }

                // Labels begin from Range.Start rounded down, so the partial step at the left edge
                // still gets a label, clipped below.
                curTime = Range.End.RoundDown(interval);
                var startTime = Range.Start.RoundDown(interval);

                while (curTime >= startTime)
                {
                    double x = DateToWidth(curTime);
                    var offset = TimeToWidth(interval);

                    // Clips a label's span to the right edge, then to the left edge, before
                    // testing it against MinimumSpace.
                    if (offset + x > TheCanvas.ActualWidth)
                    {
                        offset = TheCanvas.ActualWidth - x;
                    }

                    if (x < 0)
                    {
                        offset = offset + x;
                        x = 0;
                    }

                    // Steps clipped narrower than MinimumSpace get no hour label.
                    if (offset >= MinimumSpace)
                    {
                        var innerBorder = new Border
                            {
                                Width = offset
                        };
                        var innerText = new TextBlock
                            {
                                Text = $"{curTime.TimeOfDay.Hours}",
                                HorizontalAlignment = HorizontalAlignment.Center
                            };

                        innerBorder.Child = innerText;

                        Canvas.SetLeft(innerBorder, x);
                        Canvas.SetBottom(innerBorder, HourTextLocation);

                        TheCanvas.Children.Add(innerBorder);
                    }

                    curTime = curTime.Subtract(interval);
                }
            }
        }

        private void DrawMisc()
        {
            // Draw the "zero" line

            var mainLine = new Line
                {
                    StrokeThickness = 1,
                    X1 = 0,
                    X2 = TheCanvas.ActualWidth,
                    Y1 = 0,
                    Y2 = 0
                };

            mainLine.SetResourceReference(Shape.StrokeProperty,
                                          Honeywell.Style.Resources.Brushes.Text);
            Canvas.SetLeft(mainLine, 0);
            Canvas.SetBottom(mainLine, HandleLevel + 5);

            TheCanvas.Children.Add(mainLine);

            RedrawMarker();
        }

        /// <summary>
        /// Called after a full redraw and also directly when PlayerPosition changes. It reuses
        /// _marker when the element is still on the canvas.
        /// </summary>
        private void RedrawMarker()
        {
            

            if (!PlayerPosition.HasValue)
            {
                TheCanvas.Children.Remove(_marker);
                _marker = null;
                return;
            }

            var playOffset = DateToWidth(PlayerPosition.Value);

            // A player time outside the window removes the marker instead of drawing it off the
            // canvas.
            if (playOffset < 0 ||
                playOffset > TheCanvas.ActualWidth)
            {
                if (_marker != null)
                {
                    TheCanvas.Children.Remove(_marker);
                    _marker = null;
                }
                return;
            }

            // The marker is built only when none exists: a bold text block whose foreground and
            // style come from resources.
            if (_marker == null)
            {
                _marker = new Border
                {
                    Child = new TextBlock
                    {
                        FontSize = 22,
                        FontWeight = FontWeights.Bold
                    }
                };

                ((TextBlock)_marker.Child).SetResourceReference(Control.ForegroundProperty,
                    Honeywell.Style.Resources.Brushes.MediumBlue20B);

                ((TextBlock)_marker.Child).SetResourceReference(FrameworkElement.StyleProperty,
                    "IconBuildingLocation");

                Canvas.SetBottom(_marker, HandleLevel);

                TheCanvas.Children.Add(_marker);
            }

            // Places the marker element's left edge 12 pixels left of the player's pixel position.
            Canvas.SetLeft(_marker, playOffset - 12);
            
        }

        /// <summary>
        /// Scales the seconds on each side of the pivot time by 1.5, dividing to zoom in and
        /// multiplying to zoom out. Both sides keep their ratio, so the pivot time stays at the
        /// same pixel.
        /// </summary>
        private void Zoom(bool zoomIn, double pivot)
        {
            var pt = WidthToDate(pivot);

            var startDiff = (pt - Range.Start).TotalSeconds;
            var endDiff = (Range.End - pt).TotalSeconds;

            if (zoomIn)
            {
                startDiff = startDiff / 1.5;
                endDiff = endDiff / 1.5;

            }
            else
            {
                startDiff = startDiff * 1.5;
                endDiff = endDiff * 1.5;
            }

            // Limits the window to at least 60 seconds, split in proportion to the pivot. For
            // example, a pivot at a quarter of the width gives 15 seconds before and 45 seconds
            // after.
            if (startDiff + endDiff < 60)
            {
                startDiff = 60 * pivot / TheCanvas.ActualWidth;
                endDiff = 60 - startDiff;
            }
            else if (endDiff + startDiff > 60 * 60 * 24 * 14)
            {
                // Caps the window at 14 days (1,209,600 seconds), split around the pivot in the
                // same proportion.
                startDiff = 60 * 60 * 24 * 14 * pivot / TheCanvas.ActualWidth;
                endDiff = 60 * 60 * 24 * 14 - startDiff;
            }

            // The new bounds are passed through RoundDown and RoundUp with a one-second step.
            // Assigning Range triggers OnRangeUpdated.
            Range = new TimeLineRange
            {
                Start = pt.AddSeconds(-startDiff).RoundDown(Seconds1),
                End = pt.AddSeconds(endDiff).RoundUp(Seconds1)
            };
        }

        private void UpdatePeriod()
        {
        }

        /// <summary>
        /// Seconds of Range.Period per canvas pixel; all four conversions below divide or multiply
        /// by it.
        /// </summary>
        private double SecondsPerWidthRatio => Range.Period.TotalSeconds / TheCanvas.ActualWidth;

        /// <summary>
        /// Converts a duration to pixels; returns 0 when Range is null.
        /// </summary>
        private double TimeToWidth(TimeSpan time)
        {
            if (Range == null) return 0;
            return time.TotalSeconds / SecondsPerWidthRatio;
        }

        /// <summary>
        /// Converts a date to its X position. The result is negative before Range.Start and beyond
        /// ActualWidth after Range.End, so callers clip it.
        /// </summary>
        private double DateToWidth(DateTime date)
        {
            if (Range == null) return 0;
            return (date - Range.Start).TotalSeconds / SecondsPerWidthRatio;
        }

        /// <summary>
        /// Inverse of DateToWidth; returns DateTime.MinValue when Range is null.
        /// </summary>
        private DateTime WidthToDate(double width)
        {
            if (Range == null) return DateTime.MinValue;
            return Range.Start.AddSeconds(width * SecondsPerWidthRatio);
        }

        /// <summary>
        /// Converts a pixel distance to a duration; used to turn drag distance into a time shift.
        /// </summary>
        private TimeSpan WidthToTime(double width)
        {
            if (Range == null) return TimeSpan.Zero;
            return TimeSpan.FromSeconds(width * SecondsPerWidthRatio);
        }

        private void TimeLineNavigationControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            
        }

        private void TimeLineNavigationControl_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Gives the canvas keyboard focus on hover so its preview key handlers receive Ctrl
        /// presses.
        /// </summary>
        private void TheCanvas_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Keyboard.Focus(TheCanvas);
        }

        private void TheCanvas_OnMouseLeave(object sender, MouseEventArgs e)
        {
            TheCanvas.Cursor = null;
        }

        private void TheCanvas_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While exactly Control is held, shows the horizontal-resize cursor to indicate
            // Ctrl-drag panning.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                TheCanvas.Cursor = System.Windows.Input.Cursors.SizeWE;
            }
        }

        private void TheCanvas_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Any key release restores the default cursor.
            TheCanvas.Cursor = null;
        }

        /// <summary>
        /// A left press on DragBorder starts a pan with no modifier needed, anchored like the
        /// Ctrl-drag in OnMouseDown.
        /// </summary>
        private void OnDragBorderMouseDown(object sender, MouseButtonEventArgs e)
        {
            _currentMouseOperation = MouseOperation.None;
            var position = e.GetPosition(TheCanvas);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Mouse.Capture(DragBorder, CaptureMode.Element);
                _startDragPosition = position.X;
                _startDragDate = Range.Start;
                _currentMouseOperation = MouseOperation.Drag;
            }
        }

        /// <summary>
        /// Releases capture and clears the anchor, ending the pan.
        /// </summary>
        private void OnDragBorderMouseUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(DragBorder, CaptureMode.None);

            _startDragPosition = null;
        }

        /// <summary>
        /// Same drag-to-Range calculation as the Ctrl branch of OnMouseMove, but requires the left
        /// button to still be pressed instead of a modifier.
        /// </summary>
        private void OnDragBorderMouseMove(object sender, MouseEventArgs e)
        {
            var update = false;
            var position = e.GetPosition(TheCanvas);

            var time = position.X;

            if (_startDragPosition != null && e.LeftButton == MouseButtonState.Pressed)
            {
                var measure = time - _startDragPosition.Value;

                var moveTime = WidthToTime(measure);

                var range = Range.Period;

                var newTime = _startDragDate.Subtract(moveTime);

                Range = new TimeLineRange
                    {
                        Start = newTime, 
                        End = newTime.Add(range)
                    };

                update = true;
            }

            if (update)
            {
                DrawTimeLine();
            }
        }

        private void DragBorderMouseLeave(object sender, MouseEventArgs e)
        {
            DragBorder.Cursor = null;
        }

        /// <summary>
        /// Shows the horizontal-resize cursor over the drag strip to indicate that it pans.
        /// </summary>
        private void OnDragBorderMouseEnter(object sender, MouseEventArgs e)
        {
            DragBorder.Cursor = System.Windows.Input.Cursors.SizeWE;
        }
    }
}
