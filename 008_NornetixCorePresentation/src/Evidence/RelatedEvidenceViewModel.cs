using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Evidence;

/// <summary>
/// Evidence related to one item (a case, topic, question...): a paged list and, if asked for, the
/// bubble chart, both for the display mode and order given to PreLoad.
/// </summary>
public class RelatedEvidenceViewModel : ViewModel, ITrackable
{
    private readonly IEvidenceService _service;
    private EvidenceTarget _target;
    private bool _loadChart;
    private int _delay;
    private EvidenceDisplayMode? _mode;
    private SortMode? _sort;
    private BubbleChart _chart;

    public RelatedEvidenceViewModel(IEvidenceService service)
    {
        _service = service;
        LoadChart = new AsyncOperation(async ct => Chart = await _service.GetRelatedChart(_target, ct, _mode));
    }

    /// <summary>
    /// delay is how many milliseconds PreLoad waits before it loads.
    /// </summary>
    public void Initialize(EvidenceTarget target, int chunkSize, int delay, bool loadChart)
    {
        _target = target;
        _delay = delay;
        _loadChart = loadChart;
        Collection = InfiniteCollection.PagedEx(
            (options, ct) => _service.GetRelatedEvidences(options, _target, ct, _mode, _sort), chunkSize, true);
    }

    public InfiniteCollectionEx<EvidenceItem> Collection { get; private set; }

    public IAsyncOperation LoadChart { get; }

    public BubbleChart Chart
    {
        get => _chart;
        private set => SetAndRaiseIfChanged(ref _chart, value);
    }

    public async void PreLoad(EvidenceDisplayMode mode, SortMode sort)
    {
        _mode = mode;
        _sort = sort;
        await Task.Delay(_delay);
        if (_loadChart)
        {
            LoadChart.ExecuteIfNotRunning(false);
        }
        Collection.TriggerLoadingIfNeeded();
    }

    public Screen GetScreenInfo() => ScreenBuilder.ContentEvidence(this);
}
