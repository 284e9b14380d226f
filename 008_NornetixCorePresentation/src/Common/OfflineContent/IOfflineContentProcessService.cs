/*
 * Declares processing of topic content from a pack stream, with observable streams for changes to
 * the offline topic map and to the loaded percentage.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Data.Topics;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
    public interface IOfflineContentProcessService
    {
        public class OfflineTopicEntity
        {
            public string Id { get; set; }
            public string RowVersion { get; set; }
            public TopicFormat Format { get; set; }
        }

        Task ProcessContent(TopicsContent topicsContent, Stream packFileStream);
        /// <summary>
        /// The parameter defaults to null, so calling with no argument passes null as the new map
        /// value.
        /// </summary>
        void ChangeOfflineTopicsMapValueTo(List<ObjectLink> value = null);
        IObservable<List<ObjectLink>> OfflineTopicMapChanged { get; }
        IObservable<int> ContentLoadedPercentChanged { get; }
        Task<Dictionary<int, string>> GetLoadedTopics();
        int CurrentContentLoadedPercent { get; set; }
    }
}
