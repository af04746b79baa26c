/*
 * A UI event that carries a title plus XAML and code text strings.
 */
using Honeywell.Application.Events;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    public class ShowCodeEvent : UiEvent
    {
        public string Title { get; set; }
        public string XamlCode { get; set; }
        public string Code { get; set; }
    }
}
