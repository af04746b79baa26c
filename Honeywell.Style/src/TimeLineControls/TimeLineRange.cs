using System;

namespace Honeywell.Style.TimeLineControls
{
    /// <summary>
    /// Value type for a span of time. Start is not required to come before End.
    /// </summary>
    public class TimeLineRange
    {
        /// <summary>
        /// Start of Range
        /// </summary>
        public DateTime Start { get; set; }

        /// <summary>
        /// End of Range
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// Returns timespan between Start and End times
        /// </summary>
        public TimeSpan Period
        {
            get
            {
                // If End is earlier than Start, the result is negative. For example, Start 10:00
                // and End 09:30 give -00:30:00.
                return End - Start;
            }
        }

        /// <summary>
        /// Overriding .ToString
        /// </summary>
        /// <returns>Start and End</returns>
        public override string ToString()
        {
            // Both ends are formatted with the current culture's default DateTime format.
            return String.Format("[{0} - {1}]", Start, End);
        }

        /// <summary>
        /// Shifts the range by timespan
        /// </summary>
        /// <param name="timeSpan">Time to shift</param>
        /// <returns>new TimeLineRange</returns>
        public TimeLineRange ShiftTime(TimeSpan timeSpan)
        {
            // Returns a new range and leaves this instance unchanged. Both ends move by the same
            // amount, so Period stays the same.
            return new TimeLineRange()
            {
                Start = Start.Add(timeSpan),
                End = End.Add(timeSpan)
            };
        }

    }
}
