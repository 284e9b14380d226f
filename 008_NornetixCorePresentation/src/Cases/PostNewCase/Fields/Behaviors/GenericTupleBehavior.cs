/*
 * Adapts a delegate that takes a named tuple of view model, view and subscriptions into an
 * IBehavior; each Apply call builds that tuple from its arguments and forwards it.
 */
using System;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public class GenericTupleBehavior<TViewModel, TView> : IBehavior<TViewModel, TView>
{
    private readonly Action<(TViewModel ViewModel, TView View, CompositeDisposable Subscriptions)> apply;

    public GenericTupleBehavior(Action<(TViewModel ViewModel, TView View, CompositeDisposable Subscriptions)> apply) => this.apply = apply;

    public void Apply(TViewModel viewModel, TView view, CompositeDisposable subscriptions)
    {
        this.apply((viewModel, view, subscriptions));
    }
}
