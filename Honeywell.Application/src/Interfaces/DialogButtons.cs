namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Buttons of a message dialog; Custom, the default, leaves them to the custom screen.
    /// </summary>
    public enum DialogButtons
    {
        Custom,
        Ok,
        OkCancel,
        YesNo
    }
}
