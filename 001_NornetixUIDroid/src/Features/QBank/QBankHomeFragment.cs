using Nornetix.Core.Presentation.QBank;
using Nornetix.UI.Droid.Menus;

namespace Nornetix.UI.Droid.Features.QBank;

/// <summary>
/// QBank home menu screen; all behaviour comes from MenuViewFragment.
/// </summary>
[NavigatableFragment(typeof(QBankHomeViewModel), HostInActivity = true)]
public class QBankHomeFragment : MenuViewFragment<QBankHomeViewModel>
{
}
