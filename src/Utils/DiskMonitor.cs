/*
 * Watches one drive's free space on a background loop and raises OnWarning with the current free
 * percentage whenever it falls below RemainingSpacePercent. The constructor checks that the drive
 * exists. StartWatch runs MonitorLoopAsync with the token of the shared CancellationTokenSource,
 * and StopWatch cancels that source and swaps in a fresh one so the monitor can be started again.
 * Dispose stops the loop and blocks further starts. Static helpers give the free space of any
 * drive as a readable string.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
    /// <summary>
    /// 磁盘空间监控，提供磁盘空间检查和监控警告
    /// </summary>
    public class DiskMonitor : IDisposable
    {
        private readonly char _drive;
        private readonly int _interval; // in seconds
        private CancellationTokenSource _cts;
        private bool _isDisposed;

        public string Drive => $"{_drive}:\\";
        public event EventHandler<double>? OnWarning;
        public (long FreeSpaceInBytes, double FreeSpacePercent) FreeSpace => GetDiskFreeSpace();
        /// <summary>
        /// Threshold in percent, read on every check, so changing it while the loop runs takes
        /// effect on the next tick.
        /// </summary>
        public double RemainingSpacePercent { get; set; } = 20.0;

        /// <summary>
        /// 创建磁盘监控实例
        /// </summary>
        /// <param name="drive">磁盘盘符，例如 C</param>
        /// <param name="interval">监控间隔（秒）</param>
        /// <exception cref="ArgumentException">磁盘盘符或间隔无效时抛出异常</exception>
        public DiskMonitor(char drive = 'C', int interval = 60)
        {
            drive = char.ToUpper(drive);
            // Drive names from GetDrives look like "C:\", so the prefix test confirms the letter
            // exists only at construction time; a drive removed later makes each check log an
            // error and report no warning.
            if (!char.IsLetter(drive) || !DriveInfo.GetDrives().Any(d => d.Name.StartsWith($"{drive}:")))
                throw new ArgumentException($"Invalid drive letter: {drive}", nameof(drive));

            if (interval <= 0)
                throw new ArgumentException("Interval must be greater than 0.", nameof(interval));

            _drive = drive;
            _interval = interval;
            _cts = new CancellationTokenSource();
        }

        /// <summary>
        /// 启动磁盘监控
        /// </summary>
        public void StartWatch()
        {
            if (_isDisposed)
                throw new ObjectDisposedException(nameof(DiskMonitor));

            if (_cts.IsCancellationRequested)
                throw new InvalidOperationException("Disk monitor is already stopped or cancelled.");

            var token = _cts.Token;
            Task.Run(async () => await MonitorLoopAsync(token), token);
        }

        /// <summary>
        /// 停止磁盘监控
        /// </summary>
        public void StopWatch()
        {
            if (!_isDisposed && !_cts.IsCancellationRequested)
            {
                _cts.Cancel();
                _cts.Dispose();
                // A fresh source is put in place so a later StartWatch passes the cancellation
                // check and can run a new loop.
                _cts = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// 获取磁盘剩余空间
        /// </summary>
        /// <returns>剩余空间的字节数和占比</returns>
        public (long FreeSpaceInBytes, double FreeSpacePercent) GetDiskFreeSpace()
        {
            var drive = new DriveInfo(Drive);
            long freeSpaceInBytes = drive.AvailableFreeSpace;
            // Multiplying by 100.0 first keeps the division in double: 50 GB free of 250 GB gives
            // 20.0, which equals the default threshold and so does not warn.
            double freeSpacePercent = freeSpaceInBytes * 100.0 / drive.TotalSize;

            return (freeSpaceInBytes, freeSpacePercent);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // StopWatch leaves a fresh source behind, which is disposed here; the flag then
                // makes StartWatch throw.
                StopWatch();
                _cts.Dispose();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// 磁盘监控主循环
        /// </summary>
        private async Task MonitorLoopAsync(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (MonitorDiskSpace())
                    {
                        // Free space is read a second time here, so the reported percent can
                        // differ slightly from the value that triggered the warning. A handler
                        // that throws ends the loop through the general catch below.
                        OnWarning?.Invoke(this, GetDiskFreeSpace().FreeSpacePercent);
                    }

                    // Interval is in seconds, so 60 becomes 60000 ms; cancelling the token throws
                    // out of the delay, which ends the loop quietly.
                    await Task.Delay(_interval * 1000, cancellationToken);
                }
            }
            catch (OperationCanceledException) { /* 忽略取消异常 */ }
            catch (Exception ex)
            {
                Console.WriteLine("Disk monitoring failed: " + ex.Message);
            }
        }

        /// <summary>
        /// 监控磁盘空间是否低于指定阈值
        /// </summary>
        /// <returns>如果磁盘空间低于阈值则返回 true，否则返回 false</returns>
        private bool MonitorDiskSpace()
        {
            try
            {
                return GetDiskFreeSpace().FreeSpacePercent < RemainingSpacePercent;
            }
            catch (Exception ex)
            {
                // Read errors, such as a drive that is not ready, are logged and treated as no
                // warning, so the loop keeps running.
                Console.WriteLine("Error checking disk space: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 获取磁盘剩余空间
        /// </summary>
        /// <param name="disk">磁盘盘符，例如 C</param>
        /// <param name="includePercent">是否包含百分比</param>
        /// <returns>剩余空间的字符串表示</returns>
        public static string GetDiskSpace(string disk = "C", bool includePercent = false)
        {
            var drive = new DriveInfo(disk);
            long freeSpaceInBytes = drive.AvailableFreeSpace;
            long totalSpaceInBytes = drive.TotalSize;
            double freeSpacePercentage = (double)freeSpaceInBytes / totalSpaceInBytes * 100;

            string percent = includePercent ? "(" + freeSpacePercentage.ToString("0") + "%)" : "";
            return FormatBytes(freeSpaceInBytes) + percent;
        }

        /// <summary>
        /// 格式化字节大小为人类可读格式
        /// </summary>
        /// <param name="bytes">字节数</param>
        /// <returns>格式化后的字符串，例如 "1.23 GB"</returns>
        public static string FormatBytes(long bytes)
        {
            string[] suffixes = { "B", "KB", "MB", "GB", "TB" };

            double len = bytes;
            int order = 0;

            // Divides by 1024 per step and stops at TB: 1536 gives "1.5 KB", larger values stay in
            // TB, and negative values stay in B.
            while (len >= 1024 && order < suffixes.Length - 1)
            {
                order++;
                len /= 1024;
            }

            return $"{len:0.##} {suffixes[order]}"; // 格式化到两位小数
        }
    }
}
