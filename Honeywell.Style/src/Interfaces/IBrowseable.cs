/*
 * Declares a browse action that takes a FolderBrowser object.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface IBrowseable
	{
		void BrowseAction(FolderBrowser obj);
	}
}
