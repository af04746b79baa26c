/*
 * Declares an action that closes the given banner message.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface IBannerMessage
	{
		void CloseBanner(BannerMessage info);
	}
}
