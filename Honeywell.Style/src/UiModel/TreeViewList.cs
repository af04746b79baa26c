/*
 * Top-level collection of tree items. It sets each item's ParentTree while the item is in the
 * list, which cascades to descendants, and clears it on removal. CheckedStateChanged forwards
 * check changes from anywhere in the tree to OnItemCheckChanged, if that is set.
 */
using System;
using System.Collections.ObjectModel;

namespace Honeywell.Style.UiModel
{
	public class TreeViewList : ObservableCollection<TreeItem>
	{
		public Action<CheckableTreeItem> OnItemCheckChanged { get; set; }

		protected override void InsertItem(int index, TreeItem item)
		{
			base.InsertItem(index, item);
			item.ParentTree = this;
		}

		protected override void SetItem(int index, TreeItem item)
		{
			base.SetItem(index, item);
			item.ParentTree = this;
		}

		protected override void RemoveItem(int index)
		{
			if (index < Items.Count && index >= 0)
			{
				Items[index].ParentTree = null;
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			foreach (var item in Items)
			{
				item.ParentTree = null;
			}

			base.ClearItems();
		}

		public void CheckedStateChanged(CheckableTreeItem treeItem)
		{
			OnItemCheckChanged?.Invoke(treeItem);
		}
	}
}
