/*
 * Declares selection of an actionable list item, in plain and generic forms.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface IActionList
	{
		void SelectActionItem(ActionableListItem item);
	}

	public interface IActionList<T>
	{
		void SelectActionItem(T item);
	}
}
