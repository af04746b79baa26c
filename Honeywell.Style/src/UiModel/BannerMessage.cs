/*
 * A banner's text, optional captioned action and removal state; the three subclasses add no
 * members and differ only by type.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
    public class BannerAction
    {
        public string Caption { get; set; }
        public Action Action { get; set; }
    }

    public class BannerMessage : PropertyChangedBase
    {
        private bool _isRemoving;

        public string Message { get; set; }

        public bool IsRemoving
        {
            get { return _isRemoving; }
            set
            {
                // No equality guard, so every assignment raises a notification.
                _isRemoving = value;
                NotifyOfPropertyChange(() => IsRemoving);
            }
        }

        public DateTime TimeStamp { get; set; }

        public BannerAction Action { get; set; }

        public BannerList ParentList { get; set; }

        public void ExecuteAction()
        {
            // Each step is skipped when its target is null; the action runs before the banner is
            // handed to its list for timed removal.
            Action?.Action?.Invoke();
            ParentList?.Remove(this);
        }
    }

    public class ErrorBanner : BannerMessage
    {
    }

    public class WarningBanner : BannerMessage
    {
    }

    public class MessageBanner : BannerMessage
    {
    }
}
