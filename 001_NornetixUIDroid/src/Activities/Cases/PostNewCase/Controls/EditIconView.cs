/*
 * Wraps a 24 by 24 dp edit icon, tinted with one fixed hex colour, in a frame; the parameterless
 * constructor takes the shared current context.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public class EditIconView : FrameLayout
    {
        public EditIconView()
            : this(CurrentContext.Instance)
        {
        }

        public EditIconView(Context context) : base(context)
        {
            var icon = new AppCompatImageView(context);
            icon.SetImageResource(Resource.Drawable.xxx_ic_edit);
            // SetColorFilter with a single colour tints the opaque pixels of the drawable, so the
            // icon's own colour does not show through.
            icon.SetColorFilter(Color.FromHexString("#4571A7").AndroidColor());
            icon.AddInto(this, x => x.Width(24.Dp()).Height(24.Dp()));
        }
    }
}
