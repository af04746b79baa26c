/*
 * Shows modal dialogs through the window manager by filling a ModalDialogViewModel, resolved from
 * IoC, with either a message or a custom screen. Each call publishes a dimmed overlay event before
 * the blocking ShowDialog. It hides the overlay once no dialog opened here is still on screen,
 * which _dialogCount tracks. The returned view model carries the Result the user chose.
 */
using Caliburn.Micro;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using Honeywell.Application.ViewModels;

namespace Honeywell.Application.Services
{
    public class DialogManager : IDialogManager
    {
        #region private members

        private readonly IWindowManager _windowManager;
        /// <summary>
        /// Number of dialogs opened here that have not yet closed; nested dialogs keep it above
        /// zero.
        /// </summary>
        private int _dialogCount;

        #endregion

        public DialogManager(IWindowManager windowManager)
        {
            _windowManager = windowManager;
            _dialogCount = 0;
        }

        #region public methods

        public ModalDialogViewModel ShowModalDialog(string caption, string message, DialogType type = DialogType.Info, DialogButtons buttons = DialogButtons.Ok)
        {
            _dialogCount++;
            var vm = IoC.Get<ModalDialogViewModel>();
            vm.Caption = caption;
            vm.Message = message;
            vm.Type = type;
            vm.ButtonsSelection = buttons;

            new ShowOverlayEvent { Dimmed = true, DisableCaption = true }.Publish();
            _windowManager.ShowDialog(vm);
            // ShowDialog returns only after the dialog closes, so the count drops here. Example: a
            // dialog opened from inside another raises the count to 2; closing the inner one
            // leaves 1, and the overlay stays until the outer one closes.
            if (--_dialogCount == 0)
                new ShowOverlayEvent { Hide = true }.Publish();

            return vm;
        }

        public ModalDialogViewModel ShowCustomDialog<T>(string caption) where T : IDialogScreen
        {
            // The generic overloads resolve the custom screen from IoC and then delegate.
            return ShowCustomDialog(caption, IoC.Get<T>());
        }

        public ModalDialogViewModel ShowCustomDialog<T>(string caption, string subcaption) where T : IDialogScreen
        {
            return ShowCustomDialog(caption, subcaption, IoC.Get<T>());
        }

        public ModalDialogViewModel ShowCustomDialog(string caption, IDialogScreen dialogScreen)
        {
            _dialogCount++;
            var vm = IoC.Get<ModalDialogViewModel>();
            vm.Caption = caption;
            vm.CustomScreen = dialogScreen;

            new ShowOverlayEvent { Dimmed = true, DisableCaption = true }.Publish();
            _windowManager.ShowDialog(vm);
            if (--_dialogCount == 0)
                new ShowOverlayEvent { Hide = true }.Publish();

            return vm;
        }

        public ModalDialogViewModel ShowCustomDialog(string caption, string subcaption, IDialogScreen dialogScreen)
        {
            _dialogCount++;
            var vm = IoC.Get<ModalDialogViewModel>();
            vm.Caption = caption;
            vm.SubCaption = subcaption;
            vm.CustomScreen = dialogScreen;

            new ShowOverlayEvent { Dimmed = true, DisableCaption = true }.Publish();
            _windowManager.ShowDialog(vm);
            if (--_dialogCount == 0)
                new ShowOverlayEvent { Hide = true }.Publish();

            return vm;
        }

        #endregion
    }
}
