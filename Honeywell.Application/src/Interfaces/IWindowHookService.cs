namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Passes the window messages of the application's windows to the registered hooks.
    /// </summary>
    public interface IWindowHookService
    {
    }
}
