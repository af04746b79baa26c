/*
 * Internal contract for adding a navigation menu item as a sub-item.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	internal interface IHaveSubItems
	{
		void AddSubMenuItem(NavigationMenuItem item);
	}
}
