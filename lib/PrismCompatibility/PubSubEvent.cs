/*
 * Delivers a payload to subscribers in the order they subscribed, each through its own optional
 * filter and thread option. Subscribe stores the action with its option and filter, plus the
 * synchronization context current at that moment when the option is UIThread. Publish copies the
 * list under the lock and calls the subscribers outside it. Unsubscribe removes entries by
 * delegate or by token, and every access to the list takes the same lock.
 */
using System.Threading;

namespace PrismCompatibility
{
    /// <summary>
    /// Base of all events kept by an <see cref="IEventAggregator"/>.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event with a payload: subscribers are called in subscription order on each Publish.
    /// Subscribers are held strongly; the aggregator lives as long as its lifetime scope, and the
    /// subscribing services with it.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Guarded by locking on itself; Publish iterates over a copy, never over this list.
        /// </summary>
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, Predicate<TPayload> filter)
        {
            // A null action throws here instead of failing later inside Publish.
            ArgumentNullException.ThrowIfNull(action);
            // The context is taken now, on the subscribing thread; a UIThread subscriber added
            // from a thread without a context runs synchronously in Publish.
            var subscription = new Subscription(action, threadOption, filter,
                threadOption == ThreadOption.UIThread ? SynchronizationContext.Current : null);
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscriptions)
            {
                // Delegate equality compares target and method, so every subscription of that
                // action is removed, duplicates included.
                _subscriptions.RemoveAll(x => x.Action == action);
            }
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                // Each subscription has its own token object, so only that one subscription is
                // removed.
                _subscriptions.RemoveAll(x => x.Token == token);
            }
        }

        public bool Contains(Action<TPayload> action)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(x => x.Action == action);
            }
        }

        public void Publish(TPayload payload)
        {
            // A copy, so a subscriber may subscribe or unsubscribe while being called.
            Subscription[] subscriptions;
            lock (_subscriptions)
            {
                subscriptions = _subscriptions.ToArray();
            }

            foreach (var subscription in subscriptions)
            {
                // The filter runs on the publishing thread, before any dispatch.
                if (subscription.Filter != null && !subscription.Filter(payload))
                {
                    continue;
                }

                switch (subscription.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        // Publish does not wait, and an exception in the action stays in the task
                        // without reaching the publisher.
                        Task.Run(() => subscription.Action(payload));
                        break;
                    case ThreadOption.UIThread when subscription.Context != null:
                        // Post queues the call and returns at once.
                        subscription.Context.Post(_ => subscription.Action(payload), null);
                        break;
                    default:
                        // Runs inline; an exception here leaves Publish and skips the remaining
                        // subscribers.
                        subscription.Action(payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            public Subscription(Action<TPayload> action, ThreadOption threadOption, Predicate<TPayload> filter, SynchronizationContext context)
            {
                Action = action;
                ThreadOption = threadOption;
                Filter = filter;
                Context = context;
            }

            public Action<TPayload> Action { get; }
            public ThreadOption ThreadOption { get; }
            public Predicate<TPayload> Filter { get; }
            public SynchronizationContext Context { get; }
            public SubscriptionToken Token { get; } = new SubscriptionToken();
        }
    }

    /// <summary>
    /// Identifies one subscription, to unsubscribe it.
    /// </summary>
    public sealed class SubscriptionToken
    {
    }
}
