/*
 * Tests the banner and notification lists: clicking and closing banners, the cap on kept
 * notifications, and removal after fade and keep-alive times. The constructor points the shared
 * IoC lookup at a fresh event aggregator, because the banner list receives its update messages
 * through it. The IoC collection keeps these tests from running alongside other tests that set the
 * same static lookup.
 */
using System;
using System.Threading;
using Caliburn.Micro;
using Honeywell.Style.UiModel;
using Xunit;

namespace UnifyTool.Tests
{
    [Collection("IoC")]
    public class BannerAndNotificationListTests
    {
        public BannerAndNotificationListTests()
        {
            var aggregator = new EventAggregator();
            // Every type except the aggregator resolves to null.
            IoC.GetInstance = (type, key) => type == typeof(IEventAggregator) ? aggregator : null;
        }

        [Fact]
        public void ClickedBannerRunsItsActionAndLeavesOnceItsFadeIsOver()
        {
            var list = new BannerList();
            var clicked = false;
            var closed = new ErrorBanner { Message = "a", Action = new BannerAction { Action = () => clicked = true } };
            var kept = new MessageBanner { Message = "b" };
            list.Add(closed);
            list.Add(kept);

            closed.ExecuteAction();
            Assert.True(clicked);
            // Clicking runs the action but does not remove the banner at once.
            Assert.Equal(2, list.BannerMessages.Count);

            // Backdating by two seconds puts the banner's fade in the past, so the published
            // update drops it and keeps the other.
            closed.TimeStamp = DateTime.Now.AddSeconds(-2);
            IoC.Get<IEventAggregator>().PublishOnUIThread(new BannerList.Update());
            Assert.Equal(new BannerMessage[] { kept }, list.BannerMessages);
        }

        [Fact]
        public void ClosedBannerLeavesWithoutFurtherCalls()
        {
            var list = new BannerList { AnimationDuration = TimeSpan.Zero };
            var banner = new MessageBanner { Message = "a" };
            list.Add(banner);

            banner.ExecuteAction();

            // Removal happens later on its own, so the test waits up to five seconds instead of
            // checking at once.
            Assert.True(SpinWait.SpinUntil(() => list.BannerMessages.Count == 0, 5000));
        }

        [Fact]
        public void NotificationsAreCappedAndFadeBeforeTheyLeave()
        {
            var list = new NotificationList();
            var first = new WarningNotification();
            list.Add(first);
            for (var i = 0; i < 5; i++)
            {
                list.Add(new MessageNotification());
            }

            // Six adds against a cap of five push out the oldest, which is the warning added
            // first.
            Assert.Equal(5, list.NotificationMessages.Count);
            Assert.DoesNotContain(first, list.NotificationMessages);

            var old = list.NotificationMessages[0];
            // Six seconds old: the update marks it removing but keeps it listed while it fades.
            old.TimeStamp = DateTime.Now.AddSeconds(-6);
            list.UpdateList();
            Assert.True(old.IsRemoving);
            Assert.Equal(5, list.NotificationMessages.Count);

            // Once it is removing, a stamp one second back is enough for the next update to drop
            // it. The fade is therefore timed from this stamp, not the six-second one.
            old.TimeStamp = DateTime.Now.AddSeconds(-1);
            list.UpdateList();
            Assert.Equal(4, list.NotificationMessages.Count);
            Assert.DoesNotContain(old, list.NotificationMessages);
        }

        [Fact]
        public void NotificationLeavesOnItsOwnOnceItsTimeIsOver()
        {
            // Zero keep-alive and fade times let the list remove the item on its own, with no
            // UpdateList call.
            var list = new NotificationList { KeepAlive = TimeSpan.Zero, FadingTime = TimeSpan.Zero };

            list.Add(new MessageNotification());

            Assert.True(SpinWait.SpinUntil(() => list.NotificationMessages.Count == 0, 5000));
        }
    }
}
