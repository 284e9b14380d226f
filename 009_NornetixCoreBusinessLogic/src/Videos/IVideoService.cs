/*
 * Tenant-free video contract that repeats the HTTP calls but turns playback tracking into a bool.
 * It adds paging through any IResourceLink and building such a link for a group, and the link
 * GroupVideosLink returns fits the link parameter of List.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Videos
{
    public interface IVideoService
    {
        Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> GetVideos(VideoSearchCriteria criteria, TakeOptions options, CancellationToken ct);
        Task<VideoItem> GetVideo(string id, CancellationToken ct);
        Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> GetTopicVideos(string topicId, TakeOptions options, CancellationToken ct);
        Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> GetTgSkillVideos(string skillId, TakeOptions options, CancellationToken ct);
        Task<TakeResult<Nornetix.Core.Data.Videos.VideoBrief>> List(IResourceLink link, TakeOptions options, CancellationToken ct);
        IResourceLink GroupVideosLink(string groupId);
        Task<bool> TrackPlayingVideo(int id, int videoPlayType, CancellationToken ct);
    }
}
