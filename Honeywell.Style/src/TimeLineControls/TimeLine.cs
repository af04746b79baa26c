/*
 * Draws timed records as coloured bars on a canvas. Each bar is placed and sized by scaling the
 * record's start and length against the visible time Range and the control's current width.
 * Setting TimeLineData builds one Border per record, keeps it with its record in Blocks, and
 * subscribes to the collection so later adds, removals and resets keep Blocks and the canvas
 * children in step. DrawTimeLine then places and clips every Border, collapsing bars too narrow to
 * see and spreading a shaded overlay over the stretch where those collapsed bars lie. Changing
 * Range or resizing repositions the existing blocks, and replacing DataTypes restyles them from
 * their records' types, without rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Honeywell.Style.TimeLineControls
{
    public class TimeLineDataControl : Canvas
    {
        /// <summary>
        /// The list's contents are never read here; a change only makes every existing block copy
        /// brush and Order again from its own record's Type.
        /// </summary>
        public static readonly DependencyProperty DataTypesProperty = DependencyProperty.Register("DataTypes", typeof(List<TimeLineDataType>), typeof(TimeLineDataControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDateTypesUpdated));
             
        public List<TimeLineDataType> DataTypes {
            get { return (List<TimeLineDataType>)GetValue(DataTypesProperty); }
            set => SetValue(DataTypesProperty, value);
        }


        /// <summary>
        /// A new Range only triggers a redraw; the blocks themselves are kept.
        /// </summary>
        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register("Range", typeof(TimeLineRange), typeof(TimeLineDataControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeUpdate));

        public TimeLineRange Range
        {
            get => (TimeLineRange)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }

        public static readonly DependencyProperty TimeLineDataProperty = DependencyProperty.Register("TimeLineData", typeof(ObservableCollection<TimeLineData>), typeof(TimeLineDataControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDataUpdated));

        public ObservableCollection<TimeLineData> TimeLineData
        {
            get => (ObservableCollection<TimeLineData>)GetValue(TimeLineDataProperty);
            set => SetValue(TimeLineDataProperty, value);
        }

        /// <summary>
        /// Bars whose computed width is at or below this many pixels are collapsed instead of
        /// drawn, which also marks them for the zoom overlay.
        /// </summary>
        public int MinimumVisualWidth { get; set; } = 10;


        private static void OnDateTypesUpdated(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as TimeLineDataControl;
            ctrl.UpdateRecordingTypeInformation();
        }

        private static void OnRangeUpdate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as TimeLineDataControl;
            ctrl.DrawTimeLine();
        }

        private static void OnDataUpdated(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as TimeLineDataControl;
            // The old collection is unsubscribed first so it no longer drives this control, and
            // the rebuild has to come before the redraw because DrawTimeLine only walks Blocks.
            ctrl.RegisterCollectionChanged(e.OldValue as ObservableCollection<TimeLineData>, e.NewValue as ObservableCollection<TimeLineData>);
            ctrl.CreateTimeLineInformation();
            ctrl.DrawTimeLine();
        }

        /// <summary>
        /// A new width changes the seconds-per-pixel scale, so every bar must be repositioned, and
        /// bars take the new height so they keep filling the canvas vertically.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateHeight();
            DrawTimeLine();
        }

        private void UpdateHeight()
        {
            foreach (var block in Blocks)
            {
                block.UiElement.Height = this.ActualHeight;
            }
        }

        private void CreateTimeLineInformation()
        {
            // Clearing Children also removes the previous overlay, which is why a fresh one is
            // built on every rebuild.
            Blocks.Clear();
            Children.Clear();
            _zoomBlock = new Border()
            {
                Background = new SolidColorBrush(Color.FromArgb(63,63,63,63)),
                Width = 0,
                Height = this.ActualHeight,
                Visibility = Visibility.Collapsed,
                ToolTip = new System.Windows.Controls.ToolTip()
                {
                    Content = "Too many event recordings to display!\rZoom in to view more details"
                }
            };
            // A z-index of 1000 keeps the overlay above any bar whose type ZOrder is lower.
            Panel.SetZIndex(_zoomBlock, 1000);
            Children.Add(_zoomBlock);
            if (TimeLineData == null || TimeLineData.Count == 0)
            {
                return;
            }
            foreach (var r in TimeLineData)
            {
                CreateBlock(r);
            }
        }

        private void CreateBlock(TimeLineData recording)
        {
            // The record's Type must be set, since its Brush and ZOrder are read here; tooltip
            // content is produced once, and stays null when CreateTooltipContent is not set.
            var b = new TimeLineInfo()
            {
                Info = recording,
                UiElement = new Border()
                {
                    Background = recording.Type.Brush,
                    Width = 0,
                    Height = this.ActualHeight,
                    ToolTip = new System.Windows.Controls.ToolTip()
                    {
                        Content = recording.CreateTooltipContent?.Invoke()
                    }
                },
                Order = recording.Type.ZOrder
            };
            // Where bars overlap, types with a higher ZOrder draw on top.
            Panel.SetZIndex(b.UiElement, b.Order);
            Blocks.Add(b);
            Children.Add(b.UiElement);
        }


        private Border _zoomBlock;
        private void DrawTimeLine()
        {
            if (Range == null) { return; }
            foreach (var b in Blocks)
            {
                DrawBlock(b);
            }
            if (_zoomBlock == null ) { return; }
            // Only Collapsed blocks count, that is bars at or below MinimumVisualWidth; bars
            // outside the visible area are Hidden and are left out. The overlay runs from the
            // earliest such start to the end of whichever such block starts last.
            var recRanges = Blocks.OrderBy(b => b.Start).Where(b => b.HasZoomingIssue).Select(b => b.Info).ToList();
            if (recRanges.Count > 0)
            {
                var start = recRanges[0].Range.Start;
                var end = recRanges[recRanges.Count - 1].Range.End;
                var w = TimeToWidth(end - start);
                var x = DateToWidth(start);
                // Clipped to the canvas the same way DrawBlock clips a bar.
                if (x < 0)
                {
                    w += x;
                    x = 0;
                }
                if (x + w > ActualWidth)
                {
                    w = ActualWidth - x;
                }
                // The width goes negative when the whole span lies left of zero or right of
                // ActualWidth, so the overlay is then hidden.
                if (w >= 0)
                {
                    SetLeft(_zoomBlock, x);
                    _zoomBlock.Width = w;
                    _zoomBlock.Height = this.ActualHeight;
                    _zoomBlock.Visibility = Visibility.Visible;
                }
                else
                {
                    _zoomBlock.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                _zoomBlock.Visibility = Visibility.Collapsed;
            }
        }

        private void DrawBlock(TimeLineInfo block)
        {
            var x = DateToWidth(block.Start);
            var time = block.Period;
            var w = TimeToWidth(time);
            // Example: a one-hour Range on 720 px gives 5 seconds per pixel, so a 50-second record
            // is exactly 10 px wide and is collapsed.
            if (w <= MinimumVisualWidth)
            {
                block.UiElement.Visibility = Visibility.Collapsed;
                return;
            }
            // A bar is shown when any part of it overlaps 0 to ActualWidth; otherwise it is Hidden
            // rather than Collapsed, so off-screen bars do not widen the zoom overlay.
            var render = (x + w) >= 0 && x <= ActualWidth;
            block.UiElement.Visibility = render ? 
                        Visibility.Visible : Visibility.Hidden;
            if (!render) { return; }
            // Example at width 720: x = -20 with w = 100 becomes x = 0 and w = 80, and x = 700
            // with w = 80 becomes w = 20.
            if (x < 0)
            {
                w += x;
                x = 0;
            }
            if (x + w > ActualWidth)
            {
                w = ActualWidth - x;
            }
            block.UiElement.Width = w;
            SetLeft(block.UiElement, x);
        }

        /// <summary>
        /// Only brush and Order change; nothing is rebuilt or redrawn.
        /// </summary>
        private void UpdateRecordingTypeInformation()
        {
            foreach (var b in Blocks)
            {
                b.UiElement.Background = b.Info.Type.Brush;
                b.Order = b.Info.Type.ZOrder;
            }
        }



        private void RegisterCollectionChanged(ObservableCollection<TimeLineData> oldCollection, ObservableCollection<TimeLineData> newCollection)
        {
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= OncollectionChanged;
            }
            if (newCollection != null)
            {
                newCollection.CollectionChanged += OncollectionChanged;
            }
        }

        private void OncollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reset rebuilds all blocks. Removed items lose their blocks, and added items get
            // new ones. Null entries are skipped because CreateBlock reads recording.Type.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                CreateTimeLineInformation();
            }
            if (e.OldItems != null)
            {
                foreach (TimeLineData recording in e.OldItems)
                {
                    // Blocks are matched to removed records by reference, and a removed record
                    // with no block is skipped.
                    var block = Blocks.FirstOrDefault(b => b.Info == recording);
                    if (block == null) { continue; }
                    Blocks.Remove(block);
                    Children.Remove(block.UiElement);
                }
            }
            if (e.NewItems != null)
            {
                foreach (TimeLineData recording in e.NewItems)
                {
                    if (recording == null) { continue; }
                    CreateBlock(recording);
                }
            }
            // Blocks stay ordered by Order, then by start time; two blocks with the same Order
            // sort with the earlier start first.
            Blocks.Sort((l, r) =>
            {
                if (l.Order == r.Order)
                {
                    return l.Start.CompareTo(r.Start);
                }
                return l.Order.CompareTo(r.Order);
            });
            DrawTimeLine();
        }



        #region utils
        /// <summary>
        /// Pairs a record with its Border; Period and Start are read live from the record's Range,
        /// and HasZoomingIssue reports a bar that DrawBlock collapsed for being too narrow.
        /// </summary>
        public class TimeLineInfo
        {
            public TimeLineData Info { get; set; }
            public Border UiElement { get; set; }
            public TimeSpan Period => Info.Range.End - Info.Range.Start;
            public DateTime Start => Info.Range.Start;
            public int Order { get; set; }
            public bool IsVisible => UiElement.Visibility == Visibility.Visible;
            public bool HasZoomingIssue => UiElement.Visibility == Visibility.Collapsed;
        }
        /// <summary>
        /// Rebuilt by CreateTimeLineInformation and kept in step by OncollectionChanged; each
        /// entry's Border is also a child of this canvas.
        /// </summary>
        public List<TimeLineInfo> Blocks { get; set; } = new List<TimeLineInfo>();

        /// <summary>
        /// Example: a 3600-second Range over 720 px gives 5. While ActualWidth is 0 the ratio is
        /// infinite, so the width conversions return 0 and every bar collapses until layout
        /// supplies a width.
        /// </summary>
        private double SecondsPerWidthRatio
        {
            get
            {
                return (Range.End - Range.Start).TotalSeconds / this.ActualWidth;
            }
        }

        private double TimeToWidth(TimeSpan time)
        {
            if (Range == null) { return 0; }
            return time.TotalSeconds / SecondsPerWidthRatio;
        }

        private double DateToWidth(DateTime date)
        {
            if (Range == null) { return 0; }
            // Measured from Range.Start, so earlier dates give negative offsets, e.g. 30 minutes
            // before the start is -360 px at 5 seconds per pixel.
            return (date - Range.Start).TotalSeconds / SecondsPerWidthRatio;
        }

        private DateTime WidthToDate(double width)
        {
            if (Range == null) { return DateTime.MinValue; }
            // Inverse of DateToWidth: 360 px at 5 seconds per pixel gives Range.Start plus 30
            // minutes.
            return Range.Start.AddSeconds(width * SecondsPerWidthRatio);
        }

        private TimeSpan WidthToTime(double width)
        {
            if (Range == null) { return TimeSpan.Zero; }
            // Inverse of TimeToWidth: 120 px at 5 seconds per pixel gives 10 minutes.
            return TimeSpan.FromSeconds(width * SecondsPerWidthRatio);
        }
        #endregion
    }

    /// <summary>
    /// Describes one kind of record: the brush its bars are painted with and the ZOrder that sets
    /// their stacking and their place in the sort of Blocks.
    /// </summary>
    public class TimeLineDataType
    {
        public int ZOrder { get; set; }
        public string BrushName { get; set; }

        public SolidColorBrush Brush { get; set; }

        public TimeLineDataType(int zOrder, string brushName)
        {
            ZOrder = zOrder;
            // The brush is looked up by name once, at construction, through
            // Resources.Brushes.LoadBrush.
            Brush = Resources.Brushes.LoadBrush(brushName);
        }

        public TimeLineDataType(int zOrder, SolidColorBrush brush)
        {
            ZOrder = zOrder;
            Brush = brush;
        }

    }
}
