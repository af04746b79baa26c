/*
 * Tests ValidationScreen rules that run when a property changes and report through ErrorsChanged,
 * HasErrors and GetErrors. Results may arrive off the test thread, so the tests wait on events
 * with timeouts. SlowCameraScreen adds a second rule that blocks on an empty name until Gate is
 * set. This shows that a result for an older value, arriving after a newer value was checked,
 * changes nothing.
 */
using System;
using System.Linq;
using System.Threading;
using Honeywell.Application.Screens;
using Xunit;

namespace UnifyTool.Tests
{
    public class ValidationScreenTests
    {
        private class CameraScreen : ValidationScreen
        {
            private string _hostName;

            public string HostName
            {
                get => _hostName;
                set
                {
                    _hostName = value;
                    // NotifyOfPropertyChange is what starts the rules registered for HostName.
                    NotifyOfPropertyChange(() => HostName);
                }
            }

            public CameraScreen()
            {
                // An empty or null name fails with the given message.
                AddValidationRule(() => HostName).ValidCondition(() => !string.IsNullOrEmpty(HostName), "Host name is required");
            }
        }

        private class SlowCameraScreen : CameraScreen
        {
            /// <summary>
            /// Gate holds the slow check, Checking shows that the check has started, and Validated
            /// is set by the Finalize callback.
            /// </summary>
            public readonly ManualResetEventSlim Gate = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Checking = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Validated = new ManualResetEventSlim();

            public SlowCameraScreen()
            {
                // The empty name is checked slowly, so its result comes after a later change.
                AddValidationRule(() => HostName).ValidCondition(() => Check(HostName), "Host name is required")
                    .Finalize(valid => Validated.Set());
            }

            private bool Check(string hostName)
            {
                if (hostName == "")
                {
                    Checking.Set();
                    // The wait is capped at 5 seconds, so a check that is never released still
                    // returns.
                    Gate.Wait(TimeSpan.FromSeconds(5));
                }
                return !string.IsNullOrEmpty(hostName);
            }
        }

        [Fact]
        public void LateResultOfAnEarlierValueIsDropped()
        {
            var screen = new SlowCameraScreen();
            screen.HostName = "";
            Assert.True(screen.Checking.Wait(TimeSpan.FromSeconds(5)));
            // The new value is checked while the check for the empty name is still blocked.
            screen.HostName = "camera-1";
            Assert.True(screen.Validated.Wait(TimeSpan.FromSeconds(5)));

            var changed = new AutoResetEvent(false);
            // The handler is attached only after Validated, so earlier error events are not
            // counted.
            screen.ErrorsChanged += (s, e) => changed.Set();
            // Releasing Gate lets the stale check for the empty name finish. Within one second it
            // must raise no ErrorsChanged and leave no error behind.
            screen.Gate.Set();

            Assert.False(changed.WaitOne(TimeSpan.FromSeconds(1)));
            Assert.False(screen.HasErrors);
        }

        [Fact]
        public void RuleRunsWhenItsPropertyChanges()
        {
            var screen = new CameraScreen();
            // An AutoResetEvent resets after each WaitOne, so each change below needs its own
            // raise.
            var changed = new AutoResetEvent(false);
            screen.ErrorsChanged += (s, e) => changed.Set();

            screen.HostName = "";
            Assert.True(changed.WaitOne(TimeSpan.FromSeconds(5)));
            // The empty name produces exactly one message for HostName.
            Assert.Equal(new[] { "Host name is required" }, screen.GetErrors("HostName").Cast<string>());

            screen.HostName = "camera-1";
            Assert.True(changed.WaitOne(TimeSpan.FromSeconds(5)));
            Assert.False(screen.HasErrors);
        }
    }
}
