using System;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public static class BehaviorSetExtensions
{
    /// <summary>
    /// Applies the given behaviors to the given type (view). Returns the given view.
    /// </summary>
    public static TView Behavior<TView, TViewModel>(this TView view, TViewModel viewModel, CompositeDisposable subscriptions, params IBehavior<TViewModel, TView>[] behaviors)
    {
        // Runs immediately in the order given; nothing is stored.
        foreach (var behavior in behaviors)
            behavior.Apply(viewModel, view, subscriptions);
        return view;
    }

    /// <summary>
    /// Uses the scope carried by the context.
    /// </summary>
    public static TView ApplyBehavior<TView, TViewModel>(this BehaviorContext<TViewModel, TView> context, params IBehavior<TViewModel, TView>[] behaviors)
    {
        foreach (var behavior in behaviors)
            behavior.Apply(context.ViewModel, context.View, context.Subscriptions);
        return context.View;
    }

    /// <summary>
    /// Allows building complex behaviors that need to be applied to the given view.
    /// </summary>
    public static BehaviorSet<TViewModel, TView> CustomBehavior<TView, TViewModel>(this TView view, TViewModel viewModel)
    {
        return new BehaviorSet<TViewModel, TView>(viewModel, view);
    }

    /// <summary>
    /// Applies the behaviors to the view.
    /// </summary>
    public static TView Apply<TView, TViewModel>(this BehaviorSet<TViewModel, TView> behaviors, Action<BehaviorSet<TViewModel, TView>>? inAddition = null, CompositeDisposable? subscriptions = null)
    {
        // The extra changes run before binding, so they can add or remove behaviors. A null scope
        // falls back to the captured one and throws if none is captured.
        return behaviors
            .And(inAddition)
            .Apply(subscriptions.SelfOrFromContext());
    }
}
