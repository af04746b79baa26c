using Honeywell.Style.UiModel;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Adds a banner to the shell.
    /// </summary>
    public class ShowBannerEvent : UiEvent
    {
        public BannerMessage Banner { get; set; }
    }

    /// <summary>
    /// Banner of kind T (ErrorBanner, WarningBanner...) carrying the given text.
    /// </summary>
    public class ShowBannerEvent<T> : ShowBannerEvent where T : BannerMessage, new()
    {
        public ShowBannerEvent(string message)
        {
            Banner = new T { Message = message };
        }
    }
}
