/*
 * Keeps one event object per event type in a dictionary. The first GetEvent for a type builds it
 * with new(), and later calls return that same object. The lock ensures that concurrent first
 * calls for a type all receive the same instance.
 */
namespace PrismCompatibility
{
    /// <summary>
    /// Hands out one event instance per event type, so publishers and subscribers meet.
    /// </summary>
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
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
