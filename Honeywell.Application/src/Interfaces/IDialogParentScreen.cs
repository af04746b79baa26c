namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Dialog host that records the result chosen by its screen and closes.
    /// </summary>
    public interface IDialogParentScreen
    {
        void SetDialogResult(DialogResult result);
    }
}
