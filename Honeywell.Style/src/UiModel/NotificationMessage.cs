/*
 * Defines a bindable notification carrying text, a time stamp and a removal flag, plus subclasses
 * that add nothing and differ only by runtime type.
 */
using Caliburn.Micro;
using System;

namespace Honeywell.Style.UiModel
{

    public class NotificationMessage : PropertyChangedBase
    {

        private bool _isRemoving;

        public string Message { get; set; }

        public DateTime TimeStamp { get; set; }
        public bool IsRemoving
        {
            get { return _isRemoving; }
            set
            {
                // Raises a change notification only when the value actually flips.
                if (value == _isRemoving) return;
                _isRemoving = value;
                NotifyOfPropertyChange(() => IsRemoving);
            }
        }
    }

    public class WarningNotification : NotificationMessage
    {
    }

    public class MessageNotification : NotificationMessage
    {
    }

    public class SuccessNotification : NotificationMessage
    {
    }

    public class SuccessFolderNotification : NotificationMessage
    {
    }

}
