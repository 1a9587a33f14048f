/*
 * Tests ExceptionHandler's guarded execution and IndexGenerator's IDs. The tests that listen to
 * the static GlobalExceptionHandler share one collection, so they never run in parallel.
 */
using Core.Utils;

namespace Core.Tests;

[Collection(nameof(ExceptionHandler.GlobalExceptionHandler))]
public class UtilsTests
{
    /// <summary>
    /// Subscribes a recorder to the static handler and hands the delegate back through the out
    /// parameter so the caller can unsubscribe in a finally block. The lock guards the list in case
    /// the handler fires on another thread.
    /// </summary>
    private static List<string> Listen(out Action<Exception, string> listener)
    {
        var heard = new List<string>();
        listener = (_, message) => { lock (heard) heard.Add(message); };
        ExceptionHandler.GlobalExceptionHandler += listener;
        return heard;
    }

    [Fact]
    public void Try_ReportsFailuresAndReturnsFallback()
    {
        var heard = Listen(out var listener);
        try
        {
            Assert.True(ExceptionHandler.Try(() => { }));
            // A failing action makes Try return false instead of throwing, and its error message
            // goes to the listener.
            Assert.False(ExceptionHandler.Try(() => throw new InvalidOperationException(), errorMessage: "失败一"));
            Assert.Equal(5, ExceptionHandler.Try(() => 5, -1));
            Assert.Equal(-1, ExceptionHandler.Try<int>(() => throw new InvalidOperationException(), -1, "失败二"));
            // With rethrow set, the exception still escapes, but the message is reported first, as
            // the check of heard shows.
            Assert.Throws<InvalidOperationException>(() => ExceptionHandler.Try(() => throw new InvalidOperationException(), errorMessage: "失败三", rethrow: true));
            // The exact sequence shows that each failure is reported once, in call order, and that
            // successful calls report nothing.
            Assert.Equal(new[] { "失败一", "失败二", "失败三" }, heard);
        }
        finally
        {
            ExceptionHandler.GlobalExceptionHandler -= listener;
        }
    }

    [Fact]
    public async Task TryAsync_ReportsFailuresAndCancellation()
    {
        var heard = Listen(out var listener);
        try
        {
            using var cancelled = new CancellationTokenSource();
            // The token is cancelled up front so that Task.FromCanceled, passed as a method group,
            // receives an already-cancelled token and returns a cancelled task.
            cancelled.Cancel();

            Assert.True(await ExceptionHandler.TryAsync(_ => Task.CompletedTask));
            Assert.False(await ExceptionHandler.TryAsync(_ => Task.FromException(new IOException()), "失败一"));
            Assert.Equal("x", await ExceptionHandler.TryAsync<string>(_ => Task.FromResult<string?>("x")));
            Assert.Equal("d", await ExceptionHandler.TryAsync<string>(_ => Task.FromException<string?>(new IOException()), "d", "失败二"));
            await Assert.ThrowsAsync<IOException>(() => ExceptionHandler.TryAsync(_ => Task.FromException(new IOException()), "失败三", true));
            Assert.False(await ExceptionHandler.TryAsync(Task.FromCanceled, cancellationToken: cancelled.Token));
            // With no default given, a cancelled generic call returns null.
            Assert.Null(await ExceptionHandler.TryAsync<string>(Task.FromCanceled<string?>, cancellationToken: cancelled.Token));
            // Cancellations are reported with a fixed message rather than a caller-supplied one.
            Assert.Equal(new[] { "失败一", "失败二", "失败三", "操作已取消", "操作已取消" }, heard);
        }
        finally
        {
            ExceptionHandler.GlobalExceptionHandler -= listener;
        }
    }

    [Fact]
    public void IndexGenerator_GeneratesIdsOfTheirForm()
    {
        Assert.Matches(@"^\d{14}$", IndexGenerator.GenerateDateTime());
        Assert.Matches(@"^\d{8}$", IndexGenerator.GenerateDateTime("yyyyMMdd"));
        Assert.Matches(@"^ID\d{14}$", IndexGenerator.GeneratePrefixedDateTime("ID"));
        // The timestamp part is 14 digits, followed by four uppercase letters or digits.
        Assert.Matches(@"^\d{14}[A-Z0-9]{4}$", IndexGenerator.GenerateTimestampWithRandom());
        Assert.Matches(@"^[A-Z0-9]{12}$", IndexGenerator.GenerateRandomAlphanumeric(12));
        Assert.Matches(@"^[0-9A-F]{8}$", IndexGenerator.GenerateShortGuid());

        var first = IndexGenerator.GenerateDateTimeWithSequence(6);
        var second = IndexGenerator.GenerateDateTimeWithSequence(6);
        Assert.Matches(@"^\d{20}$", first);
        // The second six-digit suffix is one past the first, and the modulo lets 999999 wrap to 0.
        // For example, 000041 must be followed by 000042.
        Assert.Equal((int.Parse(first[14..]) + 1) % 1000000, int.Parse(second[14..]));

        // A whitespace-only prefix is rejected, just as a length of zero is on the next line.
        Assert.Throws<ArgumentException>(() => IndexGenerator.GeneratePrefixedDateTime(" "));
        Assert.Throws<ArgumentException>(() => IndexGenerator.GenerateRandomAlphanumeric(0));
    }
}
