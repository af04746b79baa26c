using Honeywell.Style.UiModel;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Adds a notification to the shell.
    /// </summary>
    public class ShowNotificationEvent : UiEvent
    {
        public NotificationMessage Notification { get; set; }
    }

    /// <summary>
    /// Notification of kind T (WarningNotification, SuccessNotification...) carrying the given
    /// text.
    /// </summary>
    public class ShowNotificationEvent<T> : ShowNotificationEvent where T : NotificationMessage, new()
    {
        public ShowNotificationEvent(string message)
        {
            Notification = new T { Message = message };
        }
    }
}
