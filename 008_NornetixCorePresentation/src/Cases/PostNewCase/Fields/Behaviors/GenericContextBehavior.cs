/*
 * Adapts a delegate that takes a BehaviorContext into an IBehavior; each Apply call packs its
 * three arguments into a new context record and passes it on.
 */
using System;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public class GenericContextBehavior<TViewModel, TView> : IBehavior<TViewModel, TView>
{
    private readonly Action<BehaviorContext<TViewModel, TView>> apply;

    public GenericContextBehavior(Action<BehaviorContext<TViewModel, TView>> apply) => this.apply = apply;

    public void Apply(TViewModel viewModel, TView view, CompositeDisposable subscriptions)
    {
        this.apply(new BehaviorContext<TViewModel, TView>(viewModel, view, subscriptions));
    }
}
