/*
 * Declares an action that toggles an accordion item, in plain and generic forms.
 */
namespace Honeywell.Style.Interfaces
{
	using UiModel;

	public interface IAccordionList
	{
		void ToggleAccordionItem(AccordionItem item);
	}

	public interface IAccordionList<T> where T : AccordionItem
	{
		void ToggleAccordionItem(T item);
	}
}
