/*
 * Fetches and tracks videos for the current tenant. Most calls pass Tenant.Current to the video
 * HTTP service, while List follows a resource link through the API service. GroupVideosLink builds
 * such a link, so List can page through a group's videos.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.Videos
{
    public class VideoService : IVideoService
    {
        private readonly IVideoHttpService _service;
        private readonly IApiService _api;

        public VideoService(IVideoHttpService service, IApiService api)
        {
            _service = service;
            _api = api;
        }

        public Task<TakeResult<VideoBrief>> GetVideos(VideoSearchCriteria criteria, TakeOptions options,
            CancellationToken ct)
        {
            // The tenant is read at call time, so each request goes to whichever tenant is current
            // at that moment.
            return _service.GetVideos(Tenant.Current, criteria, options, ct);
        }

        public Task<VideoItem> GetVideo(string id, CancellationToken ct)
        {
            return _service.GetVideo(Tenant.Current, id, ct);
        }

        /// <summary>
        /// Any status other than 200 OK, including other success codes, is reported as false.
        /// </summary>
        public async Task<bool> TrackPlayingVideo(int id, int videoPlayType, CancellationToken ct)
        {
            var result = true;
            var status = await _service.TrackPlayingVideo(Tenant.Current, id, videoPlayType, ct);
            if (status != HttpStatusCode.OK)
                result = false;
            return result;
        }

        public async Task<TakeResult<VideoBrief>> List(IResourceLink link, TakeOptions options, CancellationToken ct)
        {
            // Only the link's Url is used, with the paging options passed through unchanged.
            return await _api.Videos.List(link.Url, options, ct).ConfigureAwait(false);
        }

        public IResourceLink GroupVideosLink(string groupId)
        {
            // Builds a tenant-relative path; for tenant id "t1" and group "g7" the URL is
            // "t1/api/groups/g7/videos".
            return new ResourceLink(Tenant.Current.Id + "/api/groups/" + groupId + "/videos");
        }

        public Task<TakeResult<VideoBrief>> GetTopicVideos(string topicId, TakeOptions options, CancellationToken ct)
        {
            return _service.GetTopicVideos(Tenant.Current, topicId, options, ct);
        }

        public Task<TakeResult<VideoBrief>> GetTgSkillVideos(string skillId, TakeOptions options, CancellationToken ct)
        {
            return _service.GetTgSkillVideos(Tenant.Current, skillId, options, ct);
        }
    }
}
