/*
 * A sortable table column header holding its caption, bound property name, width and sort
 * direction. SortOrderAction calls the owning TableHeader's Reset, flips the direction and adds a
 * sort on the column's property to the view.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
    public class ColumnHeader : PropertyChangedBase
    {
        public TableHeader Header { get; set; }

        public ICollectionView View { get; set; }

        public string Caption { get; set; }

        public string PropertyName { get; set; }
        public int Index { get; set; }

        private bool? _ascending;

        public bool? Ascending
        {
            get { return _ascending; }
            set
            {
                if (value == _ascending) return;
                _ascending = value;
                NotifyOfPropertyChange(()=>Ascending);
            }
        }

        public MethodInfo Getter { get; set; }

        private double _width;

        public double Width
        {
            get { return _width; }
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN twice raises no
                // second notification.
                if (value.Equals(_width)) return;
                _width = value;
                NotifyOfPropertyChange(()=>Width);
            }
        }

        public void SortOrderAction()
        {
            // DeferRefresh batches the reset and the new sort into one refresh when the block
            // ends.
            using (View.DeferRefresh())
            {
                Header.Reset(this);
                // Cycles null to true, true to false, and false to true.
                Ascending = Ascending.HasValue ? !Ascending : true;
                // Ascending set to true maps to ListSortDirection.Ascending; true gives
                // Ascending and false gives Descending.
                var dir = Ascending.Value ? ListSortDirection.Ascending : ListSortDirection.Descending;

                View.SortDescriptions.Add(new SortDescription(PropertyName, dir));
            }
        }
    }
}
