using System;
using System.Linq.Expressions;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public static class BindableExtensions
{
    /// <summary>
    /// Applies behaviors that are usually connected with the view (implementation-specific) and allows adding
    /// further (or modifying existent) behavior via <see cref="inAddition"/> function.
    /// </summary>
    public static TView BindWith<TView, TViewModel>(this TView view, TViewModel viewModel, CompositeDisposable subscriptions, Action<BehaviorSet<TViewModel, TView>>? inAddition = null) where TView : IBindable<TView, TViewModel>
    {
        // Calls the instance Apply, so the given subscriptions are used as they are, with no
        // fallback to the captured scope.
        return view
            .BehaviorFor(viewModel)
            .And(inAddition)
            .Apply(subscriptions);
    }

    /// <summary>
    /// Applies behaviors that are defined in <paramref name="to"/> function and allows adding
    /// further (or modifying existent) behavior via <see cref="inAddition"/> function.
    /// </summary>
    public static TView Bind<TView, TViewModel>(this TView view, TViewModel viewModel, Func<TView, Func<TViewModel, BehaviorSet<TViewModel, TView>>> to, CompositeDisposable subscriptions, Action<BehaviorSet<TViewModel, TView>>? inAddition = null) where TView : IBindable<TView, TViewModel>
    {
        // to is curried: it first takes the view, then the view model, and returns the set, for
        // example a method group on the view. The extra changes are applied before binding.
        return to(view)
            .Invoke(viewModel)
            .And(inAddition)
            .Apply(subscriptions);
    }
}
