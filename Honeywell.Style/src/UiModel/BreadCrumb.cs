/*
 * One breadcrumb step with a caption, a position that the list assigns on insert, and a Current
 * flag that raises a notification only when it changes.
 */
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
    public class BreadCrumb : PropertyChangedBase
    {
        private bool _current;

        public string Caption { get; set; }
        public int Index { get; set; }

        public bool Current
        {
            get { return _current; }
            set
            {
                if (value == _current) return;
                _current = value;
                NotifyOfPropertyChange(() => Current);
            }
        }

        public void SelectBreadCrumbAction(BreadCrumb crumb)
        {
        }
    }
}
