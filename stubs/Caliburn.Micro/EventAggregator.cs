// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Caliburn.Micro
{
    /// <summary>
    /// Implemented by a subscriber for every message type it handles.
    /// </summary>
    public interface IHandle<TMessage>
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);

        void Unsubscribe(object subscriber);

        /// <summary>
        /// Delivers the message to every subscriber with a handler for its type or a base type;
        /// marshal runs the delivery (for instance on the UI thread).
        /// </summary>
        void Publish(object message, Action<Action> marshal);
    }

    /// <summary>
    /// Subscribers are held weakly, so a subscriber that is no longer used elsewhere drops out.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference> _subscribers = new List<WeakReference>();

        public void Subscribe(object subscriber)
        {
            lock (_subscribers)
            {
                if (_subscribers.Any(s => ReferenceEquals(s.Target, subscriber)))
                    return;
                _subscribers.Add(new WeakReference(subscriber));
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => ReferenceEquals(s.Target, subscriber));
            }
        }

        public void Publish(object message, Action<Action> marshal)
        {
            List<object> targets;
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => !s.IsAlive);
                targets = _subscribers.Select(s => s.Target).Where(t => t != null).ToList();
            }

            marshal(() =>
            {
                foreach (var target in targets)
                {
                    Deliver(target, message);
                }
            });
        }

        private static void Deliver(object subscriber, object message)
        {
            var messageType = message.GetType();
            var handlers = subscriber.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                            && i.GetGenericArguments()[0].IsAssignableFrom(messageType));
            foreach (var handler in handlers)
            {
                try
                {
                    handler.GetMethod("Handle").Invoke(subscriber, new[] { message });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public static class EventAggregatorExtensions
    {
        /// <summary>
        /// Delivers on the UI thread of the running application and waits; with no application,
        /// on the calling thread.
        /// </summary>
        public static void PublishOnUIThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.Publish(message, UiThread.Invoke);
        }

        /// <summary>
        /// Queues the delivery on the UI thread of the running application; with no application,
        /// delivers on the calling thread.
        /// </summary>
        public static Task PublishOnUIThreadAsync(this IEventAggregator eventAggregator, object message)
        {
            var done = new TaskCompletionSource<object>();
            eventAggregator.Publish(message, action => UiThread.BeginInvoke(() =>
            {
                try
                {
                    action();
                    done.SetResult(null);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }));
            return done.Task;
        }
    }
}
