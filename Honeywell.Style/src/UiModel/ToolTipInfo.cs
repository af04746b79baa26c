/*
 * A bindable tooltip text and title whose values come from functions, so Update can refresh both.
 * The string constructor wraps fixed values in functions that return them, so Update leaves them
 * unchanged. The function constructor reads both at once, and a missing title function gives a
 * null title.
 */
using System;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
	public class ToolTipInfo : PropertyChangedBase
	{
		private readonly Func<string> _tooltipFunction;
		private readonly Func<string> _titleFunction;
		private string _tooltip;
		private string _title;

		public string Tooltip
		{
			get { return _tooltip; }
			set
			{
				if (value == _tooltip) return;
				_tooltip = value;
				NotifyOfPropertyChange(() => Tooltip);
			}
		}

		public string Title
		{
			get { return _title; }
			set
			{
				if (value == _title) return;
				_title = value;
				NotifyOfPropertyChange(() => Title);
			}
		}

		public ToolTipInfo(string tooltip, string title = null)
		{
			Tooltip = tooltip;
			Title = title;

			_tooltipFunction = () => tooltip;
			_titleFunction = () => title;
		}

		public ToolTipInfo(Func<string> toolTip, Func<string> title = null)
		{
			_tooltipFunction = toolTip;
			_titleFunction = title ?? (() => null);
			Update();
		}

		public void Update()
		{
			Tooltip = _tooltipFunction.Invoke();
			Title = _titleFunction.Invoke();
		}
	}
}
