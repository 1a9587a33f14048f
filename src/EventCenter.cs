/*
 * The library's global event center. Subscriptions are kept per event name in priority order,
 * higher first, equal priorities in the order they came, under one lock. Publishing works on a
 * copy of that list, so a handler may unsubscribe while its event is being published. Each handler
 * runs through ExceptionHandler, so one that throws or overruns is reported to
 * GlobalExceptionHandler and the next one still runs.
 */
using Core.Extensions;
using Core.Utils;

namespace Core;

/// <summary>
///     事件中心
///     按优先级依次调用订阅者，单个处理程序的异常或超时不影响其余处理程序
/// </summary>
public class EventCenter : IEventCenter
{
    private readonly object _lock = new();
    private readonly Dictionary<string, List<Subscription>> _subscriptions = new();

    private sealed record Subscription(Guid Id, Action<object?> Handler, int Priority);

    /// <inheritdoc />
    public int ExecutionTimeoutMs { get; set; } = 5000;

    /// <inheritdoc />
    public Guid Subscribe(string eventName, Action<object?> handler, int priority = 0)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(eventName);
        ArgumentNullException.ThrowIfNull(handler);

        var subscription = new Subscription(Guid.NewGuid(), handler, priority);
        lock (_lock)
        {
            if (!_subscriptions.TryGetValue(eventName, out var list))
                _subscriptions[eventName] = list = new List<Subscription>();
            // Goes after every subscription of the same or a higher priority.
            list.Insert(list.FindLastIndex(s => s.Priority >= priority) + 1, subscription);
        }
        return subscription.Id;
    }

    /// <inheritdoc />
    public bool Unsubscribe(string eventName, Guid subscriberId)
    {
        lock (_lock)
        {
            return _subscriptions.TryGetValue(eventName, out var list) && list.RemoveAll(s => s.Id == subscriberId) > 0;
        }
    }

    /// <inheritdoc />
    public bool ClearEvent(string eventName)
    {
        lock (_lock)
        {
            return _subscriptions.Remove(eventName, out var list) && list.Count > 0;
        }
    }

    /// <inheritdoc />
    public void Publish(string eventName, object eventArgs, bool sync = false)
    {
        if (!sync)
        {
            _ = PublishAsync(eventName, eventArgs);
            return;
        }

        foreach (var subscription in Snapshot(eventName))
            ExceptionHandler.Try(() => subscription.Handler(eventArgs), $"事件 {eventName} 的处理程序执行异常");
    }

    /// <inheritdoc />
    public async Task PublishAsync(string eventName, object? eventArgs)
    {
        foreach (var subscription in Snapshot(eventName))
        {
            await ExceptionHandler.TryAsync(
                _ => Task.Run(() => subscription.Handler(eventArgs)).TimeoutAfter(ExecutionTimeoutMs),
                $"事件 {eventName} 的处理程序执行异常或超时");
        }
    }

    /// <inheritdoc />
    public int GetSubscriberCount(string eventName)
    {
        lock (_lock)
        {
            return _subscriptions.TryGetValue(eventName, out var list) ? list.Count : 0;
        }
    }

    /// <inheritdoc />
    public bool HasSubscribers(string eventName) => GetSubscriberCount(eventName) > 0;

    /// <summary>
    ///     移除所有订阅
    /// </summary>
    public void Dispose()
    {
        lock (_lock)
        {
            _subscriptions.Clear();
        }
    }

    private Subscription[] Snapshot(string eventName)
    {
        lock (_lock)
        {
            return _subscriptions.TryGetValue(eventName, out var list) ? list.ToArray() : [];
        }
    }
}
