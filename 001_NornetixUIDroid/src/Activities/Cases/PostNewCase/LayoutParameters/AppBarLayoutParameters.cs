/*
 * Builds AppBarLayout.LayoutParams in two stages. Begin gives a width stage, and each width call
 * returns a new instance that only remembers the width choice. A height call then combines that
 * choice with a height into real params, held by yet another instance. Only that last instance
 * carries params, so ScrollFlags and the implicit conversion belong after the height step. The
 * interface return types steer callers into this order.
 */
using Android.Views;
using Google.Android.Material.AppBar;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

public class AppBarLayoutParameters :
    AppBarLayoutParameters.ILayoutHeight,
    AppBarLayoutParameters.ILayoutWidth
{
    /// <summary>
    /// Null until a height method builds it. Later setters mutate this one object.
    /// </summary>
    private readonly AppBarLayout.LayoutParams value;
    /// <summary>
    /// Null means use the explicit width. True means match the parent, and false means wrap
    /// content.
    /// </summary>
    private readonly bool? horizontalFill;
    private readonly Pixel width;

    public interface
        ILayoutHeight
    {
        AppBarLayoutParameters HeightOfSelf();

        AppBarLayoutParameters HeightOfParent();

        AppBarLayoutParameters
            Height(
                DevicePoint dp);
    }

    public interface
        ILayoutWidth
    {
        ILayoutHeight WidthOfSelf();

        ILayoutHeight WidthOfParent();

        ILayoutHeight
            Width(
                DevicePoint dp);
    }

    public static ILayoutWidth
        Begin() => new AppBarLayoutParameters();

    public ILayoutHeight
        Width(
            DevicePoint dp) =>
        new AppBarLayoutParameters(width: dp.Px.Px());
    

    public ILayoutHeight
        WidthOfSelf() =>
        new AppBarLayoutParameters(horizontalFill: false);

    public ILayoutHeight
        WidthOfParent() =>
        new AppBarLayoutParameters(horizontalFill: true);

    /// <summary>
    /// Example: after WidthOfParent, a dp whose Px is 48 gives params of MatchParent by 48 pixels.
    /// </summary>
    public AppBarLayoutParameters
        Height(
            DevicePoint
                dp) =>
        new(new AppBarLayout.LayoutParams(
            width: GetLayoutParam(width,
                horizontalFill),
            height: dp.Px));

    public AppBarLayoutParameters
        HeightOfSelf() =>
        new(new AppBarLayout.LayoutParams(
            width: GetLayoutParam(width: width,
                fill: horizontalFill),
            height: GetLayoutParam(null,
                fill: false)));

    public AppBarLayoutParameters
        HeightOfParent() =>
        new(new AppBarLayout.LayoutParams(
            width: GetLayoutParam(width: width,
                fill: horizontalFill),
            height: GetLayoutParam(null, fill: true)));
	
    /// <summary>
    /// Mutates and returns this same instance, so it must follow a height call, because width-stage
    /// instances hold no params.
    /// </summary>
    public AppBarLayoutParameters ScrollFlags(int flags)
    {
        this.value.ScrollFlags = flags;
        return this;
    }

    /// <summary>
    /// A null fill returns width through Pixel's int conversion. True gives MatchParent and false
    /// gives WrapContent.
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

    private AppBarLayoutParameters(
        bool? horizontalFill = null,
        Pixel width = null)
    {
        this.horizontalFill = horizontalFill;
        this.width = width;
    }

    private AppBarLayoutParameters(AppBarLayout.LayoutParams p)
    {
        value = p;
    }

    /// <summary>
    /// Hands out the wrapped object itself, so setters called after conversion still change the
    /// converted params.
    /// </summary>
    public static implicit operator AppBarLayout.LayoutParams(
        AppBarLayoutParameters
            self)
        =>
            self.value;
}
