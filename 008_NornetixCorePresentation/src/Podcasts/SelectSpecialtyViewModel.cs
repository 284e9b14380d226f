/*
 * Lists specialties for browsing podcasts: the unspecified entry first, then the site's
 * specialties. Picking one opens the podcast dashboard for that specialty.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Podcasts
{
    public class SelectSpecialtyViewModel : SelectSpecialityViewModel
    {
        private readonly INavigationService _navigation;

        public SelectSpecialtyViewModel(
            INavigationService navigation)
        {
            this._navigation = navigation;
        }

        public override string Title =>
            Localizer.Localize("Podcasts");

        public override ContentArea ContentArea =>
            ContentArea.Podcasts;

        /// <summary>
        /// Union keeps Unspecified first and drops any repeat of it from the site list. The list is
        /// returned already completed, after a Title change is raised.
        /// </summary>
        protected override Task<IEnumerable<Speciality>> DoLoad(CancellationToken ct)
        {
            base.OnPropertyChanged("Title");

            return Task.FromResult(
                new[] { Speciality.Unspecified }.Union(App.Session.Site.Specialties));
        }

        /// <summary>
        /// Navigation receives the chosen specialty as is, including the unspecified entry.
        /// </summary>
        protected override void OnSelect(Speciality speciality)
        {
            this._navigation.ShowPodcastDashboard(speciality);
        }

        /// <summary>
        /// Names this screen for analytics as the podcast specialties list.
        /// </summary>
        public override Screen GetScreenInfo()
        {
            return new Screen()
            {
                Name = Core.Infrastructure.Resources.Analytics.PodcastsSpecialtiesList
            };
        }
    }
}
