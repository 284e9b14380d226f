/*
 * Screen that lists the current user's own cases. The infinite collection's loader ignores its
 * first argument and fetches the whole owned-case list for the current tenant on each call. The
 * header then sorts the loaded rows by date, descending. Whenever the collection reports that its
 * end was reached, the current sorting is applied again on the main thread. The first load is
 * requested in OnStart.
 */
#nullable enable

using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Common;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Category = Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels.Category;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class MyCaseLogViewModel : ReactiveViewModel, IScreen, ITitleProvider, ITrackable
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public string Title { get; } = Localizer.Localize("My Case Log");

    public MyCaseLogViewModel(
        IApiService api,
        ITenantProvider tenantProvider,
        INavigationService navigation)
    {
        // Page size 20 and false are passed as the collection's options. Every row view model
        // shares this screen's Subscriptions.
        Cases = InfiniteCollection.PagedEx<MyCaseLogItemViewModel>(
            async (_, ct) =>
            {
                var data = await api.Cases.ListOfOwnedCases(
                    tenantProvider.Current.Id,
                    ct);
                return data
                    .Select(x => new MyCaseLogItemViewModel(x, Subscriptions, navigation))
                    .ToList()
                    .ToTakeResult();
            },
            20,
            false);

        // The header is created after Cases because it receives that collection, and the initial
        // date-descending sort is applied to it immediately.
        Header = new MyCaseLogHeaderViewModel(Cases, Subscriptions);
        Header.ApplySorting(
            Category.Date,
            SortDirection.Desc);

        // Reordering acts on the rows already loaded, so once loading reaches the end the active
        // sort is run again. The subscription is kept in Subscriptions.
        Cases
            .ObserveEndReached()
            .ObserveOnMainThread()
            .Subscribe(_ =>
            {
                Header.ReapplyCurrentSorting();
                logger.Debug("Sorting reapplied.");
            })
            .InScopeOf(Subscriptions);
    }

    public MyCaseLogHeaderViewModel Header { get; }

    public InfiniteCollectionEx<MyCaseLogItemViewModel> Cases { get; }

    protected override void OnStart()
    {
        // The first fetch is triggered when the screen starts rather than in the constructor.
        Cases.TriggerLoadingIfNeeded();
    }

    public Screen GetScreenInfo()
    {
        return new(Title);
    }
}
