// Stand-in for Prism.Events: an event aggregator whose PubSubEvent<T> calls its subscribers on Publish.
namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public sealed class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private sealed record Subscription(SubscriptionToken Token, Action<TPayload> Action, ThreadOption ThreadOption,
            Predicate<TPayload> Filter, SynchronizationContext Context);

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
            => Subscribe(action, ThreadOption.PublisherThread, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
            => Subscribe(action, threadOption, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
            => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        // Subscribers are held strongly whatever keepSubscriberReferenceAlive says.
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            ArgumentNullException.ThrowIfNull(action);
            var token = new SubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add(new Subscription(token, action, threadOption, filter,
                    threadOption == ThreadOption.UIThread ? SynchronizationContext.Current : null));
            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(x => x.Token == token);
        }

        /// <summary>
        /// This stub removes every subscription holding that delegate, while Prism's PubSubEvent
        /// removes only the first one that matches.
        /// </summary>
        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(x => x.Action == subscriber);
        }

        public bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
                return _subscriptions.Any(x => x.Token == token);
        }

        public void Publish(TPayload payload)
        {
            Subscription[] subscriptions;
            lock (_subscriptions)
                subscriptions = _subscriptions.ToArray();
            foreach (var subscription in subscriptions)
            {
                if (subscription.Filter != null && !subscription.Filter(payload))
                    continue;
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => subscription.Action(payload));
                        break;
                    // A UIThread subscriber here posts to the SynchronizationContext that was
                    // current when it subscribed, whereas Prism posts to the context its
                    // EventAggregator captured when it was created.
                    case ThreadOption.UIThread when subscription.Context != null:
                        subscription.Context.Post(_ => subscription.Action(payload), null);
                        break;
                    default:
                        subscription.Action(payload);
                        break;
                }
            }
        }
    }
}
