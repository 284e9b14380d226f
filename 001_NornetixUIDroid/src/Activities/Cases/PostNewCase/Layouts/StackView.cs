using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

/// <summary>
/// A linear layout whose items are placed one after another with Spacing between them.
/// </summary>
public abstract class StackView : LinearLayout
{
    private DevicePoint horizontalMargin;

    protected StackView(Context context, Orientation orientation) : base(context.SelfOrCurrent())
    {
        Orientation = orientation;
    }

    public DevicePoint Spacing { get; set; }

    /// <summary>
    /// Padding on the left and right of every item.
    /// </summary>
    public DevicePoint HorizontalMargin
    {
        get => horizontalMargin;
        set
        {
            horizontalMargin = value;
            SetPadding(value.Px, PaddingTop, value.Px, PaddingBottom);
        }
    }

    /// <summary>
    /// Each assignment appends the items after those already there.
    /// </summary>
    public IEnumerable<View> Items
    {
        set
        {
            foreach (var item in value)
                InsertItem(item, ChildCount);
        }
    }

    /// <summary>
    /// Places the item at the index; every item but the first is Spacing away from the one before.
    /// </summary>
    public void InsertItem(View item, int index)
    {
        var parameters = ItemParameters();
        if (index > 0)
        {
            if (Orientation == Orientation.Vertical)
                parameters.TopMargin = Spacing.Px;
            else
                parameters.LeftMargin = Spacing.Px;
        }
        else if (ChildCount > 0 && GetChildAt(0).LayoutParameters is MarginLayoutParams first)
        {
            if (Orientation == Orientation.Vertical)
                first.TopMargin = Spacing.Px;
            else
                first.LeftMargin = Spacing.Px;
        }

        item.LayoutParameters = parameters;
        item.AssignViewId();
        AddView(item, index);
    }

    protected abstract LayoutParams ItemParameters();
}

public class VerticalStackView : StackView
{
    public VerticalStackView() : this(CurrentContext.Instance)
    {
    }

    public VerticalStackView(Context context) : base(context, Orientation.Vertical)
    {
    }

    protected override LayoutParams ItemParameters() =>
        LinearLayoutParameters.Begin().WidthOfParent().HeightOfSelf();
}

public class HorizontalStackView : StackView
{
    public HorizontalStackView() : this(CurrentContext.Instance)
    {
    }

    public HorizontalStackView(Context context) : base(context, Orientation.Horizontal)
    {
    }

    protected override LayoutParams ItemParameters() =>
        LinearLayoutParameters.Begin().WidthOfSelf().HeightOfSelf();
}

/// <summary>
/// A horizontal stack whose items share the width equally (weight 1 each).
/// </summary>
public class EquallyDistributedHorizontalStackView : StackView
{
    public EquallyDistributedHorizontalStackView() : this(CurrentContext.Instance)
    {
    }

    public EquallyDistributedHorizontalStackView(Context context) : base(context, Orientation.Horizontal)
    {
    }

    protected override LayoutParams ItemParameters() =>
        LinearLayoutParameters.Begin().Width(0.Dp()).HeightOfSelf().Weight(1);
}
