namespace Core;

/// <summary>
///     事件中心接口
///     负责全局事件的管理和分发
/// </summary>
public interface IEventCenter : IDisposable
{
    /// <summary>
    ///     事件处理超时时间（毫秒）
    /// </summary>
    int ExecutionTimeoutMs { get; set; }

    /// <summary>
    ///     订阅事件
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="handler">事件处理程序</param>
    /// <param name="priority">优先级，值越大越先执行</param>
    /// <returns>订阅标识符</returns>
    Guid Subscribe(string eventName, Action<object?> handler, int priority = 0);

    /// <summary>
    ///     取消订阅
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="subscriberId">订阅标识符</param>
    /// <returns>取消订阅是否成功</returns>
    bool Unsubscribe(string eventName, Guid subscriberId);

    /// <summary>
    ///     清除指定事件的所有订阅
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <returns>操作是否成功</returns>
    bool ClearEvent(string eventName);

    /// <summary>
    ///     发布事件（异步执行）
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="eventArgs">事件参数</param>
    void Publish(string eventName, object eventArgs, bool sync = false);

    /// <summary>
    ///     异步发布事件（等待所有处理程序完成）
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="eventArgs">事件参数</param>
    Task PublishAsync(string eventName, object? eventArgs);

    /// <summary>
    ///     获取指定事件的订阅者数量
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <returns>订阅者数量</returns>
    int GetSubscriberCount(string eventName);

    /// <summary>
    ///     检查事件是否存在订阅
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <returns>是否存在订阅</returns>
    bool HasSubscribers(string eventName);
}
