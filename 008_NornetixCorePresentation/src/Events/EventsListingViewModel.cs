/*
 * Lists event groups through the shared groups listing. GetGroupClass asks the API for the current
 * tenant's group classes filtered to the event type and hands the first one back to the base
 * listing. When the API returns no classes, it throws a ServiceException.
 */
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Data.Groups;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Events;

public class EventsListingViewModel : GroupsListingViewModel
{
    private readonly IApiService api;
    private readonly IAlertPresenter alerts;

    public EventsListingViewModel(IApiService api, INavigationService navigation, IAlertPresenter alerts) : base(api, navigation)
    {
        Title = "Events";

        this.api = api;
        this.alerts = alerts;
    }

    protected override async Task<GroupClass> GetGroupClass(CancellationToken ct)
    {
        var classes = await api.Groups.GetClasses(Nornetix.Core.BusinessLogic.Tenant.Current.Id, new GroupClassFilter
        {
            Include = [GroupType.Event]
        }, ct);

        // When several classes match, only the first one is used, in the order the API returns
        // them.
        var item = classes.FirstOrDefault();

        return item ?? throw new ServiceException("No events found.");
    }
}
