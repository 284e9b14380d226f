using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService
{
    /// <summary>
    /// No explicit values; order sets the numbers, so append new states at the end.
    /// </summary>
    public enum DownloadState
    {
        /// <remarks>It may be a processing of a newly downloaded part of the pack, not necessely of the entire pack.</remarks>
        IsInProgress,
        Completed,
        Inactive,
        CompletedWithNoData,
        SaveTmpFile,
        Starting,
        Unpack
    }

    /// <summary>
    /// Downloads the topics pack into a temporary file before unpacking it, and reports progress
    /// through StateChanged.
    /// </summary>
    public interface IOfflineContentDownloadManager : IOfflineContentResponse
    {
        /// <summary>
        /// The content is first downloaded into this local file.
        /// </summary>
        /// <remarks>
        /// Used by the platform-specific implementations of <c>IOfflineContentResponse</c>
        /// and <c>IEndpointFilesystem</c>.
        /// </remarks>
        public const string TopicsPackTmpFileName = "TopicsPack.tmp";

        /// <summary>
        /// The content is in this file after is has been unpacked and indexed.
        /// It is accessed for loading the offline content during the app start.
        /// </summary>
        /// <remarks>
        /// Used by the platform-specific implementations of <c>IOfflineContentResponse</c>
        /// and <c>IEndpointFilesystem</c>.
        /// </remarks>
        /// <returns>The path to the pack file as a file system path, not as URI.</returns>
        string TopicsPackTmpFilePath { get; }

        /// <summary>
        /// Full download of the named pack, as opposed to the incremental update below.
        /// </summary>
        Task DownloadTopicsAsync(Tenant tenant, string packFileName);

        /// <summary>
        /// Fetches only changes after the given row version.
        /// </summary>
        Task UpdateTopicsAsync(Tenant tenant, long latestTopicRowVersion);

        void CancelDownloading();

        IObservable<DownloadState> StateChanged { get; }
        /// <summary>
        /// Settable, so the current state can be changed without going through StateChanged.
        /// </summary>
        DownloadState CurrentDownloadState  { get; set; }
    }
}
