/*
 * Keeps a list of time intervals sorted by start, with no two overlapping. Each added interval is
 * merged with any interval it overlaps or touches, so shared time is counted once in Duration.
 */
using Nornetix.Core.Data.SmartLearning;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.SmartLearning;

public class TimeAccumulator : IEnumerable<TimeInterval>
{
    private List<TimeInterval> intervals = new();
    private TimeSpan duration = TimeSpan.Zero;

    public IEnumerable<TimeInterval> TimeSpent => this.intervals;

    public void Add(TimeInterval interval)
    {
        // Zero marks the cached total as stale, and Duration recomputes it. An empty list also
        // recomputes each time, which is cheap.
        this.duration = TimeSpan.Zero;

        // Find where to insert the interval
        // Assuming intervals are always sorted by the StopWatch.
        // Make IntervalCollection class if you want to insert intervals in any order.
        var insertIndex = -1;
        // A linear scan places the new interval before the first interval that starts at or after
        // it.
        for (int i = 0; i < this.intervals.Count; i++)
        {
            if (this.intervals[i].Start >= interval.Start)
            {
                insertIndex = i;
                break;
            }
        }

        insertIndex = insertIndex >= 0 ? insertIndex : intervals.Count;

        // Insert interval
        this.intervals.Insert(insertIndex, interval);

        // Merge with following intervals
        while (insertIndex + 1 < this.intervals.Count)
        {
            // Merging stops at the first follower that is neither overlapping nor touching. For
            // example, with [0–10] and [20–30] in the list, adding [8–22] inserts it at index 1
            // and absorbs [20–30] to give [8–30].
            if (!IntersectOrFollow(interval, intervals[insertIndex + 1]))
            {
                break;
            }

            interval = BoundingInterval(interval, intervals[insertIndex + 1]);
            intervals[insertIndex] = interval;
            intervals.RemoveAt(insertIndex + 1);
        }

        // Merge with preceding interval
        // Inserted interval could be just merged with followers.
        // It has to be controlled.
        if (insertIndex > 0 && IntersectOrFollow(intervals[insertIndex - 1], intervals[insertIndex]))
        {
            // Continuing the example, [0–10] then absorbs [8–30], leaving a single [0–30] with a
            // duration of 30. One check is enough because the list was disjoint before the insert.
            var merged = BoundingInterval(intervals[insertIndex - 1], intervals[insertIndex]);
            intervals[insertIndex - 1] = merged;
            intervals.RemoveAt(insertIndex);
        }
    }

    public void AddRange(IEnumerable<TimeInterval> intervals)
    {
        foreach (var interval in intervals)
        {
            this.Add(interval);
        }
    }

    public TimeSpan Duration
    {
        get
        {
            // The total is recomputed only when the cache was cleared by Add.
            if (this.duration == TimeSpan.Zero)
            {
                this.duration = this.intervals.Aggregate(TimeSpan.Zero,
                    (total, interval) => total + interval.Duration);
            }
            return this.duration;
        }
    }

    public IEnumerator<TimeInterval> GetEnumerator() => this.intervals.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    /// <summary>
    /// Bounds are inclusive, so an interval ending at 10 and another starting at 10 count as
    /// joined.
    /// </summary>
    private static bool IntersectOrFollow(TimeInterval interval1, TimeInterval interval2)
    {
        // i2.Start --------------- i2.End
        //     |                      ↑
        // i1.Start ------ i1.End 

        if (interval2.Start >= interval1.Start && interval2.Start <= interval1.End)
        {
            return true;
        }

        // i1.Start --------------- i1.End
        //     |                     ↑
        // i2.Start ------ i2.End 

        if (interval1.Start >= interval2.Start && interval1.Start <= interval2.End)
        {
            return true;
        }

        return false;
    }

    private static TimeInterval BoundingInterval(TimeInterval interval1, TimeInterval interval2)
    {
        // The result runs from the earlier start to the later end and covers any gap between the
        // two intervals. It is only called on pairs that intersect or touch.
        var start = interval2.Start > interval1.Start ? interval1.Start : interval2.Start;
        var end = interval2.End > interval1.End ? interval2.End : interval1.End;

        return new TimeInterval(start, end - start);
    }
}
