/*
 * Checks the time-line helpers: rounding a DateTime to a five-minute interval, and
 * TimeLineRange.ShiftTime moving a range by a span.
 */
using System;
using Honeywell.Style.TimeLineControls;
using Xunit;

namespace UnifyTool.Tests
{
    public class TimeLineTests
    {
        private static readonly TimeSpan FiveMinutes = TimeSpan.FromMinutes(5);

        [Fact]
        public void SelectionTimesSnapToTheInterval()
        {
            var time = new DateTime(2024, 1, 1, 10, 7, 0);
            Assert.Equal(new DateTime(2024, 1, 1, 10, 10, 0), time.RoundUp(FiveMinutes));
            Assert.Equal(new DateTime(2024, 1, 1, 10, 5, 0), time.RoundDown(FiveMinutes));
            // 10:07 is two minutes above 10:05 and three below 10:10, so the nearest boundary is
            // 10:05.
            Assert.Equal(new DateTime(2024, 1, 1, 10, 5, 0), time.RoundToNearest(FiveMinutes));

            var onBoundary = new DateTime(2024, 1, 1, 10, 10, 0);
            // RoundUp leaves a time that is already on the interval unchanged.
            Assert.Equal(onBoundary, onBoundary.RoundUp(FiveMinutes));
            // 10:02:30 is exactly halfway between 10:00 and 10:05, and the tie is expected to
            // round down.
            Assert.Equal(new DateTime(2024, 1, 1, 10, 0, 0), new DateTime(2024, 1, 1, 10, 2, 30).RoundToNearest(FiveMinutes));
        }

        [Fact]
        public void ShiftingARangeMovesBothEndsAndLeavesTheOriginal()
        {
            var range = new TimeLineRange { Start = new DateTime(2024, 1, 1, 10, 0, 0), End = new DateTime(2024, 1, 1, 11, 0, 0) };

            var next = range.ShiftTime(TimeSpan.FromMinutes(30));

            Assert.Equal(new DateTime(2024, 1, 1, 10, 30, 0), next.Start);
            Assert.Equal(TimeSpan.FromHours(1), next.Period);
            // The source range keeps its start, so ShiftTime returns a new range.
            Assert.Equal(new DateTime(2024, 1, 1, 10, 0, 0), range.Start);
        }
    }
}
