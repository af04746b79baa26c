/*
 * View model behind every modal dialog. It shows either a message with an icon and a standard
 * button set, or a hosted custom screen that gets this dialog as its parent. Type and
 * ButtonsSelection are read only when the view loads, so they must be set before the dialog is
 * shown. A button click or CloseAction stores a DialogResult and closes the dialog, and the caller
 * reads Result afterwards. While subscribed, it also shows its own busy overlay when a busy event
 * targets this window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Events;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using Honeywell.Style.UiModel;

namespace Honeywell.Application.ViewModels
{
    [ViewModel]
    public class ModalDialogViewModel : Screen, IDialogParentScreen, IHandle<ShowBusyScreenEvent>
    {
        #region private members

        private List<DialogButton> _buttons;
        private string _message;
        private string _caption;
        private string _subCaption;
        private FontIcon _icon;
        private IDialogScreen _customScreen;
        private bool _showBorder;
        private bool _enableDefaultEscapeFunction;
        private readonly IEventAggregator _eventAggregator;
        private bool _overlayIsVisible;

        #endregion

        #region public properties

        public IDialogScreen CustomScreen
        {
            get => _customScreen;
            set
            {
                if (Equals(value, _customScreen)) return;
                _customScreen = value;
                // Gives the hosted screen a reference back to this dialog.
                if (_customScreen != null) _customScreen.DialogParent = this;
                NotifyOfPropertyChange(() => CustomScreen);
            }
        }

        public List<DialogButton> Buttons
        {
            get => _buttons;
            set
            {
                if (Equals(value, _buttons)) return;
                _buttons = value;
                NotifyOfPropertyChange(() => Buttons);
            }
        }

        public DialogType Type { get; set; }
        public DialogButtons ButtonsSelection { get; set; }
        /// <summary>
        /// Keeps its default value until a button or CloseAction sets it.
        /// </summary>
        public DialogResult Result { get; set; }

        public bool ShowBorder
        {
            get => _showBorder;
            set
            {
                if (value == _showBorder) return;
                _showBorder = value;
                NotifyOfPropertyChange(() => ShowBorder);
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                if (value == _message) return;
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public string Caption
        {
            get => _caption;
            set
            {
                if (value == _caption) return;
                _caption = value;
                NotifyOfPropertyChange(() => Caption);
            }
        }
        public string SubCaption
        {
            get => _subCaption;
            set
            {
                if (value == _subCaption) return;
                _subCaption = value;
                NotifyOfPropertyChange(() => SubCaption);
            }
        }

        public FontIcon Icon
        {
            get => _icon;
            set
            {
                if (value == _icon) return;
                _icon = value;
                NotifyOfPropertyChange(() => Icon);
            }
        }

        public bool EnableDefaultEscapeFunction
        {
            get => _enableDefaultEscapeFunction;
            set
            {
                if (value == _enableDefaultEscapeFunction) return;
                _enableDefaultEscapeFunction = value;
                NotifyOfPropertyChange(() => EnableDefaultEscapeFunction);
            }
        }

        public bool OverlayIsVisible
        {
            get => _overlayIsVisible;
            set
            {
                if (value == _overlayIsVisible) return;
                _overlayIsVisible = value;
                NotifyOfPropertyChange(() => OverlayIsVisible);
            }
        }

        #endregion

        #region constructor

        public ModalDialogViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // Subscribed from construction until deactivation, so busy events reach the dialog
            // only during that span.
            _eventAggregator.Subscribe(this);
        }

        #endregion

        #region private methods

        protected override void OnDeactivate(bool close)
        {
            _eventAggregator.Unsubscribe(this);
            base.OnDeactivate(close);
        }

        #endregion

        #region public methods

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Buttons and icon are built here and not in the constructor, because DialogManager
            // fills Type and ButtonsSelection after resolving the instance.
            LoadButtons();
            SetIcon();
        }

        public void OnButtonClicked(DialogButton button)
        {
            // Each standard button closes the dialog with the Result it was created with.
            SetDialogResult(button.Result);
        }

        public void DefaultAction()
        {
        }

        public void CloseAction()
        {
            // Example: an OkCancel dialog closed this way returns Cancel, while Ok and YesNo
            // dialogs, which have no IsCancel button, return None. Buttons must already be loaded.
            SetDialogResult(_buttons.Any(b => b.IsCancel) ? DialogResult.Cancel : DialogResult.None);
        }

        public void SetDialogResult(DialogResult result)
        {
            // Result is set before TryClose, so it is in place when the blocking ShowDialog
            // returns to the caller.
            Result = result;
            TryClose();
        }

        public void Handle(ShowBusyScreenEvent message)
        {
            // Ownership is checked so a busy event for another window leaves this dialog's overlay
            // unchanged; the event's Hide flag sets the overlay's visibility directly.
            if (BusyScreenIndicator.IsCurrentWindow(message.Owner, this))
            {
                OverlayIsVisible = !message.Hide;
            }
        }

        #endregion

        #region private methods

        private void SetIcon()
        {
            // Every type gets a 40-unit icon; unlisted types fall back to the info badge.
            switch (Type)
            {
                case DialogType.Warning:
                    Icon = FontIcons.Building.BadgeWarning;
                    Icon.Size = 40.0;
                    break;
                case DialogType.Error:
                    Icon = FontIcons.Building.BadgeStop;
                    Icon.Size = 40.0;
                    break;
                case DialogType.Info:
                default:
                    Icon = FontIcons.Building.BadgeInfo;
                    Icon.Size = 40.0;
                    break;
            }
        }

        private void LoadButtons()
        {
            var buttons = new List<DialogButton>();
            // The negative choice is listed first, then the default button.
            // EnableDefaultEscapeFunction is set for Ok and YesNo but not for OkCancel, and Custom
            // leaves the list empty.
            switch (ButtonsSelection)
            {
                case DialogButtons.Ok:
                    buttons.Add(new DialogButton { Caption = "OK", IsDefault = true, Result = DialogResult.Ok });
                    EnableDefaultEscapeFunction = true;
                    break;
                case DialogButtons.OkCancel:
                    buttons.Add(new DialogButton { Caption = "CANCEL", IsCancel = true, Result = DialogResult.Cancel });
                    buttons.Add(new DialogButton { Caption = "OK", IsDefault = true, Result = DialogResult.Ok });
                    break;
                case DialogButtons.YesNo:
                    buttons.Add(new DialogButton { Caption = "NO", Result = DialogResult.No });
                    buttons.Add(new DialogButton { Caption = "YES", IsDefault = true, Result = DialogResult.Yes });
                    EnableDefaultEscapeFunction = true;
                    break;
                case DialogButtons.Custom:
                    break;
            }
            // Assigning the finished list raises one change notification.
            Buttons = buttons;
        }

        #endregion
    }
}
