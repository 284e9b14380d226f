/*
 * Menu screen for CardsHomeViewModel, hosted in the activity, with behaviour inherited from
 * MenuViewFragment.
 */
using Nornetix.Core.Presentation.Cards;
using Nornetix.UI.Droid.Menus;

namespace Nornetix.UI.Droid.Features.Cards;

[NavigatableFragment(typeof(CardsHomeViewModel), HostInActivity = true)]
public class CardsMenuFragment : MenuViewFragment<CardsHomeViewModel>
{
}
