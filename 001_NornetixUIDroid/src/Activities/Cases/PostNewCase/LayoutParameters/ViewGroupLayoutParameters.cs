/*
 * Builds a ViewGroup.LayoutParams in a fixed order through two interfaces. Begin hands out the
 * width stage, and each width call returns a new instance holding only the width, either in pixels
 * or as the WrapContent or MatchParent constant. Each height call then returns a further instance
 * wrapping params made from that width and the height. The implicit conversion yields those
 * params, so Begin().WidthOfParent().Height(dp) gives LayoutParams(MatchParent, dp.Px).
 */
using Android.Views;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

/// <summary>
/// Two-step builder for plain ViewGroup.LayoutParams: width first, then height creates the params.
/// </summary>
public class ViewGroupLayoutParameters :
    ViewGroupLayoutParameters.IGroupLayoutHeight,
    ViewGroupLayoutParameters.IGroupLayoutWidth
{
    private readonly ViewGroup.LayoutParams value;
    private readonly int width;

    public interface IGroupLayoutHeight
    {
        ViewGroupLayoutParameters HeightOfSelf();
        ViewGroupLayoutParameters HeightOfParent();
        ViewGroupLayoutParameters Height(DevicePoint dp);
    }

    public interface IGroupLayoutWidth
    {
        IGroupLayoutHeight Width(DevicePoint dp);
        IGroupLayoutHeight WidthOfSelf();
        IGroupLayoutHeight WidthOfParent();
    }

    /// <summary>
    /// Begin's 0 width is replaced, since each width call builds a new instance instead of changing
    /// this one.
    /// </summary>
    public static IGroupLayoutWidth Begin() => new ViewGroupLayoutParameters(0);
    public IGroupLayoutHeight Width(DevicePoint dp) => new ViewGroupLayoutParameters(dp.Px);
    public IGroupLayoutHeight WidthOfSelf() => new ViewGroupLayoutParameters(ViewGroup.LayoutParams.WrapContent);
    public IGroupLayoutHeight WidthOfParent() => new ViewGroupLayoutParameters(ViewGroup.LayoutParams.MatchParent);
    public ViewGroupLayoutParameters Height(DevicePoint dp) => new(new ViewGroup.LayoutParams(width, dp.Px));
    public ViewGroupLayoutParameters HeightOfSelf() => new(new ViewGroup.LayoutParams(width, ViewGroup.LayoutParams.WrapContent));
    public ViewGroupLayoutParameters HeightOfParent() => new(new ViewGroup.LayoutParams(width, ViewGroup.LayoutParams.MatchParent));

    private ViewGroupLayoutParameters(int width)
    {
        this.width = width;
    }

    private ViewGroupLayoutParameters(ViewGroup.LayoutParams p)
    {
        value = p;
    }

    public static implicit operator ViewGroup.LayoutParams(ViewGroupLayoutParameters self) =>
        self.value;
}
