/*
 * Declares a tab selection action that receives a tab header.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface ITabHeader
	{
		void SelectTab(TabHeader header);
	}
}
