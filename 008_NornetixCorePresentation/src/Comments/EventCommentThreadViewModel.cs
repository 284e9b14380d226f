/*
 * Shows the comment thread of one event and lets the user post to it, optionally as an
 * announcement. Initialize must run first: it stores the event id and target, builds the thread
 * through the factory with a posting hook, and creates an input form in the same scope connected
 * to that thread. OnStart then loads the event only if it is still missing, and warms up the
 * thread. The announcement switcher is shared by the view and the hook, so its checkmark at
 * publish time decides whether a new comment gets promoted.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Events;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;

namespace Nornetix.Core.Presentation.Comments;

public class EventCommentThreadViewModel : ViewModel, IHasInitializer<EventCommentThreadViewModel.Parameters>, ICommentThreadViewModel
{
  private readonly ICommentThreadFactory threads;
  private readonly ICommentInputFormFactory forms;
  private readonly IApiService api;
  private readonly ITenantProvider tenant;
  private string eventId;
  private bool readOnly;
  private ContentLink target;
  private Data.Events.Event @event;
  public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

  public EventCommentThreadViewModel(
      IEventsService service,
      ICommentThreadFactory threads,
      ICommentInputFormFactory forms,
      IApiService api,
      ITenantProvider tenant)
  {
    this.threads = threads;
    this.forms = forms;
    this.api = api;
    this.tenant = tenant;
    this.PostAsAnnouncementSwitcher = new PostAsAnnouncementSwitcherViewModel(this.Scope);
    // Reads eventId, which Initialize sets, so it must not run before Initialize; an Event already
    // present is kept, and the navigation bar style is refreshed from it either way.
    this.Load = new AsyncOperation(async ct =>
    {
      if (this.Event is null)
        this.Event = await service.GetOrLoad(eventId).ToTask(ct);

      this.NavigationBarStyle.UpdateFor(this.Event);
    });
  }

  public void Initialize(Parameters parameters)
  {
    this.Title = parameters.Event.Title;
    this.eventId = parameters.Event.Id;
    this.target = parameters.Target;
    this.readOnly = parameters.ReadOnly;
    // Setting IsAllowed both shows the switcher and checks it, so when announcements are allowed
    // new posts default to announcements.
    this.PostAsAnnouncementSwitcher.IsAllowed = parameters.IsAnnouncementsAllowed;

    // The subthread title and subtitle are lambdas, so they read Title and Subtitle each time they
    // are asked for rather than copying them now.
    this.Thread = this.threads.CreateFor(this.tenant.Current, this.target, new ICommentThreadFactory.ThreadOptions
    {
      Readonly = this.readOnly,
      SubthreadTitleFor = _ => this.Title,
      SubthreadSubtitleFor = _ => this.Subtitle
    }, new PromoteToAnnouncementIfNeededBeforePublishing(this.api, this.tenant, this.target, this.PostAsAnnouncementSwitcher), this.Scope);

    this.Thread.DisplayConfig.ShowReply = false;
    // Adding the thread to Scope ties its disposal to this view model; the form is created in the
    // same scope.
    this.Scope.Add(this.Thread);
    this.Form = this.forms.Create(this.Scope);
    this.Form.Connect(this.Thread);
  }

  public void Initialize(object parameters) => this.Initialize((Parameters)parameters);

  public string Title { get; private set; }
  public string Subtitle => "Chat";
  public Data.Events.Event Event
  {
    get => this.@event;
    private set => this.SetAndRaiseIfChanged(ref this.@event, value);
  }
  public bool ReadOnly => readOnly;
  public CommentThread Thread { get; private set; }
  public CommentInputForm Form { get; private set; }
  public PostAsAnnouncementSwitcherViewModel PostAsAnnouncementSwitcher { get; }
  private IAsyncOperation Load { get; }

  public class Parameters
  {
    public required ObjectLink Event { get; init; }
    public required ContentLink Target { get; init; }

    public bool ReadOnly { get; set; }
    public bool IsAnnouncementsAllowed { get; set; }

    /// <summary>
    /// Target reuses the event id with type Event, and both flags come from the event's comments
    /// link.
    /// </summary>
    public static Parameters For(Data.Events.Event data) => new()
    {
      Event = new ObjectLink(data.Id, data.ShortName),
      Target = new ContentLink { Id = data.Id, Type = ItemType.Event },
      ReadOnly = data.CommentsLink.IsReadOnly(),
      IsAnnouncementsAllowed = data.CommentsLink.IsAnnouncementsAllowed()
    };
  }

  protected override void OnStart()
  {
    if (Event is null)
    {
      // ExecuteIfNotRunning keeps a repeated start from launching a second overlapping load.
      this.Load.ExecuteIfNotRunning();
    }

    // Runs on every start, even while the event load is still in progress.
    this.Thread.Warmup();
  }

  public Infrastructure.Analytics.Screen GetScreenInfo()
    => Analytics.ScreenBuilder.Comments(this.target);

  /// <summary>
  /// Acts only at the BeforePublish step and only while the switcher is checked; every other step
  /// passes through untouched.
  /// </summary>
  public class PromoteToAnnouncementIfNeededBeforePublishing(IApiService api, ITenantProvider tenant, ContentLink target, IWithCheckmark postAsAnnouncement) : ICommentPostingHooks
  {
    public async Task Process(ICommentPostingHooks.Step step, ICommentPostingHooks.Context context)
    {
      if (step is ICommentPostingHooks.Step.BeforePublish && postAsAnnouncement.Checkmark.Checked)
      {
        // The target id string is parsed to an int for the API, the comment id comes from the
        // posting context, and the call runs with no cancellation token.
        await api.Comments.PromoteToAnnouncement(tenant.Current.Id, new CrossCutting.Data.Primitives.IntFromString(target.Id).Int, context.CommentId.Value, CancellationToken.None);
      }
    }
  }

  /// <summary>
  /// Starts hidden and unchecked until IsAllowed is set.
  /// </summary>
  public class PostAsAnnouncementSwitcherViewModel : IWithTitle, IWithExecution, IWithVisibility, IWithCheckmark
  {
    public PostAsAnnouncementSwitcherViewModel(
        CompositeDisposable scope)
    {
      this.Visibility = new Visibility { IsVisible = false };
      this.Checkmark = new MutableCheckmark();
      // The title follows the checkmark: "Post As Announcement" while checked, "Post As a Comment"
      // otherwise; its subscription lives in the given scope.
      this.Title = new TextDependingOnCheckmarkState("Post As Announcement", "Post As a Comment", this.Checkmark, scope);
      this.Execution = new Execute(() =>
      {
        this.Checkmark.Checked = !this.Checkmark.Checked;
      });
    }

    public IText Title { get; }
    public IExecution Execution { get; }
    public IVisibility Visibility { get; }
    public ICheckmark Checkmark { get; }

    /// <summary>
    /// Write-only: there is no getter, so visibility and checkmark hold the resulting state.
    /// </summary>
    public bool IsAllowed
    {
      set
      {
        this.Visibility.IsVisible = value;
        this.Checkmark.Checked = value;
      }
    }
  }
}
