/*
 * A tree item that can be checked. Setting IsChecked notifies bindings and, when the item is in a
 * TreeViewList, reports the change to that list.
 */
using System.Windows.Input;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
	public class CheckableTreeItem : TreeItem
	{
		private bool _isChecked;

		public virtual bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (value == _isChecked) return;
				_isChecked = value;
				NotifyOfPropertyChange(() => IsChecked);
				ParentTree?.CheckedStateChanged(this);
			}
		}

		public override void OnKeyDownEvent(KeyEventArgs events, object item)
		{
			if (events.Key != Key.Space)
			{
				return;
			}

			// Toggles the item passed in, not this instance, and ignores items that cannot be
			// checked.
			var checkableTreeItem = item as CheckableTreeItem;
			if (checkableTreeItem != null)
			{
				checkableTreeItem.IsChecked = !checkableTreeItem.IsChecked;
			}
		}
	}
}
