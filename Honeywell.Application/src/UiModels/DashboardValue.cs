/*
 * Bindable pair of counts with a tooltip for a dashboard item. Each setter raises PropertyChanged
 * only when the value actually changes, so assigning an equal value causes no UI refresh.
 */
using Caliburn.Micro;

namespace Honeywell.Application.UiModels
{
    public class DashboardValue : PropertyChangedBase
    {
        #region private members

        private int _value;
        private int _total;
        private string _tooltip;

        #endregion

        #region public properties

        public int Value
        {
            get => _value;
            set
            {
                if (value == _value) return;
                _value = value;
                NotifyOfPropertyChange(() => Value);
            }
        }

        /// <summary>
        /// Value and Total are independent; nothing here keeps Value within Total.
        /// </summary>
        public int Total
        {
            get => _total;
            set
            {
                if (value == _total) return;
                _total = value;
                NotifyOfPropertyChange(() => Total);
            }
        }

        public string Tooltip
        {
            get => _tooltip;
            set
            {
                if (value == _tooltip) return;
                _tooltip = value;
                NotifyOfPropertyChange(() => Tooltip);
            }
        }

        #endregion
    }
}
