using Honeywell.Application.ViewModels;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Shows modal dialogs; each call blocks until the dialog closes and returns it, so the caller
    /// can read Result.
    /// </summary>
    public interface IDialogManager
    {
        ModalDialogViewModel ShowModalDialog(string caption, string message, DialogType type = DialogType.Info, DialogButtons buttons = DialogButtons.Ok);

        ModalDialogViewModel ShowCustomDialog<T>(string caption) where T : IDialogScreen;

        ModalDialogViewModel ShowCustomDialog<T>(string caption, string subcaption) where T : IDialogScreen;

        ModalDialogViewModel ShowCustomDialog(string caption, IDialogScreen dialogScreen);

        ModalDialogViewModel ShowCustomDialog(string caption, string subcaption, IDialogScreen dialogScreen);
    }
}
