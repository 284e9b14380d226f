/*
 * Wires a view model to a view and registers the resulting subscriptions in the caller's
 * CompositeDisposable.
 */
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public interface IBehavior<in TViewModel, in TView>
{
    void Apply(TViewModel viewModel, TView view, CompositeDisposable subscriptions);
}
