using System;
using System.Windows.Threading;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Dispatches unhandled exceptions to the handler registered for their type.
    /// </summary>
    public interface IExceptionHandler
    {
        void RegisterHandler<T>(Func<object, Exception, bool> handler);

        void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e);

        void OnUnhandledException(object sender, UnhandledExceptionEventArgs e);

        bool HandleException(object sender, Exception exception);
    }
}
