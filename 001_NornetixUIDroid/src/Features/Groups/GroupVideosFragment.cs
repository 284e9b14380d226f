using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Features.Videos;

namespace Nornetix.UI.Droid.Features.Groups;

/// <summary>
/// The group's videos; the listing comes from VideoListingFragment.
/// </summary>
[NavigatableFragment(typeof(GroupVideosViewModel))]
public class GroupVideosFragment : VideoListingFragment<GroupVideosViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();
}
