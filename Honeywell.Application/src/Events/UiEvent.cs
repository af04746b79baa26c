/*
 * Base for events sent through the container's event aggregator to the UI thread. A background
 * thread queues the event asynchronously without waiting; any other thread uses the synchronous
 * PublishOnUIThread.
 */
using System.Threading;
using Caliburn.Micro;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Events
{
    public abstract class UiEvent : IEvent
    {
        public virtual void Publish()
        {
            var currentThread = Thread.CurrentThread;
            if (currentThread.IsBackground)
            {
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(this);
            }
            else
            {
                IoC.Get<IEventAggregator>().PublishOnUIThread(this);
            }
        }
    }
}
