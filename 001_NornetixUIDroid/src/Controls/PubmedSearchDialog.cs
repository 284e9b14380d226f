/*
 * Runs a paged PubMed search inside a dialog and lets the user collect articles on a clipboard
 * view model. OnCreate wires everything: typing starts a search, scrolling to the last row asks
 * for more results, and tapping a row toggles that article on the clipboard. View model events
 * refresh the spinner and the list by posting to the views, while clipboard events update the list
 * and the insert button at once. Dismiss stops any loading before the dialog closes.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Pubmed;
using Nornetix.UI.Droid.Analytics;
using SearchViewModel = Nornetix.Core.Presentation.Pubmed.SearchViewModel;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// Full-screen PubMed search: tapping an article adds it to or removes it from the clipboard,
    /// and the insert button hands the clipboard to InsertingPubmedModel and closes the dialog.
    /// </summary>
    public class PubmedSearchDialog : Android.App.Dialog
    {
        /// <summary>
        /// Page size handed to the search view model when it is created.
        /// </summary>
        private const int ChunkSize = 20;

        private SearchViewModel viewModel;
        private ClipboardViewModel clipboard;
        private ArticlesAdapter adapter;

        private EditText searchInput;
        private ListView resultList;
        private ProgressBar progress;
        private View closeButton;
        private Button insertButton;

        public event EventHandler<ClipboardViewModel> InsertingPubmedModel;

        public PubmedSearchDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PubmedSearchDialog);

            searchInput = FindViewById<EditText>(Resource.Id.searchInput);
            resultList = FindViewById<ListView>(Resource.Id.searchResults);
            progress = FindViewById<ProgressBar>(Resource.Id.searchProgress);
            closeButton = FindViewById(Resource.Id.closeButton);
            insertButton = FindViewById<Button>(Resource.Id.insertButton);

            // Both view models are made only once the content exists. The adapter reads them live
            // on every call instead of keeping a copy of the items.
            viewModel = ViewModelFactory.Instance.PubmedSearchViewModel(ChunkSize);
            clipboard = ViewModelFactory.Instance.ClipboardViewModel();

            adapter = new ArticlesAdapter(viewModel, clipboard);
            resultList.Adapter = adapter;

            // The loading and item handlers post their view changes through the views instead of
            // changing the views directly.
            viewModel.LoadingStarted += ViewModel_LoadingStarted;
            viewModel.LoadingEnded += ViewModel_LoadingEnded;
            viewModel.Items.Changed += Items_Changed;
            clipboard.Changed += Clipboard_Changed;

            searchInput.TextChanged += SearchInput_TextChanged;
            resultList.ItemClick += ResultList_ItemClick;
            resultList.Scroll += ResultList_Scroll;
            closeButton.Click += (_, _) => Dismiss();
            insertButton.Click += InsertButton_Click;

            // Sets the starting state: the button stays disabled while the clipboard is empty.
            UpdateInsertButton();
        }

        protected override void OnStart()
        {
            base.OnStart();
            Tracking.Track(this);
        }

        public override void Dismiss()
        {
            // viewModel is still null if Dismiss comes before OnCreate has run, and the null check
            // covers that case.
            viewModel?.StopLoading();
            base.Dismiss();
        }

        private void SearchInput_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Every text change starts a new search. The returned task is discarded, so nothing
            // here observes its outcome.
            _ = viewModel.Search(searchInput.Text);
        }

        private void ResultList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position indexes the view model's items directly, the same list the adapter's
            // Count and GetView use.
            var article = viewModel.Items[e.Position];

            if (clipboard.Contains(article))
                clipboard.Remove(article);
            else
                clipboard.Add(article);
        }

        /// <summary>
        /// Example: with 45 rows loaded, the first visible row at 38 and 7 rows visible, 38 + 7 =
        /// 45 reaches the total, so more results are asked for. An empty list never asks.
        /// </summary>
        private void ResultList_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // The next page is asked for once the last row comes into view.
            if (viewModel.HasMore && e.TotalItemCount > 0 && e.FirstVisibleItem + e.VisibleItemCount >= e.TotalItemCount)
            {
                _ = viewModel.GetMore();
            }
        }

        private void InsertButton_Click(object sender, EventArgs e)
        {
            // Subscribers get the clipboard object itself, and they get it before the dialog
            // closes.
            InsertingPubmedModel?.Invoke(this, clipboard);
            Dismiss();
        }

        private void ViewModel_LoadingStarted(object sender, EventArgs e)
        {
            progress.Post(() => progress.Visibility = ViewStates.Visible);
        }

        private void ViewModel_LoadingEnded(object sender, EventArgs e)
        {
            progress.Post(() => progress.Visibility = ViewStates.Gone);
        }

        private void Items_Changed(object sender, CollectionChangeEventArgs e)
        {
            // Posting runs NotifyDataSetChanged through the list's message queue, so the list and
            // the adapter's count change together on the UI thread.
            resultList.Post(adapter.NotifyDataSetChanged);
        }

        /// <summary>
        /// The item and the kind of change are ignored here. Every change redraws all rows so the
        /// checkboxes follow the clipboard.
        /// </summary>
        private void Clipboard_Changed(SearchResultItem item, ClipboardViewModel.ClipboardEventType type)
        {
            adapter.NotifyDataSetChanged();
            UpdateInsertButton();
        }

        private void UpdateInsertButton()
        {
            insertButton.Enabled = clipboard.Count > 0;
        }

        /// <summary>
        /// Rows of the found articles; a row is checked while its article is on the clipboard.
        /// </summary>
        private class ArticlesAdapter : BaseAdapter
        {
            private readonly SearchViewModel viewModel;
            private readonly ClipboardViewModel clipboard;

            public ArticlesAdapter(SearchViewModel viewModel, ClipboardViewModel clipboard)
            {
                this.viewModel = viewModel;
                this.clipboard = clipboard;
            }

            public override int Count => viewModel.Items.Count;

            /// <summary>
            /// Returns the position itself, not the article; GetView looks the article up by
            /// position.
            /// </summary>
            public override Java.Lang.Object GetItem(int position) => position;

            /// <summary>
            /// Row ids are the articles' PubMed ids.
            /// </summary>
            public override long GetItemId(int position) => viewModel.Items[position].PubmedId;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled row is reused as it is. Every field below is overwritten, so nothing
                // from the row's earlier article remains.
                View view = convertView ?? LayoutInflater.From(parent.Context)
                    .Inflate(Resource.Layout.PubmedSearchResultItem, parent, false);

                var article = viewModel.Items[position];

                view.FindViewById<TextView>(Resource.Id.title).Text = article.Title;
                // Each author is shown as the last name, a space and the initials, joined with ",
                // ". A null author list clears the text.
                view.FindViewById<TextView>(Resource.Id.authors).Text = article.Authors == null
                    ? null
                    : string.Join(", ", article.Authors.Select(x => x.LastName + " " + x.Initials));
                view.FindViewById<TextView>(Resource.Id.source).Text = article.SourceShort;
                view.FindViewById<CheckBox>(Resource.Id.selected).Checked = clipboard.Contains(article);

                return view;
            }
        }
    }
}
