/*
 * Collects behaviors for one view model and view pair in a list and applies them in insertion
 * order. The With overloads wrap plain delegates into behavior objects, Without removes entries,
 * and Apply runs every entry against the stored pair with the caller's subscriptions. The builder
 * methods return the same instance, so calls can be chained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;

public class BehaviorSet<TViewModel, TView> : IEnumerable<IBehavior<TViewModel, TView>>
{
    public BehaviorSet(TViewModel viewModel, TView view)
    {
        this.viewModel = viewModel;
        this.view = view;
    }

    public BehaviorSet<TViewModel, TView> With(params Action<TViewModel, TView, CompositeDisposable>[] behaviors)
    {
        foreach (var behavior in behaviors)
            this.all.Add(new GenericBehavior<TViewModel, TView>(behavior));

        return this;
    }

    public BehaviorSet<TViewModel, TView> With(params Action<BehaviorContext<TViewModel, TView>>[] behaviors)
    {
        foreach (var behavior in behaviors)
            this.all.Add(new GenericContextBehavior<TViewModel, TView>(behavior));

        return this;
    }

    public BehaviorSet<TViewModel, TView> With(params IBehavior<TViewModel, TView>[] behaviors)
    {
        foreach (var behavior in behaviors)
            this.all.Add(behavior);

        return this;
    }

    public BehaviorSet<TViewModel, TView> With<T>() where T : IBehavior<TViewModel, TView>, new()
    {
        this.all.Add(new T());
        return this;
    }

    public BehaviorSet<TViewModel, TView> And(Action<BehaviorSet<TViewModel, TView>> modify)
    {
        // A null modifier is ignored, so callers may pass an optional action straight through.
        modify?.Invoke(this);
        return this;
    }

    public BehaviorSet<TViewModel, TView> With(IEnumerable<IBehavior<TViewModel, TView>> behaviors)
    {
        foreach (var behavior in behaviors)
            this.all.Add(behavior);

        return this;
    }

    public BehaviorSet<TViewModel, TView> Without<T>() where T : IBehavior<TViewModel, TView>
    {
        // Matches by runtime type, so entries of type T and of any subtype of T are removed; if
        // nothing matches, the list is unchanged.
        this.all.RemoveAll(x => x is T);

        return this;
    }

    public TView Apply(CompositeDisposable subscriptions)
    {
        // Calling Apply again runs every behavior a second time against the same view.
        foreach (var behavior in this.all)
            behavior.Apply(this.viewModel, this.view, subscriptions);

        return this.view;
    }

    public IEnumerator<IBehavior<TViewModel, TView>> GetEnumerator() => this.all.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private readonly TViewModel viewModel;
    private readonly TView view;
    private readonly List<IBehavior<TViewModel, TView>> all = new();
}
