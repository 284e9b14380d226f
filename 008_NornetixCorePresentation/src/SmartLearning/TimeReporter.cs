/*
 * Sends reported time intervals through the sync delegate in the background, and batches whatever
 * arrives while a send is in flight. Report queues intervals under a lock and starts the loop only
 * if none is running. The loop sends snapshots of the queue until it finds the queue empty.
 */
#nullable enable

using Nornetix.Core.Data.SmartLearning;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.SmartLearning;

public class TimeReporter
{
    private Func<TimeInterval[], Task> sync;

    private readonly List<TimeInterval> pending;
    private readonly object gate;

    private bool syncing;

    public TimeReporter(Func<TimeInterval[], Task> sync)
    {
        this.sync = sync;

        this.pending = new List<TimeInterval>();
        this.gate = new object();
    }

    public void Report(IEnumerable<TimeInterval> time)
    {
        lock (gate)
        {
            this.pending.AddRange(time);

            if (!this.syncing)
            {
                this.syncing = true;

                Task.Run(RunSyncLoop);
            }
        }
    }

    private async Task RunSyncLoop()
    {
        while (true)
        {
            TimeInterval[] data;

            lock (gate)
            {
                data = pending.ToArray();

                // The empty check and the clearing of syncing happen under one lock. A Report
                // arriving just after sees syncing as false and starts a new loop, so queued data
                // is never left without a sender.
                if (pending.Count == 0)
                {
                    syncing = false;
                    break;
                }
            }

            try
            {
                await sync.Invoke(data);
            }
            catch
            {
                lock (gate)
                {
                    // After a failure with nothing new queued, the loop stops and keeps the data
                    // for the next report; if more arrived, it keeps the failed snapshot queued
                    // and retries with everything pending.
                    if (data.Length == this.pending.Count)
                    {
                        // Here the failed data stays in pending and goes out with the next Report.
                        this.syncing = false;
                        break;
                    }
                }

                continue;
            }

            lock (gate)
            {
                // Report only appends, so the sent snapshot is the front of the queue. Intervals
                // queued during the send stay for the next pass.
                this.pending.RemoveRange(0, data.Length);
            }
        }
    }
}
