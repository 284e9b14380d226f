/*
 * Supplies the topics area's speciality picker: it loads the list of specialities from the topic
 * map and sends a chosen one to that speciality's topic list. The constructor sets which score
 * panels show, from the user's permissions and the site's resources. DoLoad reads the online map
 * when the device has internet. Offline, it first tries the stored full map and only falls back to
 * the online call when that map is null or has no specialities. The panel data provider is built
 * once from the pass-peak service and handed back on every request.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Topics
{
    public class SelectSpecialityViewModel : Common.SelectSpecialityViewModel, ITitleProvider
    {
        private readonly ITopicsService _topics;
        private readonly INavigationService _navigation;
        private readonly DefaultSpecialtyPeakDataProvider _provider;

        public SelectSpecialityViewModel(ITopicsService topics, INavigationService navigation, IPassPeakService peak)
        {
            _topics = topics;
            _navigation = navigation;
            _provider = new DefaultSpecialtyPeakDataProvider(peak);

            // Medical knowledge depends only on the PassPeakPanel permission and is always shown
            // as a preview.
            MedicalKnowledgeInfo.Available = UserHasPermission(UserPermission.PassPeakPanel);
            MedicalKnowledgeInfo.Preview = true;

            // Patient care needs the same permission and also a site that lists the Techniques
            // resource; either one missing hides it, and it is never a preview.
            PatientCareInfo.Available = UserHasPermission(UserPermission.PassPeakPanel) &&
                                         BusinessLogic.App.Session.Site.Resources.Contains(SiteResource.Techniques);
            PatientCareInfo.Preview = false;
        }

        public override string Title => Infrastructure.Localization.Localizer.Localize("Topics");

        public override ContentArea ContentArea => ContentArea.Topics;

        protected override void OnSelect(Speciality speciality)
        {
            _navigation.TopicsSpecialityTopics(speciality);
        }

        protected override async Task<IEnumerable<Speciality>> DoLoad(CancellationToken ct)
        {
            // Raised on every load so that bound views read the localized title again.
            OnPropertyChanged(nameof(Title));

            TopicMap map;
            // The online map is read only when the connectivity check reports full internet
            // access; any other state goes to the stored copy first.
            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                map = await _topics.GetTopicMap();
            }
            else
            {
                map = await _topics.GetOfflineTopicFullMap();

                // A stored map that is missing or empty counts as no data, so the online call is
                // still tried, for example when nothing has been downloaded yet.
                if (map == null || !map.Specialities.Any())
                {
                    map = await _topics.GetTopicMap();
                }
            }

            // Only the id and title of each speciality are kept, in the order the map gives them.
            return map.Specialities.Select(x => new Speciality(x.Id, x.Title));
        }

        protected override ISpecialtyPeakDataProvider GetDataProvider()
        {
            return _provider;
        }

        public override Screen GetScreenInfo()
        {
            return new()
            {
                Name = Infrastructure.Resources.Analytics.TopicsSpecialtiesListScreen
            };
        }
    }
}
