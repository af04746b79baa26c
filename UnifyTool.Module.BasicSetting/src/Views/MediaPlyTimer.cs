/*
 * Wraps the Windows multimedia timer from Winmm. Start cancels any running timer, then registers
 * CBFunc through timeSetEvent as either a one-shot or a periodic timer. Every native callback
 * raises the managed Timer event with null EventArgs. Stop, Dispose and the finalizer all end in
 * timeKillEvent. The id field, guarded by lock(this), records whether a timer is active.
 */
using System;
using System.Runtime.InteropServices;

namespace UnifyTool.Module.BasicSetting.Views
{
    public class MediaPlyTimer
    {
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeSetEvent(uint uDelay, uint uResolution, MediaPlyTimer.TimerCallback lpTimeProc, UIntPtr dwUser, uint fuEvent);

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeKillEvent(uint uTimerID);

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeGetTime();

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeBeginPeriod(uint uPeriod);

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeEndPeriod(uint uPeriod);

        private bool disposed;
        private uint id;
        /// <summary>
        /// Holds the callback delegate for the lifetime of the object. A delegate created inline
        /// for timeSetEvent could be garbage-collected while native code still calls it.
        /// </summary>
        private MediaPlyTimer.TimerCallback thisCB;

        #region Dispose
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes Stop run at most once through this path, whether it comes from
        /// Dispose or the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
                this.Stop();
            this.disposed = true;
        }

        ~MediaPlyTimer()
        {
            this.Dispose(false);
        }
        #endregion

        #region event
        public event EventHandler Timer;

        protected virtual void OnTimer(EventArgs e)
        {
            if (this.Timer == null)
                return;
            this.Timer(this, e);
        }
        #endregion
        /// <summary>
        /// TIME_ONESHOT and TIME_CALLBACK_FUNCTION are both 0, so only the periodic bit changes the
        /// value passed in.
        /// </summary>
        [Flags]
        public enum fuEvent : uint
        {
            //事件类型可以是下面某个组合;
            TIME_ONESHOT = 0x0000, //仅一次;
            TIME_PERIODIC = 0x0001, //周期性的事件;
            TIME_CALLBACK_FUNCTION = 0x0000, //回调函数;
        }

        public MediaPlyTimer() => this.thisCB = new MediaPlyTimer.TimerCallback(this.CBFunc);

        public void Stop()
        {
            lock (this)
            {
                // An id of 0 means no timer is active, so Stop is harmless before Start and after
                // an earlier Stop.
                if (this.id == 0U)
                    return;
                MediaPlyTimer.timeKillEvent(this.id);
                this.id = 0U;
            }
        }

        /// <summary>
        ///  设置多媒体计时器
        /// </summary>
        /// <param name="ms">多媒体计时器的时间</param>
        /// <param name="repeat">是否是周期性事件</param>
        public void Start(uint ms, bool repeat)
        {
            this.Stop();
            // repeat=true gives 1 (periodic); false gives 0, a one-shot that fires once after ms
            // milliseconds.
            MediaPlyTimer.fuEvent fuEvent = (MediaPlyTimer.fuEvent)(uint)(0 | (repeat ? 1 : 0));
            lock (this)
            {
                // A resolution of 0 asks for the finest accuracy; timeSetEvent returns 0 when the
                // timer cannot be created, and that becomes the exception below.
                this.id = MediaPlyTimer.timeSetEvent(ms, 0U, this.thisCB, UIntPtr.Zero, (uint)fuEvent);
                if (this.id == 0U)
                    throw new Exception("timeSetEvent error");
            }
        }

        /// <summary>
        /// Runs on the multimedia timer's own thread, so Timer handlers must marshal to the UI
        /// thread themselves.
        /// </summary>
        private void CBFunc(uint uTimerID, uint uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2) => this.OnTimer(null);

        private delegate void TimerCallback(
          uint uTimerID,
          uint uMsg,
          UIntPtr dwUser,
          UIntPtr dw1,
          UIntPtr dw2);
    }
}
