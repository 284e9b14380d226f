using System.Collections.Generic;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;

/// <summary>
/// A single view of a CompositeLayout, placed by the subclass's constraints.
/// </summary>
public abstract class Composition : IComposition
{
    public View Item { get; set; }

    public void AddInto(ConstraintLayout parent) =>
        Item.AddInto(parent, Place);

    protected abstract ConstraintLayoutParameters Place(ConstraintLayoutParameters x);
}

/// <summary>
/// Fills the whole layout; later entries draw over earlier ones.
/// </summary>
public class FullScreen : Composition
{
    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfParent().HeightOfParent();
}

/// <summary>
/// As wide as the layout, at its top, as high as its content.
/// </summary>
public class ItemWithHeightOfContent : Composition
{
    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfParent().TopToTopOfParent().HeightOfSelf();
}

/// <summary>
/// At the layout's bottom, as wide as the layout less the horizontal margins.
/// </summary>
public class Bottom : Composition
{
    public DevicePoint HorizontalMargin { get; set; }
    public DevicePoint BottomMargin { get; set; }

    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfParent().MarginHorizontal(HorizontalMargin).HeightOfSelf().BottomToBottomOfParent(BottomMargin);
}

/// <summary>
/// In the layout's bottom right corner, the size of its content.
/// </summary>
public class BottomRight : Composition
{
    public DevicePoint RightMargin { get; set; }
    public DevicePoint BottomMargin { get; set; }

    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfSelf().HeightOfSelf().RightToRightOfParent().MarginRight(RightMargin).BottomToBottomOfParent(BottomMargin);
}

/// <summary>
/// At the layout's left edge, the size of its content, centred vertically.
/// </summary>
public class Left : Composition
{
    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfSelf().HeightOfSelf().LeftToLeftOfParent().CenterVertical();
}

/// <summary>
/// At the layout's right edge, the size of its content, centred vertically.
/// </summary>
public class Right : Composition
{
    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfSelf().HeightOfSelf().RightToRightOfParent().CenterVertical();
}

/// <summary>
/// Laid over the rest of the layout just below the view Below, as wide as the layout.
/// </summary>
public class Overlay : Composition
{
    public View Below { get; set; }

    protected override ConstraintLayoutParameters Place(ConstraintLayoutParameters x) =>
        x.WidthOfParent().HeightOfSelf().TopToBottomOf(Below);
}

/// <summary>
/// A vertical stack of Items at the layout's top, as wide as the layout.
/// </summary>
public class VStack : IComposition
{
    public DevicePoint Spacing { get; set; }
    public IEnumerable<View> Items { get; set; }

    public void AddInto(ConstraintLayout parent) =>
        new VerticalStackView(parent.Context) { Spacing = Spacing, Items = Items }
            .AddInto(parent, x => x.WidthOfParent().TopToTopOfParent().HeightOfSelf());
}
