/*
 * Declares a navigation action that takes a navigation menu item.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface INavigateMenuItem
	{
		void NavigateAction(NavigationMenuItem menuItem);
	}
}
