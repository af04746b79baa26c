using Caliburn.Micro;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Opens Screen, or else selects the menu item with MenuId; with neither, clears the menu
    /// selection.
    /// </summary>
    public class DashboardNavigationEvent : UiEvent
    {
        public Screen Screen { get; set; }
        public string MenuId { get; set; }
    }
}
