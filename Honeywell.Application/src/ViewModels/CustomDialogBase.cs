/*
 * Dialog screen base that forwards a result to DialogParent, which must be assigned before
 * SetDialogResult is called.
 */
using Caliburn.Micro;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.ViewModels
{
    public class CustomDialogBase : Screen, IDialogScreen
    {
        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }
    }
}
