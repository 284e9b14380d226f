/*
 * Loads comment ranges for one thread and posts new comments through a staged pipeline. Send wraps
 * the data in a CommentPosting whose send function is Post, starts it, then shares it on the
 * global posting channel, which is also where Postings is read. Post prepares the comment unless
 * it already has an id, uploads attachments when present, then publishes. Hooks are called before
 * and after each stage. Failures surface on the returned observable, and attachment and publish
 * failures are wrapped in the nested exception types.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using ApiCommentAttachmentsApi = Nornetix.Core.Presentation.Comments.Threads.CommentAttachmentsApi;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentThreadEngine : ICommentThreadEngine
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    private readonly IGlobalCommentPostingChannel channel;
    private readonly ITenantProvider tenantProvider;
    private readonly IFileUploadService fileUploadService;

    private readonly IApiService api;

    private readonly ICommentThreadSource source;

    private readonly ICommentThreadDestination destination;

    private readonly ICommentPostingHooks hooks;

    /// <summary>
    /// Builds source and destination from the same target, so reading, posting and the Postings
    /// feed all use that link.
    /// </summary>
    public CommentThreadEngine(
        IApiService api,
        ContentLink target,
        IGlobalCommentPostingChannel postingChannel,
        ITenantProvider tenantProvider,
        IFileUploadService fileUploadService,
        ICommentPostingHooks hooks)
    {
        this.api = api;
        source = new CommentThreadSource(target, tenantProvider);
        destination = new CommentThreadDestination(target);
        channel = postingChannel;
        this.tenantProvider = tenantProvider;
        this.fileUploadService = fileUploadService;
        this.hooks = hooks;

        Postings = channel.PostingsFor(target);
    }

    /// <summary>
    /// Postings is read from the channel under source.Parent, whereas Send registers postings under
    /// destination.Target.
    /// </summary>
    public CommentThreadEngine(
        IApiService api,
        ICommentThreadSource source,
        ICommentThreadDestination destination,
        IGlobalCommentPostingChannel postingChannel,
        ITenantProvider tenantProvider,
        IFileUploadService fileUploadService,
        ICommentPostingHooks hooks)
    {
        this.api = api;
        this.source = source;
        this.destination = destination;
        channel = postingChannel;
        this.tenantProvider = tenantProvider;
        this.fileUploadService = fileUploadService;
        this.hooks = hooks;

        Postings = channel.PostingsFor(source.Parent);
    }

    public IObservable<CommentPosting> Postings { get; }

    public IObservable<CommentRange> GetRange(string root, string below, bool collapse, int take, int depth, SortMode sort)
    {
        // Collapse repeats below only when collapse is true. For example, below "abc" with
        // collapse true sends Collapse "abc", and with collapse false it sends null.
        var arguments = new CommentRangeRequest
        {
            Root = root,
            Below = below,
            Collapse = collapse ? below : null,
            Take = take,
            Depth = depth,
            Sort = sort,
        };

        // The call is made with CancellationToken.None, so it cannot be cancelled through this
        // method.
        return api.Comments.GetRange(source.Url, arguments, CancellationToken.None).ToObservable();
    }

    public void Send(Guid sender, PostingData p)
    {
        // Sending before registering means channel subscribers receive a posting that is already
        // Running.
        var data = new CommentPosting(Post) { Data = p };
        data.Send(sender);

        channel.RegisterPostingFor(destination.Target, data);
    }

    private IObservable<CommentContract> Post(PostingData p)
    {
        // Task.Run starts the pipeline right away, and ToObservable then yields the published
        // comment or the failure once.
        return Task.Run(async () =>
        {
            await hooks.Process(ICommentPostingHooks.Step.BeforeAll, new ICommentPostingHooks.Context());

            // A non-null id, such as one stored by an earlier attempt on this same PostingData,
            // means the comment already exists. A retry after an attachment or publish failure
            // therefore does not prepare a second comment.
            if (p.PreparedCommentId == null)
            {
                await hooks.Process(ICommentPostingHooks.Step.BeforePrepare, new ICommentPostingHooks.Context());

                var prepared = await api.Comments.Prepare(
                    tenantProvider.Current.Id,
                    new PostCommentRequest
                    {
                        Target = destination.Target,
                        ReplyTo = p.ReplyTo,
                        Text = p.Text,
                    },
                    CancellationToken.None);
                // Stored on the shared PostingData, so the id survives into later retries.
                p.PreparedCommentId = prepared.Id;

                await hooks.Process(ICommentPostingHooks.Step.Prepared, new ICommentPostingHooks.Context(p.PreparedCommentId));
            }
            else
            {
                await hooks.Process(ICommentPostingHooks.Step.PrepareSkipped, new ICommentPostingHooks.Context(p.PreparedCommentId));
            }

            await hooks.Process(ICommentPostingHooks.Step.BeforeAttachmentsProcessed, new ICommentPostingHooks.Context(p.PreparedCommentId));

            if (p.Attachments != null)
            {
                try
                {
                    // PreparedCommentId was either supplied by the caller or assigned from Prepare
                    // above.
                    await new AttachAllNotAttachedItems(
                            p.Attachments,
                            new ApiCommentAttachmentsApi(api, tenantProvider, p.PreparedCommentId.Value),
                            fileUploadService)
                        .InvokeAsync();
                }
                catch (Exception e)
                {
                    // If the handler itself throws, that error is wrapped. If it returns, the
                    // original error goes no further, and the per-item state check below decides
                    // the outcome.
                    try
                    {
                        ExceptionHandler.Handle(e, false);
                    }
                    catch (Exception e2)
                    {
                        throw new FailedToAttachException($"Attachments uploading for {p.PreparedCommentId} failed.", e2);
                    }
                }

                // A single item left in Error fails the whole post before publishing, for example
                // one failed upload out of three.
                if (p.Attachments.All.Any(x => x.State.GetOrDefault() == Messages.Chat.Reply.UploadingState.Error))
                {
                    throw new FailedToAttachException($"Attachments uploading for {p.PreparedCommentId} failed for some of the items.");
                }

                await hooks.Process(ICommentPostingHooks.Step.AttachmentsProcessed, new ICommentPostingHooks.Context(p.PreparedCommentId));
            }
            else
            {
                await hooks.Process(ICommentPostingHooks.Step.AttachmentsSkipped, new ICommentPostingHooks.Context(p.PreparedCommentId));
                logger.Debug("Old api is using, ignore attachments.");
            }

            await hooks.Process(ICommentPostingHooks.Step.BeforePublish, new ICommentPostingHooks.Context(p.PreparedCommentId));

            // The try also covers the Published hook, so an exception thrown there is also
            // reported as FailedToPublishException.
            try
            {
                logger.Debug($"Publishing comment {p.PreparedCommentId}...");
                var result = await api.Comments.Publish(tenantProvider.Current.Id, p.PreparedCommentId.Value, CancellationToken.None);
                logger.Debug($"Comment {p.PreparedCommentId} published.");

                await hooks.Process(ICommentPostingHooks.Step.Published, new ICommentPostingHooks.Context(p.PreparedCommentId));

                return result;
            }
            catch (Exception e)
            {
                logger.Debug($"Publishing of comment {p.PreparedCommentId} failed.");
                throw new FailedToPublishException($"Publishing of {p.PreparedCommentId} failed.", e);
            }
        }).ToObservable();
    }

    /// <summary>
    /// Raised when uploads fail or any item ends in the Error state, and surfaces through the
    /// posting as FailedWithException.
    /// </summary>
    public class FailedToAttachException : Exception
    {
        public FailedToAttachException()
        {
        }

        protected FailedToAttachException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FailedToAttachException(string message) : base(message)
        {
        }

        public FailedToAttachException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Keeps the original publish exception as its inner exception. Prepare errors arrive
    /// unwrapped, so callers can tell the stages apart.
    /// </summary>
    public class FailedToPublishException : Exception
    {
        public FailedToPublishException()
        {
        }

        protected FailedToPublishException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FailedToPublishException(string message) : base(message)
        {
        }

        public FailedToPublishException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
