/*
 * Covers a view group with an overlay that follows the view model's state stream, reduced to idle,
 * running and failed. A running state shows a full-screen loading view, a failed state shows a
 * white notice with centered text, and idle shows nothing. The subscription lives in the given
 * scope.
 */
using System;
using System.Reactive.Disposables;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// Shows the view model's state over the view (a view group): a loader while it runs, an error
/// notice when it failed, nothing when it is idle.
/// </summary>
public class ShowState : IBehavior<IWithState, ViewGroup>
{
    public void Apply(IWithState viewModel, ViewGroup view, CompositeDisposable subscriptions)
    {
        // The closure keeps this variable across emissions, so each new state can find and remove
        // the previous overlay.
        View? overlay = null;
        viewModel.State
            .ReduceToIdleRunningFailed()
            .Subscribe(state =>
            {
                // The old overlay is always removed first, so at most one overlay covers the view
                // at any time.
                if (overlay != null)
                {
                    view.RemoveView(overlay);
                    overlay = null;
                }

                overlay = state switch
                {
                    IRunning => new FullScreenBlockLoadingView(view.Context),
                    IFailed => ErrorNotice(view),
                    _ => null
                };

                // The overlay is added last and sized to fill the group; idle leaves the group
                // uncovered.
                if (overlay != null)
                    view.AddView(overlay, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            })
            .InScopeOf(subscriptions);
    }

    /// <summary>
    /// Builds a white frame with a centered text line in the loader title style.
    /// </summary>
    private static View ErrorNotice(ViewGroup view)
    {
        var notice = new FrameLayout(view.Context!) { Background = new ColorDrawable(Android.Graphics.Color.White) };
        var text = new AppCompatTextView(view.Context!) { Text = "Something went wrong." };
        text.ApplyStyle(LabelStyle.LoaderTitle);
        notice.AddView(text, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Center));
        return notice;
    }
}
