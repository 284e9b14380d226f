/*
 * Builds CommentThread view models, wiring each to an engine from the engine factory and to shared
 * navigation, rating, toast, scheduler and user services. Each thread's OpenThread callback pushes
 * a subthread page for the opened comment's path, so nested threads reuse the parent's target and
 * comment URL. Options set read-only mode, the starting path and optional subthread titles, and
 * the caller's scope is handed to the thread.
 */
using System.Reactive.Disposables;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Content;
namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentThreadFactory : ICommentThreadFactory
{
    private readonly INavigationService navigation;
    private readonly IContentRates rates;
    private readonly IToasts toasts;
    private readonly ISchedulersProvider schedulersProvider;
    private readonly ICommentThreadEngineFactory commentThreadEngineFactory;
    private readonly IMessageItemFactory messageItemFactory;
    private readonly ITenantProvider tenantProvider;
    private readonly ILoggedInUser user;

    public CommentThreadFactory(
        INavigationService navigation,
        IContentRates rates,
        IToasts toasts,
        ISchedulersProvider schedulersProvider,
        ICommentThreadEngineFactory commentThreadEngineFactory,
        IMessageItemFactory messageItemFactory,
        ITenantProvider tenantProvider,
        ILoggedInUser user)
    {
        this.navigation = navigation;
        this.rates = rates;
        this.toasts = toasts;
        this.schedulersProvider = schedulersProvider;
        this.commentThreadEngineFactory = commentThreadEngineFactory;
        this.messageItemFactory = messageItemFactory;
        this.tenantProvider = tenantProvider;
        this.user = user;
    }

    #region ICommentThreadFactory

    public CommentThread CreateFor(
        Tenant tenant,
        ContentLink target,
        ICommentThreadFactory.ThreadOptions options,
        CompositeDisposable scope)
    {
        // Delegates with no-op hooks, so postings run without extra steps.
        return CreateFor(
            tenant,
            target,
            options,
            new DoNothingOnPostingHooks(),
            scope);
    }

    public CommentThread CreateFor(
        Tenant tenant,
        ContentLink target,
        ICommentThreadFactory.ThreadOptions options,
        ICommentPostingHooks hooks,
        CompositeDisposable scope)
    {
        // Computed with the same CommentThreadSource class the engine uses, so the subthread gets
        // the address this thread reads from.
        var url = new CommentThreadSource(target, tenantProvider).Url;
        return new CommentThread(
            commentThreadEngineFactory.CreateEngine(url, target, hooks),
            schedulersProvider.Schedulers,
            messageItemFactory,
            navigation,
            rates,
            toasts,
            user,
            scope)
        {
            Readonly = options.Readonly,
            Path = options.Path,
            OpenThread = p =>
            {
                // Title and Subtitle stay null when the options carry no callback for them;
                // otherwise they are built from p.Root.
                navigation.Push<CommentSubthreadViewModel>(
                    new CommentSubthreadViewModel.Params
                    {
                        Target = target,
                        Url = url,
                        Path = p.Path,
                        Title = options.SubthreadTitleFor?.Invoke(p.Root),
                        Subtitle = options.SubthreadSubtitleFor?.Invoke(p.Root),
                    });
            },
        };
    }

    public CommentThread CreateFor(
        ICommentThreadSource source,
        ICommentThreadDestination destination,
        ICommentThreadFactory.ThreadOptions options,
        CompositeDisposable scope)
    {
        // No hooks can be passed on this path, because the engine factory's source/destination
        // overload uses no-op hooks.
        return new CommentThread(
            commentThreadEngineFactory.CreateEngine(source, destination),
            schedulersProvider.Schedulers,
            messageItemFactory,
            navigation,
            rates,
            toasts,
            user,
            scope)
        {
            Readonly = options.Readonly,
            Path = options.Path,
            OpenThread = p =>
            {
                // Passes destination.Target and source.Url, so the subthread receives the same
                // posting target and reading URL as this thread.
                navigation.Push<CommentSubthreadViewModel>(
                    new CommentSubthreadViewModel.Params
                    {
                        Target = destination.Target,
                        Url = source.Url,
                        Path = p.Path,
                        Title = options.SubthreadTitleFor?.Invoke(p.Root),
                        Subtitle = options.SubthreadSubtitleFor?.Invoke(p.Root),
                    });
            },
        };
    }

    #endregion
}
