namespace Nornetix.Core.Presentation.Content;

using System;
using Core.Data.Common;
using Core.Data.Content;

/// <summary>
/// One submitted rating: the item it targets, the score sent, and an observable that yields the
/// server's reply.
/// </summary>
public class ContentRate
{
    public string Id { get; init; }

    public ItemType Type { get; init; }

    public int Score { get; init; }

    public IObservable<RatingValue> Sync { get; init; }
}
