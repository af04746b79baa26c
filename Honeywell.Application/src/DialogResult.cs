namespace Honeywell.Application
{
    /// <summary>
    /// Answer a dialog hands back through IDialogParentScreen.SetDialogResult. Names that the
    /// screens and their callers use for the same answer share one value: a screen that returns
    /// Ok, SUCCESS or Accept is read as OK, and Canceled as Cancel.
    /// </summary>
    public enum DialogResult
    {
        None,
        OK,
        Ok = OK,
        SUCCESS = OK,
        Accept = OK,
        Cancel,
        Canceled = Cancel,
        Yes,
        No
    }
}
