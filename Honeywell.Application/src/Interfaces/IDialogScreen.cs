namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Screen shown inside a modal dialog; the dialog sets itself as DialogParent.
    /// </summary>
    public interface IDialogScreen
    {
        IDialogParentScreen DialogParent { get; set; }
    }
}
