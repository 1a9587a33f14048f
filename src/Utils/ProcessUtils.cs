/*
 * Wraps process and service operations. It starts an executable hidden, and only if no process
 * with the same name is running. It checks whether a process name is running, adds or removes a
 * per-user Run registry entry, and blocks until a Windows service reaches Running. Failures are
 * logged through Log.Debug; some are swallowed and some rethrown, as each method shows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using Logger;

namespace Core.Utils
{
    /// <summary>
    /// 进程相关工具类，提供进程操作的相关方法。
    /// </summary>
    public static class ProcessUtils
    {
        /// <summary>
        /// 进程启动功能，不创建窗口，如果进程已经在运行，则不启动新进程。
        /// </summary>
        /// <param name="processPath">进程文件路径</param>
        /// <param name="arguments">启动参数</param>
        /// <returns>如果进程启动成功返回 true，否则返回 false</returns>
        public static bool RunProcess(string processPath, string arguments = "")
        {
            ArgumentException.ThrowIfNullOrEmpty(processPath);
            if (arguments == null)
                arguments = string.Empty;

            // 检查进程是否已经在运行
            var processName = Path.GetFileNameWithoutExtension(processPath);
            // Matching is by file name without extension, so any running process with that name,
            // even one from another folder, prevents the start.
            Process[] existingProcesses = Process.GetProcessesByName(processName);
            if (existingProcesses.Length > 0)
            {
                Log.Debug($"{processPath} 已经在运行。");
                // Here false means already running, the same result as a failed start, so callers
                // cannot tell the two apart from the return value.
                return false;
            }

            try
            {
                // The using disposes only the Process handle; the started program keeps running
                // after the method returns.
                using var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = processPath,
                        Arguments = arguments,
                        UseShellExecute = false, // 直接启动进程，不需要 Shell
                        RedirectStandardOutput = false, // 不重定向标准输出，进程返回后仍可输出
                        CreateNoWindow = true // 不需要创建额外窗口
                    }
                };

                return process.Start(); // 启动进程
            }
            catch (Exception ex)
            {
                Log.Debug($"启动进程出错: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 判断进程是否已经在运行。
        /// </summary>
        /// <param name="processName">进程名称</param>
        /// <returns>如果进程正在运行则返回 true，否则返回 false</returns>
        public static bool IsRunning(string processName)
        {
            ArgumentException.ThrowIfNullOrEmpty(processName);
            return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>
        /// 设置进程自启动。
        /// </summary>
        /// <param name="appName">应用程序名</param>
        /// <param name="appPath">应用程序路径</param>
        /// <param name="enable">是否启用自启动</param>
        public static void SetAutoStart(string appName, string appPath, bool enable)
        {
            ArgumentException.ThrowIfNullOrEmpty(appName);
            ArgumentException.ThrowIfNullOrEmpty(appPath);

            try
            {
                // 如果你只为当前用户设置自启动，写入 HKEY_CURRENT_USER 是安全的。
                using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                // OpenSubKey returns null when the Run key does not exist; nothing is written
                // then, and the caller gets no sign of it beyond the log.
                if (key == null)
                {
                    Log.Debug("无法访问注册表启动项。");
                    return;
                }

                // write "xxx" -> "Target Path" into registry
                if (enable)
                {
                    // The path is wrapped in quotes so a path with spaces is read as one program;
                    // an existing value under appName is overwritten.
                    key.SetValue(appName, $"\"{appPath}\""); // 添加自启动
                    Log.Debug($"已为 {appName} 设置自启动。");
                }
                else
                {
                    // Deletes only when the value exists, since DeleteValue throws on a missing
                    // name.
                    if (key.GetValue(appName) != null)
                    {
                        key.DeleteValue(appName); // 删除自启动
                        Log.Debug($"已移除 {appName} 的自启动设置。");
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Debug($"无权限修改注册表: {ex.Message}");
                // Permission errors are logged and passed up, while all other failures end with
                // only a log line.
                throw;
            }
            catch (Exception ex)
            {
                Log.Debug($"设置自启动失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 等待服务启动完成
        /// </summary>
        /// <param name="serviceName">服务名称</param>
        /// <param name="timeout">超时时间</param>
        /// <exception cref="ArgumentNullException">服务名称为空时抛出异常</exception>
        /// <exception cref="ArgumentOutOfRangeException">超时时间无效时抛出异常</exception>
        /// <exception cref="TimeoutException">服务在指定时间内未启动时抛出异常</exception>
        public static void WaitForService(string serviceName, TimeSpan timeout)
        {
            ArgumentException.ThrowIfNullOrEmpty(serviceName);

            if (timeout <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(timeout), "超时时间必须大于零。");

            using ServiceController service = new(serviceName);
            DateTime startTime = DateTime.Now;

            try
            {
                // Status is cached, so the Refresh after each sleep is what lets the loop see
                // changes. A service name that does not exist makes Status throw, and that
                // exception is logged and rethrown.
                while (service.Status != ServiceControllerStatus.Running)
                {
                    // The elapsed check runs before each sleep: with a 5 second timeout the status
                    // is checked at about 0, 1, through 6 seconds, and the exception comes near 6
                    // seconds.
                    if (DateTime.Now - startTime > timeout)
                    {
                        throw new TimeoutException($"服务 {serviceName} 未能在 {timeout.TotalSeconds} 秒内启动。");
                    }

                    Log.Debug($"等待 {serviceName} 启动... 当前状态: {service.Status}");
                    System.Threading.Thread.Sleep(1000); // 每秒检查一次服务状态
                    service.Refresh(); // 刷新服务状态
                }
                Log.Debug($"服务 {serviceName} 已启动。");
            }
            catch (Exception ex)
            {
                Log.Debug($"无法等待服务启动: {ex.Message}");
                throw; // 重新抛出异常
            }
        }

    }
}
