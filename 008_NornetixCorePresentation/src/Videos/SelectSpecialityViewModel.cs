/*
 * Video-area version of the shared speciality picker. It supplies the localized title, content
 * area and analytics screen, loads the site's specialities with Unspecified first, and opens the
 * video dashboard for the chosen one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Nornetix.Core.Presentation.Analytics;

using Resources = Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Videos
{
    public class SelectSpecialityViewModel : Common.SelectSpecialityViewModel
    {
        private readonly INavigationService _navigation;

        public SelectSpecialityViewModel(INavigationService navigation)
        {
            _navigation = navigation;
        }

        public override string Title => Localizer.Localize("Videos");

        public override ContentArea ContentArea => ContentArea.Videos;

        protected override Task<IEnumerable<Speciality>> DoLoad(CancellationToken ct)
        {
            // Title is recomputed from Localizer on every read, and this notification makes
            // bindings read it again on each load.
            OnPropertyChanged(nameof(Title));
            // Union keeps Unspecified at the head and drops duplicates, so if the site list
            // already holds Unspecified it still appears once, first. The list is ready at once,
            // so the task is returned already finished.
            return Task.FromResult(new[] { Speciality.Unspecified }.Union(App.Session.Site.Specialties));
        }

        protected override void OnSelect(Speciality speciality)
        {
            _navigation.ShowVideoDashboard(speciality);
        }

        public override Infrastructure.Analytics.Screen GetScreenInfo() {
            return new Infrastructure.Analytics.Screen {
                Name = Resources.Analytics.VideosSpecialitiesList
            };
        }
    }
}
