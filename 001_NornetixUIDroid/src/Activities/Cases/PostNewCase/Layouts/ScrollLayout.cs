/*
 * A nested scroll view whose content is set through Item; the assigned view is added spanning the
 * scroll view's width and sized to its own height.
 */
using Android.Content;
using Android.Views;
using AndroidX.Core.Widget;
using JetBrains.Annotations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

public class ScrollLayout : NestedScrollView
{
    public ScrollLayout() : base(CurrentContext.Instance)
    {
    }

    public ScrollLayout([NotNull] Context context) : base(context)
    {
    }

    public View Item
    {
        set => value.AddInto(this, f => f.WidthOfParent().HeightOfSelf());
    }
}
