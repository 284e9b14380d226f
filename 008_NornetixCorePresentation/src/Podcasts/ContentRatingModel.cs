/*
 * Keeps the current user's rating of one content item and that item's average score as bindable
 * properties, and sends votes to the API. SetItem must be called before Vote, which otherwise
 * throws. SetRating seeds the shown rating and the value to fall back to. Vote shows the new value
 * at once and restores the last confirmed value if the request fails.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.Podcasts
{
    public class ContentRatingModel : ObservableObject
    {
        /// <summary>
        /// Assigning a new subscription disposes the previous one, which cancels an unfinished
        /// request, so only the latest vote can update state.
        /// </summary>
        private readonly SerialDisposable voting = new SerialDisposable();
        private readonly IApiService api;

        private string itemId;
        private ItemType itemType;
        private int value;
        private int lastVotedValue;
        private (double Score, int VotesCount) score;

        public ContentRatingModel(IApiService api)
        {
            this.api = api;
        }

        public int Value
        { 
            get => value;
            private set => SetAndRaiseIfChanged(ref this.value, value);
        }

        public (double Score, int VotesCount) Score
        {
            get => score;
            private set
            {
                if (SetAndRaiseIfChanged(ref score, value))
                {
                    OnPropertyChanged(nameof(ScoreFormatted));
                }
            }
        }

        /// <summary>
        /// For example a score of (4.26, 12) reads "Average 4.3 of 12 Ratings".
        /// </summary>
        public string ScoreFormatted => $"Average {score.Score:0.0} of {score.VotesCount} Ratings";

        public void Vote(int score)
        {
            EnsureItem();

            Value = score;

            // Results are moved to the UI scheduler before bound properties are set.
            voting.Disposable = Observable.FromAsync(ct => api.ContentRating.Rate(Nornetix.Core.BusinessLogic.Tenant.Current.Id, itemId, itemType, score, ct))
                .ObserveOn(Schedulers.UI)
                .Subscribe(
                    rating =>
                    {
                        // Only a successful response moves the fallback value forward.
                        lastVotedValue = score;
                        Score = (rating.Score, rating.VotesCount);
                    },
                    error =>
                    {
                        // Rolls back the optimistic Value set before the request.
                        Value = lastVotedValue;
                        ExceptionHandler.Handle(error, false);
                    });
        }

        public void SetItem(string itemId, ItemType itemType)
        {
            this.itemId = itemId;
            this.itemType = itemType;
        }

        public void SetRating(double average, int votesCount)
        {
            // The cast truncates, so an average of 3.8 is shown as 3 and becomes the fallback.
            lastVotedValue = (int)average;
            Value = (int)average;
            Score = (average, votesCount);
        }

        private void EnsureItem()
        {
            if (this.itemId == null)
                throw new InvalidOperationException("Content item is undefined.");
        }
    }
}
