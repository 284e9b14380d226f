namespace Nornetix.Core.Presentation.Content;

using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Core.Data.Common;
using Core.Http;

/// <summary>
/// Submits content ratings to the API and broadcasts each submitted rate to subscribers, who can
/// filter by item type or by id and type. Rate starts the API call and wraps its task as an
/// observable. Dispatch then runs on a thread-pool task: it records the rate as in flight,
/// subscribes so the reply removes it again, and publishes it on the subject.
/// </summary>
public class ContentRates : IContentRates
{
    private readonly IApiService api;
    private readonly Subject<ContentRate> rates = new();
    
    // Inflight rates queue
    private readonly List<ContentRate> inflight = new();
    /// <summary>
    /// Guards inflight, which is added to on a thread-pool task and removed from in reply
    /// callbacks.
    /// </summary>
    private readonly object sync = new();

    public ContentRates(IApiService api)
    {
        this.api = api;
    }

    /// <summary>
    /// The Subject does not replay, so a subscriber only sees rates published after it subscribed.
    /// </summary>
    public IObservable<ContentRate> RatesFor(string id, ItemType type)
        => rates.Where(r => r.Id == id && r.Type == type);

    public IObservable<ContentRate> RatesFor(ItemType type)
        => rates.Where(r => r.Type == type);

    public ContentRate Rate(IContentRates.RateRequest request)
    {
        // The API request starts as soon as Rate runs. ToObservable on the task delivers its
        // result to every subscriber, including ones that subscribe after it finishes.
        var rate = new ContentRate
        {
            Id = request.Id,
            Type = request.Type,
            Score = request.Score,
            Sync = api.ContentRating
                .Rate(Core.BusinessLogic.Tenant.Current.Id, request.Id, request.Type, request.Score, CancellationToken.None)
                .ToObservable(),
        };
        Dispatch(rate);

        return rate;
    }
    
    private void Dispatch(ContentRate rate)
    {
        Task.Run(() =>
        {
            lock (sync)
            {
                inflight.Add(rate);
            }

            // Success and error both remove the rate from inflight; the reply value itself is
            // ignored here.
            rate.Sync.Subscribe(_ => Complete(rate), e => Complete(rate));
            // The rate is published only after it is in inflight and its reply is being watched.
            rates.OnNext(rate);
        });
    }
    
    private void Complete(ContentRate rate)
    {
        lock (sync)
        {
            inflight.Remove(rate);
        }
    }
}
