/*
 * Creates `PollViewModel` instances that share the services injected into the factory. Each model
 * gets its own disposable scope, added to the caller's scope, so disposing the caller's scope also
 * releases everything the model registered.
 */
namespace Nornetix.Core.Presentation.Polls;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common.PermissionManagerModels;
using Nornetix.Core.Presentation.Extensions;
using System.Reactive.Disposables;

public class PollViewModelFactory {
    private readonly IPollService service;
    private readonly IApiService api;
    private readonly ITenantProvider tenantProvider;
    private readonly INavigationService navigationService;
    private readonly ICommentThreadFactory threads;
    private readonly IUserPermissionManager permissionManager;

    public PollViewModelFactory(IPollService service, IApiService api, ITenantProvider tenantProvider, INavigationService navigationService, ICommentThreadFactory threads, IUserPermissionManager permissionManager) {
        this.service = service;
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.navigationService = navigationService;
        this.threads = threads;
        this.permissionManager = permissionManager;
    }

    public PollViewModel Create(CompositeDisposable scope) {
        // The watch is added to the caller's scope, so releasing that scope is reported. Every
        // resource the view model registers lives in its own scope, nested in the caller's.
        new ScopeReleaseWatch(() => "poll owner scope released").InScopeOf(scope);
        var modelScope = new CompositeDisposable();
        // Nesting means disposing the caller's scope disposes `modelScope` too, along with the
        // comment thread and subscriptions that the model adds to it.
        scope.Add(modelScope);
        
        // The returned model has no poll id yet; `Load` and `Vote` use the id that `Initialize`
        // sets later.
        return new PollViewModel(this.service, this.api, this.tenantProvider, this.navigationService, this.threads, this.permissionManager, modelScope);
    }
}
