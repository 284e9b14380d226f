/*
 * Builds LinearLayout.LayoutParams by choosing a width first and then a height, and each choice
 * creates a new instance. Width steps keep only a fill flag or a pixel width. Height steps resolve
 * both into real params held by the returned instance. That instance offers margin, gravity and
 * weight setters that mutate the params and return the instance. It converts implicitly to
 * LinearLayout.LayoutParams.
 */
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

public class LinearLayoutParameters :
    LinearLayoutParameters.ILinearLayoutHeight,
    LinearLayoutParameters.ILinearLayoutWidth
{
    /// <summary>
    /// Stays null until a height method runs, so setters are only usable on instances returned from
    /// the height step.
    /// </summary>
    private readonly LinearLayout.LayoutParams value;
    private readonly bool? horizontalFill;
    private readonly Pixel width;

    public interface ILinearLayoutHeight
    {
        LinearLayoutParameters HeightOfSelf();
        LinearLayoutParameters HeightOfParent();
        LinearLayoutParameters Height(DevicePoint dp);
    }

    public interface ILinearLayoutWidth
    {
        ILinearLayoutHeight Width(DevicePoint dp);
        ILinearLayoutHeight WidthOfSelf();
        ILinearLayoutHeight WidthOfParent();
    }

    public static ILinearLayoutWidth Begin() => new LinearLayoutParameters();
    public ILinearLayoutHeight Width(DevicePoint dp) => new LinearLayoutParameters(width: dp.Px.Px());
    public ILinearLayoutHeight WidthOfSelf() => new LinearLayoutParameters(horizontalFill: false);
    public ILinearLayoutHeight WidthOfParent() => new LinearLayoutParameters(horizontalFill: true);
    /// <summary>
    /// Example: after WidthOfSelf, a dp whose Px is 32 yields WrapContent by 32 pixels.
    /// </summary>
    public LinearLayoutParameters Height(DevicePoint dp) => 
        new (new LinearLayout.LayoutParams(width: GetLayoutParam(width, horizontalFill), height: dp.Px));
    public LinearLayoutParameters HeightOfSelf() =>
        new (new LinearLayout.LayoutParams(width: GetLayoutParam(width, horizontalFill), height: GetLayoutParam(null, fill: false)));
    public LinearLayoutParameters HeightOfParent() =>
        new (new LinearLayout.LayoutParams(width: GetLayoutParam(width, horizontalFill), height: GetLayoutParam(null, fill: true)));


    /// <summary>
    /// A null fill returns the explicit Pixel as an int. Otherwise true maps to MatchParent and
    /// false maps to WrapContent.
    /// </summary>
    private static int GetLayoutParam(Pixel width, bool? fill)
    {
        if (fill == null) return width;

        return fill.Value ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent;
    }
    private LinearLayoutParameters(bool? horizontalFill = null, Pixel width = null)
    {
        this.horizontalFill = horizontalFill;
        this.width = width;
    }
    private LinearLayoutParameters(LinearLayout.LayoutParams p)
    {
        value = p;
    }

    /// <summary>
    /// Sets all four sides in one call, overwriting any side set earlier by the single-side
    /// setters.
    /// </summary>
    public LinearLayoutParameters Margin(DevicePoint leftDp, DevicePoint topDp, DevicePoint rightDp, DevicePoint bottomDp)
    {
        value.SetMargins(leftDp.Px, topDp.Px, rightDp.Px, bottomDp.Px);
        return this;
    }

    /// <summary>
    /// Example: a dp whose Px is 16 sets left, top, right and bottom to 16 pixels each.
    /// </summary>
    public LinearLayoutParameters Margin(DevicePoint total)
    {
        value.SetMargins(total.Px, total.Px, total.Px, total.Px);
        return this;
    }

    public LinearLayoutParameters MarginTop(DevicePoint value)
    {
        this.value.TopMargin = value.Px;
        return this;
    }

    public LinearLayoutParameters MarginLeft(DevicePoint value)
    {
        this.value.LeftMargin = value.Px;
        return this;
    }

    public LinearLayoutParameters MarginRight(DevicePoint value)
    {
        this.value.RightMargin = value.Px;
        return this;
    }

    /// <summary>
    /// Assigns gravity rather than combining it. Calling CenterHorizontal then CenterVertical
    /// leaves only vertical centering, so pass combined flags to Gravity instead.
    /// </summary>
    public LinearLayoutParameters CenterHorizontal()
    {
        this.value.Gravity = GravityFlags.CenterHorizontal;
        return this;
    }

    public LinearLayoutParameters CenterVertical()
    {
        this.value.Gravity = GravityFlags.CenterVertical;
        return this;
    }

    /// <summary>
    /// Writes left and right together from one value and leaves top and bottom untouched.
    /// </summary>
    public LinearLayoutParameters MarginHorizontal(DevicePoint value)
    {
        this.value.LeftMargin = value.Px;
        this.value.RightMargin = value.Px;

        return this;
    }

    public LinearLayoutParameters MarginVertical(DevicePoint value)
    {
        this.value.TopMargin = value.Px;
        this.value.BottomMargin = value.Px;

        return this;
    }

    public LinearLayoutParameters MarginBottom(DevicePoint value)
	{
        this.value.BottomMargin = value.Px;
        return this;
	}

    /// <summary>
    /// Stored as given. LinearLayout shares spare space among its children in proportion to their
    /// weights.
    /// </summary>
    public LinearLayoutParameters Weight(int value)
    {
        this.value.Weight = value;
        return this;
    }

    public LinearLayoutParameters Gravity(GravityFlags value)
    {
        this.value.Gravity = value;
        return this;
    }

    /// <summary>
    /// Yields the wrapped params object itself, so later setter calls still affect it.
    /// </summary>
    public static implicit operator LinearLayout.LayoutParams(LinearLayoutParameters self) =>
        self.value;
}
