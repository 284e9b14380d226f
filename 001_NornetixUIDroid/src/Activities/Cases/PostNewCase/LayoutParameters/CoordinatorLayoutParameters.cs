/*
 * Builds CoordinatorLayout.LayoutParams through a width stage and then a height stage, and each
 * stage returns a fresh instance. The width step stores only a fill choice or a pixel width, and
 * the height step turns that choice into params. The instance from the height step then accepts
 * gravity, margin and behavior setters. Each setter mutates the shared params and returns the
 * instance for chaining, and that instance converts implicitly to the Android type.
 */
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

public class CoordinatorLayoutParameters :
    CoordinatorLayoutParameters.ILayoutHeight,
    CoordinatorLayoutParameters.ILayoutWidth
{
    /// <summary>
    /// Set only by the private constructor used in height steps. Instances from Begin or from width
    /// steps leave it null, so setters must not be called on them.
    /// </summary>
    private readonly CoordinatorLayout.LayoutParams value;
    private readonly bool? horizontalFill;
    /// <summary>
    /// Read only when horizontalFill is null, that is, after Width was chosen.
    /// </summary>
    private readonly Pixel width;

    public interface ILayoutHeight
    {
        CoordinatorLayoutParameters HeightOfSelf();
        CoordinatorLayoutParameters HeightOfParent();
        CoordinatorLayoutParameters Height(DevicePoint dp);
        CoordinatorLayoutParameters HeightIgnored();
    }

    public interface ILayoutWidth
    {
        ILayoutHeight WidthOfSelf();
        ILayoutHeight WidthOfParent();
        ILayoutHeight Width(DevicePoint dp);
    }

    public static ILayoutWidth Begin() => new CoordinatorLayoutParameters();

    /// <summary>
    /// The dp's pixel count is wrapped in a Pixel so GetLayoutParam can return it when no fill was
    /// chosen.
    /// </summary>
    public ILayoutHeight Width(DevicePoint dp) =>
        new CoordinatorLayoutParameters(width: dp.Px.Px());

    public ILayoutHeight WidthOfSelf() =>
        new CoordinatorLayoutParameters(horizontalFill: false);

    public ILayoutHeight WidthOfParent() =>
        new CoordinatorLayoutParameters(horizontalFill: true);

    public CoordinatorLayoutParameters Height(DevicePoint dp) =>
        new(new CoordinatorLayout.LayoutParams(
            width: GetLayoutParam(width, horizontalFill), height: dp.Px));

    /// <summary>
    /// Uses the same width as the other height steps, but the height is zero pixels instead of a
    /// fill constant or a dp size.
    /// </summary>
    public CoordinatorLayoutParameters HeightIgnored() =>
        new(new CoordinatorLayout.LayoutParams(
            width: GetLayoutParam(width, horizontalFill), height: 0));

    public CoordinatorLayoutParameters HeightOfSelf() =>
        new (new CoordinatorLayout.LayoutParams(
            width: GetLayoutParam(width, horizontalFill), 
            height: GetLayoutParam(null, fill: false)));

    public CoordinatorLayoutParameters HeightOfParent() =>
        new(new CoordinatorLayout.LayoutParams(
            width: GetLayoutParam(width, horizontalFill), 
            height: GetLayoutParam(null, fill: true)));

    /// <summary>
    /// The params take gravity as an int, so the flags are cast. A second call replaces the earlier
    /// value rather than combining with it.
    /// </summary>
    public CoordinatorLayoutParameters Gravity(GravityFlags gravity)
    {
        value.Gravity = (int) gravity;
        return this;
    }

    /// <summary>
    /// Each margin setter writes one side in pixels and leaves the other sides as they were.
    /// </summary>
    public CoordinatorLayoutParameters MarginTop(DevicePoint value)
    {
        this.value.TopMargin = value.Px;
        return this;
    }

    public CoordinatorLayoutParameters MarginLeft(DevicePoint value)
    {
        this.value.LeftMargin = value.Px;
        return this;
    }

    public CoordinatorLayoutParameters MarginRight(DevicePoint value)
    {
        this.value.RightMargin = value.Px;
        return this;
    }

    public CoordinatorLayoutParameters MarginBottom(DevicePoint value)
	{
        this.value.BottomMargin = value.Px;
        return this;
	}
    /// <summary>
    /// Attaches the behavior to these params and returns the same instance.
    /// </summary>
    public CoordinatorLayoutParameters SetBehavior(CoordinatorLayout.Behavior behavior)
    {
        value.Behavior = behavior;
        return this;
    }
    /// <summary>
    /// Example: after Width with Px 120, fill is null and 120 is returned. After WidthOfSelf it
    /// returns WrapContent.
    /// </summary>
    private static int GetLayoutParam(Pixel width, bool? fill)
    {
        if (fill == null) return width;
        return fill.Value ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;
    }

    private CoordinatorLayoutParameters(bool? horizontalFill = null, Pixel width = null)
    {
        this.horizontalFill = horizontalFill;
        this.width = width;
    }

    private CoordinatorLayoutParameters(CoordinatorLayout.LayoutParams p)
    {
        value = p;
    }

    /// <summary>
    /// Returns the wrapped object, not a copy.
    /// </summary>
    public static implicit operator CoordinatorLayout.LayoutParams(CoordinatorLayoutParameters self) =>
        self.value;
}
