/*
 * Runs caller code inside try/catch wrappers that turn exceptions into a boolean or a fallback
 * value, and routes every caught exception, with a message, to the static GlobalExceptionHandler
 * event. The sync, async, void and value-returning variants share one shape: check for a null
 * delegate, run it, report through HandleException, then either rethrow or return the failure
 * result. With no subscribers, errors are swallowed unless rethrow is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
    /// <summary>
    /// 异常处理工具类，提供全局异常管理和安全的方法执行包装器
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// 全局异常发生时触发的事件，参数包括异常对象和附加的错误信息
        /// </summary>
        public static event Action<Exception, string>? GlobalExceptionHandler;

        /// <summary>
        /// 执行一个无返回值的方法，并在发生异常时捕获和处理异常
        /// </summary>
        /// <param name="action">要执行的方法</param>
        /// <param name="errorMessage">可选的错误描述信息，用于日志或通知等</param>
        /// <param name="rethrow">是否在捕获异常后重新抛出</param>
        /// <returns>如果方法成功执行则返回 true，发生异常返回 false</returns>
        public static bool Try(Action action, string errorMessage = "操作执行异常", bool rethrow = false)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));

            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                // Subscribers run synchronously before the rethrow decision; an exception thrown
                // by a subscriber replaces the original one.
                HandleException(ex, errorMessage);
                // A bare throw keeps the original stack trace.
                if (rethrow) throw;
                return false;
            }
        }

        /// <summary>
        /// 执行一个有返回值的方法，并在发生异常时捕获和处理异常
        /// </summary>
        /// <typeparam name="T">方法的返回值类型</typeparam>
        /// <param name="func">要执行的方法</param>
        /// <param name="defaultValue">发生异常时返回的默认值</param>
        /// <param name="errorMessage">可选的错误描述信息，用于日志或通知等</param>
        /// <param name="rethrow">是否在捕获异常后重新抛出</param>
        /// <returns>方法的返回值，如果发生异常则返回默认值</returns>
        public static T? Try<T>(Func<T?> func, T? defaultValue = default(T), string errorMessage = "操作执行异常", bool rethrow = false)
        {
            if (func == null) throw new ArgumentNullException(nameof(func));

            try
            {
                return func();
            }
            catch (Exception ex)
            {
                HandleException(ex, errorMessage);
                if (rethrow) throw;
                // With the default defaultValue, a failure returns default(T), the same as a func
                // that legitimately returned it, so the result alone does not show which happened.
                return defaultValue;
            }
        }

        /// <summary>
        /// 异步执行一个无返回值的方法，并在发生异常时捕获和处理异常
        /// </summary>
        /// <param name="task">要异步执行的方法</param>
        /// <param name="errorMessage">可选的错误描述信息，用于日志或通知等</param>
        /// <param name="rethrow">是否在捕获异常后重新抛出</param>
        /// <param name="cancellationToken">用于取消操作的 CancellationToken</param>
        /// <returns>如果方法成功执行则返回 true，发生异常返回 false</returns>
        public static async Task<bool> TryAsync(Func<CancellationToken, Task> task, string errorMessage = "异步操作执行异常", bool rethrow = false, CancellationToken cancellationToken = default)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));

            try
            {
                // The token is handed to the delegate; whether the work stops early depends on the
                // delegate observing it.
                await task(cancellationToken);
                return true;
            }
            catch (OperationCanceledException ex) when (cancellationToken.IsCancellationRequested)
            {
                HandleException(ex, "操作已取消");
                if (rethrow) throw;
                return false;
            }
            catch (Exception ex)
            {
                HandleException(ex, errorMessage);
                if (rethrow) throw;
                return false;
            }
        }

        /// <summary>
        /// 异步执行一个有返回值的方法，并在发生异常时捕获和处理异常
        /// </summary>
        /// <typeparam name="T">方法的返回值类型</typeparam>
        /// <param name="task">要异步执行的方法</param>
        /// <param name="defaultValue">发生异常时返回的默认值</param>
        /// <param name="errorMessage">可选的错误描述信息，用于日志或通知等</param>
        /// <param name="rethrow">是否在捕获异常后重新抛出</param>
        /// <param name="cancellationToken">用于取消操作的 CancellationToken</param>
        /// <returns>方法的返回值，如果发生异常则返回默认值</returns>
        public static async Task<T?> TryAsync<T>(Func<CancellationToken, Task<T?>> task, T? defaultValue = default(T), string errorMessage = "异步操作执行异常", bool rethrow = false, CancellationToken cancellationToken = default)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));

            try
            {
                // Awaiting inside the try makes faults of the returned task land in the catch
                // blocks below.
                return await task(cancellationToken);
            }
            catch (OperationCanceledException ex) when (cancellationToken.IsCancellationRequested)
            {
                HandleException(ex, "操作已取消");
                if (rethrow) throw;
                return defaultValue;
            }
            catch (Exception ex)
            {
                HandleException(ex, errorMessage);
                if (rethrow) throw;
                return defaultValue;
            }
        }

        /// <summary>
        /// 统一异常处理逻辑
        /// </summary>
        /// <param name="exception">异常对象</param>
        /// <param name="errorMessage">可选的错误描述信息</param>
        private static void HandleException(Exception exception, string errorMessage)
        {
            // The event is static, so subscribers are shared across the whole process and stay
            // attached until removed.
            GlobalExceptionHandler?.Invoke(exception, errorMessage);
        }
    }
}
