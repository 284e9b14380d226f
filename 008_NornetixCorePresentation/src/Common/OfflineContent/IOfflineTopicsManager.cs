/*
 * Declares a manager that downloads, updates, deletes and unpacks offline topics, with its current
 * state exposed through IStatesPattern typed by OfflineContentManagerState. Besides these
 * operations, it offers the last update time, whether topics have been loaded, and a lookup of a
 * single topic by id.
 */
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Presentation.Common.OfflineContent.Models;

namespace Nornetix.Core.Presentation.Common.OfflineContent
{
    public interface IOfflineTopicsManager : IStatesPattern<OfflineContentManagerState>
    {
        public class OfflineTopic
        {
            /// <summary>
            /// Init-only setters fix Id and Format once the object has been created.
            /// </summary>
            public string Id { get; init; }
            public TopicFormat Format { get; init; }
        }

        void DownloadTopics(TopicsPackMetadata info);
        void DeleteTopics();
        Task<DateTime> GetLastUpdateTime();
        void CancelCurrentOperation();
        Task<bool> IsTopicsHasBeenLoaded();
        Task<OfflineTopic> FindById(string id);
        Task ResumeUpdatingOrLoadingIfNeed();
        void Stop();
        void BeginContentLoading();
        void BeginContentUpdating();
        void WaitingFor();
        void BeginContentDeleting();
        void DownloadIsInProgress();
        void UnpackContent();
        void WaitUnpackContent();
        void WaitSaveTmpFile();
    }
}
