/*
 * Holds banner messages and drops dismissed ones once their exit animation has had time to run.
 * Remove only marks a message and stamps its time. A background task then publishes Update every
 * half second through the event aggregator. Handle, subscribed in the constructor, purges messages
 * older than AnimationDuration and reschedules until none remain marked.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
    public class BannerList : IHandle<BannerList.Update>
    {
        /// <summary>
        /// True while an update loop is scheduled, so repeated Remove calls start no extra loops.
        /// </summary>
        private bool _updateTrigger;

        public TimeSpan AnimationDuration { get; set; }

        public ObservableCollection<BannerMessage> BannerMessages { get; set; }

        public BannerList()
        {
            AnimationDuration = new TimeSpan(0, 0, 1);
            BannerMessages = new ObservableCollection<BannerMessage>();
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        public void Add(BannerMessage message)
        {
            message.ParentList = this;
            BannerMessages.Add(message);
        }

        public void Remove(BannerMessage message)
        {
            message.IsRemoving = true;
            message.TimeStamp = DateTime.Now;
            TriggerUpdate();
        }

        public void Handle(Update message)
        {
            UpdateList();
            // Forced so the running loop continues even though the flag is still set.
            TriggerUpdate(true);
        }

        public class Update
        {
        }

        [Obsolete("Use Britelio.Wpf.Application")]
        public bool InternalUiUpdate { get; set; }

        private void TriggerUpdate(bool force = false)
        {
            if (_updateTrigger && !force) return;

            _updateTrigger = true;
            if (BannerMessages.Count(m => m.IsRemoving) != 0)
            {
                Task.Run(() =>
                {
                    Thread.Sleep(500);
                    IoC.Get<IEventAggregator>()?.PublishOnUIThread(new Update());
                });
            }
            else
            {
                // Cleared only when nothing is marked, which ends the loop.
                _updateTrigger = false;
            }
        }

        public void UpdateList()
        {
            // With the default one-second duration, a message marked at time zero survives the
            // ticks near 0.5 and 1.0 seconds and is dropped on a later tick; the list is built
            // with ToList first because changing the collection while enumerating it throws.
            var toRemove = BannerMessages
                .Where(m => m.IsRemoving)
                .Select(m => new {m, alive = DateTime.Now - m.TimeStamp})
                .Where(b => b.alive > AnimationDuration)
                .Select(b => b.m)
                .ToList();
            foreach (var message in toRemove)
            {
                BannerMessages.Remove(message);
            }
        }
    }
}
