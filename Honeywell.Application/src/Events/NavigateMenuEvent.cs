using Caliburn.Micro;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Published by the navigation menu with the screen of the selected item.
    /// </summary>
    public class NavigateMenuEvent : UiEvent
    {
        public Screen Screen { get; set; }
    }
}
