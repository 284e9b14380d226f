/*
 * Session-selection fragment for the videos breakdown view model, exposing a NavigationItem for
 * its host.
 */
using Nornetix.Core.Presentation.Events;

namespace Nornetix.UI.Droid.Features.Events;

[NavigatableFragment(typeof(VideosBreakdownViewModel))]
public class VideosBreakdownViewFragment : SelectSessionViewFragment<VideosBreakdownViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();
}
