/*
 * Holds one user's vote on a card, the card's average score and a status message for a rating
 * dialog. Set seeds these from loaded data, Confirm sends Vote to the server through Sync, and
 * StopSession rolls back a vote that was never saved. StartSession issues a new token, and a save
 * raises ReadyToClose only if no new session began while it was in flight.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Microsoft.Toolkit.Mvvm.Input;
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using System.Threading;

namespace Nornetix.Core.Presentation.Cards
{
    public class CardRatingModel : ObservableObject
    {
        private readonly IApiService api;
        private ILifecyle lifecyle;

        private string tenant;
        private int cardId;

        private int vote;
        /// <summary>
        /// The last vote known to be on the server; StopSession restores Vote to it, and Sync
        /// updates it only after a successful save.
        /// </summary>
        private int lastSavedVote;
        private string message;
        private ScoreValue score;
        /// <summary>
        /// Session marker compared in Sync; null until StartSession is first called.
        /// </summary>
        private string token;

        public CardRatingModel(IApiService api)
        {
            this.api = api;

            Confirm = new AsyncRelayCommand(
                () => Sync(Vote));
        }

        public void SetLifecycle(ILifecyle lifecyle)
        {
            this.lifecyle = lifecyle;
        }

        public void SetCard(string tenant, int cardId)
        {
            this.tenant = tenant;
            this.cardId = cardId;
        }

        public ScoreValue Score
        {
            get => score;
            set => SetAndRaiseIfChanged(ref score, value);
        }

        public string Message
        {
            get => message;
            set => SetAndRaiseIfChanged(ref message, value);
        }

        public int Vote
        {
            get => vote;
            set => SetAndRaiseIfChanged(ref vote, value);
        }

        public IAsyncRelayCommand Confirm { get; }

        public event EventHandler ReadyToClose;


        public void StartSession()
        {
            token = Guid.NewGuid().ToString();
        }

        public void StopSession()
        {
            // While a save is running, the vote is left as it is, since Sync records it as saved
            // when it succeeds.
            if (!Confirm.IsRunning)
            {
                Vote = lastSavedVote;
            }
        }

        internal void Set(int vote, RatingValue rating)
        {
            lastSavedVote = vote;
            Vote = vote;
            // A vote of 0 means the user has not rated, so the average is shown as zero and the
            // prompt replaces the score message.
            Score = Vote == 0 ? new ScoreValue(0f, 0) : new ScoreValue(rating.Score, rating.VotesCount);
            Message = Vote == 0 ? GetRateMessage() : GetScoreMessage(Score);
        }

        private async Task Sync(int value)
        {
            // Captured before the await, so a StartSession call during the request can be detected
            // afterwards.
            var syncToken = token;

            RatingValue average;
            try
            {
                average = await api.ContentRating.Rate(tenant, cardId.ToString(), ItemType.FlashCard, value, CancellationToken.None);
            }
            catch (Exception ex)
            {
                // On failure the vote, score and message stay unchanged and ReadyToClose is not
                // raised.
                ExceptionHandler.Handle(ex, lifecyle?.Active ?? false);
                return;
            }

            lastSavedVote = value;
            Score = new ScoreValue(average.Score, average.VotesCount);
            Message = GetThxMessge();

            // After three seconds the thank-you text is replaced by the average, reading Score as
            // it is at that moment.
            Observable.Timer(TimeSpan.FromSeconds(3)).ObserveOn(Schedulers.UI).Subscribe(_ => { Message = GetScoreMessage(Score); });

            // In case when user changed the rating while we were saving it,
            // it is too late to ignore those changesand we can't rollback the previous one
            // so the best we can do is to ignore the hide event
            if (syncToken == token)
            {
                ReadyToClose?.Invoke(this, EventArgs.Empty);
            }
        }

        private static string GetRateMessage()
        {
            return "Rate this Card";
        }

        private static string GetThxMessge()
        {
            return "Thx for Rating";
        }

        private static string GetScoreMessage(ScoreValue score)
        {
            // The average is rounded to one decimal place, so 3.66 shows as 3.7.
            return $"Average {score.Average:0.0} of {score.VotesCount} Ratings";
        }
    }
}
