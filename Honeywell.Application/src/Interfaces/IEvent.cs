namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Message that sends itself through the event aggregator.
    /// </summary>
    public interface IEvent
    {
    }
}
