/*
 * Declares the calls for working with cases: listing cases, building a case in steps, attaching
 * media, polls and evidence, searching for external material, sharing, and submitting or deleting
 * a case. Apart from the two List overloads, which take a url, each call is scoped by a tenant
 * string. Most calls then also take a caseId, and nested ids such as pollId and optionId narrow
 * the target further.
 */
namespace Nornetix.Core.Http.Resources
{
    using Data.Cases;
    using Data.Cases.PostNewCase;
    using Data.Common;
    using Data.Videos;

    /// <summary>
    /// Every member is asynchronous and takes a CancellationToken as its last parameter.
    /// </summary>
    public interface ICasesResource
    {
        Task<TakeResult<CaseBrief>> List(string url, TakeOptions options, CancellationToken ct);
        /// <summary>
        /// This overload adds a ContentBreakdownFilter, which AddBreakdownFilter can write as
        /// targetOnly and segment query parameters.
        /// </summary>
        Task<TakeResult<CaseBrief>> List(string url , ContentBreakdownFilter filter, TakeOptions options, CancellationToken ct);
        /// <summary>
        /// Returns a plain list of CaseListItemInfo rather than a paged TakeResult.
        /// </summary>
        Task<List<CaseListItemInfo>> ListOfOwnedCases(string tenant, CancellationToken ct);

        /// <summary>
        /// Step one sends and returns CasePatientInfo for both Post and Put; neither variant takes
        /// a separate case id.
        /// </summary>
        Task<CasePatientInfo> PostStep1(string tenant, CasePatientInfo data, CancellationToken ct);
        Task<CasePatientInfo> PutStep1(string tenant, CasePatientInfo data, CancellationToken ct);

        /// <summary>
        /// Image and video calls share one shape: Post takes the caseId and metadata, Put adds the
        /// item id, and Delete needs only the ids.
        /// </summary>
        Task<ImageMetadata> PostImage(string tenant, int caseId, ImageMetadata data, CancellationToken ct);
        Task<ImageMetadata> PutImage(string tenant, int caseId, int imageId, ImageMetadata data, CancellationToken ct);
        Task DeleteImage(string tenant, int caseId, int imageId, CancellationToken ct);
        
        Task<VideoMetadata> PostVideo(string tenant, int caseId, VideoMetadata data, CancellationToken ct);
        Task<VideoMetadata> PutVideo(string tenant, int caseId, int videoId, VideoMetadata data, CancellationToken ct);
        Task DeleteVideo(string tenant, int caseId, int videoId, CancellationToken ct);

        /// <summary>
        /// PostPoll and PutPoll take the whole Poll with only a caseId, whereas GetPoll,
        /// PutPollActivation and DeletePoll address a poll by pollId.
        /// </summary>
        Task<Poll> PostPoll(string tenant, int caseId, Poll data, CancellationToken ct);
        Task<Poll> PutPoll(string tenant, int caseId, Poll data, CancellationToken ct);
        /// <summary>
        /// LinkPoll attaches by pollTemplateId and returns a Poll; TryGetPollTemplate reads a
        /// template by the same kind of id without any case.
        /// </summary>
        Task<Poll> LinkPoll(string tenant, int caseId, int pollTemplateId, CancellationToken ct);
        Task<Poll> TryGetPollTemplate(string tenant, int pollTemplateId, CancellationToken ct);
        /// <summary>
        /// LinkToCaseSeries returns no result. LinkToCaseSeriesAsync returns an
        /// ImportCaseSeriesTask, the same type CheckCaseSeriesLinkStatus returns when given the
        /// same case and series ids plus a taskId.
        /// </summary>
        Task LinkToCaseSeries(string tenant, int caseId, int caseSeriesId, CancellationToken ct);
        Task<ImportCaseSeriesTask> LinkToCaseSeriesAsync(string tenant, int caseId, int caseSeriesId, CancellationToken ct);
        Task<ImportCaseSeriesTask> CheckCaseSeriesLinkStatus(string tenant, int caseId, int caseSeriesId, int taskId, CancellationToken ct);
        Task<List<Poll>> GetPolls(string tenant, int caseId, CancellationToken ct);
        Task<List<Poll>> GetPollsShallow(string tenant, int caseId, CancellationToken ct);
        Task<Poll> GetPoll(string tenant, int caseId, int pollId, CancellationToken ct);
        Task PutPollActivation(string tenant, int caseId, int pollId, PollActivationRequest request, CancellationToken ct);
        /// <summary>
        /// LinkToTopic takes a Topic, while ReLinkToTopic and UnlinkFromTopic take only the case.
        /// </summary>
        Task LinkToTopic(string tenant, int caseId, Topic topic, CancellationToken ct);
        Task ReLinkToTopic(string tenant, int caseId, CancellationToken ct);
        Task UnlinkFromTopic(string tenant, int caseId, CancellationToken ct);
        /// <summary>
        /// Takes the polls as an ordered Poll array rather than as separate ids.
        /// </summary>
        Task ApplyNewOrder(string tenant, int caseId, Poll[] newOrder, CancellationToken ct);
        Task DeletePoll(string tenant, int caseId, int pollId, CancellationToken ct);

