/*
 * Drives a single poll screen: it loads the poll, fills media and articles, and records one vote
 * made with the selected option and the attached references. `Initialize(id)` has to run first,
 * because `Load` and `Vote` read the id it stores. It also builds the comment popup thread, links
 * the comment counter to that thread, and connects the switcher that decides whether a new comment
 * targets the poll or its owning case. Once loading or voting finishes, the model raises `Updated`
 * and property changes, then refreshes the comment and evidence counts. The nested classes hold
 * the active-option model and the button models that share this poll's state.
 */
namespace Nornetix.Core.Presentation.Polls;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using PollItem = Nornetix.Core.Data.Polls.PollItem;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Common.PermissionManagerModels;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Pubmed;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Microsoft.Toolkit.Mvvm.Input;
using System;
using System.ComponentModel;
using AsyncOperation = Nornetix.Core.Presentation.AsyncOperation;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

public class PollViewModel : ViewModel {
    private readonly IPollService service;
    private readonly IApiService api;
    private readonly ITenantProvider tenantProvider;
    private readonly INavigationService navigationService;
    private readonly ICommentThreadFactory threads;
    private readonly IUserPermissionManager permissionManager;
    private readonly CompositeDisposable parentScope;
    /// <summary>
    /// Starts as null; the switcher observes this subject, so setting `Owner` updates its
    /// visibility right away.
    /// </summary>
    private readonly BehaviorSubject<ContentLink?> owner = new(default);

    private PollItem? poll;
    private string? id;
    private readonly ActiveOptionContainer container;
    /// <summary>
    /// Assigned in `Initialize`; the switcher later changes its `Target` to decide where new
    /// comments go.
    /// </summary>
    private MutableCommentThreadDestination commentsDestination = default!;
    private ContentLink target = default!;

