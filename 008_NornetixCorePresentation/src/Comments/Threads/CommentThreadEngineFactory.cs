/*
 * Creates comment thread engines that share one tenant provider, API service, posting channel and
 * upload service. Engines built from a target take their source and destination from that link,
 * and they use no-op hooks unless hooks are passed.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentThreadEngineFactory : ICommentThreadEngineFactory
{
    private readonly ITenantProvider tenantProvider;

    private readonly IApiService api;

    private readonly IGlobalCommentPostingChannel channel;

    private readonly IFileUploadService fileUploadService;

    public CommentThreadEngineFactory(
        ITenantProvider tenantProvider,
        IApiService api,
        IGlobalCommentPostingChannel channel,
        IFileUploadService fileUploadService)
    {
        this.tenantProvider = tenantProvider;
        this.api = api;
        this.channel = channel;
        this.fileUploadService = fileUploadService;
    }

    public ICommentThreadEngine CreateEngine(string url, ContentLink target)
    {
        // Equivalent to the hooks overload with DoNothingOnPostingHooks.
        return new CommentThreadEngine(api, target, channel,  tenantProvider, fileUploadService, new DoNothingOnPostingHooks());
    }

    public ICommentThreadEngine CreateEngine(string url, ContentLink target, ICommentPostingHooks hooks)
    {
        return new CommentThreadEngine(api, target, channel,  tenantProvider, fileUploadService, hooks);
    }

    /// <summary>
    /// For threads whose reading source and posting destination differ. This overload always uses
    /// no-op hooks.
    /// </summary>
    public ICommentThreadEngine CreateEngine(ICommentThreadSource source, ICommentThreadDestination destination)
    {
        return new CommentThreadEngine(api, source, destination, channel, tenantProvider, fileUploadService, new DoNothingOnPostingHooks());
    }
}
