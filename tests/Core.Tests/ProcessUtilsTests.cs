/*
 * Tests ProcessUtils against programs of the tests' own: a copy of the system's sleep or sh under a
 * unique name of at most 15 characters, so that no other process shares the name. Each started
 * copy is ended at the end of the test. The tests of one class never run in parallel,
 * so reading the log from standard output is safe here.
 */
using System.Diagnostics;
using Core.Utils;

namespace Core.Tests;

public class ProcessUtilsTests
{
    private static string CopyOf(string program)
    {
        // "cs" plus 10 hex digits makes 12 characters, which stays within the 15 characters of a
        // process name that Linux keeps, so the whole name can be found when looking up processes
        // by name.
        var path = Path.Combine(Path.GetTempPath(), "cs" + Guid.NewGuid().ToString("N")[..10]);
        File.Copy(program, path);
        return path;
    }

    private static void EndAll(string path)
    {
        // Ends every process with the copy's name, and waits for each to exit before the file is
        // deleted.
        foreach (var process in Process.GetProcessesByName(Path.GetFileName(path)))
        {
            using (process)
            {
                process.Kill();
                process.WaitForExit();
            }
        }
        File.Delete(path);
    }

    /// <summary>
    /// Captures what the action writes to Console.Out, and puts the original writer back even if
    /// the action throws.
    /// </summary>
    private static string Logged(Action action)
    {
        var original = Console.Out;
        using var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return writer.ToString();
    }

    [Fact]
    public void RunProcess_StartsProgramOnce()
    {
        var path = CopyOf("/bin/sleep");
        var name = Path.GetFileName(path);
        try
        {
            Assert.False(ProcessUtils.IsRunning(name));
            // While the copy runs, a second RunProcess of the same path returns false and starts
            // nothing, which leaves exactly one process.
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
    public void RunProcess_ProgramCanWriteAfterReturn()
    {
        var path = CopyOf("/bin/sh");
        var marker = path + ".done";
        try
        {
            // The shell sleeps 1 s, then writes and creates the marker; seeing the marker shows
            // the child goes on and can write after RunProcess has returned.
            Assert.True(ProcessUtils.RunProcess(path, $"-c \"sleep 1; echo out && touch {marker}\""));
            Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), TimeSpan.FromSeconds(10)));
        }
        finally
        {
            EndAll(path);
            File.Delete(marker);
        }
    }

    [Fact]
    public void RunProcess_RejectsBadPaths()
    {
        // A path that does not exist returns false, while an empty path throws an
        // ArgumentException or a subclass of it.
        Assert.False(ProcessUtils.RunProcess(Path.Combine(Path.GetTempPath(), "missing" + Guid.NewGuid().ToString("N")[..8])));
        Assert.ThrowsAny<ArgumentException>(() => ProcessUtils.RunProcess(""));
    }

    [Fact]
    public void SetAutoStart_AddsAndRemovesRunEntry()
    {
        // A unique name keeps this entry apart from any others under the Run key.
        var app = "app" + Guid.NewGuid().ToString("N");
        Assert.Contains($"已为 {app} 设置自启动。", Logged(() => ProcessUtils.SetAutoStart(app, "/opt/app", true)));
        Assert.Contains($"已移除 {app} 的自启动设置。", Logged(() => ProcessUtils.SetAutoStart(app, "/opt/app", false)));
        // Removing an entry that is no longer there logs nothing about the app.
        Assert.DoesNotContain(app, Logged(() => ProcessUtils.SetAutoStart(app, "/opt/app", false)));
    }

    [Fact]
    public async Task WaitForService_ReturnsOnceProgramRuns()
    {
        var path = CopyOf("/bin/sleep");
        try
        {
            // The program starts 1.5 s later, so WaitForService first sees the service stopped and
            // then must return once it runs.
            var start = Task.Run(async () =>
            {
                await Task.Delay(1500);
                return ProcessUtils.RunProcess(path, "30");
            });
            // Logged runs WaitForService on this thread, which blocks here until the program runs
            // or ten seconds pass.
            var log = Logged(() => ProcessUtils.WaitForService(Path.GetFileName(path), TimeSpan.FromSeconds(10)));
            Assert.True(await start);
            Assert.Contains("当前状态: Stopped", log);
        }
        finally
        {
            EndAll(path);
        }
    }

    [Fact]
    public void WaitForService_ThrowsWhenNothingRuns()
    {
        var name = "none" + Guid.NewGuid().ToString("N")[..8];
        // Nothing runs under this name, so the 500 ms wait ends in TimeoutException, and a zero
        // timeout is refused outright.
        Assert.Throws<TimeoutException>(() => ProcessUtils.WaitForService(name, TimeSpan.FromMilliseconds(500)));
        Assert.Throws<ArgumentOutOfRangeException>(() => ProcessUtils.WaitForService(name, TimeSpan.Zero));
    }
}
