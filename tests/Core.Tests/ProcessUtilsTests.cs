/*
 * Tests ProcessUtils against programs of the tests' own: a copy of the system's sleep program under
 * a unique name of at most 15 characters, so that no other process shares the name. Each started
 * copy is ended by its id at the end of the test.
 */
using System.Diagnostics;
using Core.Utils;

namespace Core.Tests;

public class ProcessUtilsTests
{
    private static string CopyOfSleep()
    {
        var path = Path.Combine(Path.GetTempPath(), "cs" + Guid.NewGuid().ToString("N")[..10]);
        File.Copy("/bin/sleep", path);
        return path;
    }

    private static void EndAll(string path)
    {
        foreach (var process in Process.GetProcessesByName(Path.GetFileName(path)))
        {
            using var byId = Process.GetProcessById(process.Id);
            byId.Kill();
            byId.WaitForExit();
        }
        File.Delete(path);
    }

    [Fact]
    public void RunProcess_StartsProgramOnce()
    {
        var path = CopyOfSleep();
        var name = Path.GetFileName(path);
        try
        {
            Assert.False(ProcessUtils.IsRunning(name));
            Assert.True(ProcessUtils.RunProcess(path, "30"));
            Assert.True(ProcessUtils.IsRunning(name));
            Assert.False(ProcessUtils.RunProcess(path, "30"));
            Assert.Single(Process.GetProcessesByName(name));
        }
        finally
        {
            EndAll(path);
        }
    }

    [Fact]
    public void RunProcess_RejectsBadPaths()
    {
        Assert.False(ProcessUtils.RunProcess(Path.Combine(Path.GetTempPath(), "missing" + Guid.NewGuid().ToString("N")[..8])));
        Assert.ThrowsAny<ArgumentException>(() => ProcessUtils.RunProcess(""));
    }
}
