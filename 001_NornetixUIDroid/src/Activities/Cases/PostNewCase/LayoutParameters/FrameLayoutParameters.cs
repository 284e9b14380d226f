/*
 * Builds FrameLayout.LayoutParams in a fixed order: a width choice, then a height choice, then
 * optional margins and gravity. Begin and the width methods return lightweight instances holding
 * only the width decision, either a fill flag or a pixel size. Each height method resolves both
 * dimensions into new params wrapped by a fresh instance. The margin and gravity setters then
 * mutate those params in place and return the instance so calls chain. The implicit conversion
 * yields the params.
 */
using Android.Views;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

public class FrameLayoutParameters :
    FrameLayoutParameters.IFrameLayoutHeight,
    FrameLayoutParameters.IFrameLayoutWidth
{
    /// <summary>
    /// Null on instances from Begin or the width methods. Only a height method supplies it.
    /// </summary>
    private readonly Android.Widget.FrameLayout.LayoutParams value;
    /// <summary>
    /// Null selects the explicit pixel width, true selects MatchParent and false selects
    /// WrapContent.
    /// </summary>
    private readonly bool? horizontalFill;
    private readonly Pixel width;

    public interface IFrameLayoutHeight
    {
        FrameLayoutParameters HeightOfSelf();

        FrameLayoutParameters HeightOfParent();

        FrameLayoutParameters
            Height(
                DevicePoint dp);
    }

    public interface IFrameLayoutWidth
    {
        IFrameLayoutHeight
            Width(
                DevicePoint dp);

        IFrameLayoutHeight
            WidthOfSelf();

        IFrameLayoutHeight
            WidthOfParent();
    }

    public static IFrameLayoutWidth
        Begin() =>
        new FrameLayoutParameters();

    /// <summary>
    /// Stores only the width in pixels and leaves horizontalFill null, so GetLayoutParam later
    /// returns this size.
    /// </summary>
    public IFrameLayoutHeight
        Width(
            DevicePoint dp) =>
        new FrameLayoutParameters(width: dp.Px.Px());

    public IFrameLayoutHeight
        WidthOfSelf() =>
        new FrameLayoutParameters(horizontalFill: false);

    public IFrameLayoutHeight
        WidthOfParent() =>
        new FrameLayoutParameters(
            horizontalFill: true);

    /// <summary>
    /// Example: after Width with Px 200, a dp whose Px is 40 yields params 200 wide and 40 high.
    /// </summary>
    public FrameLayoutParameters
        Height(
            DevicePoint
                dp) =>
        new(
            new Android.Widget.FrameLayout.LayoutParams(
                width: GetLayoutParam(width: width,
                    fill: horizontalFill),
                height: dp.Px));

    /// <summary>
    /// Chains two setters on this instance so left and right get the same pixel value.
    /// VerticalMargin does the same for top and bottom.
    /// </summary>
    public FrameLayoutParameters
        HorizontalMargin(
            DevicePoint
                margin)
    {
        return
            MarginLeft(margin).MarginRight(margin);
    }

    public FrameLayoutParameters
        VerticalMargin(
            DevicePoint
                margin)
    {
        return
            MarginTop(margin).MarginBottom(margin);
    }

    /// <summary>
    /// Overwrites only the top margin with the dp's pixel value.
    /// </summary>
    public FrameLayoutParameters
        MarginTop(
            DevicePoint
                topDp)
    {
        value.TopMargin =
        topDp.Px;
        return this;
    }

    public FrameLayoutParameters
        MarginBottom(
            DevicePoint
                topDp)
    {
        value.BottomMargin =
        topDp.Px;
        return this;
    }

    public FrameLayoutParameters
        MarginLeft(
            DevicePoint
                topDp)
    {
        value.LeftMargin =
        topDp.Px;
        return this;
    }

    public FrameLayoutParameters
        MarginRight(
            DevicePoint
                topDp)
    {
        value.RightMargin =
        topDp.Px;
        return this;
    }

    /// <summary>
    /// Example: after WidthOfParent this yields MatchParent wide and WrapContent high.
    /// </summary>
    public FrameLayoutParameters
        HeightOfSelf() =>
        new(
            new Android.Widget.FrameLayout.LayoutParams(
                width: GetLayoutParam(width: width,
                    fill: horizontalFill),
                height: GetLayoutParam(null,
                    fill: false)));

    public FrameLayoutParameters
        HeightOfParent() =>
        new(
            new Android.Widget.FrameLayout.LayoutParams(
                width: GetLayoutParam(width: width,
                    fill: horizontalFill),
                height: GetLayoutParam(null,
                    fill: true)));


    /// <summary>
    /// Replaces any earlier gravity. To get more than one flag, combine the flags before passing
    /// them.
    /// </summary>
    public FrameLayoutParameters
        Gravity(
            GravityFlags
                gravity)
    {
        value.Gravity = gravity;
        return this;
    }

    /// <summary>
    /// Resolves one dimension. A null fill returns the Pixel as an int, true returns MatchParent
    /// and false returns WrapContent.
    /// </summary>
    private static int
        GetLayoutParam(
            Pixel width,
            bool? fill)
    {
        if (fill == null) return width;

        return fill.Value
            ?
            ViewGroup.LayoutParams.MatchParent
            : ViewGroup.LayoutParams.WrapContent;
    }

    private FrameLayoutParameters(
        bool? horizontalFill = null,
        Pixel width = null)
    {
        this.horizontalFill = horizontalFill;
        this.width = width;
    }

    private FrameLayoutParameters(
        Android.Widget.FrameLayout.LayoutParams
            p)
    {
        value = p;
    }

    /// <summary>
    /// Returns the same params object the setters mutate, which is null unless a height method
    /// produced this instance.
    /// </summary>
    public static implicit operator Android.Widget.FrameLayout.LayoutParams(
        FrameLayoutParameters self)
        =>
            self.value;
}
