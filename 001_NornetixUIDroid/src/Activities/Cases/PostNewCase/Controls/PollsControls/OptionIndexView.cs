/*
 * Draws the option's index number centred in a circular badge. The container gets the full
 * OptionIndex label style, and the inner 32dp label gets the same style with the border removed,
 * so only the container shows a border. The index is read once when the view is built and is not
 * subscribed to.
 */
using Android.Content;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using AndroidX.AppCompat.Widget;
using Nornetix.UI.Droid.Extensions;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class OptionIndexView : FrameLayout
{
    public OptionIndexView(Context context, OptionDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
    {
        this.ApplyStyle(Core.Presentation.Common.Styles.LabelStyle.OptionIndex);

        var label = new AppCompatTextView(context)
        {
            Text = viewModel.Index.ToString()
        };
        label.ApplyStyle(Core.Presentation.Common.Styles.LabelStyle.OptionIndex with
        {
            BorderColor = null,
            BorderWidth = null
        });
        label.Gravity = Android.Views.GravityFlags.Center;
        label.TextAlignment = Android.Views.TextAlignment.Center;

        // Fixed 32dp square, centred inside the frame, so the oval keeps the number in its middle.
        label.AddInto(this, layout
            => layout.Width(32.Dp()).Height(32.Dp()).Gravity(Android.Views.GravityFlags.Center));

        this.MakeOval();
    }
}
