/*
 * Keeps a bounded list of notification messages and removes them in two timed phases. Add stamps
 * and appends a message. Remove only marks a message as removing and restamps it. Actual removal
 * happens in UpdateList, driven by a loop: TriggerUpdate publishes an Update event through the
 * event aggregator after 150 ms. Handle runs UpdateList and schedules the next round, until the
 * list is empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;

namespace Honeywell.Style.UiModel
{
	public class NotificationList: IHandle<NotificationList.Update>
	{
		/// <summary>
		/// True while an update round is pending, so Add and Remove do not start a second loop.
		/// </summary>
		private bool _updateTrigger;

		public TimeSpan KeepAlive { get; set; }
		public TimeSpan FadingTime { get; set; }

		public int MaximumNotifications { get; set; }

		public ObservableCollection<NotificationMessage> NotificationMessages { get; set; }

		[Obsolete("Use Britelio.Wpf.Application")]
		public bool InternalUiUpdate { get; set; }

		public NotificationList()
		{
			KeepAlive = new TimeSpan(0, 0, 5);
			FadingTime = new TimeSpan(0, 0, 0, 0, 250);

			NotificationMessages = new ObservableCollection<NotificationMessage>();
			MaximumNotifications = 5;
			IoC.Get<IEventAggregator>().Subscribe(this);
		}

		public void Add(NotificationMessage message)
		{
			// Drops only the first, oldest message, so one Add removes at most one message.
			if (NotificationMessages.Count >= MaximumNotifications)
			{
				NotificationMessages.RemoveAt(0);
			}

			message.TimeStamp = DateTime.Now;
			NotificationMessages.Add(message);
			TriggerUpdate();
		}

		public void Remove(NotificationMessage message)
		{
			message.IsRemoving = true;
			message.TimeStamp = DateTime.Now;
			TriggerUpdate();
		}

		public void Handle(Update message)
		{
			UpdateList();
			// Force bypasses the pending flag, which stays set while the loop is running.
			TriggerUpdate(true);
		}

		public class Update
		{
		}

		public void UpdateList()
		{
			// First phase: messages older than KeepAlive are marked as removing and restamped,
			// which starts their fade timer.
			var list = NotificationMessages.Select(m => new { m, alive = DateTime.Now - m.TimeStamp }).Where(b => b.alive > KeepAlive && !b.m.IsRemoving).Select(b => b.m).ToList();

			foreach (var notificationMessage in list)
			{
				notificationMessage.IsRemoving = true;
				notificationMessage.TimeStamp = DateTime.Now;
			}

			// Second phase: messages marked as removing for longer than FadingTime leave the
			// collection. With the defaults, a message lasts about 5 s plus 250 ms, checked every
			// 150 ms.
			var listOfRemove =
				NotificationMessages.Select(m => new { m, animate = DateTime.Now - m.TimeStamp }).Where(b => b.m.IsRemoving && b.animate > FadingTime).Select(b => b.m).ToList();

			foreach (var notificationMessage in listOfRemove)
			{
				NotificationMessages.Remove(notificationMessage);
			}
		}

		private void TriggerUpdate(bool force = false)
		{
			if (_updateTrigger && !force)
			{
				return;
			}

			_updateTrigger = true;

			// An empty list ends the loop and clears the flag, so the next Add starts a new loop.
			if (NotificationMessages.Count == 0)
			{
				_updateTrigger = false;
				return;
			}

			System.Threading.Tasks.Task.Run(() =>
			{
				System.Threading.Thread.Sleep(150);
				IoC.Get<IEventAggregator>()?.PublishOnUIThread(new Update());
			});
		}
	}
}
