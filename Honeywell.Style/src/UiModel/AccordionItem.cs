/*
 * An accordion entry whose expansion asks its owning list to collapse the others.
 */
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
    public class AccordionItem : PropertyChangedBase
    {
        private bool _isExpanded;

        public AccordionList ParentList { get; set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value == _isExpanded) return;
                // Stored before ExpandItem runs, so when the list sets this item back to true the
                // equality guard returns and stops recursion; ParentList must be set before
                // expanding.
                _isExpanded = value;
                if (value)
                {
                    ParentList.ExpandItem(this);
                }
                NotifyOfPropertyChange(() => IsExpanded);
            }
        }
    }
}
