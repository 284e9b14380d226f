/*
 * Adapts a delegate taking a view model, a view and subscriptions into an IBehavior; Apply
 * forwards its three arguments to that delegate unchanged.
 */
using System;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public class GenericBehavior<TViewModel, TView> : IBehavior<TViewModel, TView>
{
    private readonly Action<TViewModel, TView, CompositeDisposable> apply;

    public GenericBehavior(Action<TViewModel, TView, CompositeDisposable> apply) => this.apply = apply;

    public void Apply(TViewModel viewModel, TView view, CompositeDisposable subscriptions)
    {
        apply(viewModel, view, subscriptions);
    }
}
