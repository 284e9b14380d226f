/*
 * Base for case lists whose source is a resource link supplied by a subclass. It pages ten case
 * briefs at a time through the cases service and starts loading when the view model starts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;

using ViewModelBase = GalaSoft.MvvmLight.ViewModelBase;



namespace Nornetix.Core.Presentation.Cases;



public abstract class CaseListingViewModel : ViewModel, ITitleProvider
{
    private IResourceLink link;

    protected abstract Task<IResourceLink> GetLink(CancellationToken ct);

    public virtual String Title { get; protected set; } = Localizer.Localize("Cases");

    protected CaseListingViewModel(ICasesService service)
    {
        Service = service;

        CaseCollection = InfiniteCollection.PagedEx<CaseBrief>(
        chunk: async (options, ct) =>
        {
            // The link is fetched on the first page request and reused for every later page; a
            // null result is requested again next time.
            link = link ?? await GetLink(ct);
            return await service.List(link, options, ct);
        },
        chunkSize: 10);
    }

    protected ICasesService Service { get; }

    public InfiniteCollectionEx<CaseBrief> CaseCollection { get; }

    protected override void OnStart()
    {      
      CaseCollection.TriggerLoadingIfNeeded();
    }
}
