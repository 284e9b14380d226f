/*
 * Lets the user build a poll and attach it to a post. Initialize must run before the view uses
 * Poll: it stores the caller's callback and takes the given poll or a new in-memory one. It then
 * subscribes to that poll's Saved event and wraps the poll in an EditablePollViewModel. When the
 * poll is saved, the saved poll is passed to the callback and the screen navigates back.
 */
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class AddPollViewModel(INavigationService navigationService) : ReactiveViewModel,
    IHasInitializer<AddPollViewModel.Parameters>,
    ITrackable
{
    readonly INavigationService navigationService = navigationService;

    public EditablePollViewModel Poll { get; private set; }

    PostingPoll poll;

    Action<PostingPoll> callback = _ => { };

    public void Initialize(Parameters parameters)
    {
            // Replaces the no-op default, so a save before Initialize can reach no caller.
            callback = parameters.Callback;
            poll = parameters.InitialValue ?? MessagingSystemPostingPoll.Create(new InMemoryApiPoll());

            // The lambda parameter shadows the field; the callback gets the poll emitted by Saved,
            // not necessarily the field instance.
            poll.Saved.Subscribe(poll =>
            {
                    callback(poll);
                    navigationService.Back();
            }).InScopeOf(Subscriptions);

            Poll = new EditablePollViewModel(this.poll, Subscriptions);
            Poll.SaveButton.Title = "Attach";
    }

    /// <summary>
    /// Untyped entry point; an argument of another type makes the cast throw InvalidCastException.
    /// </summary>
    public void Initialize(object parameters) => Initialize((Parameters)parameters);

    public class Parameters : IPassByReference
    {
            public PostingPoll InitialValue { get; set; }
            public Action<PostingPoll> Callback { get; set; }
    }

    public string Title => "Poll Attachment";

    public Screen GetScreenInfo() => new(Nornetix.Core.Infrastructure.Resources.Analytics.AddPoll);
}
