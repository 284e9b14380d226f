/*
 * Shows a paged list of posted evidence for one speciality, loading 20 items per page from the
 * evidence service. The search parameters are a single object that the page loader reads on every
 * call. Initialize therefore sets its speciality and then resets the list so it reloads with the
 * new filter. OnStart only triggers a load if the list still needs data.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Evidence;

/// <summary>
/// Evidence posted in one speciality, newest pages loaded as the list scrolls.
/// </summary>
public class DashboardViewModel : ViewModel, IHasInitializer<DashboardViewModel.Params>, ITrackable, ITitleProvider
{
    private readonly IEvidenceService _service;
    private readonly EvidenceSearchParam _search = new();

    public DashboardViewModel(IEvidenceService service)
    {
        _service = service;
        // The lambda reads _search on every page request instead of copying it, so changes made in
        // Initialize apply to the next load.
        Evidence = InfiniteCollection.PagedEx((options, ct) => _service.GetPostedEvidence(options, _search, ct), 20, true);
    }

    public static Params Parameters(ObjectLink speciality) => new Params { Speciality = speciality };

    public void Initialize(Params parameters)
    {
        Speciality = parameters.Speciality;
        // A null speciality leaves the specialty filter null.
        _search.Specialty = Speciality?.Id;
        Evidence.Reset();
    }

    public ObjectLink Speciality { get; private set; }

    public string Title => Speciality?.Title;

    public InfiniteCollectionEx<EvidenceItem> Evidence { get; }

    protected override void OnStart()
    {
        Evidence.TriggerLoadingIfNeeded();
    }

    public Screen GetScreenInfo() => ScreenBuilder.EvidenceDashboard(this);

    public class Params
    {
        public ObjectLink Speciality { get; set; }
    }
}