        /// <summary>
        /// Evidence is attached to a single poll option, so the call needs a caseId, a pollId and
        /// an optionId.
        /// </summary>
        Task<Evidence> PostEvidence(string tenant, int caseId, int pollId, int optionId, Evidence evidence, CancellationToken ct);
        /// <summary>
        /// There are four PostVideoEvidence overloads, chosen at compile time by the argument's
        /// static type among Video, YoutubeVideo, VimeoVideo and UploadableVideo; all of them
        /// return Video.
        /// </summary>
        Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, Video video, CancellationToken ct);
        Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, YoutubeVideo video, CancellationToken ct);
        Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, VimeoVideo video, CancellationToken ct);
        Task<Video> PostVideoEvidence(string tenant, int caseId, int pollId, int optionId, UploadableVideo video, CancellationToken ct);

        /// <summary>
        /// Each search takes a tenant and a query string, except SearchForVimeoVideo, whose string
        /// is a link.
        /// </summary>
        Task<IEnumerable<VideoBrief>> SearchForOrthoVideo(string tenant, string query, CancellationToken ct);
        Task<IEnumerable<ExternalVideoDetails>> SearchForYoutubeVideo(string tenant, string query, CancellationToken ct);
        Task<IEnumerable<ExternalVideoDetails>> SearchForVimeoVideo(string tenant, string link, CancellationToken ct);
        Task<IEnumerable<CaseSeries>> SearchForCaseSeries(string tenant, string query, CancellationToken ct);

        /// <summary>
        /// ShareWith is overloaded by target: sharing with a group or a user returns the same type
        /// that was passed in, while sharing with emails returns a sequence of
        /// CaseEmailToHaveBeenSharedWith.
        /// </summary>
        Task<CaseGroupToShare> ShareWith(string tenant, int caseId, CaseGroupToShare group, CancellationToken ct);
        /// <summary>
        /// This line also declares GetGroups, which returns a string array for a tenant and takes
        /// no case id.
        /// </summary>
        Task<IEnumerable<CaseEmailToHaveBeenSharedWith>> ShareWith(string tenant, int caseId, CaseEmailsToShare emails, CancellationToken ct);        Task<string[]> GetGroups(string tenant, CancellationToken ct);
        Task<CaseUserToShare> ShareWith(string tenant, int caseId, CaseUserToShare user, CancellationToken ct);
        Task<RelatedQuestion> LinkWith(string tenant, int caseId, int pollId, RelatedQuestion relatedQuestion, CancellationToken ct);
        /// <summary>
        /// SaveFinalAsDraft and Submit take the same ids and CaseMetadata, so the data shape is the
        /// same on both paths; GetDraft returns a full CaseInfo.
        /// </summary>
        Task SaveFinalAsDraft(string tenant, int caseId, CaseMetadata data, CancellationToken ct);
        Task Submit(string tenant, int caseId, CaseMetadata data, CancellationToken ct);
        Task<CaseInfo> GetDraft(string tenant, int caseId, CancellationToken ct);
        Task DeleteCase(string tenant, int caseId, CancellationToken ct);
    }
}
