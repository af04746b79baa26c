/*
 * Busy-indicator screen with an optional message and a cancel action. While active, its window is
 * bound to the injected position manager as a child view, and Cancel signals both a flag and a
 * cancellation token.
 */
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Screen = Caliburn.Micro.Screen;

namespace Honeywell.Application.ViewModels
{
    [ViewModel]
    public class BusyViewModel : Screen
    {
        private string _information;
        private IWindowsPositionManager _windowsPositionManager;

        public string Information
        {
            get
            {
                return _information;
            }
            set
            {
                if (value == _information)
                    return;
                _information = value;
                // InformationIsVisible is derived from the text, so it is notified along with it;
                // a null or blank message hides it.
                NotifyOfPropertyChange(() => Information);
                NotifyOfPropertyChange(() => InformationIsVisible);
            }
        }
        public bool InformationIsVisible => !string.IsNullOrWhiteSpace(_information);

        public bool CancelIsVisible => AllowCancellation;
        public bool AllowCancellation { get; set; }
        public bool CancelRequested { get; set; }
        public CancellationTokenSource TokenSource { get; set; }

        public BusyViewModel(IWindowsPositionManager windowsPositionManager)
        {
            _windowsPositionManager = windowsPositionManager;
            // Each instance gets its own token source; callers may swap it through TokenSource.
            TokenSource = new CancellationTokenSource();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Binding runs after base activation, and removal runs before base deactivation, so
            // the two mirror each other.
            _windowsPositionManager.BindChildView(this, this.GetView() as Window);
        }

        protected override void OnDeactivate(bool close)
        {
            _windowsPositionManager.RemoveChildView(this, this.GetView() as Window);
            base.OnDeactivate(close);
        }

        /// <summary>
        /// CancelRequested serves code that polls a flag, while the token serves code that observes
        /// cancellation.
        /// </summary>
        public void Cancel()
        {
            CancelRequested = true;
            TokenSource.Cancel();
        }
    }
}
