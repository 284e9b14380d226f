/*
 * Shows the evidence for one poll option as a list of articles. The list header holds the
 * question, the option's vote row, a chart and a sort selector, plus buttons that open a search
 * dialog to submit evidence for or against the option. OnCreateView inflates and wires the views
 * and marks the fragment initialized. UpdateData then fills the views from ViewModel.Evidence,
 * drawing the chart at once or after LoadChart finishes. Refresh start and done events toggle the
 * list spinner, scrolling to the end pages in more items, and UpdateViewModel swaps the option
 * shown after detaching the old model's handlers.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Polls;
using Nornetix.Core.Presentation.Pubmed;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers.Chart;
using OxyPlot.Xamarin.Android;
using System;
using System.Linq;

namespace Nornetix.UI.Droid.Fragments.Case.Polls
{
    public class AnswerEvidenceFragment : NotPayloadedViewModelFragment<PollOptionViewModel>
    {
        /// <summary>
        /// Resolved from ObjectFactory by both constructors; used only to open a tapped article.
        /// </summary>
        private INavigationService navigationService;

        private LinearLayout closeView;
        private LinearLayout addEvidenceFor;
        private LinearLayout addEvidenceAgainst;

        private TextView titleLabel;

        private TextView question;
        private TextView positionView;

        private View headerListView;

        private VotedPollAnswerRowViewHolder answerDescription;

        private PlotView evidenceChart;

        private SegmentedControl sortSelector;
        /// <summary>
        /// Starts as Date; it picks the segment shown first and lets SortSelector_CheckedChange
        /// skip a mode that is already applied.
        /// </summary>
        private SortMode currentSortMode = SortMode.Date;

        /// <summary>
        /// Segment index i of sortSelector maps to sortModes[i], so Popularity is 0, Relevance 1
        /// and Date 2.
        /// </summary>
        private readonly SortMode[] sortModes =
        {
            SortMode.Popularity,
            SortMode.Relevance,
            SortMode.Date
        };

        private ListView list;
        private AnswerEvidenceListAdapter listAdapter;

        private CustomLoadingIndicator listLoading;
        private CustomLoadingIndicator chartLoadingIndicator;
        /// <summary>
        /// Set only by the two-argument constructor; when it is null, CloseView_Click falls back to
        /// ParentFragmentManager.
        /// </summary>
        private FragmentManager parentFragmentManager;

        /// <summary>
        /// Keeps UpdateData from touching views before OnCreateView has found them; cleared again
        /// when the fragment is closed.
        /// </summary>
        private bool initialized;

        public Action OnClose { get; set; }

        public AnswerEvidenceFragment()
        {
            InitNavigationService();
        }

        public AnswerEvidenceFragment(PollOptionViewModel viewModel, FragmentManager parentFragmentManager) : base(viewModel)
        {
            InitNavigationService();

            this.parentFragmentManager = parentFragmentManager;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // The view model held before base.OnCreate is put back afterwards when it was
            // non-null, so the model supplied to the constructor is the one kept.
            var viewModel = ViewModel;

            base.OnCreate(savedInstanceState);

            if (viewModel != null)
            {
                ViewModel = viewModel;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var baseView = inflater.Inflate(Resource.Layout.AnswerEvidenceLayout, null);

            // The header is inflated on its own and added to the list, which puts it at list
            // position 0 and shifts every article down by one.
            headerListView = inflater.Inflate(Resource.Layout.EvidenceListHeader, null);

            listLoading = new CustomLoadingIndicator(baseView.FindViewById<LinearLayout>(Resource.Id.progressBar));
            chartLoadingIndicator = new CustomLoadingIndicator(headerListView.FindViewById<LinearLayout>(Resource.Id.chart_loading));

            evidenceChart = headerListView.FindViewById<PlotView>(Resource.Id.evidenceChart);

            var toolbar = baseView.FindViewById(Resource.Id.appBar);
            toolbar.Visibility = ViewStates.Visible;

            titleLabel = baseView.FindViewById<TextView>(Resource.Id.titleLabel);
            closeView = baseView.FindViewById<LinearLayout>(Resource.Id.closeView);
            addEvidenceFor = headerListView.FindViewById<LinearLayout>(Resource.Id.addEvidenceFor);
            addEvidenceAgainst = headerListView.FindViewById<LinearLayout>(Resource.Id.addEvidenceAgainst);

            question = headerListView.FindViewById<TextView>(Resource.Id.question);
            positionView = headerListView.FindViewById<TextView>(Resource.Id.position);
            positionView.Visibility = ViewStates.Gone;

            sortSelector = headerListView.FindViewById<SegmentedControl>(Resource.Id.sort_selector);

            // IndexOf(Date) gives 2. The index is set before the handler is attached, so this
            // first selection never reaches SortSelector_CheckedChange.
            sortSelector.SelectedIndex = Array.IndexOf(sortModes, currentSortMode);
            sortSelector.CheckedChange += SortSelector_CheckedChange;

            list = baseView.FindViewById<ListView>(Resource.Id.evidenceList);
            list.AddHeaderView(headerListView);

            answerDescription = new VotedPollAnswerRowViewHolder(headerListView);

            BindEvent();

            initialized = true;

            // Runs after initialized is set, otherwise the guard in UpdateData would return at
            // once.
            UpdateData();

            return baseView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Each time the fragment returns to the foreground, the list is refreshed and the
            // chart reloaded, unless either is already running.
            ViewModel.Evidence.Collection.Refresh.ExecuteIfNotRunning();
            ViewModel.Evidence.LoadChart.ExecuteIfNotRunning();

            UpdateData();
        }

        /// <summary>
        /// A null model is ignored. The old model's chart and refresh handlers are removed so its
        /// later events no longer reach this fragment's views. Before OnCreateView the new model is
        /// stored but nothing is drawn.
        /// </summary>
        public void UpdateViewModel(PollOptionViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            if (ViewModel != null)
            {
                ViewModel.Evidence.LoadChart.Done -= LoadChart_Done;
                ViewModel.Evidence.Collection.Refresh.Start -= ViewModel_LoadingStarted;
                ViewModel.Evidence.Collection.Refresh.Done -= ViewModel_LoadingEnded;
            }

            ViewModel = viewModel;

            UpdateData();
        }

        private void UpdateData()
        {
            if (!initialized)
            {
                return;
            }

            // With no chart yet, LoadChart_Done is attached and the load started; that handler
            // detaches itself, so each request draws the chart once.
            if (ViewModel.Evidence.Chart == null)
            {
                ViewModel.Evidence.LoadChart.Done += LoadChart_Done;

                ViewModel.Evidence.LoadChart.ExecuteIfNotRunning();
            }
            else
            {
                evidenceChart.DrawChart(ViewModel.Evidence.Chart);
                chartLoadingIndicator.HideLoadingIndicator();
            }

            // Any earlier copies are removed first, so each handler is attached once per view
            // model.
            ViewModel.Evidence.Collection.Refresh.Start -= ViewModel_LoadingStarted;
            ViewModel.Evidence.Collection.Refresh.Done -= ViewModel_LoadingEnded;
            ViewModel.Evidence.Collection.Refresh.Start += ViewModel_LoadingStarted;
            ViewModel.Evidence.Collection.Refresh.Done += ViewModel_LoadingEnded;

            // An empty collection gets its first page through LoadMore; later pages come from
            // List_Scroll.
            if (!ViewModel.Evidence.Collection.Items.Any())
            {
                ViewModel.Evidence.Collection.LoadMore.ExecuteIfNotRunning();
            }

            listLoading.HideLoadingIndicator();

            InitToolbar();
            // Builds a new adapter on every call, so the list always reads the current model's
            // collection.
            InitList();

            question.Text = ViewModel.Definition.Question;

            answerDescription.UpdateData(ViewModel);
        }

        /// <summary>
        /// Detaches before drawing so a later load does not redraw through a stale subscription.
        /// </summary>
        private void LoadChart_Done(object sender, EventArgs e)
        {
            ViewModel.Evidence.LoadChart.Done -= LoadChart_Done;

            evidenceChart.DrawChart(ViewModel.Evidence.Chart);
            chartLoadingIndicator.HideLoadingIndicator();
        }

        public override void OnDestroy()
        {
            UnbindEvent();

            base.OnDestroy();
        }

        private void InitNavigationService()
        {
            navigationService = ObjectFactory.Instance.Get<INavigationService>();
        }

        private void BindEvent()
        {
            closeView.Click += CloseView_Click;
            addEvidenceFor.Click += AddEvidenceForBtn_Click;
            addEvidenceAgainst.Click += AddEvidenceAgainstBtn_Click;
            list.Scroll += List_Scroll;

            list.ItemClick += List_ItemClick;
        }

        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position 0 is the header row. Position 3, for example, maps to collection index 2.
            if (e.Position < 1)
            {
                return;
            }

            var adapter = ViewModel.Evidence.Collection;
            var model = adapter[e.Position - 1];

            navigationService.ShowArticle(model);
        }

        /// <summary>
        /// Mirrors BindEvent and also removes the view model's loading handlers before the fragment
        /// is destroyed.
        /// </summary>
        private void UnbindEvent()
        {
            closeView.Click -= CloseView_Click;
            addEvidenceFor.Click -= AddEvidenceForBtn_Click;
            addEvidenceAgainst.Click -= AddEvidenceAgainstBtn_Click;

            ViewModel.Evidence.LoadChart.Start -= ViewModel_LoadingStarted;
            ViewModel.Evidence.LoadChart.End -= ViewModel_LoadingEnded;

            ViewModel.Evidence.Collection.Refresh.Start -= ViewModel_LoadingStarted;
            ViewModel.Evidence.Collection.Refresh.Done -= ViewModel_LoadingEnded;

            list.Scroll -= List_Scroll;

            list.ItemClick -= List_ItemClick;
        }

        private void InitToolbar()
        {
            titleLabel.Text = Activity?.GetString(Resource.String.options);
            titleLabel.SetAllCaps(true);
        }

        private void InitList()
        {
            listAdapter = new AnswerEvidenceListAdapter(ViewModel.Evidence.Collection);

            list.Adapter = listAdapter;
        }

        /// <summary>
        /// Uses the manager from the constructor when one was given, otherwise the current parent
        /// manager; the slide animations run on removal.
        /// </summary>
        private void CloseView_Click(object sender, EventArgs e)
        {
            (parentFragmentManager ?? ParentFragmentManager)
                .BeginTransaction()
                .SetCustomAnimations(Resource.Animation.slide_right_in, Resource.Animation.slide_left_out)
                .Remove(this)
                .Commit();

            // Any later UpdateData call, for example from UpdateViewModel, does nothing after the
            // fragment has been closed.
            initialized = false;

            OnClose?.Invoke();
        }

        private void List_Scroll(object sender, AbsListView.ScrollEventArgs e)
        {
            // The end is reached when the first visible index plus the visible count equals the
            // total. With first 10, visible 5 and total 15 it is reached; the total counts the
            // header row too.
            if (ViewModel != null && ViewModel.Evidence.Collection.HasMore && (e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount))
            {
                ViewModel.Evidence.Collection.LoadMore.ExecuteIfNotRunning();
            }
        }

        private void ViewModel_LoadingEnded(object sender, EventArgs e)
        {
            listLoading.HideLoadingIndicator();
        }

        private void ViewModel_LoadingStarted(object sender, EventArgs e)
        {
            listLoading.ShowLoadingIndicator();
        }

        /// <summary>
        /// The selected segment index picks the mode. An unchanged mode does nothing; otherwise the
        /// spinner is shown and the mode is set on the view model. The next Refresh.Done or
        /// UpdateData call hides the spinner.
        /// </summary>
        private void SortSelector_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            var newMode = sortModes[sortSelector.SelectedIndex];

            if (currentSortMode != newMode)
            {
                listLoading.ShowLoadingIndicator();

                currentSortMode = newMode;

                ViewModel.Evidence.SortMode = currentSortMode;
            }
        }

        private void AddEvidenceForBtn_Click(object sender, EventArgs e)
        {
            // A new dialog is made per click, and the articles picked in it are passed to
            // AddEvidenceFor.
            var searchDialog = new PubmedSearchDialog(Activity, Resource.Style.FullscreenDialog);
            searchDialog.InsertingPubmedModel += AddEvidenceFor;
            searchDialog.Show();
        }

        private void AddEvidenceAgainstBtn_Click(object sender, EventArgs e)
        {
            var searchDialog = new PubmedSearchDialog(Activity, Resource.Style.FullscreenDialog);
            searchDialog.InsertingPubmedModel += AddEvidenceAgainst;
            searchDialog.Show();
        }

        private void AddEvidenceFor(object sender, ClipboardViewModel vm)
        {
            // The second argument is false for evidence in favour and true in AddEvidenceAgainst.
            // The chart is then redrawn from whatever Evidence.Chart holds at that point.
            ViewModel.PreviewSubmit(vm.ToArray(), false).Submit.Execute();

            evidenceChart.DrawChart(ViewModel.Evidence.Chart);
        }

        private void AddEvidenceAgainst(object sender, ClipboardViewModel vm)
        {
            ViewModel.PreviewSubmit(vm.ToArray(), true).Submit.Execute();

            evidenceChart.DrawChart(ViewModel.Evidence.Chart);
        }

        /// <summary>
        /// Empty: nothing is rebuilt from saved state here.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState)
        {
        }
    }
}
