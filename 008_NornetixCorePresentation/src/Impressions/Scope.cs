/*
 * Tracks which registered items the user has seen. While tracking is on and at least one item is
 * registered, a loop polls every 200 ms. Each visible item's data object is emitted as an
 * Impression the first time it is seen. The loop runs under cts, and StartTracking, AddItem,
 * StopTracking and RemoveItem start or cancel it as the tracking flag and item count change. Each
 * data object is reported at most once per Scope, since tracked is never cleared.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Impressions
{
    public class Scope : ITrackingScope
    {
        private bool tracking;
        private CancellationTokenSource cts;
        private readonly bool debug;
        private readonly Subject<Impression> impressions = new Subject<Impression>();
        /// <summary>
        /// Holds the data objects already reported; HashSet equality decides what counts as the
        /// same impression.
        /// </summary>
        private readonly HashSet<object> tracked = new HashSet<object>();
        private readonly HashSet<IImpressionItem> items = new HashSet<IImpressionItem>();

        public Scope()
        {
            // Subscribers receive impressions on the task pool, not on the polling loop's context.
            Impressions = impressions.ObserveOn(TaskPoolScheduler.Default);
        }

        public IObservable<Impression> Impressions { get; }

        public void StartTracking()
        {
            Log($"{ToString()}: StartTracking. Item's count={items.Count}");

            tracking = true;
            // A loop that is already running is kept. With no items, starting the loop is left to
            // AddItem.
            if (cts is not null)
            {
                return;
            }

            if (items.Count > 0)
            {
                cts = new CancellationTokenSource();
                StartVisibilityCheckLoop(cts.Token);
            }
        }

        public void StopTracking()
        {
            Log($"{ToString()}: StopTracking. Item's count={items.Count}");

            tracking = false;

            cts?.Cancel();
            cts?.Dispose();
            cts = null;
        }

        public void AddItem(IImpressionItem item)
        {
            // Starts the loop only for the first item added while tracking is on; adding a
            // duplicate returns false from Add and changes nothing.
            if (items.Add(item) && items.Count == 1 && tracking && cts is null)
            {
                cts = new CancellationTokenSource();
                StartVisibilityCheckLoop(cts.Token);
            }
        }

        public void RemoveItem(IImpressionItem item)
        {
            // Removing the last item stops polling but leaves tracking on, so a later AddItem
            // restarts the loop.
            if (items.Remove(item) && items.Count == 0)
            {
                cts?.Cancel();
                cts?.Dispose();
                cts = null;
            }
        }

        private async void StartVisibilityCheckLoop(CancellationToken ct)
        {
            try
            {
                Log($"{ToString()}: StartVisibilityCheckLoop");
                // Lets the caller return before the first visibility check runs.
                await Task.Yield();
                while (true)
                {
                    await CheckVisibility();
                    // Cancelling the token makes this delay throw TaskCanceledException, which
                    // ends the loop in the catch below.
                    await Task.Delay(TimeSpan.FromMilliseconds(200), ct);
                }
            }
            catch (TaskCanceledException)
            {
                Log($"{ToString()}: StartVisibilityCheckLoop - Cancel");
            }
        }

        private async Task CheckVisibility()
        {
            foreach (var item in items)
            {
                if (item.IsVisible())
                {
                    var data = item.GetData();
                    if (data is not null && tracked.Add(data))
                    {
                        Log($"{ToString()}: CheckVisibility - View: {data}");
                        impressions.OnNext(new Impression
                        {
                            ObservedOn = DateTimeOffset.Now,
                            Data = data
                        });
                    }
                }
            }
        }

        [Conditional("DEBUG")]
        private void Log(string message)
        {
            if (debug)
            {
                Debug.WriteLine(message);
            }
        }
    }
}
