using System;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Polls;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// The answers of a poll already voted on, one row each with its share of the votes; a tap on a
    /// row hands its option to the click action.
    /// </summary>
    public class CasePollVotedAnswerAdapter : RecyclerView.Adapter
    {
        private readonly PollItem poll;
        private readonly Action<Option> click;

        public CasePollVotedAnswerAdapter(PollItem poll, Action<Option> click)
        {
            this.poll = poll;
            this.click = click;
        }

        public override int ItemCount => poll.Definition.Options.Length;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.VotedPollAnswerRow, parent, false);
            var holder = new VotedPollAnswerRowViewHolder(view);
            view.Click += (sender, args) =>
            {
                var position = holder.AdapterPosition;
                if (position >= 0 && position < ItemCount)
                {
                    click?.Invoke(poll.Definition.Options[position]);
                }
            };
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var option = poll.Definition.Options[position];
            ((VotedPollAnswerRowViewHolder)holder).UpdateData(option, poll.Voting.OptionVotes(option.Id));
        }
    }
}
