/*
 * Runs a full-screen dialog that searches as the user types and lists the hits in a ListView.
 * OnCreate wires up the view model's began, done and ended events along with the input, list and
 * close handlers. Each SearchDone swaps in a new result collection, moves the change subscription
 * onto it and rebuilds the adapter. Scrolling to the end asks for more results, and Dismiss stops
 * any running search before it raises OnDismiss.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Search;
using Nornetix.UI.Droid.Analytics;

namespace Nornetix.UI.Droid.Features.Search;

/// <summary>
/// Full-screen quick search: results follow the typed text, a tapped result opens its page, and
/// the keyboard's search action opens the keyword search results for the text.
/// </summary>
public class SearchDialog : Android.App.Dialog
{
    /// <summary>
    /// Null until OnCreate, which is why Dismiss uses a null check.
    /// </summary>
    private SearchViewModel viewModel;
    /// <summary>
    /// The collection from the last SearchDone. It is null until the first search completes, which
    /// the click and scroll handlers check.
    /// </summary>
    private InfiniteCollection<SearchItem> results;

    private EditText searchInput;
    private ListView resultList;
    private ProgressBar progress;
    private View closeButton;

    public event EventHandler OnDismiss;

    public SearchDialog(Context context, int themeResId) : base(context, themeResId)
    {
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        SetContentView(Resource.Layout.SearchDialog);

        searchInput = FindViewById<EditText>(Resource.Id.searchInput);
        resultList = FindViewById<ListView>(Resource.Id.searchResults);
        progress = FindViewById<ProgressBar>(Resource.Id.searchProgress);
        closeButton = FindViewById(Resource.Id.closeButton);

        // Every handler below posts its view changes to the views' thread, so these events may be
        // raised from any thread.
        viewModel = ViewModelFactory.Instance.Search();
        viewModel.SearchBegan += ViewModel_SearchBegan;
        viewModel.SearchDone += ViewModel_SearchDone;
        viewModel.SearchEnded += ViewModel_SearchEnded;

        searchInput.TextChanged += SearchInput_TextChanged;
        searchInput.EditorAction += SearchInput_EditorAction;
        resultList.ItemClick += ResultList_ItemClick;
        resultList.Scroll += ResultList_Scroll;
        closeButton.Click += (_, _) => Dismiss();
    }

    protected override void OnStart()
    {
        base.OnStart();
        Tracking.Track(this);
    }

    public override void Dismiss()
    {
        // The search is stopped before the dialog closes so that no further results arrive.
        // OnDismiss is raised only after the base call.
        viewModel?.StopSearch();
        base.Dismiss();
        OnDismiss?.Invoke(this, EventArgs.Empty);
    }

    private void SearchInput_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
    {
        // Every text change starts a search. The returned task is discarded, so results arrive
        // only through the view model's events.
        _ = viewModel.Search(searchInput.Text);
    }

    private void SearchInput_EditorAction(object sender, TextView.EditorActionEventArgs e)
    {
        // Other actions and blank text are reported as unhandled, so the editor's default
        // behaviour runs.
        if (e.ActionId != ImeAction.Search || string.IsNullOrWhiteSpace(searchInput.Text))
        {
            e.Handled = false;
            return;
        }

        // The keyword search opens with the typed text, and then this dialog closes.
        viewModel.ShowKeywordSearchResult.Execute(searchInput.Text);
        Dismiss();
    }

    private void ResultList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
    {
        // A hit of a type that opens no page keeps the dialog open.
        if (results != null && e.Position < results.Items.Count && results.Items[e.Position].Open())
        {
            Dismiss();
        }
    }

    private void ResultList_Scroll(object sender, AbsListView.ScrollEventArgs e)
    {
        // The next page is asked for once the last row comes into view.
        if (results != null && results.HasMore && !results.IsLoading
            && e.TotalItemCount > 0 && e.FirstVisibleItem + e.VisibleItemCount >= e.TotalItemCount)
        {
            // The task is discarded, and new rows come in through Results_Changed. With 20 rows,
            // the first visible row at 15 and 5 rows visible, 15 + 5 reaches 20 and the next page
            // is requested. HasMore and IsLoading stop further requests after the last page and
            // while a page is loading.
            _ = results.GetMore();
        }
    }

    private void ViewModel_SearchBegan(object sender, EventArgs e)
    {
        // Posted so that the change runs on the view's thread, whatever thread raised the event.
        progress.Post(() => progress.Visibility = ViewStates.Visible);
    }

    private void ViewModel_SearchEnded(object sender, EventArgs e)
    {
        progress.Post(() => progress.Visibility = ViewStates.Gone);
    }

    private void ViewModel_SearchDone(object sender, InfiniteCollection<SearchItem> collection)
    {
        resultList.Post(() =>
        {
            // The old collection's handler is removed, so only the current results can rebuild the
            // list.
            if (results != null)
                results.Items.Changed -= Results_Changed;

            results = collection;
            results.Items.Changed += Results_Changed;
            ShowResults();
        });
    }

    private void Results_Changed(object sender, CollectionChangeEventArgs e)
    {
        resultList.Post(ShowResults);
    }

    private void ShowResults()
    {
        // Every call builds a new adapter over a snapshot of each item's Data. Clicks index into
        // results.Items, so the snapshot must keep the items one-to-one and in the same order.
        resultList.Adapter = new SearchDataAdapter(results.Items.Select(x => x.Data).ToList());
    }
}
