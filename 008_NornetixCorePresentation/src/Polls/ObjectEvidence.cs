/*
 * Keeps the evidence bubble chart and a paged list of evidence items for one target, both fetched
 * through IEvidenceService. Setting Target only clears the chart and resets the list; data arrives
 * later when LoadChart runs or the collection pages in. Both loaders read the target and display
 * mode at the moment they run, and the item loader also reads the sort mode. So a DisplayMode
 * change re-runs both, while a SortMode change refreshes only the list. With no target, the chart
 * becomes null and every item page comes back empty.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Polls
{
    public class ObjectEvidence
    {
        private readonly IEvidenceService _service;
        private readonly InfiniteCollectionEx<EvidenceItem> _collection;
        private EvidenceTarget? _target = null;
        private EvidenceDisplayMode _mode = EvidenceDisplayMode.WithIncluded;
        private SortMode _sorting = SortMode.Date;

        public ObjectEvidence(IEvidenceService service)
        {
            _service = service;
            LoadChart = new AsyncOperation(async ct => await DoLoadChart(ct));
            // DoLoadItems supplies each page from the TakeOptions the collection passes in; 20 is
            // the hint value given to HintedEx.
            _collection = InfiniteCollection.HintedEx<EvidenceItem>(
                async (o, ct) => await DoLoadItems(o, ct),
                20);
        }

        private async Task DoLoadChart(CancellationToken ct)
        {
            if (Target.HasValue)
            {
                var chart = await _service.GetRelatedChart(Target.Value, ct, _mode);
                Chart = chart;
            }
            else
            {
                Chart = null;
            }
        }

        private async Task<TakeResult<EvidenceItem>> DoLoadItems(TakeOptions options, CancellationToken ct)
        {
            if (Target.HasValue)
            {
                return await _service.GetRelatedEvidences(options, Target.Value, ct, _mode, _sorting);
            }
            return TakeResult.Empty<EvidenceItem>();
        }

        public EvidenceTarget? Target
        {
            get => _target;
            // The old chart and items are cleared before the new target is stored, so nothing from
            // the previous target stays visible until the next load. Being internal, only this
            // assembly can retarget.
            internal set
            {
                Chart = null;
                _collection.Reset();
                _target = value;
            }
        }

        public EvidenceDisplayMode DisplayMode
        {
            get => _mode;
            // Only a real change of mode reloads, and both the chart and the item list are
            // reloaded here.
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    LoadChart.ReExecute();
                    _collection.Refresh.ReExecute();
                }
            }
        }

        public SortMode SortMode
        {
            get => _sorting;
            // Sorting affects only the item list, so the chart is not reloaded here.
            set
            {
                if (_sorting != value)
                {
                    _sorting = value;
                    _collection.Refresh.ReExecute();
                }
            }
        }

        public BubbleChart? Chart { get; private set; }
        public InfiniteCollectionEx<EvidenceItem> Collection => _collection;
        public IAsyncOperation LoadChart { get; }
    }
}
