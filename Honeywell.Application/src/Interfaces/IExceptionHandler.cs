using System;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Dispatches unhandled exceptions to the handler registered for their type.
    /// </summary>
    public interface IExceptionHandler
    {
        void RegisterHandler<T>(Func<object, Exception, bool> handler);
    }
}
