/*
 * Lists life search results as tappable rows. ShowResultsOf subscribes to the field's result
 * stream on the main thread and passes each result to Show, which chooses by result type. Hit
 * collections go to ShowHits, which watches the collection and rebuilds the rows on every change.
 * Plain item lists go to ShowItems, and any other result empties the list. The field current holds
 * every subscription of what is shown now, and Clear disposes it before each new result, so only
 * the latest result's taps and change handler stay live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// The hits of a life search listed under its field, one view per hit (made by CreateItem, or a
/// plain label); a tap on a hit picks it. The list follows every new result and loads the first
/// page of a result that comes unloaded.
/// </summary>
public class InlineLifeSearchResultsView<T> : VerticalStackView, IBindable<InlineLifeSearchResultsView<T>, MultiselectLifeSearchFieldViewModel<T>>
{
    /// <summary>
    /// Scope of the shown rows' click subscriptions and of the collection's Changed handler. Clear
    /// replaces it rather than reusing it, because a disposed CompositeDisposable at once disposes
    /// anything added to it later.
    /// </summary>
    private CompositeDisposable current = new();

    public InlineLifeSearchResultsView(Context context) : base(context)
    {
    }

    public InlineLifeSearchResultsView(Context context, LifeSearchFieldViewModel<T> viewModel, CompositeDisposable subscriptions) : this(context)
    {
        ShowResultsOf(viewModel, subscriptions);
    }

    public Func<IViewWithViewModel<T>> CreateItem { get; set; }

    /// <summary>
    /// The hits show only while the input has text to search for.
    /// </summary>
    public InlineLifeSearchResultsView<T> BindWithInput(InlineSearchFieldView input, CompositeDisposable subscriptions)
    {
        // A local function, so that the exact same delegate can be detached when the scope is
        // disposed.
        void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e) =>
            Visibility = string.IsNullOrEmpty(input.Text) ? ViewStates.Gone : ViewStates.Visible;

        // Called once up front so the visibility already matches any text the input holds before
        // its first change.
        OnTextChanged(input, null);
        input.TextChanged += OnTextChanged;
        subscriptions.Add(Disposable.Create(() => input.TextChanged -= OnTextChanged));
        return this;
    }

    public BehaviorSet<MultiselectLifeSearchFieldViewModel<T>, InlineLifeSearchResultsView<T>> BehaviorFor(MultiselectLifeSearchFieldViewModel<T> viewModel) =>
        new BehaviorSet<MultiselectLifeSearchFieldViewModel<T>, InlineLifeSearchResultsView<T>>(viewModel, this)
            .With(new ShowSearchResults<T>());

    public void ShowResultsOf(LifeSearchFieldViewModel<T> field, CompositeDisposable subscriptions)
    {
        field.Results
            .OnMainThread()
            .Subscribe(result => Show(field, result, subscriptions))
            .InScopeOf(subscriptions);
    }

    /// <summary>
    /// Clears the list, then adds one row per item; foreach gives each pass its own variable, so
    /// each row's tap picks its own item.
    /// </summary>
    public void ShowItems(IEnumerable<T> items, Action<T> pick)
    {
        Clear();
        foreach (var item in items)
            Add(item, () => pick(item));
    }

    private void Show(LifeSearchFieldViewModel<T> field, LifeSearchResult result, CompositeDisposable subscriptions)
    {
        switch (result)
        {
            // Both hit result types hand over their collection twice: as the collection that can
            // load more, and as its item list. A null Items makes ShowHits show nothing.
            case SuccessLifeSearchResult hits:
                ShowHits(field, hits.Items, hits.Items?.Items, subscriptions);
                break;
            case SuccessKeywordSearchResult hits:
                ShowHits(field, hits.Items, hits.Items?.Items, subscriptions);
                break;
            case SuccessLifeSearchResult<IEnumerable<T>> items:
                // A null item list shows as empty. A pick here sets the field with Set, while hits
                // go through Select.
                ShowItems(items.Items ?? Enumerable.Empty<T>(), field.Set);
                break;
            default:
                Clear();
                break;
        }
    }

    private void ShowHits<THit>(LifeSearchFieldViewModel<T> field, IInfiniteCollectionEx collection, IDynamicCollection<THit> hits, CompositeDisposable subscriptions)
    {
        Clear();
        // When either argument is null the list stays empty, as Clear left it.
        if (collection == null || hits == null)
            return;

        // Rebuilds the rows from a ToList copy of the hits. It removes only views; the old rows'
        // click subscriptions stay in current until the next Clear releases them together.
        void Refill()
        {
            RemoveAllViews();
            foreach (var hit in hits.ToList())
                Add(new SearchItem<T>(field.Adapter, hit).Value, () => field.Select(hit));
        }

        // The handler is kept in a variable so that the disposal added to current detaches this
        // exact delegate.
        EventHandler<CollectionChangeEventArgs> changed = (s, e) => Refill();
        hits.Changed += changed;
        current.Add(Disposable.Create(() => hits.Changed -= changed));
        Refill();

        // A result with no hits yet but more available has its LoadMore run through
        // ExecuteIfNotRunning; the Changed handler above rebuilds the rows whenever the collection
        // reports a change.
        if (collection.Count == 0 && collection.HasMore)
            collection.LoadMore.ExecuteIfNotRunning();
    }

    private void Clear()
    {
        // Disposing detaches the previous collection's Changed handler and every row tap before
        // the views are removed.
        current.Dispose();
        current = new CompositeDisposable();
        RemoveAllViews();
    }

    private void Add(T item, Action pick)
    {
        View view;
        // With a CreateItem factory each row is a fresh cell filled from the item. Without one,
        // each row is a styled text label showing the localized string, or ToString.
        if (CreateItem?.Invoke() is { } cell)
        {
            cell.ReadDataFrom(item);
            view = cell.Self;
            // Indexed cells get ChildCount before insertion as their index, so the first row gets
            // 0 and the second gets 1.
            if (view is IIndexedView indexed)
                indexed.CurrentIndex.OnNext(ChildCount);
        }
        else
        {
            view = new AppCompatTextView(Context)
            {
                Text = item is ILocalizable localizable ? localizable.ToLocalizedString() : item?.ToString()
            }.ApplyStyle(FormItemStyle.OptionalFieldTitle);
            view.SetPadding(16.Dp().Px, 12.Dp().Px, 16.Dp().Px, 12.Dp().Px);
        }

        // Taps are scoped to current, so the next Clear releases them.
        view.ObserveClick()
            .Subscribe(_ => pick())
            .InScopeOf(current);
        InsertItem(view, ChildCount);
    }
}
