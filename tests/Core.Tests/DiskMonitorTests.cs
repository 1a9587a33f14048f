/*
 * Tests DiskMonitor: the text it makes of byte counts.
 */
using System.Globalization;
using Core.Utils;

namespace Core.Tests;

public class DiskMonitorTests
{
    [Fact]
    public void FormatBytes_ScalesUpToTerabytes()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("512 B", DiskMonitor.FormatBytes(512));
        Assert.Equal("1.5 KB", DiskMonitor.FormatBytes(1536));
        Assert.Equal("2048 TB", DiskMonitor.FormatBytes(2048L << 40));
    }
}
