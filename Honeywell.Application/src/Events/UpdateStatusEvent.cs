/*
 * Carries one text value, Information, through UiEvent's UI-thread publishing.
 */
namespace Honeywell.Application.Events
{
    public class UpdateStatusEvent : UiEvent
    {
        public string Information { get; set; }
    }
}
