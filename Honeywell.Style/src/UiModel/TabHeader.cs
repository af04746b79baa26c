/*
 * A bindable tab header with a caption, selected and enabled flags, and an Action and a Screen
 * that it carries. SelectTab asks the owning TabHeaderList to make this the only selected tab. The
 * list sets ParentList when the header is inserted.
 */
using System;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
	public class TabHeader : PropertyChangedBase
	{
		private string _header;
		private bool _isSelected;
		/// <summary>
		/// Headers start enabled; a disabled header is never selected through SelectTab.
		/// </summary>
		private bool _isEnabled = true;

		public string Header
		{
			get { return _header; }
			set
			{
				if (value == _header) return;
				_header = value;
				NotifyOfPropertyChange(() => Header);
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (value == _isSelected)
				{
					return;
				}

				_isSelected = value;
				NotifyOfPropertyChange(() => IsSelected);
			}
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				if (value == _isEnabled)
				{
					return;
				}

				_isEnabled = value;
				NotifyOfPropertyChange(() => IsEnabled);
			}
		}

		public Action Action { get; set; }
		public Screen PageScreen { get; set; }

		public TabHeaderList ParentList { get; set; }

		public void SelectTab()
		{
			if (IsEnabled)
			{
				// ParentList is null for a header outside any TabHeaderList, so this call throws
				// in that case.
				ParentList.SelectTab(this);
			}
		}

		public void SelectTab(TabHeader ignore)
		{
		}
	}
}