    public PollViewModel(IPollService service, IApiService api, ITenantProvider tenantProvider, INavigationService navigationService, ICommentThreadFactory threads, IUserPermissionManager permissionManager, CompositeDisposable parentScope) {
        this.service = service;
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.navigationService = navigationService;
        this.threads = threads;
        this.permissionManager = permissionManager;
        this.parentScope = parentScope;
        this.SelectedOptionId = new SimpleValueContainer<int?>(default);
        this.MediaCollection = new();
        this.Articles = new(api);
        // Returns at once if the poll is already loaded, so repeated starts do not fetch it again.
        this.Load = new AsyncOperation(async ct => {
            if (this.IsLoaded) return;

            // Uses the id from `Initialize`; without it, the null-forgiving `id!` passes null to
            // the service.
            this.poll = await service.GetPoll(id!);

			// When there are no images, the media collection is left as it was.
			if (this.poll.Images != null)
                this.MediaCollection.SetItems(MediaItem.ImageFromUrlWithAutoincrementedIds(this.poll.Images).ToArray());

			this.Articles.Initialize(this.poll.ArticlesLink);
            // `Updated` is raised before `IsLoaded` changes; `IsLoaded` is true from here on
            // because `poll` is set.
            this.Updated?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(IsLoaded));

            // A poll the user has already voted on gets the same refresh that follows a vote:
            // results, comment count and evidence count.
            if (this.poll.Voted) {
                OnPropertyChanged(nameof(IsVoted));
                OnPropertyChanged(nameof(Voting));
                this.Comments.Fetch();
                // `Voting!` relies on a voted poll always carrying its voting data.
                this.Evidences.Set(this.poll.Voting!.ArticlesCount);
            }
        });
        this.Vote = new AsyncOperation(async ct => {
            // Does nothing before the poll is loaded or after a vote, so only one vote can be sent
            // from this model.
            if (!this.IsLoaded || this.IsVoted) return;

            // Voting with no option selected throws inside the operation instead of sending a
            // request.
            var option = this.SelectedOptionId.Value ?? throw new Infrastructure.Exceptions.ApplicationException();
            // Each reference goes to the service as its PubMed id in string form.
            var voting = await service.Vote(id!, option, this.References.Select(x => x.PubmedId.ToString()));
            // The local poll takes the returned voting directly; the poll is not loaded again.
            this.poll!.Voted = true;
            this.poll.Voting = voting;
            this.Updated?.Invoke(this, EventArgs.Empty);
            this.OnPropertyChanged(nameof(IsVoted));
            this.OnPropertyChanged(nameof(Voting));
            this.Comments.Fetch();
            this.Evidences.Set(this.poll.Voting.ArticlesCount);
        });
        // `Load` and `Vote` use these members, but only when they run, which is after the
        // constructor has assigned them.
        this.References = new();
        this.container = new(this);
        this.Comments = new(api, tenantProvider, parentScope);
        this.Evidences = new();
        // The switcher reads `owner` in its constructor; that field is already set by its field
        // initializer.
        this.AttachToPollOrCaseSwitcher = new(this, parentScope);
    }

    /// <summary>
    /// Anyone can read the comment thread, but it is readonly for users without the PostComments
    /// permission. Sub-thread titles are empty and `Close` does nothing.
    /// </summary>
    internal void Initialize(string id) {
        this.id = id;
        this.target = new() { Id = id, Type = ItemType.Poll };

        this.CommentsPopup = new(parentScope) {
            Target = this.target,
            Thread = threads.CreateFor(
                new CommentThreadSource(this.target, tenantProvider),
                new MutableCommentThreadDestination { Target = this.target }.As(out this.commentsDestination),
                options: new() {
                    Readonly = !permissionManager.HasPermission(UserPermission.PostComments),
                    SubthreadTitleFor = _ => string.Empty,
                },
                parentScope
            ),
            Close = new RelayCommand<object?>(x => { }),
        };

        // The thread is added to the model's scope, so disposing that scope also disposes the
        // thread.
        this.parentScope.Add(this.CommentsPopup.Thread);

        // `Comments.Fetch` writes into the thread set here, so this must happen before `Load` or
        // `Vote` refreshes the count.
        this.Comments.SyncWith(new IntFromString(id).Int, this.CommentsPopup.Thread);
        // The switcher watches this input form to find out whether the user is writing a reply.
        this.AttachToPollOrCaseSwitcher.Init(this.CommentsPopup.InputForm);
    }

    public string? Id => id;
    public int? Index { get; internal set; }
    public IValueContainer<int?> SelectedOptionId { get; }
    public IValueContainer<int?> ActiveOptionId => container;
    public PollOptionViewModel? ActiveOption => container.Option;
    public CommentsButtonViewModel Comments { get; }
    public AttachToPollOrCaseSwitcherViewModel AttachToPollOrCaseSwitcher { get; }
    public EvidencesButtonViewModel Evidences { get; }
    public ReferenceCollection References { get; }

    /// <summary>
    /// `Poll` throws `InvalidOperationException` until the poll is loaded, so this and the next two
    /// properties throw as well.
    /// </summary>
    public bool AllowsAddingReferences => this.Poll.AllowsSupportingEvidence;
    public Definition? Definition => this.Poll.Definition;
    public Voting? Voting => this.Poll.Voting;
    public bool IsLoaded => this.poll != null;
    public bool IsVoted => this.poll?.Voted == true;
    public IAsyncOperation Load { get; }
    public IAsyncOperation Vote { get; }
    public PollItem Poll => this.poll ?? throw new InvalidOperationException("Load poll first");
    public event EventHandler? Updated;
    public CommentsPopupViewModel? CommentsPopup { get; private set; }
    public MediaCollection MediaCollection { get; }
    public ArticleSetViewModel Articles { get; }
    public ContentLink? Owner {
        get => this.owner.Value;
        set => this.owner.OnNext(value);
    }

    /// <summary>
    /// Linear search that returns the option's position, or -1 if no option has the id; for
    /// example, with option ids [7, 9, 12], id 9 gives 1. `Definition` and `Options` must not be
    /// null.
    /// </summary>
    public int GetOptionIndex(int optionId) {
        for (int i = 0; i < this.poll!.Definition!.Options!.Length; i++)
            if (this.poll.Definition.Options[i].Id == optionId)
                return i;
        return -1;
    }
    /// <summary>
    /// Returns -1 when nothing is selected, and also when the selected id is not among the options.
    /// </summary>
    public int GetSelectedOptionIndex() {
        if (!this.SelectedOptionId.Value.HasValue)
            return -1;
        else
            return GetOptionIndex(this.SelectedOptionId.Value.Value);
    }

    /// <summary>
    /// Starts loading the first time the screen starts, and skips it once the poll is loaded.
    /// </summary>
    protected override void OnStart() {
        if (!this.IsLoaded)
            this.Load.ExecuteIfNotRunning(false);
    }

    /// <summary>
    /// Replaces only the voting data and notifies listeners; `IsVoted` is not changed here.
    /// </summary>
    internal void VotingUpdated(Voting voting) {
        this.poll!.Voting = voting;
        this.Updated?.Invoke(this, EventArgs.Empty);
        this.OnPropertyChanged(nameof(Voting));
    }

    /// <summary>
    /// Turns a nullable value into a matching `PollOptionViewModel`. Setting the current value
    /// again does nothing. A new value drops the old option model and builds a new one, null leaves
    /// no option, and `Changed` fires before `PropertyChanged`.
    /// </summary>
    private class ActiveOptionContainer : IValueContainer<int?>, INotifyPropertyChanged {
        private readonly PollViewModel _poll;
        private int? _index;
        private PollOptionViewModel? _option;

        public ActiveOptionContainer(PollViewModel poll) { _poll = poll; }

        public event EventHandler<int?>? Changed;
        public event PropertyChangedEventHandler? PropertyChanged;

        public int? Value {
            get => _index;
            set {
                if (_index != value) {
                    _index = value;
                    _option = null;

                    if (_index != null) {
                        // Built from the parent poll's services, so the option model talks to the
                        // same API, tenant and navigation.
                        _option = new(_poll.api, _poll.tenantProvider, _poll.navigationService);
                        _option.Initialize(_poll, _index.Value);
                    }

                    Changed?.Invoke(this, _index);
                    OnPropertyChanged(nameof(Value));
                }
            }
        }
        public PollOptionViewModel? Option => _option;

        private void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Shows the poll's comment count as its title. `loading` starts as true, and the title text
    /// changes through the thread's total, never directly.
    /// </summary>
    public class CommentsButtonViewModel : IWithTitle, IWithLoading {
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private readonly CompositeDisposable scope;
        private readonly MutableText title = new();
        private readonly MutableLoading loading;

        public CommentsButtonViewModel(IApiService api, ITenantProvider tenantProvider, CompositeDisposable scope) {
            this.api = api;
            this.tenantProvider = tenantProvider;
            this.scope = scope;
            this.loading = new(true);
        }

        public IText Title => title;
        public ILoading Loading => loading;

        public void SyncWith(int pollId, CommentThread thread) {
            this.id = pollId;
            this.comments = thread;
            // The current count is not observed, so the title changes only on later updates (the fetched count first).
            thread.Total.ObserveProperty(x => x.Count, observeInitialValue: false).Subscribe(count => title.Text = count.ToString()).InScopeOf(scope);
        }
        /// <summary>
        /// Each call builds a new request and runs it without waiting or cancellation. The response
        /// goes into the thread's total, and the subscription from `SyncWith` then updates the
        /// title. `SyncWith` must run first, since both `id` and `comments` come from there.
        /// </summary>
        public void Fetch() {
            var method = IAsyncMethod.Create(async ct => {
                var response = await api.Polls.GetCommentsCount(tenantProvider.Current.Id, this.id, ct);
                this.comments!.Total.SetCount(response.Total);
            })
            .ShowLoader(this.loading)
            .Log(() => $"Get comments count for poll {id}.")
            .HandleUnauthorized();

            method
                .FailSafe(false)
                .InvokeAsync(CancellationToken.None);
        }

        private int id;
        private CommentThread? comments;
    }
    /// <summary>
    /// Its title is just the evidence count passed to `Set`.
    /// </summary>
    public class EvidencesButtonViewModel : IWithTitle {
        private readonly MutableText title = new();

        public IText Title => title;

        public void Set(int count) {
            title.Text = count.ToString();
        }
    }
    /// <summary>
    /// Lets the user choose whether a new comment is linked to this poll or to the case that owns
    /// it. `postToPoll` starts as true, and each execution flips it; the title text and the comment
    /// destination both follow its value.
    /// </summary>
    public class AttachToPollOrCaseSwitcherViewModel : IWithTitle, IWithExecution, IWithVisibility {
        private readonly PollViewModel pollViewModel;
        private readonly CompositeDisposable scope;
        private readonly IText title = new MutableText();
        private readonly IExecution execution;
        private readonly BehaviorSubject<bool> postToPoll = new(true);
        private readonly IVisibility visibility;
        private readonly BehaviorSubject<bool> isReply = new(false);

        public AttachToPollOrCaseSwitcherViewModel(PollViewModel pollViewModel, CompositeDisposable scope) {
            this.pollViewModel = pollViewModel;
            this.scope = scope;

            this.visibility = new VisibleIf(
                pollViewModel.owner.Select(x => x != null && x.Type == ItemType.Case).WhenAll(isReply.Select(x => !x)).Select(x => x.Item1 && x.Item2)
            );
            this.execution = new Execute(() => this.postToPoll.OnNext(!this.postToPoll.Value));

            this.postToPoll
                .Subscribe(needToPostToPoll => {
                    title.Text = needToPostToPoll
                        ? "Linking to poll. Tap to link to case instead."
                        : "Linking to case. Tap to link to current poll instead.";
                })
                .InScopeOf(scope);
        }
        public IText Title => title;
        public IExecution Execution => execution;

        public void Init(CommentInputForm input) {
            // The subject holds a current value that is delivered on subscribe, so this points the
            // destination at the poll as soon as `Init` runs, and again after every toggle.
            this.postToPoll
                .Subscribe(needToPostToPoll => {
                    // When false, the owner link is used as the destination.
                    pollViewModel.commentsDestination.Target = needToPostToPoll ? pollViewModel.target : pollViewModel.Owner!;
                }).InScopeOf(scope);

            // Keeps `isReply` equal to the form's reply state, which feeds the visibility
            // condition.
            input.IsReply.AssignTo(this.isReply).InScopeOf(scope);
        }
        public IVisibility Visibility => visibility;
    }
}
