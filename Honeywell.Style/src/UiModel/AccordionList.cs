/*
 * A collection of accordion entries that links each entry back to itself on insert or replace,
 * unlinks it on remove or clear, and lets entries expand one at a time.
 */
using System.Collections.ObjectModel;

namespace Honeywell.Style.UiModel
{
    public class AccordionList : ObservableCollection<AccordionItem>
    {
        protected override void InsertItem(int index, AccordionItem item)
        {
            base.InsertItem(index, item);
            item.ParentList = this;
        }

        protected override void SetItem(int index, AccordionItem item)
        {
            base.SetItem(index, item);
            item.ParentList = this;
        }

        protected override void RemoveItem(int index)
        {
            // Guarded so an out-of-range index reaches base.RemoveItem unchanged and raises its
            // usual ArgumentOutOfRangeException.
            if (index < Count && index >= 0)
            {
                Items[index].ParentList = null;
            }

            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                item.ParentList = null;
            }
            base.ClearItems();
        }

        public void ExpandItem(AccordionItem item)
        {
            foreach (var accordionItem in Items)
            {
                // The target is set true, which its own setter ignores when already true, and
                // every other entry is set false.
                accordionItem.IsExpanded = accordionItem.Equals(item);
            }
        }

        public void ToggleItem(AccordionItem item)
        {
            if (item.IsExpanded) item.IsExpanded = false;
            else ExpandItem(item);
        }
    }
}
