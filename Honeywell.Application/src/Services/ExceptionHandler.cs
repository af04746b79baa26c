/*
 * Routes unhandled exceptions to handlers registered per exception type, and logs every exception
 * through the Caliburn log first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Threading;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Services
{
    public class ExceptionHandler : IExceptionHandler
    {
        #region private members
        
        /// <summary>
        /// Keyed by exact type: HandleException looks up exception.GetType(), so a handler for a
        /// base type never receives derived exceptions.
        /// </summary>
        private readonly Dictionary<Type, Func<object, Exception, bool>> _exceptionHandlers = new Dictionary<Type, Func<object, Exception, bool>>();
        
        #endregion

        public void RegisterHandler<T>(Func<object, Exception, bool> handler)
        {
            if (_exceptionHandlers.ContainsKey(typeof(T)))
                _exceptionHandlers[typeof(T)] = handler;
            else
                _exceptionHandlers.Add(typeof(T), handler);
        }

        public void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // If no handler claims the exception, Handled stays false and WPF continues its
            // default unhandled-exception processing.
            e.Handled = HandleException(sender, e.Exception);
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        public bool HandleException(object sender, Exception exception)
        {
            LogManager.GetLog(GetType()).Error(exception);
            // A null exception counts as handled; otherwise the result is whatever the matching
            // handler returns, or false if none matches.
            return (exception == null) || (_exceptionHandlers.ContainsKey(exception.GetType()) && _exceptionHandlers[exception.GetType()](sender, exception));
        }
    }
}
