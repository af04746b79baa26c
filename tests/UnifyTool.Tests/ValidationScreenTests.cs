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
                    NotifyOfPropertyChange(() => HostName);
                }
            }

            public CameraScreen()
            {
                // Tied to HostName, so the rule reruns on that property's change notice.
                AddValidationRule(() => HostName).ValidCondition(() => !string.IsNullOrEmpty(HostName), "Host name is required");
            }
        }

        [Fact]
        public void RuleRunsWhenItsPropertyChanges()
        {
            var screen = new CameraScreen();
            // Each WaitOne resets the event, so the second wait needs a fresh ErrorsChanged. The
            // 5-second timeout allows for validation finishing later.
            var changed = new AutoResetEvent(false);
            screen.ErrorsChanged += (s, e) => changed.Set();

            // An empty string fails IsNullOrEmpty.
            screen.HostName = "";
            Assert.True(changed.WaitOne(TimeSpan.FromSeconds(5)));
            Assert.Equal(new[] { "Host name is required" }, screen.GetErrors("HostName").Cast<string>());

            screen.HostName = "camera-1";
            Assert.True(changed.WaitOne(TimeSpan.FromSeconds(5)));
            Assert.False(screen.HasErrors);
        }
    }
}
