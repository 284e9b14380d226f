using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// A deck found by its code: the typed code goes into the view model, and Start (enabled once a
/// code is typed) opens the deck it finds.
/// </summary>
[NavigatableFragment(typeof(EnterDeckCodeViewModel), HostInActivity = true)]
public class EnterDeckCodeFragment : BaseViewModelFragment2<EnterDeckCodeViewModel>, INavigationItemHost
{
    private EditText code;
    private Button start;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_enter_deck_code, container, false);

        code = view.FindViewById<EditText>(Resource.Id.deckCode);
        code.Hint = Localizer.Localize("Enter_Code");
        start = view.FindViewById<Button>(Resource.Id.start);
        start.Text = Localizer.Localize("Start");

        return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        code.Text = ViewModel.DeckCode;
        code.AfterTextChanged += (sender, args) => ViewModel.DeckCode = code.Text;
        Bindings.Add(start.SetCommandEx(ViewModel.StartCommand));
    }
}
