namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Buttons of a message dialog; Custom leaves them to the custom screen.
    /// </summary>
    public enum DialogButtons
    {
        Ok,
        OkCancel,
        YesNo,
        Custom
    }
}
