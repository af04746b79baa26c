namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// The running application shell.
    /// </summary>
    public interface IApplication
    {
        void CloseApplication();
    }
}
