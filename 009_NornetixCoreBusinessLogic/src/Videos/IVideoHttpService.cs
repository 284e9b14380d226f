/*
 * Tenant-scoped video calls: paged search by criteria, a single video by string id, paged videos
 * for a topic or a skill, and recording playback by an int video id and play type. Playback
 * tracking returns the HTTP status code.
 */
using System.Net;
using Nornetix.Core.Http;
using System.Threading.Tasks;
using System.Threading;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Videos
{
    public interface IVideoHttpService
    {
		Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> GetVideos(Tenant tenant, VideoSearchCriteria criteria, TakeOptions options, CancellationToken ct);
		Task<VideoItem> GetVideo(Tenant tenant, string id, CancellationToken ct);
        Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> GetTopicVideos(Tenant tenant, string topicId, TakeOptions options, CancellationToken ct);
        Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> GetTgSkillVideos(Tenant tenant, string skillId, TakeOptions options, CancellationToken ct);
        Task<HttpStatusCode> TrackPlayingVideo(Tenant tenant, int videoId, int videoPlayType, CancellationToken ct);
    }
}
