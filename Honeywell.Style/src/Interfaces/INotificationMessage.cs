/*
 * Declares actions that close a notification message or show its banner detail.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface INotificationMessage
	{
		void CloseNotification(NotificationMessage info);

		void ShowBannerDetail(NotificationMessage info);
	}
}
