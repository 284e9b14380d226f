/*
 * The filter step's screen. OnCreateView inflates the layout and localizes Next and Reset.
 * OnViewCreated binds the model's load state, its filterings, its total and the two commands. The
 * filter list gets its adapter only when the filterings arrive non-empty, the count text follows
 * Total, and the buttons run the model's Next and Reset through SetCommandEx.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Cards.CardDeck;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// Deck creation's filter step: the filter sections and their options, the count of cards they
/// match, and Next (enabled while that count is above zero) to the deck's settings.
/// </summary>
[NavigatableFragment(typeof(CardsFilterViewModel), HostInActivity = true)]
public class CardsFilterFragment : BaseViewModelFragment2<CardsFilterViewModel>, INavigationItemHost
{
    private RecyclerView recyclerView;
    private TextView total;
    private Button next;
    private Button reset;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_cards_filter, container, false);

        recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
        recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
        total = view.FindViewById<TextView>(Resource.Id.availableCount);
        next = view.FindViewById<Button>(Resource.Id.next);
        next.Text = Localizer.Localize("Next");
        reset = view.FindViewById<Button>(Resource.Id.reset);
        reset.Text = Localizer.Localize("Reset");

        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        Bindings.Add(
            this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
            // The adapter builds its sections from the filterings once, so it is made when they
            // are loaded.
            this.SetBinding(() => ViewModel.Filterings)
                .WhenSourceChanges(() =>
                {
                    // An empty list of filterings keeps the previous adapter, if there is one;
                    // each non-empty change replaces it with a new one.
                    if (ViewModel.Filterings.Count > 0)
                        recyclerView.SetAdapter(new CardsFilterRecyclerViewAdapter(ViewModel));
                }),
            this.SetBinding(() => ViewModel.Total)
                .WhenSourceChanges(() =>
                {
                    var count = ViewModel.Total;
                    // While Total is Undefined the count is passed as null, so TextHelper gets no
                    // number; otherwise it gets the data's text, so 120 becomes "120".
                    TextHelper.SetCountValue(count.State == DynamicValueState.Undefined ? null : count.Data.ToString(), total);
                }));
        Bindings.Add(next.SetCommandEx(ViewModel.Next), reset.SetCommandEx(ViewModel.Reset));
    }
}
