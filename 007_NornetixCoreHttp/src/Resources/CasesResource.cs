/*
 * Wraps each case-related HTTP endpoint of a tenant-scoped REST API in one async method. Every
 * method builds a RestSharp.Portable request whose path starts with the tenant string and hands it
 * to the shared client's ExecuteRequestToProtectedUrl. Methods that return a value unwrap the
 * response's Data. Methods that return only Task await the call and drop any response body. Paths
 * are built either from "{name}" templates filled by AddUrlSegment or by string interpolation and
 * concatenation, and both forms produce the same kind of relative path.
 */
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Http.Resources
{
    /// <summary>
    /// The class holds no state besides the client, so one instance can serve any number of tenants
    /// and cases; each call is independent.
    /// </summary>
    public class CasesResource : ICasesResource
    {
        /// <summary>
        /// Every request in this class goes through this one client, so how requests are
        /// authenticated, where the base address comes from and what happens on an error response
        /// are all decided there, not here.
        /// </summary>
        private readonly IClient client;

        /// <summary>
        /// The client is stored as given with no null check, so a null client only shows up when
        /// the first request method runs.
        /// </summary>
        public CasesResource(IClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Unlike the other methods, the path is taken verbatim from the caller rather than built
        /// from a tenant. AddTakeOptions attaches the paging options to this GET.
        /// </summary>
        public async Task<TakeResult<CaseBrief>> List(string url, TakeOptions options, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest(url, HttpMethod.Get)
                .AddTakeOptions(options);

            return (await client
            .ExecuteRequestToProtectedUrl<TakeResult<CaseBrief>>(request, ct)
            .ConfigureAwait(false)).Data;
        }
        /// <summary>
        /// Same as the overload above, but the breakdown filter is added before the take options.
        /// Both land on the same GET request.
        /// </summary>
        public async Task<TakeResult<CaseBrief>> List(string url,
            ContentBreakdownFilter filter, TakeOptions options, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest(url, HttpMethod.Get)
                .AddBreakdownFilter(filter)
                .AddTakeOptions(options);

            return (await client
            .ExecuteRequestToProtectedUrl<TakeResult<CaseBrief>>(request, ct)
            .ConfigureAwait(false)).Data;
        }
        /// <summary>
        /// Returns the owned-case list from the v2 route; for tenant "t1" the path is
        /// "t1/api/cases/v2/owned".
        /// </summary>
        public async Task<List<CaseListItemInfo>> ListOfOwnedCases(string tenant, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/v2/owned", HttpMethod.Get);

            return (await client
                .ExecuteRequestToProtectedUrl<List<CaseListItemInfo>>(request, ct)
                .ConfigureAwait(false))
                .Data;
        }

        /// <summary>
        /// Creates a case by POSTing the patient data and returns the server's reply as
        /// CasePatientInfo. Step 1 is the only step that is first posted and later put, through
        /// PutStep1.
        /// </summary>
        public async Task<CasePatientInfo> PostStep1(string tenant, CasePatientInfo data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<CasePatientInfo>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The case id is interpolated into the path; no body is sent and nothing is returned.
        /// </summary>
        public async Task DeleteCase(string tenant, int caseId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}", HttpMethod.Delete);

            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The id segment is read from data.Id, not from a separate argument, so the object passed
        /// in must already carry the case's id. For example, tenant "t1" and data.Id 42 give
        /// "t1/api/cases/42/step1".
        /// </summary>
        public async Task<CasePatientInfo> PutStep1(string tenant, CasePatientInfo data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/step1", HttpMethod.Put)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", data.Id)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<CasePatientInfo>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Adds image metadata to a case by POSTing to its images collection and returns the
        /// server's ImageMetadata.
        /// </summary>
        public async Task<ImageMetadata> PostImage(string tenant, int caseId, ImageMetadata data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/images", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<ImageMetadata>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Updates one image's metadata under ".../images/{imageId}/metadata". Unlike PutStep1, the
        /// image id comes from an argument, not from the body.
        /// </summary>
        public async Task<ImageMetadata> PutImage(string tenant, int caseId, int imageId, ImageMetadata data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/images/{imageId}/metadata", HttpMethod.Put)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddUrlSegment("imageId", imageId)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<ImageMetadata>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Removes an image by DELETE on its own path, without the "/metadata" suffix used by
        /// PutImage.
        /// </summary>
        public async Task DeleteImage(string tenant, int caseId, int imageId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/images/{imageId}", HttpMethod.Delete)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddUrlSegment("imageId", imageId);

            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds video metadata to a case; the template and segment calls mirror PostImage, with
        /// "videos" in place of "images".
        /// </summary>
        public async Task<VideoMetadata> PostVideo(string tenant, int caseId, VideoMetadata data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/videos", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<VideoMetadata>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Builds the same shape of path as PutImage by interpolation instead of URL segments. Case
        /// 5 and video 9 give "{tenant}/api/cases/5/videos/9/metadata".
        /// </summary>
        public async Task<VideoMetadata> PutVideo(string tenant, int caseId, int videoId, VideoMetadata data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/videos/{videoId}/metadata", HttpMethod.Put)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<VideoMetadata>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// DELETE on the video's own path, with no body and no result.
        /// </summary>
        public async Task DeleteVideo(string tenant, int caseId, int videoId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/videos/{videoId}", HttpMethod.Delete);

            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a poll on a case and returns the poll as the server sends it back.
        /// </summary>
        public async Task<Poll> PostPoll(string tenant, int caseId, Poll data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/polls", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<Poll>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The pollId segment is taken from data.Id, so an update needs the poll object that
        /// carries its id, such as the one returned by PostPoll or GetPoll.
        /// </summary>
        public async Task<Poll> PutPoll(string tenant, int caseId, Poll data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/polls/{pollId}", HttpMethod.Put)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddUrlSegment("pollId", data.Id)
                .AddBody(data);

            return (await client.ExecuteRequestToProtectedUrl<Poll>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Attaches an existing poll template to the case. The body is a new PollLinkRequest
        /// carrying only the template id, sent by PUT to ".../polls/link".
        /// </summary>
        public async Task<Poll> LinkPoll(string tenant, int caseId, int pollTemplateId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/link", HttpMethod.Put)
                .AddBody(new PollLinkRequest { PollId = pollTemplateId });

            return (await client.ExecuteRequestToProtectedUrl<Poll>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Reads a template from a route that is not tied to any case. The result is whatever the
        /// response's Data holds after the call.
        /// </summary>
        public async Task<Poll> TryGetPollTemplate(string tenant, int pollTemplateId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/polls/{pollTemplateId}", HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<Poll>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Links a case to a case series with a POST that has no body and returns nothing.
        /// </summary>
        public async Task LinkToCaseSeries(string tenant, int caseId, int caseSeriesId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/caseSeries/{caseSeriesId}", HttpMethod.Post);
            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Same link as LinkToCaseSeries, but the "/async" route returns an ImportCaseSeriesTask.
        /// Its task id is what CheckCaseSeriesLinkStatus expects.
        /// </summary>
        public async Task<ImportCaseSeriesTask> LinkToCaseSeriesAsync(string tenant, int caseId, int caseSeriesId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/caseSeries/{caseSeriesId}/async", HttpMethod.Post);
            return (await client.ExecuteRequestToProtectedUrl<ImportCaseSeriesTask>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Polls the state of a link started by LinkToCaseSeriesAsync. The same case id and series
        /// id must be passed again together with the task id, since all three are part of the path.
        /// </summary>
        public async Task<ImportCaseSeriesTask> CheckCaseSeriesLinkStatus(string tenant, int caseId, int caseSeriesId, int taskId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/caseSeries/{caseSeriesId}/async/{taskId}", HttpMethod.Get);
            return (await client.ExecuteRequestToProtectedUrl<ImportCaseSeriesTask>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Gets every poll of a case from the collection path.
        /// </summary>
        public async Task<List<Poll>> GetPolls(string tenant, int caseId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls", HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<List<Poll>>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Reads the "/polls/shallow" route. The result has the same List&lt;Poll&gt; type as
        /// GetPolls, so callers cannot tell from the type which polls were filled in.
        /// </summary>
        public async Task<List<Poll>> GetPollsShallow(string tenant, int caseId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/shallow", HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<List<Poll>>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Reads one poll by case id and poll id.
        /// </summary>
        public async Task<Poll> GetPoll(string tenant, int caseId, int pollId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}", HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<Poll>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The parameter named request is the body. It is distinct from requestToSend, the HTTP
        /// request. The reply is deserialized as Poll but not returned, so the method only signals
        /// completion.
        /// </summary>
        public async Task PutPollActivation(string tenant, int caseId, int pollId, PollActivationRequest request, CancellationToken ct)
        {
            var requestToSend = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}/activation", HttpMethod.Put)
                .AddBody(request);

            await client.ExecuteRequestToProtectedUrl<Poll>(requestToSend, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The topic has a single path per case, and the HTTP verb picks the action: PUT here,
        /// DELETE in UnlinkFromTopic, POST with a Topic body in LinkToTopic.
        /// </summary>
        public async Task ReLinkToTopic(string tenant, int caseId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/topic", HttpMethod.Put);
            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// DELETE on the case's topic path with no body.
        /// </summary>
        public async Task UnlinkFromTopic(string tenant, int caseId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/topic", HttpMethod.Delete);
            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// The only one of the three topic calls that sends a body.
        /// </summary>
        public async Task LinkToTopic(string tenant, int caseId, Topic topic, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/topic", HttpMethod.Post)
                .AddBody(topic);
            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the whole array by PUT to the polls collection, the same path GetPolls reads with
        /// GET. The order is conveyed by the array order as serialized.
        /// </summary>
        public async Task ApplyNewOrder(string tenant, int caseId, Poll[] newOrder, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls", HttpMethod.Put)
                .AddBody(newOrder);
            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// DELETE on one poll's path; nothing is returned.
        /// </summary>
        public async Task DeletePoll(string tenant, int caseId, int pollId, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}", HttpMethod.Delete);

            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Evidence hangs off a single option of a single poll, so all three ids are needed to
        /// build its path.
        /// </summary>
        public async Task<Evidence> PostEvidence(string tenant, int caseId, int pollId, int optionId, Evidence evidence, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}/options/{optionId}/evidences", HttpMethod.Post)
                .AddBody(evidence);

            return (await client.ExecuteRequestToProtectedUrl<Evidence>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The four PostVideoEvidence overloads differ only in the last path segment ("videos",
        /// "youtube-videos", "vimeo-videos" or "custom-videos"). The compiler picks among them by
        /// the static type of the video argument. All four deserialize the reply as Video.
        /// </summary>
        public async Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, Video video, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}/options/{optionId}/videos", HttpMethod.Post)
                .AddBody(video);

            return (await client.ExecuteRequestToProtectedUrl<Video>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Posts to the "youtube-videos" route under the option.
        /// </summary>
        public async Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, YoutubeVideo video, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}/options/{optionId}/youtube-videos", HttpMethod.Post)
                .AddBody(video);

            return (await client.ExecuteRequestToProtectedUrl<Video>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Posts to the "vimeo-videos" route under the option.
        /// </summary>
        public async Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, VimeoVideo video, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}/options/{optionId}/vimeo-videos", HttpMethod.Post)
                .AddBody(video);

            return (await client.ExecuteRequestToProtectedUrl<Video>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// Posts to the "custom-videos" route under the option.
        /// </summary>
        public async Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, UploadableVideo video, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/polls/{pollId}/options/{optionId}/custom-videos", HttpMethod.Post)
                .AddBody(video);

            return (await client.ExecuteRequestToProtectedUrl<Video>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The query is appended to the address exactly as passed. The same holds for the other
        /// search methods below, except the vimeo link, which is escaped first.
        /// </summary>
        public async Task<IEnumerable<VideoBrief>> SearchForOrthoVideo(string tenant, string query, CancellationToken ct)
        {
            // Built by plain concatenation. Tenant "t1" and query "knee" give
            // "t1/api/cases/videos/quatavia?query=knee". The array returned by the client is
            // handed back as IEnumerable.
            var request = new RestSharp.Portable.RestRequest(tenant + "/api/cases/videos/quatavia?query=" + query, HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<VideoBrief[]>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<IEnumerable<ExternalVideoDetails>> SearchForYoutubeVideo(string tenant, string query, CancellationToken ct)
        {
            // Same concatenation pattern as SearchForOrthoVideo, with "youtube" as the last
            // segment before the query.
            var request = new RestSharp.Portable.RestRequest(tenant + "/api/cases/videos/youtube?query=" + query, HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<ExternalVideoDetails[]>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<IEnumerable<ExternalVideoDetails>> SearchForVimeoVideo(string tenant, string link, CancellationToken ct)
        {
            // EscapeDataString percent-encodes reserved characters, so a link such as "a/b c" is
            // sent as "a%2Fb%20c". Its slashes and spaces therefore cannot change the path or
            // split the query.
            var request = new RestSharp.Portable.RestRequest(tenant + "/api/cases/videos/vimeo?link=" + System.Uri.EscapeDataString(link), HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<ExternalVideoDetails[]>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<IEnumerable<CaseSeries>> SearchForCaseSeries(string tenant, string query, CancellationToken ct)
        {
            // Case series are searched through the same concatenation pattern, and the CaseSeries
            // array is returned as IEnumerable.
            var request = new RestSharp.Portable.RestRequest(tenant + "/api/cases/caseSeries?query=" + query, HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<CaseSeries[]>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The three ShareWith overloads are chosen by argument type: a group goes to ".../groups",
        /// an email list to ".../emails" and a single user to ".../users".
        /// </summary>
        public async Task<CaseGroupToShare> ShareWith(string tenant, int caseId, CaseGroupToShare group, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/groups", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(group);

            return (await client.ExecuteRequestToProtectedUrl<CaseGroupToShare>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// The only sharing call that returns a collection: one CaseEmailToHaveBeenSharedWith per
        /// entry in the server's reply array.
        /// </summary>
        public async Task<IEnumerable<CaseEmailToHaveBeenSharedWith>> ShareWith(string tenant, int caseId, CaseEmailsToShare emails, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/emails", HttpMethod.Post)
                .AddBody(emails);

            return (await client.ExecuteRequestToProtectedUrl<CaseEmailToHaveBeenSharedWith[]>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<string[]> GetGroups(string tenant, CancellationToken ct)
        {
            // Fetches the names of colleague groups for the tenant, independent of any case.
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/colleaguesGroups", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant);

            return (await client.ExecuteRequestToProtectedUrl<string[]>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<CaseUserToShare> ShareWith(string tenant, int caseId, CaseUserToShare user, CancellationToken ct)
        {
            // Posts a single user to the case's users collection and returns the server's reply.
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/users", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(user);

            return (await client.ExecuteRequestToProtectedUrl<CaseUserToShare>(request, ct).ConfigureAwait(false)).Data;
        }

        public async Task<RelatedQuestion> LinkWith(string tenant, int caseId, int pollId, RelatedQuestion relatedQuestion, CancellationToken ct)
        {
            // Links a related question to one poll of a case; both ids are filled in as URL
            // segments.
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/polls/{pollId}/relatedQuestions", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddUrlSegment("pollId", pollId)
                .AddBody(relatedQuestion);

            return (await client.ExecuteRequestToProtectedUrl<RelatedQuestion>(request, ct).ConfigureAwait(false)).Data;
        }

        /// <summary>
        /// SaveFinalAsDraft and Submit target the same "step5" path with the same CaseMetadata
        /// body. Only the verb differs: PUT here saves, POST in Submit submits.
        /// </summary>
        public async Task SaveFinalAsDraft(string tenant, int caseId, CaseMetadata data, CancellationToken ct)
        {
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/step5", HttpMethod.Put)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(data);

            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        public async Task Submit(string tenant, int caseId, CaseMetadata data, CancellationToken ct)
        {
            // POST on the step5 path, after the draft may have been saved by PUT; nothing is
            // returned.
            var request = new RestSharp.Portable.RestRequest("{tenant}/api/cases/{id}/step5", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", caseId)
                .AddBody(data);

            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }

        public async Task<CaseInfo> GetDraft(string tenant, int caseId, CancellationToken ct)
        {
            // Reads the draft form of a case, returned as CaseInfo.
            var request = new RestSharp.Portable.RestRequest($"{tenant}/api/cases/{caseId}/draft", HttpMethod.Get);

            return (await client.ExecuteRequestToProtectedUrl<CaseInfo>(request, ct).ConfigureAwait(false)).Data;
        }
    }
}
