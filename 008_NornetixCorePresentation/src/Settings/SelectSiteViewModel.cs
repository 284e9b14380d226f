/*
 * Builds a site picker for a full screen. Unlike the dialog version, it animates navigation,
 * presets no site and closes nothing. Each selection only runs the next navigation step, wrapped
 * in WhenBecomeActive.
 */
#nullable enable
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Settings
{
    public class SelectSiteViewModel : ViewModel, IScreen, ITrackable
    {
        public SelectSiteViewModel(INavigationService navigation)
        {
            Selection = new SiteSelection
            {
                AnimateNavigation = true,
                OnNext = next => WhenBecomeActive(() => next?.Invoke(navigation), false)
            };
        }

        public ISiteSelection Selection { get; }

        public Screen GetScreenInfo()
        {
            return new()
            {
                Name = Nornetix.Core.Infrastructure.Resources.Analytics.SelectSite
            };
        }
    }
}
