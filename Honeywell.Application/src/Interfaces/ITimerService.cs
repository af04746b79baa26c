using System;
using Honeywell.Application.Services;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Repeating callbacks on the UI thread.
    /// </summary>
    public interface ITimerService
    {
        TimerInfo CreateTimer(TimeSpan timeout, Action callback);

        void KillTimer(TimerInfo info);
    }
}
