/*
 * Holds one timeline entry: its range, its type and a function that returns its tooltip text.
 */
using System;

namespace Honeywell.Style.TimeLineControls
{
	public class TimeLineData
	{
		public TimeLineRange Range { get; set; }
		public TimeLineDataType Type { get; set; }
		public Func<string> CreateTooltipContent { get; set; }
	}
}
