/*
 * Shows one topic's case logs through a paged collection of 20 items per page. Initialize has to
 * come first: it sets the topic and resets the collection. OnStart then loads the first page only
 * if the collection needs it.
 */
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.CaseLogs
{
    /// <summary>
    /// The user's case logs for one topic, paged, with the total count.
    /// </summary>
    public class CaseLogsViewModel : ViewModel
    {
        private readonly ICaseLogsService _service;
        private ObjectLink _topic;

        public CaseLogsViewModel(ICaseLogsService service)
        {
            _service = service;
            // The loader reads _topic on every page request, so this one collection follows
            // whatever topic Initialize sets; _topic must be set before any page loads.
            CaseLogs = InfiniteCollection.PagedEx((options, ct) => _service.GetTopicCaseLogsList(_topic.Id, options, ct), 20, true);
        }

        public void Initialize(ObjectLink topic)
        {
            _topic = topic;
            CaseLogs.Reset();
        }

        public ObjectLink Topic => _topic;

        public InfiniteCollectionEx<CaseLog> CaseLogs { get; }

        protected override void OnStart()
        {
            CaseLogs.TriggerLoadingIfNeeded();
        }
    }
}
