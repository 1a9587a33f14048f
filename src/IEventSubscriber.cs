namespace Core;

/// <summary>
///     事件订阅者接口
///     提供对事件中心的简便访问
/// </summary>
public interface IEventSubscriber : IDisposable
{
    /// <summary>
    ///     订阅事件
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="handler">事件处理方法</param>
    void Subscribe(string eventName, Action<object?> handler, bool multiple = true);

    /// <summary>
    ///     一次性订阅事件（只处理一次）
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="handler">事件处理方法</param>
    void Once(string eventName, Action<object?> handler);

    /// <summary>
    ///     取消订阅
    /// </summary>
    /// <param name="eventName">事件名称</param>
    void Unsubscribe(string eventName);

    /// <summary>
    ///     清除本订阅者的所有订阅
    /// </summary>
    void Clear();
}
