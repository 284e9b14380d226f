/*
 * Speciality picker for the cases area. It offers Unspecified followed by the site's specialties
 * and opens the case dashboard for the chosen one. It also supplies analytics screen info and
 * entry points to post a new case or open the user's case log.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases;

public class SelectSpecialityViewModel : Common.SelectSpecialityViewModel
{
    private readonly INavigationService _navigation;
    
    public SelectSpecialityViewModel(INavigationService navigation)
    {
        _navigation = navigation;
    }
    
    public override string Title => Localizer.Localize("Cases");
    public override ContentArea ContentArea => ContentArea.Cases;
    
    protected override Task<IEnumerable<Speciality>> DoLoad(CancellationToken ct)
    {
        // No asynchronous work and the token is unused; Union drops duplicates, so Unspecified
        // appears once and stays first.
        return Task.FromResult(Array.Empty<Speciality>()
            .Append(Speciality.Unspecified)
            .Union(App.Session.Site.Specialties));
    }

    protected override void OnSelect(Speciality speciality)
    {
        _navigation.CaseDashboard(speciality);
    }

    public override Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Infrastructure.Resources.Analytics.CasesSpecialitiesList
        };
    }
    
    public void CreateNewCase()
    {
        // Opens the posting screen with the new-case parameters.
        _navigation.Push<PostNewCaseViewModel>(PostNewCaseViewModel.Parameters.NewCase);
    }

    public void ToMyCaseLog()
    {
        // Opens the case log with no parameters.
        _navigation.Push<MyCaseLogViewModel>();
    }
}
