/*
 * Wraps tasks with a timeout race, an await that swallows exceptions, and retry with exponential
 * back-off. The timeout overloads race the task against a Task.Delay tied to a linked token source
 * and cancel that delay once the task wins. RetryAsync calls a caller-supplied factory again after
 * each failure, passing the same token every time. None of these helpers cancels the wrapped work
 * itself.
 */
using System.Threading;

namespace Core.Extensions;

public static class TaskExtensions
{
    /// <summary>
    ///     为任务添加超时功能
    /// </summary>
    /// <typeparam name="T">任务返回类型</typeparam>
    /// <param name="task">要添加超时的任务</param>
    /// <param name="timeoutMs">超时时间(毫秒)</param>
    /// <param name="cancellationToken">可选的取消标记</param>
    /// <returns>原始任务的结果</returns>
    /// <exception cref="TimeoutException">操作超时时抛出</exception>
    public static async Task<T> TimeoutAfter<T>(this Task<T> task, int timeoutMs,
        CancellationToken cancellationToken = default)
    {
        using var timeoutCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        var timeoutTask = Task.Delay(timeoutMs, timeoutCancellationTokenSource.Token);
        // On timeout only the wait is abandoned; the original task keeps running and its later
        // result or exception is not observed here.
        var completedTask = await Task.WhenAny(task, timeoutTask);

        if (completedTask == timeoutTask)
        {
            throw new TimeoutException($"操作超时，超过了 {timeoutMs} 毫秒");
        }

        // Stops the pending delay timer once the task has won the race.
        timeoutCancellationTokenSource.Cancel();
        // The task has already finished, so this returns its result or rethrows its own exception
        // without waiting.
        return await task;
    }

    /// <summary>
    ///     为无返回值的任务添加超时功能
    /// </summary>
    /// <param name="task">要添加超时的任务</param>
    /// <param name="timeoutMs">超时时间(毫秒)</param>
    /// <param name="cancellationToken">可选的取消标记</param>
    /// <returns>表示异步操作的任务</returns>
    /// <exception cref="TimeoutException">操作超时时抛出</exception>
    public static async Task TimeoutAfter(this Task task, int timeoutMs, CancellationToken cancellationToken = default)
    {
        using var timeoutCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        var timeoutTask = Task.Delay(timeoutMs, timeoutCancellationTokenSource.Token);
        var completedTask = await Task.WhenAny(task, timeoutTask);

        if (completedTask == timeoutTask)
        {
            throw new TimeoutException($"操作超时，超过了 {timeoutMs} 毫秒");
        }

        timeoutCancellationTokenSource.Cancel();
        await task;
    }

    /// <summary>
    ///     安全地等待任务完成，捕获异常并返回默认值
    /// </summary>
    /// <typeparam name="T">任务返回类型</typeparam>
    /// <param name="task">要等待的任务</param>
    /// <param name="defaultValue">发生异常时返回的默认值</param>
    /// <param name="onException">异常处理回调</param>
    /// <returns>原始任务的结果，若发生异常则返回默认值</returns>
    public static async Task<T> SafeAwait<T>(this Task<T> task, T defaultValue = default,
        Action<Exception>? onException = null)
    {
        try
        {
            // Every exception is caught, cancellation included, and onException runs before
            // defaultValue is returned.
            return await task;
        }
        catch (Exception ex)
        {
            onException?.Invoke(ex);
            return defaultValue;
        }
    }

    /// <summary>
    ///     重试执行异步操作
    /// </summary>
    /// <typeparam name="T">操作返回类型</typeparam>
    /// <param name="func">要重试的异步操作</param>
    /// <param name="retryCount">最大重试次数</param>
    /// <param name="retryDelayMs">重试间隔(毫秒)</param>
    /// <param name="shouldRetry">确定是否应该重试的委托</param>
    /// <param name="cancellationToken">可选的取消标记</param>
    /// <returns>操作的结果</returns>
    public static async Task<T> RetryAsync<T>(
        Func<CancellationToken, Task<T>> func,
        int retryCount = 3,
        int retryDelayMs = 200,
        Func<Exception, bool>? shouldRetry = null,
        CancellationToken cancellationToken = default)
    {
        if (func == null) throw new ArgumentNullException(nameof(func));
        shouldRetry ??= _ => true;

        Exception? lastException = null;

        // Makes up to retryCount + 1 attempts, so the default of 3 allows four calls in all.
        for (var i = 0; i <= retryCount; i++)
        {
            try
            {
                // The catch filter leaves the exception uncaught on the final attempt or when
                // shouldRetry returns false, so it reaches the caller unchanged.
                return await func(cancellationToken);
            }
            catch (Exception ex) when (i < retryCount && shouldRetry(ex))
            {
                lastException = ex;
                // The wait doubles per attempt: with retryDelayMs = 200 the waits are 200, 400 and
                // 800 ms; cancelling the token during a wait ends the loop with a cancellation
                // exception.
                await Task.Delay(retryDelayMs * (int)Math.Pow(2, i), cancellationToken); // 指数退避
            }
        }

        throw new AggregateException($"在 {retryCount} 次重试后操作仍然失败", lastException!);
    }
}
