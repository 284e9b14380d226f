/*
 * Topic data contract: an online topic map, offline copies of the link map and the full map kept
 * per site id, single topics with their linked questions and paged cases, paged high-yield topics
 * by specialty, and tracking of offline loads.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Topics
{
	public interface ITopicsService
	{
        Task<TopicMap> GetTopicMap(string siteId = null);
        /// <summary>
        /// The offline link map is read synchronously, while the offline full map comes back as a
        /// Task.
        /// </summary>
        List<Nornetix.Core.Data.Common.ObjectLink> GetOfflineTopicMap(string siteId = null);
        Task<TopicMap> GetOfflineTopicFullMap(string siteId = null);
        void SetOfflineTopicMap(List<Nornetix.Core.Data.Common.ObjectLink> map, string siteId = null);
        void SetOfflineTopicFullMap(TopicMap map, string siteId = null);
        /// <summary>
        /// The clear calls require a site id, while the getters and setters default it to null.
        /// </summary>
        void ClearOfflineTopicMap(string siteId);
        void ClearOfflineTopicFullMap(string siteId);

        Task<Topic> LoadTopic(string id);
        Task<Topic> LoadTopic(string id, CancellationToken ct);
        Task<IList<LinkedQuestion>> GetQuestions(string id);
        Task<IList<LinkedQuestion>> GetQuestions(string id, CancellationToken ct);
        Task<TakeResult<CaseBrief>> GetCases(string id, TakeOptions options, CancellationToken ct);
        Task<TakeResult<TopicListItem>> GetHighYieldTopics(string specialtyId, TakeOptions options, CancellationToken ct);
        Task TrackOfflineTopicsLoad(int loadingComplete, CancellationToken none);
    }
}
