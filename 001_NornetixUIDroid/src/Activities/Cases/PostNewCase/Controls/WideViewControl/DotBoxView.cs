/*
 * Draws a single 16 dp circle filled with the view model's DotColor, centred in an otherwise empty
 * frame. The colour is read once, in the constructor.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;

public class DotBoxView : FrameLayout
{
    public DotBoxView(Context context, IDotBoxViewModel vm) : base(context)
    {
        var dot = new Android.Views.View(context)
        {
            Background = new ColorDrawable(vm.DotColor.AndroidColor()),
        };
        // MakeOval is applied before the view is added, so the coloured background shows as a
        // circle rather than the full square.
        dot.MakeOval();
        dot.AddInto(this, x => x
            .Width(16.Dp())
            .Height(16.Dp())
            .Gravity(Android.Views.GravityFlags.Center));
    }
}
