/*
 * Binds the cases breakdown view model to a fragment built on the session-selection base, with its
 * own navigation item.
 */
using Nornetix.Core.Presentation.Events;

namespace Nornetix.UI.Droid.Features.Events;

[NavigatableFragment(typeof(CasesBreakdownViewModel))]
public class CasesBreakdownViewFragment : SelectSessionViewFragment<CasesBreakdownViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();

    public CasesBreakdownViewFragment()
    {
    }
}
