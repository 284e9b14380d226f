using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Presentation.Polls;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// Answer row of a poll already voted on: the option's text and the share of the votes it took.
    /// </summary>
    public class VotedPollAnswerRowViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView answerText;
        private readonly TextView percentTaken;

        public VotedPollAnswerRowViewHolder(View itemView) : base(itemView)
        {
            answerText = itemView.FindViewById<TextView>(Resource.Id.answerText);
            percentTaken = itemView.FindViewById<TextView>(Resource.Id.percentTaken);
        }

        public void UpdateData(PollOptionViewModel option)
        {
            UpdateData(option.Option, option.OptionVote);
        }

        public void UpdateData(Option option, OptionVotes votes)
        {
            answerText.Text = option?.Text;
            // An option nobody voted for has no vote entry and shows 0%.
            percentTaken.Text = $"{votes?.Percentage ?? 0}%";
        }
    }
}
