/*
 * Bindable model for a window caption button. It holds an icon, tooltip text, a visibility flag
 * that notifies only on change, and an action run on click.
 */
using System;
using Caliburn.Micro;
using Honeywell.Style.Resources;
using Honeywell.Style.UiModel;

namespace Honeywell.Application.UiModels
{
    public class CaptionButton : PropertyChangedBase
    {
        #region private members
        
        private bool _visible;

        #endregion

        #region public properties

        public MenuIcon Icon { get; set; }
        public string ToolTip { get; set; }
        public string ToolTipTitle { get; set; }
        public Action Action { get; set; }
        public int Index { get; set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                if (value == _visible) return;
                _visible = value;
                NotifyOfPropertyChange(() => Visible);
            }
        }

        #endregion
        public CaptionButton()
        {
        }

        public CaptionButton(FontIcon icon)
        {
            // Wraps the font icon with the caption-button brush.
            Icon = new ColorFontIcon(icon, Brushes.CaptionButton);
        }

        /// <summary>
        /// The button argument is unused; without an Action the click does nothing.
        /// </summary>
        public void ExecuteAction(CaptionButton b)
        {
            Action?.Invoke();
        }
    }
}
