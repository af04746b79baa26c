/*
 * A collection of tab headers that points each header's ParentList at itself while the header is
 * contained, and clears it on removal or clear. It selects one tab by deselecting all others.
 */
using System.Collections.ObjectModel;

namespace Honeywell.Style.UiModel
{
	public class TabHeaderList : ObservableCollection<TabHeader>
	{
		protected override void InsertItem(int index, TabHeader item)
		{
			base.InsertItem(index, item);
			item.ParentList = this;
		}

		protected override void SetItem(int index, TabHeader item)
		{
			base.SetItem(index, item);
			item.ParentList = this;
		}

		protected override void RemoveItem(int index)
		{
			// The guard only keeps this line from throwing; base.RemoveItem still rejects an
			// invalid index.
			if (index < Items.Count && index >= 0)
			{
				Items[index].ParentList = null;
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			foreach (var item in Items)
			{
				item.ParentList = null;
			}

			base.ClearItems();
		}

		public void SelectTab(TabHeader header)
		{
			if (header == null || !header.IsEnabled)
			{
				return;
			}

			foreach (var item in Items)
			{
				// TabHeader does not override Equals, so this compares references. A header not in
				// the list therefore leaves every item deselected.
				item.IsSelected = item.Equals(header);
			}
		}
	}
}
