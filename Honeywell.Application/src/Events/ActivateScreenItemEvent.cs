using Caliburn.Micro;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Asks the shell to show Screen; StorePrevious remembers the current one, ReloadScreen goes
    /// back to it.
    /// </summary>
    public class ActivateScreenItemEvent : UiEvent
    {
        public Screen Screen { get; set; }
        public bool ReloadScreen { get; set; }
        public bool StorePrevious { get; set; }
    }
}
