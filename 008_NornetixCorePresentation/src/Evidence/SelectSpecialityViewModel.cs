/*
 * Evidence version of the shared speciality picker. Its list is the current session site's
 * specialities, taken from memory rather than from a server call, and choosing one opens that
 * speciality's evidence dashboard.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Evidence;

/// <summary>
/// Evidence section entry: the site's specialities, each opening its evidence dashboard.
/// </summary>
public class SelectSpecialityViewModel : Common.SelectSpecialityViewModel
{
    private readonly INavigationService _navigation;

    public SelectSpecialityViewModel(INavigationService navigation)
    {
        _navigation = navigation;
    }

    public override string Title => Localizer.Localize("Evidence");
    public override ContentArea ContentArea => ContentArea.Evidence;

    protected override Task<IEnumerable<Speciality>> DoLoad(CancellationToken ct)
    {
        // Task.FromResult wraps a list already in memory, so the load completes at once and the
        // token goes unused.
        return Task.FromResult<IEnumerable<Speciality>>(App.Session.Site.Specialties);
    }

    protected override void OnSelect(Speciality speciality)
    {
        _navigation.ShowEvidenceDashboard(speciality);
    }

    public override Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Infrastructure.Resources.Analytics.EvidenceSpecialitiesList
        };
    }
}
