/*
 * Tests EventCenter and EventSubscriber together as callers use them. They share the collection of
 * the tests that listen to GlobalExceptionHandler, since a failing handler is reported there.
 */
using Core.Utils;

namespace Core.Tests;

/// <summary>
/// Sharing a collection with the other tests that attach to the static GlobalExceptionHandler makes
/// xunit run them one after another, so no test hears another's reports.
/// </summary>
[Collection(nameof(ExceptionHandler.GlobalExceptionHandler))]
public class EventCenterTests
{
    [Fact]
    public async Task PublishAsync_RunsHandlersByPriority()
    {
        using var center = new EventCenter();
        var order = new List<string>();
        // The handlers are subscribed with priorities 0, 5, 0, 10 and must run as 10, 5, then the
        // two 0s in the order they were added.
        center.Subscribe("saved", _ => order.Add("first 0"));
        center.Subscribe("saved", _ => order.Add("5"), 5);
        center.Subscribe("saved", _ => order.Add("second 0"));
        center.Subscribe("saved", args => order.Add($"10 {args}"), 10);

        await center.PublishAsync("saved", "x");

        // The "10 x" entry also shows that the argument given to PublishAsync reaches the handler.
        Assert.Equal(new[] { "10 x", "5", "first 0", "second 0" }, order);
        // A whitespace-only event name and a null handler are each refused before anything is
        // stored.
        Assert.Throws<ArgumentException>(() => center.Subscribe(" ", _ => { }));
        Assert.Throws<ArgumentNullException>(() => center.Subscribe("saved", null!));
    }

    [Fact]
    public void Unsubscribe_AndClearEvent_UpdateCounts()
    {
        using var center = new EventCenter();
        var first = center.Subscribe("saved", _ => { });
        center.Subscribe("saved", _ => { });

        Assert.True(center.Unsubscribe("saved", first));
        // The first call removed the id, so a second removal finds nothing and returns false.
        Assert.False(center.Unsubscribe("saved", first));
        Assert.Equal(1, center.GetSubscriberCount("saved"));
        Assert.True(center.ClearEvent("saved"));
        // ClearEvent returns true only when the event had an entry with subscribers; after the
        // first call there is no entry at all.
        Assert.False(center.ClearEvent("saved"));
        Assert.False(center.HasSubscribers("saved"));

        center.Subscribe("saved", _ => { });
        // Dispose is called here and again by the using declaration, so a second Dispose must not
        // throw.
        center.Dispose();
        Assert.Equal(0, center.GetSubscriberCount("saved"));
    }

    [Fact]
    public async Task Publish_SyncFinishesBeforeReturnAndAsyncCanBeAwaited()
    {
        using var center = new EventCenter();
        var threads = new List<int>();
        center.Subscribe("saved", _ => { Thread.Sleep(100); threads.Add(Environment.CurrentManagedThreadId); });

        // With sync true the handler runs inline on the calling thread, so after its 100 ms sleep
        // the list already holds exactly this thread's id.
        center.Publish("saved", 1, true);
        Assert.Equal(new[] { Environment.CurrentManagedThreadId }, threads);

        var done = new TaskCompletionSource();
        center.Subscribe("saved", _ => done.SetResult());
        // Without sync, Publish starts PublishAsync and returns at once; the first handler's 100
        // ms sleep keeps its id out of the list at the next check.
        center.Publish("saved", 2);
        Assert.Single(threads);
        // Both handlers have priority 0, so the earlier one runs first and has added its id by the
        // time done is set.
        await done.Task.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal(2, threads.Count);
    }

    [Fact]
    public async Task FailingHandlers_AreReportedWhileTheRestRun()
    {
        // The 100 ms limit is well under the sleeping handler's 1000 ms, so under PublishAsync
        // that handler is reported as a timeout.
        using var center = new EventCenter { ExecutionTimeoutMs = 100 };
        var ran = new List<string>();
        var heard = new List<(Exception, string)>();
        // The lock guards the list in case reports arrive on different threads.
        Action<Exception, string> listener = (ex, message) => { lock (heard) heard.Add((ex, message)); };
        center.Subscribe("saved", _ => throw new InvalidOperationException(), 2);
        center.Subscribe("saved", _ => Thread.Sleep(1000), 1);
        center.Subscribe("saved", _ => ran.Add("last"));

        // The listener is attached only around the publishes and removed in finally, so the static
        // event does not keep it after this test.
        ExceptionHandler.GlobalExceptionHandler += listener;
        try
        {
            await center.PublishAsync("saved", null);
            center.Publish("saved", "sync", true);
        }
        finally
        {
            ExceptionHandler.GlobalExceptionHandler -= listener;
        }

        // Both runs reach the last handler despite the two failures before it. Three reports are
        // expected: throw and timeout from the async run, then only the throw from the sync run,
        // since Publish with sync true has no timeout and just waits out the sleep.
        Assert.Equal(new[] { "last", "last" }, ran);
        Assert.Collection(heard,
            h => Assert.IsType<InvalidOperationException>(h.Item1),
            h => Assert.IsType<TimeoutException>(h.Item1),
            h => Assert.IsType<InvalidOperationException>(h.Item1));
        // Every report message names the event, so listeners can tell which event failed.
        Assert.All(heard, h => Assert.Contains("saved", h.Item2));
    }

    [Fact]
    public async Task EventSubscriber_OnceAndUnsubscribe()
    {
        using var center = new EventCenter();
        using var subscriber = new EventSubscriber(center);
        var calls = 0;
        subscriber.Once("saved", _ => Interlocked.Increment(ref calls));

        // Two concurrent publishes may both have copied the Once handler, and its guard must let
        // only one of them run the callback.
        await Task.WhenAll(center.PublishAsync("saved", null), center.PublishAsync("saved", null));
        // By now the first run has removed the subscription, so this synchronous publish calls
        // nothing.
        center.Publish("saved", 3, true);

        Assert.Equal(1, calls);
        Assert.False(center.HasSubscribers("saved"));

        // Both subscriptions are kept because multiple defaults to true, and Unsubscribe removes
        // both together.
        subscriber.Subscribe("saved", _ => { });
        subscriber.Subscribe("saved", _ => { });
        subscriber.Unsubscribe("saved");
        Assert.False(center.HasSubscribers("saved"));
    }

    [Fact]
    public void EventSubscriber_KeepsToItsOwnSubscriptions()
    {
        using var center = new EventCenter();
        // No using here because the test disposes this subscriber itself at the end.
        var subscriber = new EventSubscriber(center);
        using var other = new EventSubscriber(center);

        subscriber.Subscribe("saved", _ => { }, false);
        // With multiple false, the second call is ignored because this subscriber already holds a
        // "saved" subscription, so the center counts one from it and one from other.
        subscriber.Subscribe("saved", _ => { }, false);
        subscriber.Subscribe("closed", _ => { });
        other.Subscribe("saved", _ => { });
        Assert.Equal(2, center.GetSubscriberCount("saved"));

        // Clear removes only this subscriber's ids, so other's "saved" subscription remains.
        subscriber.Clear();
        Assert.Equal(1, center.GetSubscriberCount("saved"));
        Assert.False(center.HasSubscribers("closed"));

        subscriber.Subscribe("closed", _ => { });
        // Dispose has the same effect as Clear, so the new "closed" subscription is gone too.
        subscriber.Dispose();
        Assert.False(center.HasSubscribers("closed"));
    }
}
