// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;

namespace Caliburn.Micro
{
    public interface ILog
    {
        void Info(string format, params object[] args);

        void Error(Exception exception);
    }

    public static class LogManager
    {
        private static readonly ILog NullLog = new NullLogger();

        /// <summary>
        /// Gives the logger for a type; by default a logger that writes nothing.
        /// </summary>
        public static Func<Type, ILog> GetLog = type => NullLog;

        private class NullLogger : ILog
        {
            public void Info(string format, params object[] args)
            {
            }

            public void Error(Exception exception)
            {
            }
        }
    }
}
