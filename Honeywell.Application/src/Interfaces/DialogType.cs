namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Icon of a message dialog.
    /// </summary>
    public enum DialogType
    {
        Info,
        Warning,
        Error
    }
}
