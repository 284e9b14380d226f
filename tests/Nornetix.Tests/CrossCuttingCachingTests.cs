/*
 * Checks the two caching wrappers: Cached() over a clock freezes the first DateTime reading, and
 * Cached() over a Deferred reruns its factory only after Invalidate.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Data.Primitives;
using Xunit;

namespace Nornetix.Tests;

public class CrossCuttingCachingTests
{
    [Fact]
    public void CachedClock_KeepsTheFirstReading()
    {
        var clock = new MutableDateTime { DateTime = new DateTime(2024, 1, 1) };
        var cached = clock.Cached();

        Assert.Equal(new DateTime(2024, 1, 1), cached.DateTime);
        clock.DateTime = new DateTime(2025, 1, 1);
        Assert.Equal(new DateTime(2024, 1, 1), cached.DateTime);
    }

    [Fact]
    public void Cached_ReadsAgainOnlyAfterInvalidate()
    {
        var reads = 0;
        // reads counts the factory calls: the value is 1 on both reads, then 2 after Invalidate.
        var cached = new Deferred<int>(() => ++reads).Cached();

        Assert.Equal(1, cached.Value);
        Assert.Equal(1, cached.Value);
        cached.Invalidate();
        Assert.Equal(2, cached.Value);
    }
}
