namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Stops the timer service when the application closes.
    /// </summary>
    public interface ITimerServiceManager
    {
        void Destroy();
    }
}
