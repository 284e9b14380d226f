/*
 * Video queries and play tracking for a tenant. The list methods fill ids into RestSharp URL
 * segments, add paging through AddTakeOptions and return the paged TakeResult of VideoBrief as
 * deserialized. GetVideo returns a single VideoItem. TrackPlayingVideo posts to a tracking route
 * and returns only the status code. Requests with no method given use RestRequest's default.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.HttpServices.Services.Videos
{
    public class VideoHttpService : BaseHttpService, IVideoHttpService
    {
        public VideoHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<TakeResult<VideoBrief>> GetVideos(Tenant tenant, VideoSearchCriteria criteria, TakeOptions options, CancellationToken ct)
        {
            // speciality goes through AddNonDefaultParameter, while order is always added as a
            // query parameter.
            var request = new RestRequest(tenant.Url("api/videos"))
                .AddNonDefaultParameter("speciality", criteria.Speciality)
                .AddQueryParameter("order", criteria.Order)
                .AddTakeOptions(options);
            var response = await ExecuteRequestToProtectedUrl<TakeResult<VideoBrief>>(request, ct);
            return response.Data;
        }

        public async Task<VideoItem> GetVideo(Tenant tenant, string id, CancellationToken ct)
        {
            // AddUrlSegment fills the {id} placeholder, e.g. "abc" gives api/videos/abc.
            var request = new RestRequest(tenant.Url("api/videos/{id}")).AddUrlSegment("id", id);
            var response = await ExecuteRequestToProtectedUrl<VideoItem>(request, ct);
            return response.Data;
        }

        public async Task<TakeResult<VideoBrief>> GetTopicVideos(Tenant tenant, string topicId, TakeOptions options, CancellationToken ct)
        {
            // The topic id fills {tid}, then the paging options are added.
            var request = new RestRequest(tenant.Url("api/topics/{tid}/videos")).AddUrlSegment("tid", topicId).AddTakeOptions(options);
            var response = await ExecuteRequestToProtectedUrl<TakeResult<VideoBrief>>(request, ct);
            return response.Data;
        }

        public async Task<TakeResult<VideoBrief>> GetTgSkillVideos(Tenant tenant, string skillId, TakeOptions options, CancellationToken ct)
        {
            // The skill id fills {sid} on the techniqueguides route, with the same paging options.
            var request = new RestRequest(tenant.Url("api/techniqueguides/{sid}/videos")).AddUrlSegment("sid", skillId).AddTakeOptions(options);
            var response = await ExecuteRequestToProtectedUrl<TakeResult<VideoBrief>>(request, ct);
            return response.Data;
        }

        public async Task<HttpStatusCode> TrackPlayingVideo(Tenant tenant, int videoId, int videoPlayType, CancellationToken ct)
        {
            // Both numbers fill path segments, e.g. video 5 with play type 2 gives
            // api/videos/5/track/2, posted with no body.
            var request = new RestRequest(tenant.Url("api/videos/{id}/track/{videoPlayType}"), HttpMethod.Post)
                .AddUrlSegment("id", videoId)
                .AddUrlSegment("videoPlayType", videoPlayType);

            var response = await ExecuteRequestToProtectedUrl(request, ct);
            // Only the status code tells the caller whether the tracking call was accepted.
            return response.StatusCode;
        }
    }
}
