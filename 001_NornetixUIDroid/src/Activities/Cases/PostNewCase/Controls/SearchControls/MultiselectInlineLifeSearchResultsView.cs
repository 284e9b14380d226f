/*
 * Builds a multiselect life-search results view from two inline result lists handed to
 * ExpandableClipboardView. One list gets the view model's usual behaviors. The clipboard copy has
 * its ShowSearchResults behavior swapped for ShowSelectedResults. The outer view then gets the
 * view model's behaviors, and both lists share one item factory. ViewWithViewModel pairs a view
 * created once with a bind action that can be rerun for any view model.
 */
using System;
using Android.Content;
using Android.Runtime;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using System.Reactive.Disposables;
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

public class MultiselectInlineLifeSearchResultsView<T> : ExpandableClipboardView<T>
{
    private readonly InlineLifeSearchResultsView<T> content;
    private readonly InlineLifeSearchResultsView<T> clipboard;

    public MultiselectInlineLifeSearchResultsView(Context context, MultiselectLifeSearchFieldViewModel<T> viewModel, CompositeDisposable subscriptions)
        : this(context, viewModel,
            new InlineLifeSearchResultsView<T>(context).BehaviorFor(viewModel).Apply(subscriptions),
            new InlineLifeSearchResultsView<T>(context).BehaviorFor(viewModel).Without<ShowSearchResults<T>>().With(new ShowSelectedResults<T>()).Apply(subscriptions),
            subscriptions)
    {
    }

    public MultiselectInlineLifeSearchResultsView(Context context, MultiselectLifeSearchFieldViewModel<T> viewModel, InlineLifeSearchResultsView<T> content, InlineLifeSearchResultsView<T> clipboard, CompositeDisposable subscriptions)
        : base(context, content, clipboard, subscriptions)
    {
        this.content = content;
        this.clipboard = clipboard;

        BehaviorFor(viewModel).Apply(subscriptions);
    }

    public Func<IViewWithViewModel<T>> CreateItem
    {
        set
        {
            // Each assignment replaces the factory in both lists, so they build their items the
            // same way.
            content.CreateItem = value;
            clipboard.CreateItem = value;
        }
    }
}

public class ViewWithViewModel<TView, TViewModel> : IViewWithViewModel<TViewModel>
    where TView : global::Android.Views.View
{
    private readonly Action<TView, TViewModel> bind;
    private readonly TView view;

    public ViewWithViewModel(Func<TView> create, Action<TView, TViewModel> bind)
    {
        this.bind = bind;
        // The view is made once here; every ReadDataFrom call rebinds this same instance instead
        // of creating a new one.
        view = create.Invoke();
    }

    public global::Android.Views.View Self => view;

    public void ReadDataFrom(TViewModel viewModel)
    {
        bind(view, viewModel);
    }
}
