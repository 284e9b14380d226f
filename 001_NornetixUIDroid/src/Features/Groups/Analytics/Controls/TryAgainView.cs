/*
 * Layers a content view with a full-screen retry overlay and links them to a reloadable view
 * model. The overlay is visible while the model reports failure, and each retry emission calls
 * Reload. The subscriptions read the retry field, which only the Item setter assigns, and both are
 * disposed with the shared globalScope.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using Android.Content;
using Android.Runtime;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls;

public class TryAgainView : LayeredLayout
{
    private readonly CompositeDisposable globalScope;
    private FullScreenBlockRetryView retry;

    public TryAgainView(Context context, CompositeDisposable globalScope)
        : base(context)
    {
        this.globalScope = globalScope;
    }

    public Android.Views.View Item
    {
        set
        {
            // Each set rebuilds both layers and replaces retry, so subscriptions made earlier
            // still refer to the previous overlay.
            Layers = new[]
            {
                value.WithFrame(x => x.WidthOfParent().HeightOfParent()),
                new FullScreenBlockRetryView(Context, globalScope, null).As(out retry),
            };
        }
    }

    public BehaviorSet<IReloadable, TryAgainView> BehaviorFor(IReloadable viewModel) =>
        new BehaviorSet<IReloadable, TryAgainView>(viewModel, this)
            .With(
                x =>
                {
                    x.ViewModel.Failed.Subscribe(failed =>
                    {
                        // Gone, not Invisible, so the hidden overlay takes no layout space.
                        retry.Visibility = failed ?
                            Android.Views.ViewStates.Visible :
                            Android.Views.ViewStates.Gone;
                    }).InScopeOf(globalScope);
                    retry.Retry.Subscribe(_ => x.ViewModel.Reload()).InScopeOf(globalScope);
                }
            );
}
