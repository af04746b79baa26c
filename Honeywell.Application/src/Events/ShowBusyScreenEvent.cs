namespace Honeywell.Application.Events
{
    /// <summary>
    /// Shows (or with Hide, hides) the busy overlay of the window that holds Owner.
    /// </summary>
    public class ShowBusyScreenEvent : UiEvent
    {
        public object Owner { get; set; }
        public bool Hide { get; set; }
    }
}
