/*
 * A subscriber's easy access to an event center. It keeps the ids of its own subscriptions by
 * event name, so it can remove them per event or all at once without touching anyone else's.
 * A Once subscription removes itself on the first publish that reaches it.
 */
namespace Core;

/// <summary>
///     事件订阅者
///     记录自己的订阅，便于按事件或一次性取消
/// </summary>
public class EventSubscriber : IEventSubscriber
{
    private readonly IEventCenter _eventCenter;
    private readonly object _lock = new();
    private readonly Dictionary<string, List<Guid>> _subscriptions = new();

    /// <summary>
    ///     创建订阅者
    /// </summary>
    /// <param name="eventCenter">订阅所经由的事件中心</param>
    public EventSubscriber(IEventCenter eventCenter)
    {
        ArgumentNullException.ThrowIfNull(eventCenter);
        _eventCenter = eventCenter;
    }

    /// <inheritdoc />
    public void Subscribe(string eventName, Action<object?> handler, bool multiple = true)
    {
        lock (_lock)
        {
            var ids = IdsOf(eventName);
            if (!multiple && ids.Count > 0)
                return;
            ids.Add(_eventCenter.Subscribe(eventName, handler));
        }
    }

    /// <inheritdoc />
    public void Once(string eventName, Action<object?> handler)
    {
        var handled = 0;
        var id = Guid.Empty;
        lock (_lock)
        {
            id = _eventCenter.Subscribe(eventName, args =>
            {
                // Only the first publish to get here runs the handler; a racing one returns.
                if (Interlocked.Exchange(ref handled, 1) == 1)
                    return;
                // The lock also waits until id has been assigned.
                lock (_lock)
                {
                    IdsOf(eventName).Remove(id);
                    _eventCenter.Unsubscribe(eventName, id);
                }
                handler(args);
            });
            IdsOf(eventName).Add(id);
        }
    }

    /// <inheritdoc />
    public void Unsubscribe(string eventName)
    {
        lock (_lock)
        {
            if (!_subscriptions.Remove(eventName, out var ids))
                return;
            foreach (var id in ids)
                _eventCenter.Unsubscribe(eventName, id);
        }
    }

    /// <inheritdoc />
    public void Clear()
    {
        lock (_lock)
        {
            foreach (var eventName in _subscriptions.Keys.ToList())
                Unsubscribe(eventName);
        }
    }

    /// <summary>
    ///     取消本订阅者的所有订阅
    /// </summary>
    public void Dispose() => Clear();

    private List<Guid> IdsOf(string eventName)
    {
        if (!_subscriptions.TryGetValue(eventName, out var ids))
            _subscriptions[eventName] = ids = new List<Guid>();
        return ids;
    }
}
