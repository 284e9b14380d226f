/*
 * Declares a menu fragment for GroupTypesViewModel that adds nothing to its base class.
 */
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Menus;

namespace Nornetix.UI.Droid.Features.Groups
{
    [NavigatableFragment(typeof(GroupTypesViewModel))]
    public class GroupTypesViewFragment : MenuViewFragment<GroupTypesViewModel>
    {
    }
}
