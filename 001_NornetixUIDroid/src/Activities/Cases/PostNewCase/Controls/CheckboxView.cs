/*
 * Builds a tappable square whose look follows the CheckedState subject. Each value switches
 * between the On and Off styles and shows or hides the centred tick. Every tap flips the current
 * value. The subscriptions end with the given scope.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A square box, ticked while CheckedState is true; a tap toggles it.
/// </summary>
public class CheckboxView : FrameLayout, ICheckboxView
{
    private readonly CheckboxStyle style;

    public CheckboxView(Context context, CompositeDisposable subscriptions, CheckboxStyle customStyle = null) : base(context)
    {
        style = customStyle ?? CheckboxStyle.Default;

        var tick = new AppCompatImageView(context);
        tick.SetImageResource(Resource.Drawable.ic_siemens_done_2);
        tick.SetScaleType(ImageView.ScaleType.Center);
        tick.AddInto(this, x => x.Width(24.Dp()).Height(24.Dp()));

        // CheckedState is a BehaviorSubject created before this body runs. Subscribing here
        // therefore gets its current false value at once, so the box starts with the Off style and
        // the tick hidden.
        CheckedState
            .Subscribe(isChecked =>
            {
                this.ApplyStyle(isChecked ? style.On : style.Off);
                tick.Visibility = isChecked ? ViewStates.Visible : ViewStates.Invisible;
            })
            .InScopeOf(subscriptions);

        this.ObserveClick()
            .Subscribe(_ => Toggle())
            .InScopeOf(subscriptions);
    }

    /// <summary>
    /// Holds the current state and lets anyone push a new one. Toggle reads Value and emits its
    /// negation, so tapping true gives false.
    /// </summary>
    public BehaviorSubject<bool> CheckedState { get; } = new(false);

    public void Toggle() => CheckedState.OnNext(!CheckedState.Value);
}
