/*
 * Bundles a view model, its view and their subscriptions; ForInner keeps the view and
 * subscriptions but swaps in another view model.
 */
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public record BehaviorContext<TViewModel, TView>(TViewModel ViewModel, TView View, CompositeDisposable Subscriptions)
{
    public BehaviorContext<TNewViewModel, TView> ForInner<TNewViewModel>(TNewViewModel inner) =>
        new(inner, View, Subscriptions);
}
