/*
 * An empty placeholder: a frame layout whose only child is a plain view sized 0 by 0 dp.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

public class Nothing : FrameLayout
{
    /// <summary>
    /// Without a context argument it uses CurrentContext.Instance.
    /// </summary>
    public Nothing() : this(CurrentContext.Instance)
    {
    }

    public Nothing(Context context) : base(context)
    {
        new View(context)
            .AddInto(this, f => f.Width(0.Dp()).Height(0.Dp()));
    }
}
