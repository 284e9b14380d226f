using System;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Polls;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;

namespace Nornetix.UI.Droid.Adapters.Cases
{
    /// <summary>
    /// Answer row of a poll not yet voted on: the option's text with a check mark; a tap ticks it
    /// and hands the option id and this holder to the adapter.
    /// </summary>
    public class CaseUnVotedAnswerViewHolder : ExpandableParentViewHolder
    {
        private readonly Action<int, CaseUnVotedAnswerViewHolder> onSelected;
        private readonly TextView answerText;
        private readonly CheckBox answerCheck;
        private Option option;

        public CaseUnVotedAnswerViewHolder(View itemView, Action<int, CaseUnVotedAnswerViewHolder> onSelected) : base(itemView)
        {
            this.onSelected = onSelected;
            answerText = itemView.FindViewById<TextView>(Resource.Id.answerText);
            answerCheck = itemView.FindViewById<CheckBox>(Resource.Id.answerCheck);
            answerCheck.Clickable = false;
            itemView.Click += ItemView_Click;
        }

        public void UpdateData(Option option, int position, int selectedIndex)
        {
            this.option = option;
            answerText.Text = option.Text;
            // Only the selected parent is open and its child follows it, so its adapter position
            // equals its option index.
            answerCheck.Checked = position == selectedIndex;
        }

        public void UnCheck()
        {
            answerCheck.Checked = false;
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            if (option == null)
            {
                return;
            }

            answerCheck.Checked = true;
            onSelected?.Invoke(option.Id, this);
        }
    }
}
