/*
 * Extension methods that snap a DateTime to a whole multiple of a TimeSpan, counted from tick
 * zero, and keep its Kind. A zero-length span throws DivideByZeroException.
 */
using System;

namespace Honeywell.Style.TimeLineControls
{
	static class DateTimeExtentions
	{
		public static DateTime RoundUp(this DateTime dt, TimeSpan d)
		{
			var modTicks = dt.Ticks % d.Ticks;
			var delta = modTicks != 0 ? d.Ticks - modTicks : 0;
			return new DateTime(dt.Ticks + delta, dt.Kind);
		}

		public static DateTime RoundDown(this DateTime dt, TimeSpan d)
		{
			var delta = dt.Ticks % d.Ticks;
			return new DateTime(dt.Ticks - delta, dt.Kind);
		}

		public static DateTime RoundToNearest(this DateTime dt, TimeSpan d)
		{
			var delta = dt.Ticks % d.Ticks;
			// A value exactly halfway rounds down: with d of 10 ticks and dt at 25, delta 5 is not
			// above 5, so the result is 20.
			bool roundUp = delta > d.Ticks / 2;
			var offset = roundUp ? d.Ticks : 0;

			return new DateTime(dt.Ticks + offset - delta, dt.Kind);
		}
	}
}
