/*
 * Shows one test as a child row of an expandable list. The constructor finds the row's views once.
 * UpdateData then fills them from a Test and keeps that Test in Model, so later handlers can reach
 * the bound item. UpdateData must run on every bind, because a recycled holder otherwise keeps the
 * previous test's text, icon and line colour.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;
using Nornetix.UI.Droid.Features.QBank;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Adapters.QBank.TestMaster.ViewHolders
{
    public class TestSummaryViewHolder : ExpandableChildViewHolder
    {
        public TestSummaryViewHolder(View itemView) : base(itemView, Resource.Id.ic_chevron_right)
        {
            TestName = itemView.FindViewById<TextView>(Resource.Id.textview_test_name);
            TestCode = itemView.FindViewById<TextView>(Resource.Id.textview_test_code);
            TestDate = itemView.FindViewById<TextView>(Resource.Id.textview_test_date);
            TestCompletionPercentage = itemView.FindViewById<TextView>(Resource.Id.textview_test_completion_percentage);
            TestCompletionImage = itemView.FindViewById<ImageView>(Resource.Id.imageview_test_completion);

            HorizontalLine = itemView.FindViewById<View>(Resource.Id.view_testmaster_item_horizontal_line);
        }

        /// <summary>
        /// Set by UpdateData here, and null until the first bind.
        /// </summary>
        public Test Model { get; set; }

        public TextView TestName { get; }

        public TextView TestCode { get; }

        public TextView TestDate { get; }

        public TextView TestCompletionPercentage { get; }

        public ImageView TestCompletionImage { get; }

        public View HorizontalLine { get; set; }

        public void UpdateData(Context context, Test test, Color? color = null)
        {
            Model = test;
            TestName.Text = test.DisplayName;
            TestCode.Text = test.TestCode;

            // A test with no CompletedOn gets null text, which clears any date left from an
            // earlier bind.
            TestDate.Text = test.CompletedOn?.ToShortDateString();
            // The "0" format rounds to a whole number, so 87.6 shows as "88%". An incomplete test
            // gets an empty string, not a stale value.
            TestCompletionPercentage.Text = test.IsCompleted ? $"{test.Summary.PercentCorrect:0}%" : string.Empty;

            TestCompletionImage.SetTestIcon(test.Kind, test.StateSnapshot.State);

            // With no color argument, the divider resets to white, so a colour from a previous
            // bind never carries over.
            HorizontalLine.SetBackgroundColor(color ?? Color.White);
        }
    }
}
