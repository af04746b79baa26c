using Caliburn.Micro;

namespace Honeywell.Application.Events
{
    /// <summary>
    /// Request identified by CustId ("helpbtn", "showtask", "informcollect", "selNIC"...) sent to
    /// the shell, with an optional number and text.
    /// </summary>
    public class CustomEvent : UiEvent
    {
        public string CustId { get; set; }
        public Screen Screen { get; set; }
        public int SetValue { get; set; }
        public string ValueStr { get; set; }
    }
}
