using System;
using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;
using Honeywell.Application.Events;
using Honeywell.Application.ViewModels;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// While it lives, the window that shows the given screen is covered by its busy overlay and
    /// the busy window shows the information text over it. Dispose hides both.
    /// </summary>
    public class BusyScreenIndicator : IDisposable
    {
        private readonly Screen _screen;
        private readonly BusyViewModel _busyViewModel;

        public BusyScreenIndicator(Screen screen, string information, bool allowCancellation = true)
        {
            _screen = screen;
            _busyViewModel = IoC.Get<BusyViewModel>();
            _busyViewModel.Information = information;
            _busyViewModel.AllowCancellation = allowCancellation;

            new ShowBusyScreenEvent { Owner = screen }.Publish();
            IoC.Get<IWindowManager>().ShowWindow(_busyViewModel, null, new Dictionary<string, object> { { "Owner", GetWindow(screen) } });
        }

        public void UpdateStatus(string information)
        {
            _busyViewModel.Information = information;
        }

        public void Dispose()
        {
            _busyViewModel.TryClose();
            new ShowBusyScreenEvent { Owner = _screen, Hide = true }.Publish();
        }

        /// <summary>
        /// True when owner is the view model itself or is shown in the same window.
        /// </summary>
        public static bool IsCurrentWindow(object owner, object viewModel)
        {
            if (ReferenceEquals(owner, viewModel))
            {
                return true;
            }
            var ownerWindow = GetWindow(owner);
            return ownerWindow != null && ownerWindow == GetWindow(viewModel);
        }

        private static Window GetWindow(object viewModel)
        {
            var view = (viewModel as Screen)?.GetView() as DependencyObject;
            return view == null ? null : view as Window ?? Window.GetWindow(view);
        }
    }
}
