/*
 * Tests DiskMonitor: its watch over drive C, the text it makes of free space and byte counts.
 */
using System.Globalization;
using Core.Utils;

namespace Core.Tests;

public class DiskMonitorTests
{
    [Fact]
    public void FormatBytes_ScalesUpToTerabytes()
    {
        // Setting the invariant culture on this thread makes the decimal separator a dot, so "1.5
        // KB" is expected whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("512 B", DiskMonitor.FormatBytes(512));
        Assert.Equal("1.5 KB", DiskMonitor.FormatBytes(1536));
        // 2048L << 40 is 2048 × 2^40 bytes, and the expected "2048 TB" shows that TB is the
        // largest unit and larger counts stay in it.
        Assert.Equal("2048 TB", DiskMonitor.FormatBytes(2048L << 40));
    }

    [Fact]
    public async Task StartWatch_WarnsBelowThreshold()
    {
        // A threshold of 101 percent is above any free-space share, so the first check has to
        // warn; the lowercase 'c' is expected to be accepted as drive C.
        using var monitor = new DiskMonitor('c', 1) { RemainingSpacePercent = 101 };
        var warned = new TaskCompletionSource<double>();
        // TrySetResult rather than SetResult lets later warnings arrive without throwing once the
        // first has completed the task.
        monitor.OnWarning += (_, percent) => warned.TrySetResult(percent);
        monitor.StartWatch();

        // The ten-second limit turns a monitor that never warns into a failure instead of a hang.
        var percent = await warned.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.InRange(percent, 0, 100);
        // The warned percent and a fresh reading are taken at different moments, so they may
        // differ by up to one point.
        Assert.InRange(monitor.FreeSpace.FreeSpacePercent, percent - 1, percent + 1);
    }

    [Fact]
    public async Task StartWatch_QuietAtZeroAndRefusedAfterDispose()
    {
        // No free-space share can fall below 0 percent, so no warning should arrive in the half
        // second before Dispose.
        var monitor = new DiskMonitor() { RemainingSpacePercent = 0 };
        var warnings = 0;
        monitor.OnWarning += (_, _) => warnings++;
        monitor.StartWatch();
        await Task.Delay(500);
        monitor.Dispose();

        Assert.Equal(0, warnings);
        // After Dispose, StartWatch must throw; drive Z and a second argument of 0 are expected to
        // be refused at construction.
        Assert.Throws<ObjectDisposedException>(() => monitor.StartWatch());
        Assert.Throws<ArgumentException>(() => new DiskMonitor('Z'));
        Assert.Throws<ArgumentException>(() => new DiskMonitor('C', 0));
    }

    [Fact]
    public void GetDiskSpace_EndsInRoundedPercent()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Expects a size with up to two decimals, one space, a unit, then a whole percent in
        // parentheses with no space, e.g. "12.34 GB(56%)".
        Assert.Matches(@"^\d+(\.\d{1,2})? (B|KB|MB|GB|TB)\(\d{1,3}%\)$", DiskMonitor.GetDiskSpace("C", true));
    }
}
