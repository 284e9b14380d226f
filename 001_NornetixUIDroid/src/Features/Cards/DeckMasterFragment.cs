/*
 * Builds the deck master list in code and wraps it for pull-to-refresh. The list's adapter is
 * rebuilt whenever the model's readiness, its statistic or its Items change. ShowDecks is the only
 * place an adapter is set, and it acts only while Ready is true. The pull gesture runs the model's
 * Refresh through RefreshLayoutBinding, Busy drives the busy state, and the Items subscription
 * made in OnViewCreated is removed in OnDestroyView.
 */
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cards.DeckMaster;
using Nornetix.UI.Droid.BindingHelpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Cards.PersonalDeckMaster;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// The personal deck master: the statistics header, then the decks by section, each with its take
/// buttons; pulling refreshes it.
/// </summary>
[NavigatableFragment(typeof(DeckMasterViewModel), HostInActivity = true)]
public class DeckMasterFragment : BaseViewModelFragment2<DeckMasterViewModel>, INavigationItemHost
{
    private RecyclerView recyclerView;
    private SwipeRefreshLayout refreshLayout;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        recyclerView = new RecyclerView(container.Context)
        {
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent),
        };
        recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context));
        // The refresh layout wraps the list and, made relative, becomes the fragment's view; the
        // field keeps it for the refresh binding.
        refreshLayout = recyclerView.MakeRefreshable();

        return refreshLayout.MakeRelative();
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        ((INotifyCollectionChanged)ViewModel.Items).CollectionChanged += OnItemsChanged;

        // Ready and Statistic share ShowDecks, so a change to either replaces the adapter.
        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            this.SetBinding(() => ViewModel.Ready)
                .WhenSourceChanges(ShowDecks),
            this.SetBinding(() => ViewModel.Statistic)
                .WhenSourceChanges(ShowDecks),
            this.SetBinding(() => ViewModel.Busy)
                .WhenSourceChanges(() => View.SetBusy(ViewModel.Busy)));
        Bindings.Add(new RefreshLayoutBinding(refreshLayout, ViewModel.Refresh));
    }

    public override void OnDestroyView()
    {
        ((INotifyCollectionChanged)ViewModel.Items).CollectionChanged -= OnItemsChanged;
        base.OnDestroyView();
    }

    /// <summary>
    /// Any change to Items, whatever its kind, rebuilds the whole list.
    /// </summary>
    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowDecks();

    /// <summary>
    /// The adapter builds its tree from the statistic and the items once, so each change of either
    /// gets a new one.
    /// </summary>
    private void ShowDecks()
    {
        // Until Ready is true, the list keeps the adapter it had, which on first load is none.
        if (ViewModel.Ready)
            recyclerView.SetAdapter(new DeckMasterRecyclerViewAdapter(ViewModel));
    }
}
