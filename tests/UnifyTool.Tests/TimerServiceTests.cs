/*
 * Builds the timer service by reflection and pumps a nested dispatcher frame until one
 * zero-interval timer has fired five times. It then checks that a timer killed before the pump
 * never fires and that a self-killing timer stops after its second call.
 */
using System;
using System.Windows.Threading;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Services;
using Xunit;

namespace UnifyTool.Tests
{
    public class TimerServiceTests
    {
        [Fact]
        public void TimersFireUntilKilled()
        {
            // Passing true lets Activator use a non-public constructor.
            var service = (ITimerService)Activator.CreateInstance(typeof(TimerInfo).Assembly.GetType("Honeywell.Application.Services.TimerService"), true);
            var frame = new DispatcherFrame();
            // Ends the frame after ten seconds, so the test cannot hang if the timers stall.
            var guard = new DispatcherTimer(TimeSpan.FromSeconds(10), DispatcherPriority.Normal, (s, e) => frame.Continue = false, Dispatcher.CurrentDispatcher);
            int killedAtOnce = 0, killedLater = 0, running = 0;

            service.KillTimer(service.CreateTimer(TimeSpan.Zero, () => killedAtOnce++));
            TimerInfo selfKilling = null;
            selfKilling = service.CreateTimer(TimeSpan.Zero, () =>
            {
                if (++killedLater == 2)
                    service.KillTimer(selfKilling);
            });
            service.CreateTimer(TimeSpan.Zero, () =>
            {
                if (++running == 5)
                    frame.Continue = false;
            });
            // Runs dispatcher callbacks here until a handler sets Continue to false.
            Dispatcher.PushFrame(frame);
            guard.Stop();
            ((ITimerServiceManager)service).Destroy();

            Assert.Equal(5, running);
            Assert.Equal(2, killedLater);
            Assert.Equal(0, killedAtOnce);
        }
    }
}
