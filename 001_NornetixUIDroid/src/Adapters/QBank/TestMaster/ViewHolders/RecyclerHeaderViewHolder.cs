/*
 * Caches the views of a summary header row: a switch that hides completed tests, plus the five
 * text views of the common test summary layout. The constructor looks each view up once and
 * exposes it through a read-only property, so the code binding the row sets values directly
 * without repeated lookups.
 */
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Java.Lang;
using XamDroid.ExpandableRecyclerView;
using View = Android.Views.View;

namespace Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders
{
    public class RecyclerHeaderViewHolder : ParentViewHolder
    {
        public RecyclerHeaderViewHolder(View itemView) : base(itemView)
        {
            // FindViewById returns null when the inflated layout lacks the id, so the property for
            // that view is then null.
            HideCompletedSwitch = itemView.FindViewById<SwitchCompat>(Resource.Id.switch_testmaster_hidecompleted);
            PercentCorrect = itemView.FindViewById<TextView>(Resource.Id.layout_common_test_summary_percent);
            QuestionsCorrect = itemView.FindViewById<TextView>(Resource.Id.layout_common_test_summary_correct);
            QuestionsTaken = itemView.FindViewById<TextView>(Resource.Id.layout_common_test_summary_taken);
            QuestionsRemaining = itemView.FindViewById<TextView>(Resource.Id.layout_common_test_summary_remaining);
            PassMark = itemView.FindViewById<TextView>(Resource.Id.layout_common_test_summary_pass_percent);
        }

        /// <summary>
        /// The holder attaches no listener to this switch, so the code binding the row must wire
        /// its change handler.
        /// </summary>
        public SwitchCompat HideCompletedSwitch { get; }

        /// <summary>
        /// Layout of Common Test Summary
        /// </summary>

        public TextView PercentCorrect { get; }

        public TextView QuestionsCorrect { get; }

        public TextView QuestionsTaken { get; }

        public TextView QuestionsRemaining { get; }

        public TextView PassMark { get; }
    }
}
