/*
 * A bindable tree node with a header, optional children, and a reference to the TreeViewList that
 * owns the tree. Setting ParentTree or replacing Items pushes that reference down through every
 * descendant, so nested checkable items can report to the tree. OnKeyDownEvent does nothing here;
 * subclasses override it.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
	public class TreeItem : PropertyChangedBase
	{
		private string _header;
		private ObservableCollection<TreeItem> _items;
		private TreeViewList _parentTree;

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

		public ObservableCollection<TreeItem> Items
		{
			get { return _items; }
			set
			{
				if (Equals(value, _items)) return;
				_items = value;
				NotifyOfPropertyChange(() => Items);

				if (_items == null)
				{
					return;
				}

				// Only replacing Items or ParentTree sets the children's ParentTree. Children
				// added later to the same collection are not updated.
				foreach (var item in _items)
				{
					item.ParentTree = _parentTree;
				}
			}
		}

		public TreeViewList ParentTree
		{
			get { return _parentTree; }
			set
			{
				if (Equals(value, _parentTree)) return;
				_parentTree = value;

				if (_items == null)
				{
					return;
				}

				foreach (var item in _items)
				{
					item.ParentTree = _parentTree;
				}
			}
		}

		public virtual void OnKeyDownEvent(KeyEventArgs events, object item)
		{
		}
	}
}
