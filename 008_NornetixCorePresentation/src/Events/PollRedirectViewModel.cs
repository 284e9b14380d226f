/*
 * Opens one poll of an event by redirecting to the poll slider. Initialize must run first so the
 * event and poll ids are set; ExecuteRedirect then loads the event, lists all of its polls, and
 * looks for the requested id. When found, it navigates with the full poll id sequence and the
 * requested poll as start; when not found, or when a WellKnownServiceException is thrown, it shows
 * a message whose dismiss action navigates back.
 */
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Polls;
using PollListItem = Nornetix.Core.Data.Polls.PollListItem;

namespace Nornetix.Core.Presentation.Events;

public class PollRedirectViewModel : RedirectViewModel, IHasInitializer<PollRedirectViewModel.Params>, ICompositeTitleProvider, INavigationBarStyleProvider
{
    private readonly IEventsService _service;
    private readonly IApiService _api;
    private readonly INavigationService _navigation;
    private readonly IAlertPresenter _alerts;

    private string _eventId;
    private string _pollId;
    private string _title;
    private string _subtitle;

    public PollRedirectViewModel(
        IEventsService service,
        IApiService api,
        INavigationService navigation,
        IAlertPresenter alerts)
    {
        _service = service;
        _api = api;
        _navigation = navigation;
        _alerts = alerts;

        NavigationBarStyle = NavigationBarStyle.Default();
    }

    public NavigationBarStyle NavigationBarStyle { get; }

    public string Title
    {
        get => _title;
        set => SetAndRaiseIfChanged(ref _title, value);
    }

    public string Subtitle
    {
        get => _subtitle;
        set => SetAndRaiseIfChanged(ref _subtitle, value);
    }
    /// <summary>
    /// Only stores the ids; ExecuteRedirect relies on them and must not run before this.
    /// </summary>
    public void Initialize(Params parameters)
    {
        _eventId = parameters.EventId;
        _pollId = parameters.PollId;
    }

    protected override async Task ExecuteRedirect(CancellationToken token)
    {
        try
        {
            var @event = await _service
                .GetOrLoad(_eventId)
                .ToTask(token);

            var polls = await LoadPolls(@event, token);

            // Exact, case-sensitive id match against the loaded list.
            var target = polls.FirstOrDefault(p => p.Id == _pollId);

            if (target == null)
            {
                // Going back on dismiss leaves no empty redirect screen behind.
                _alerts.ShowMessage("Poll not found.", _navigation.Back);
                return;
            }

            _navigation.Navigate<PollSliderViewModel>(new PollSliderViewModel.Params
            {
                Title = @event.ShortName,
                Subtitle = "Polls",
                // Make sure that the sequence of polls we pass between the screens is consistent
                Polls = [..polls.Select(p => p.Id)],
                StartWithPollId = _pollId,
                NavigationBarColor = @event.BackgroundColor
            }, NavOptions.ImmediatePut());
        }
        catch (WellKnownServiceException e)
        {
            _alerts.ShowMessage(e.Message, _navigation.Back);
        }
    }

    /// <summary>
    /// Uses the event's own polls link when it has one and otherwise asks the API for it, costing
    /// one extra request.
    /// </summary>
    private async Task<IList<PollListItem>> LoadPolls(Event @event, CancellationToken ct)
    {
        ResourceLink link;
        if (@event.PollsLink != null)
        {
            link = @event.PollsLink;
        }
        else
        {
            link = await _api.Events.GetPollsLink(@event.Id, ct);
        }

        // TakeOptions.All asks for the whole list, so the target can be found wherever it sits and
        // the slider gets every poll.
        var response = await _api.Polls.ListPolls(link.Href.ToString(), TakeOptions.All, ct);

        return response.Items;
    }

    public class Params
    {
        public required string EventId { get; init; }
        public required string PollId { get; init; }
    }
}
