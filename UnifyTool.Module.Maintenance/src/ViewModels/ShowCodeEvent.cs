/*
 * Event type based on UiEvent that carries a title, a XAML string and a code string.
 */
using Honeywell.Application.Events;
using Honeywell.Application;
using Honeywell.Application.Interfaces;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    public class ShowCodeEvent : UiEvent
    {
        public string Title { get; set; }

        public string XamlCode { get; set; }

        public string Code { get; set; }
    }
}
