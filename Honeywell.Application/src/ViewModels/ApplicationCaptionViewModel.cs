using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using Honeywell.Style.UiModel;

namespace Honeywell.Application.ViewModels
{
    /// <summary>
    /// Caption bar of the shell: the title, the caption buttons and the window buttons. Its own
    /// buttons send CustomEvents to the shell: "informcollect" (menu), "showtask" (tasks),
    /// "perferences", "helpbtn" and "splashbtn" (about).
    /// </summary>
    public class ApplicationCaptionViewModel : Screen
    {
        private bool _maxShowForm;
        private bool _isMenuCollapsed;

        /// <summary>
        /// Kept in Index order.
        /// </summary>
        public ObservableCollection<CaptionButton> CaptionButtons { get; } = new ObservableCollection<CaptionButton>();

        /// <summary>
        /// True while the shell window is maximized.
        /// </summary>
        public bool MaxShowForm
        {
            get => _maxShowForm;
            set
            {
                if (value == _maxShowForm) return;
                _maxShowForm = value;
                NotifyOfPropertyChange(() => MaxShowForm);
            }
        }

        public ApplicationCaptionViewModel()
        {
            AddCaptionButton(CreateButton(FontIcons.IcoMoon.Menu, "Menu", 0, ToggleMenuAction));
            AddCaptionButton(CreateButton(FontIcons.IcoMoon.Document, "Tasks", 1, () => PublishCustomEvent("showtask")));
            AddCaptionButton(CreateButton(FontIcons.IcoMoon.Settings, "Preferences", 2, () => PublishCustomEvent("perferences")));
            AddCaptionButton(CreateButton(FontIcons.IcoMoon.Help, "Help", 3, () => PublishCustomEvent("helpbtn")));
            AddCaptionButton(CreateButton(FontIcons.IcoMoon.Info, "About", 4, () => PublishCustomEvent("splashbtn")));
        }

        public void AddCaptionButton(CaptionButton button)
        {
            var index = CaptionButtons.TakeWhile(b => b.Index <= button.Index).Count();
            CaptionButtons.Insert(index, button);
        }

        /// <summary>
        /// Collapses the navigation menu when it is expanded and expands it when collapsed:
        /// "informcollect" with SetValue 0 collapses, 1 expands.
        /// </summary>
        public void ToggleMenuAction()
        {
            _isMenuCollapsed = !_isMenuCollapsed;
            new CustomEvent { CustId = "informcollect", Screen = this, SetValue = _isMenuCollapsed ? 0 : 1 }.Publish();
        }

        public void Minimize()
        {
            IoC.Get<IApplicationWindow>().Minimize();
        }

        /// <summary>
        /// Maximizes the window, or restores it when it is maximized.
        /// </summary>
        public void Maximize()
        {
            IoC.Get<IApplicationWindow>().Maximize();
        }

        public void CloseApplication()
        {
            IoC.Get<IApplication>().CloseApplication();
        }

        private static CaptionButton CreateButton(FontIcon icon, string toolTip, int index, System.Action action)
        {
            return new CaptionButton(icon) { ToolTip = toolTip, Index = index, Action = action, Visible = true };
        }

        private void PublishCustomEvent(string custId)
        {
            new CustomEvent { CustId = custId, Screen = this }.Publish();
        }
    }
}
