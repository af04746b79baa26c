/*
 * A breadcrumb trail in which the newest crumb is current; popping or selecting trims the tail and
 * marks the new last crumb current.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Honeywell.Style.UiModel
{
    public class BreadCrumbList : ObservableCollection<BreadCrumb>
    {
        protected override void InsertItem(int index, BreadCrumb item)
        {
            if (Count != 0)
            {
                Items.Last().Current = false;
            }

            // The count before insertion, so crumbs added in order get 0, 1, 2.
            item.Index = Items.Count;

            item.Current = true;
            base.InsertItem(index, item);
        }

        public void Add(string caption)
        {
            Add(new BreadCrumb { Caption = caption });
        }

        public void DecreaseLevel()
        {
            if (Count != 0)
            {
                Remove(Items.Last());
            }

            if (Count != 0)
            {
                Items.Last().Current = true;
            }
        }

        public void SelectBreadCrumb(BreadCrumb crumb)
        {
            // With crumbs 0 to 3, selecting crumb 1 pops crumbs 3 and 2, then stops with Count 2.
            while (crumb.Index < Count - 1)
            {
                DecreaseLevel();
            }
        }
    }
}
