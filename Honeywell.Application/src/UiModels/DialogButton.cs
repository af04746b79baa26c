/*
 * Bindable description of one modal dialog button: its caption, tooltip and visibility, the
 * DialogResult it produces, and whether it is the default or the cancel button.
 */
using Caliburn.Micro;

namespace Honeywell.Application.UiModels
{
    public class DialogButton : PropertyChangedBase
    {
        #region private members

        private string _caption;
        private string _tooltip;
        private bool _isVisible;

        #endregion

        #region public properties

        public DialogResult Result { get; set; }

        /// <summary>
        /// Unlike the other models here, these setters notify on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value;
                NotifyOfPropertyChange(() => Caption);
            }
        }

        public string Tooltip
        {
            get => _tooltip;
            set
            {
                _tooltip = value;
                NotifyOfPropertyChange(() => Tooltip);
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }

        #endregion

        public DialogButton()
        {
            // A button created without a Result closes the dialog with None.
            Result = DialogResult.None;
        }
    }
}
