/*
 * Lists the sub-specialities of the technique guide map as selectable specialities and opens the
 * chosen one's technique list. The constructor decides once which PassPeak panels appear. The base
 * class then pulls the list from DoLoad and the panel data from the single provider created here.
 */
namespace Nornetix.Core.Presentation.TechniqueGuide;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.PassPeak;

public class SelectSpecialityViewModel : Common.SelectSpecialityViewModel
{
    private readonly ITechniqueGuideService _tgservice;
    private readonly INavigationService _navigation;
    private readonly DefaultSpecialtyPeakDataProvider _provider;

    public SelectSpecialityViewModel(INavigationService navigation, ITechniqueGuideService tgservice, IPassPeakService peak)
    {
        _tgservice = tgservice;
        _navigation = navigation;

        _provider = new DefaultSpecialtyPeakDataProvider(peak);
        
        // Medical knowledge needs only the PassPeakPanel permission; patient care also needs the
        // site to carry the Techniques resource, and is flagged as a preview.
        MedicalKnowledgeInfo.Available = UserHasPermission(UserPermission.PassPeakPanel);
        MedicalKnowledgeInfo.Preview = false;

        PatientCareInfo.Available = UserHasPermission(UserPermission.PassPeakPanel) && App.Session.Site.Resources.Contains(SiteResource.Techniques);
        PatientCareInfo.Preview = true;
    }


    public override string Title => Localizer.Localize("TechniqueGuide");
    public override ContentArea ContentArea => ContentArea.TechniqueGuide;

    protected override void OnSelect(Speciality speciality)
    {
        _navigation.TechniqueGuideSpecialityList(speciality);
    }

    protected override async Task<IEnumerable<Speciality>> DoLoad(CancellationToken ct)
    {
        var map = await _tgservice
            .GetMap()
            .ConfigureAwait(false);

        // Each sub-speciality becomes one Speciality carrying its id and name, in the map's order.
        return map.SubSpecialities
            .Select(x => new Speciality(x.SubSpeciality.Id, x.SubSpeciality.Name));
    }

    protected override ISpecialtyPeakDataProvider GetDataProvider()
    {
        // The same provider instance, built once in the constructor, is returned on every call.
        return _provider;
    }

    public override Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Analytics.TechniqueGuideSpecialtiesListScreen
        };
    }
}
