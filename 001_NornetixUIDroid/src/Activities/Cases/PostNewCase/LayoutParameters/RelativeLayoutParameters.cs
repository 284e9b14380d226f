/*
 * Builds RelativeLayout.LayoutParams through a chain: Begin gives a width-stage object, a width
 * call returns a new one holding that width, and a height call creates the params that later calls
 * change and return. Example: Begin().WidthOfParent().Height(48.Dp()).Below(header, 8.Dp()) gives
 * MatchParent by 48 dp in pixels, a Below rule on header's id and an 8 dp top margin.
 */
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

/// <summary>
/// Two-step builder for RelativeLayout.LayoutParams. Width is chosen first, then height creates the
/// params, and rules and margins afterwards mutate them in place.
/// </summary>
public class RelativeLayoutParameters :
    RelativeLayoutParameters.IRelativeLayoutHeight,
    RelativeLayoutParameters.IRelativeLayoutWidth
{
    /// <summary>
    /// Null in width-stage objects; set once a height call creates the params.
    /// </summary>
    private readonly RelativeLayout.LayoutParams value;
    /// <summary>
    /// Read only in the width stage; holds pixels or a LayoutParams constant such as MatchParent or
    /// WrapContent.
    /// </summary>
    private readonly int width;

    public interface IRelativeLayoutHeight
    {
        RelativeLayoutParameters HeightOfSelf();
        RelativeLayoutParameters HeightOfParent();
        RelativeLayoutParameters Height(DevicePoint dp);
        RelativeLayoutParameters IgnoreHeight();
    }

    public interface IRelativeLayoutWidth
    {
        IRelativeLayoutHeight Width(DevicePoint dp);
        IRelativeLayoutHeight WidthOfSelf();
        IRelativeLayoutHeight WidthOfParent();
        IRelativeLayoutHeight IgnoreWidth();
    }

    /// <summary>
    /// The entry point; the chain goes on with one of the width calls.
    /// </summary>
    public static IRelativeLayoutWidth Begin() => new RelativeLayoutParameters(0);
    /// <summary>
    /// Each width call makes a new object and leaves the one it is called on unchanged.
    /// </summary>
    public IRelativeLayoutHeight Width(DevicePoint dp) => new RelativeLayoutParameters(dp.Px);
    public IRelativeLayoutHeight WidthOfSelf() => new RelativeLayoutParameters(ViewGroup.LayoutParams.WrapContent);
    public IRelativeLayoutHeight WidthOfParent() => new RelativeLayoutParameters(ViewGroup.LayoutParams.MatchParent);
    /// <summary>
    /// Width 0: the width comes from the rules (left and right anchors).
    /// </summary>
    public IRelativeLayoutHeight IgnoreWidth() => new RelativeLayoutParameters(0);

    /// <summary>
    /// Height calls pair the stored width with the height in a new params object; rules and margins
    /// need one of these, since value is null before.
    /// </summary>
    public RelativeLayoutParameters Height(DevicePoint dp) => new(new RelativeLayout.LayoutParams(width, dp.Px));
    public RelativeLayoutParameters HeightOfSelf() => new(new RelativeLayout.LayoutParams(width, ViewGroup.LayoutParams.WrapContent));
    public RelativeLayoutParameters HeightOfParent() => new(new RelativeLayout.LayoutParams(width, ViewGroup.LayoutParams.MatchParent));
    /// <summary>
    /// Height 0: the height comes from the rules (top and bottom anchors).
    /// </summary>
    public RelativeLayoutParameters IgnoreHeight() => new(new RelativeLayout.LayoutParams(width, 0));

    private RelativeLayoutParameters(int width)
    {
        this.width = width;
    }

    private RelativeLayoutParameters(RelativeLayout.LayoutParams p)
    {
        value = p;
    }

    /// <summary>
    /// Without an anchor the rule is parent-relative; with one, the rule refers to the anchor's id,
    /// so EnsureIdAssigned runs before that id is read.
    /// </summary>
    private RelativeLayoutParameters Rule(LayoutRules rule, View anchor = null)
    {
        if (anchor == null)
            value.AddRule(rule);
        else
        {
            anchor.EnsureIdAssigned();
            value.AddRule(rule, anchor.Id);
        }
        return this;
    }

    /// <summary>
    /// Each positioning call also writes its margin on that side, default included, and so replaces
    /// a margin set earlier on that side. Example: MarginLeft(16.Dp()).AtLeftOfParent() ends with
    /// the default's margin on the left, so set margins after the rules.
    /// </summary>
    public RelativeLayoutParameters AtLeftOfParent(DevicePoint margin = default) =>
        Rule(LayoutRules.AlignParentLeft).MarginLeft(margin);

    public RelativeLayoutParameters AtRightOfParent(DevicePoint margin = default) =>
        Rule(LayoutRules.AlignParentRight).MarginRight(margin);

    public RelativeLayoutParameters AtTopOfParent(DevicePoint margin = default) =>
        Rule(LayoutRules.AlignParentTop).MarginTop(margin);

    public RelativeLayoutParameters AtBottomOfParent(DevicePoint margin = default) =>
        Rule(LayoutRules.AlignParentBottom).MarginBottom(margin);

    public RelativeLayoutParameters Below(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.Below, anchor).MarginTop(margin);

    public RelativeLayoutParameters Above(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.Above, anchor).MarginBottom(margin);

    public RelativeLayoutParameters LeftToRightOf(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.RightOf, anchor).MarginLeft(margin);

    public RelativeLayoutParameters RightToLeftOf(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.LeftOf, anchor).MarginRight(margin);

    public RelativeLayoutParameters LeftToLeftOf(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.AlignLeft, anchor).MarginLeft(margin);

    public RelativeLayoutParameters RightToRightOf(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.AlignRight, anchor).MarginRight(margin);

    public RelativeLayoutParameters TopToTopOf(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.AlignTop, anchor).MarginTop(margin);

    public RelativeLayoutParameters BottomToBottomOf(View anchor, DevicePoint margin = default) =>
        Rule(LayoutRules.AlignBottom, anchor).MarginBottom(margin);

    /// <summary>
    /// Baseline alignment takes no margin.
    /// </summary>
    public RelativeLayoutParameters BaseLineTo(View anchor) => Rule(LayoutRules.AlignBaseline, anchor);

    public RelativeLayoutParameters CenterVertical() => Rule(LayoutRules.CenterVertical);

    public RelativeLayoutParameters CenterHorizontal() => Rule(LayoutRules.CenterHorizontal);

    public RelativeLayoutParameters CenterInParent() => Rule(LayoutRules.CenterInParent);

    /// <summary>
    /// Each side setter stores the device-point value in pixels and overwrites any earlier value on
    /// that side.
    /// </summary>
    public RelativeLayoutParameters MarginTop(DevicePoint dp)
    {
        value.TopMargin = dp.Px;
        return this;
    }

    public RelativeLayoutParameters MarginBottom(DevicePoint dp)
    {
        value.BottomMargin = dp.Px;
        return this;
    }

    public RelativeLayoutParameters MarginLeft(DevicePoint dp)
    {
        value.LeftMargin = dp.Px;
        return this;
    }

    public RelativeLayoutParameters MarginRight(DevicePoint dp)
    {
        value.RightMargin = dp.Px;
        return this;
    }

    /// <summary>
    /// Sets left and right to the same value.
    /// </summary>
    public RelativeLayoutParameters HorizontalMargin(DevicePoint dp) => MarginLeft(dp).MarginRight(dp);

    public RelativeLayoutParameters VerticalMargin(DevicePoint dp) => MarginTop(dp).MarginBottom(dp);

    /// <summary>
    /// Sets all four sides to the same value.
    /// </summary>
    public RelativeLayoutParameters Margin(DevicePoint dp) => HorizontalMargin(dp).VerticalMargin(dp);

    /// <summary>
    /// Converting a width-step instance yields null, so the chain must end with a height call.
    /// </summary>
    public static implicit operator RelativeLayout.LayoutParams(RelativeLayoutParameters self) =>
        self.value;
}
