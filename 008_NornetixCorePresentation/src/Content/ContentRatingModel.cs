namespace Nornetix.Core.Presentation.Content;

using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Core.Data.Common;
using Core.Http;

/// <summary>
/// Tracks the user's vote and the aggregate score for one content item. SetItem must be called
/// before Vote, or Vote throws InvalidOperationException; SetRating seeds the shown values from
/// known data. Vote shows the new value at once and sends it to the API. On the UI scheduler it
/// then either stores the returned aggregate or rolls Value back to the last confirmed vote.
/// </summary>
public class ContentRatingModel : ObservableObject
{
    private readonly IApiService api;
    private string tenant;
    private string itemId;
    private ItemType itemType;
    private float value;
    /// <summary>
    /// Last vote confirmed by the server or seeded by SetRating; the error path of Vote restores
    /// Value to it.
    /// </summary>
    private int lastVotedValue;
    private ScoreValue score;

    /// <summary>
    /// Assigning a new subscription disposes the old one, which cancels the earlier FromAsync token
    /// and drops its result, so only the latest Vote updates state.
    /// </summary>
    private readonly SerialDisposable voting = new();
    
    public ContentRatingModel(IApiService api)
    {
        this.api = api;
    }

    public float Value
    {
        get => value;
        private set => SetAndRaiseIfChanged(ref this.value, value);
    }

    public ScoreValue Score
    {
        get => score;
        private set
        {
            if (SetAndRaiseIfChanged(ref score, value))
            {
                // ScoreFormatted is derived from score, so it must be raised whenever Score
                // changes.
                OnPropertyChanged(nameof(ScoreFormatted));
            }
        }
    }

    public string ScoreFormatted
    {
        // For example, an average of 3.67 with 12 votes reads "Average 3.7 of 12 Ratings".
        get => $"Average {score.Average:0.0} of {score.VotesCount} Ratings";
    }

    public void Vote(int score)
    {
        EnsureItem();
        Value = score;
        voting.Disposable = Observable
            .FromAsync(ct => api.ContentRating.Rate(tenant, itemId, itemType, score, ct))
            .ObserveOn(Schedulers.UI)
            .Subscribe(rating =>
                {
                    lastVotedValue = score;
                    Score = new ScoreValue(rating.Score, rating.VotesCount);
                },
                error =>
                {
                    Value = lastVotedValue;
                    ExceptionHandler.Handle(error);
                });
    }

    public void SetItem(string tenant, string itemId, ItemType itemType)
    {
        this.tenant = tenant;
        this.itemId = itemId;
        this.itemType = itemType;
    }

    public void SetRating(double average, int votesCount)
    {
        // The cast truncates, so an average of 3.8 shows a Value of 3.8 but stores a fallback vote
        // of 3.
        lastVotedValue = (int) average;
        Value = (float) average;
        Score = new ScoreValue(average, votesCount);
    }

    private void EnsureItem()
    {
        if (itemId is null)
        {
            throw new InvalidOperationException("Content item is undefined.");
        }
    }
}
