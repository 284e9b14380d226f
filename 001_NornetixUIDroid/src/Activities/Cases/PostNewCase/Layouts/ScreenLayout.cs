using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

/// <summary>
/// A screen of a header at the top, a footer at the bottom (unless WithoutFooter) and a body
/// taking the height left between them.
/// </summary>
public class ScreenLayout : LinearLayout
{
    private View header;
    private View body;
    private View footer;
    private bool withoutFooter;
    private DevicePoint horizontalMargin;

    public ScreenLayout() : this(CurrentContext.Instance)
    {
    }

    public ScreenLayout(Context context) : base(context.SelfOrCurrent())
    {
        Orientation = Orientation.Vertical;
    }

    public View Header
    {
        get => header;
        set { header = value; Arrange(); }
    }

    public View Body
    {
        get => body;
        set { body = value; Arrange(); }
    }

    public View Footer
    {
        get => footer;
        set { footer = value; Arrange(); }
    }

    /// <summary>
    /// Padding on the left and right of the header, body and footer alike.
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

    public bool WithoutFooter
    {
        get => withoutFooter;
        set { withoutFooter = value; Arrange(); }
    }

    private void Arrange()
    {
        RemoveAllViews();
        if (header != null)
            AddView(header, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        if (body != null)
            AddView(body, new LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1f));
        if (footer != null && !withoutFooter)
            AddView(footer, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
    }
}
