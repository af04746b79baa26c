/*
 * Status bar model: it shows the text carried by each UpdateStatusEvent and can host one custom
 * screen as its active item.
 */
using Honeywell.Application.Events;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.ViewModels
{
    using Caliburn.Micro;

    public class ApplicationStatusViewModel : Caliburn.Micro.Conductor<Screen>, IHandle<UpdateStatusEvent>
    {
        public ApplicationStatusViewModel()
        {
            // Subscribing in the constructor is what routes UpdateStatusEvent to Handle.
            Caliburn.Micro.IoC.Get<Caliburn.Micro.IEventAggregator>().Subscribe(this);
        }

        private string _statusInformation;
        public string StatusInformation
        {
            get
            {
                return _statusInformation;
            }
            set
            {
                if (value == _statusInformation)
                    return;
                _statusInformation = value;
                NotifyOfPropertyChange(() => StatusInformation);
            }
        }

        private bool _isHidden;
        public bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                if (value == _isHidden)
                    return;
                _isHidden = value;
                NotifyOfPropertyChange(() => IsHidden);
            }
        }



        /// <summary>
        /// Assigning ActiveItem hands the screen to the conductor's activation, replacing any
        /// earlier custom zone.
        /// </summary>
        public void SetCustomZone(Screen customScreen)
        {
            ActiveItem = customScreen;
        }

        public void RemoveCustomZone()
        {
            // Null leaves the custom zone empty.
            ActiveItem = null;
        }

        #region IEvents

        /// <summary>
        /// The latest event's text replaces the previous status; an equal string raises no
        /// notification.
        /// </summary>
        public void Handle(UpdateStatusEvent message)
        {
            StatusInformation = message.Information;
        }

        #endregion
    }
}
