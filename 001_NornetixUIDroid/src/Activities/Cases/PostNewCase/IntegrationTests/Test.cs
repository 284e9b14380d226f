/*
 * Stacks max numbered text views vertically and relabels the second one on each touch.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.IntegrationTests
{
    public class Test : LinearLayout
    {
        public Test(Context context, int max) : base(context)
        {
            Orientation = Orientation.Vertical;
            for (var i = 0; i < max; i++)
            {
                // For example, max 3 gives rows showing 0, 1 and 2, each added to this layout and
                // sized by the WidthOfParent and HeightOfSelf helpers.
                new AppCompatTextView(context) { Text = i.ToString() }
                    .AddInto(this, x => x.WidthOfParent().HeightOfSelf());
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Index 1 is the second row, so max must be at least 2 for a child to exist here.
            this.GetChildAt(1).CastTo<AppCompatTextView>().Text = "tapped";
            // Passing the event on keeps the base layout's handling, and the relabel runs for
            // every touch action.
            return base.OnTouchEvent(e);
        }
    }
}
