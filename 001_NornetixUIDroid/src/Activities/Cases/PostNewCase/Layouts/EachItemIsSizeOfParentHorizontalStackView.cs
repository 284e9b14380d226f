/*
 * Widens the horizontal stack to the offered width multiplied by its child count before the base
 * measure runs; height passes through unchanged.
 */
using Android.Content;
using Android.Views;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

public class EachItemIsSizeOfParentHorizontalStackView : EquallyDistributedHorizontalStackView
{
    public EachItemIsSizeOfParentHorizontalStackView(Context context) : base(context)
    {
    }

    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var parentWidth = MeasureSpec.GetSize(widthMeasureSpec);
        // Example: an offered 1080 px with 3 children gives 3240 px; with no children it gives 0.
        var totalWidth = parentWidth * ChildCount;
        var measureSpec = MeasureSpec.MakeMeasureSpec(totalWidth, MeasureSpecMode.Exactly);
        base.OnMeasure(measureSpec, heightMeasureSpec);
    }
}
