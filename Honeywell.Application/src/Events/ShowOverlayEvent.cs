using Caliburn.Micro;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Shows Screen over the shell (optionally dimmed, optionally covering the caption), or hides
    /// the overlay when Hide is set.
    /// </summary>
    public class ShowOverlayEvent : UiEvent
    {
        public bool Dimmed { get; set; }
        public bool DisableCaption { get; set; }
        public bool Hide { get; set; }
        public Screen Screen { get; set; }
    }
}
