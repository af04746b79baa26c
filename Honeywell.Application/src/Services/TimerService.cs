/*
 * Runs software timers off one DispatcherTimer that ticks every 50 ms on the UI thread.
 * CreateTimer registers a TimerInfo with its callback. Each tick runs every enabled timer whose
 * timeout has passed since its last run, then restamps it. Timers stay registered until KillTimer,
 * and Destroy stops polling for all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Services
{
    public class TimerInfo
    {
        #region public properties

        public bool IsEnabled { get; set; }
        public TimeSpan Timeout { get; set; }
        internal Action OnTimer { get; set; }

        /// <summary>
        /// The stamp starts at DateTime.MinValue, so a new timer fires on the first tick after
        /// creation.
        /// </summary>
        public bool HasExpired => DateTime.Now - _lastExpiredDateTime > Timeout;

        #endregion

        private DateTime _lastExpiredDateTime;

        public void Update()
        {
            _lastExpiredDateTime = DateTime.Now;
        }
    }

    internal class TimerService : ITimerService, ITimerServiceManager
    {
        #region private members

        private readonly DispatcherTimer _dispatcherTimer;
        private readonly List<TimerInfo> _callbackList = new List<TimerInfo>();

        #endregion

        #region constructor

        public TimerService()
        {
            // Timeouts resolve to tick granularity: a 120 ms timeout fires on the first tick after
            // 120 ms, around 150 ms.
            _dispatcherTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(50)           /////////////////////////////minimum timeout!!!!!
            };
            _dispatcherTimer.Tick += OnTimer;
            _dispatcherTimer.Start();
        }

        #endregion

        #region public methods

        public void Destroy()
        {
            _dispatcherTimer?.Stop();
        }

        public TimerInfo CreateTimer(TimeSpan timeout, Action callback)
        {
            var info = new TimerInfo { OnTimer = callback, IsEnabled = true, Timeout = timeout };
            _callbackList.Add(info);
            return info;
        }

        public void KillTimer(TimerInfo info)
        {
            if (_callbackList.Contains(info))
                _callbackList.Remove(info);
        }
        #endregion

        #region private methods

        private void OnTimer(object sender, EventArgs e)
        {
            var callbackList = _callbackList.Where(t => t.IsEnabled && t.HasExpired).ToList();
            // Iterating a copy lets callbacks call CreateTimer or KillTimer without breaking the
            // loop.
            foreach (var callback in callbackList.ToList())
            {
                callback.OnTimer();
                // Stamping after the callback measures the next timeout from when the callback
                // finished.
                callback.Update();
            }
        }

        #endregion
    }
}
