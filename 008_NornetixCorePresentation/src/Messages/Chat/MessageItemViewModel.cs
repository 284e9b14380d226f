/*
 * Wraps one chat Message for display, exposing its attachments, whether the signed-in user wrote
 * it, and observable values that decide whether the avatar and time label are shown. After the
 * item list changes, the owner calls UpdateAvatar and UpdateTime with the current array and
 * direction. Each one asks the topmost or bottommost check about the neighbouring item and pushes
 * the result into the subjects. Avatar and time use opposite checks, so within one author's run
 * they land on opposite ends.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class MessageItemViewModel
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// These behavior subjects start hidden and empty and replay their latest value to each late
    /// subscriber, so a view bound after an update still sees the current state.
    /// </summary>
    public BehaviorSubject<bool> DisplayAvatar { get; } = new(false);
    
    public BehaviorSubject<bool> DisplayTime { get; } = new(false);
    
    public BehaviorSubject<string> FormattedMessageTime { get; } = new(
        string.Empty
    );

    public MessageItemViewModel(int originMessageId, Message message, ILoggedInUser currentUser, CompositeDisposable subscription, IApiService api, ITenantProvider tenantProvider, IMainThread mainThread)
    {
        this.CurrentUser = currentUser;
        this.Data = message;
        this.Attachments = new AttachmentsSet() {
            CommentAttachments = Data.Attachments,
            CommentEvidences = Data.Evidences,
            CommentVideos = Data.Videos,
            CommentPolls = Data.Polls
                           .SelfOrEmpty()
                           .Select(x => {
                               // Each poll gets its own MessageApiPoll tied to the originating
                               // message id and this message's id, and its view model receives the
                               // shared subscription, so whoever owns that CompositeDisposable
                               // controls its lifetime.
                               var pollApi = new MessageApiPoll(originMessageId, message.MessageId, api, tenantProvider);
                               return new PollDetailsViewModel(
                                   subscription,
                                   MessagingSystemPostingPoll.Create(pollApi).Make(y => {
                                       y.ReadDataFrom(x);
                                   }),
                                   ObjectFactory.Instance.Get<ISearchService>(),
                                   mainThread: mainThread
                               );
                           })
                           .ToArray()
                           .ToList(),
            CommentCases = Data.Cases
        };
    }
    
    public ILoggedInUser CurrentUser { get; }

    public Message Data { get; }

    public bool IsAuthor => CurrentUser.UserData.GetOrDefault().Id == Data.FromUserID;

    public AttachmentsSet Attachments { get; }

    public void UpdateAvatar(MessageItemViewModel[] lastBunchOfItems, MessageViewModel.DirectionValue direction)
    {
        if (direction == MessageViewModel.DirectionValue.RecentOnTop) {
            DisplayAvatar.OnNext(new IsTopmostMessageOfAuthor(this, lastBunchOfItems).Value);
        } else {
            DisplayAvatar.OnNext(new IsBottommostMessageOfAuthor(this, lastBunchOfItems).Value);
        }
    }

    /// <summary>
    /// Requires Data.CreatedOn to be set whenever the time is shown, since the null-forgiving Value
    /// throws otherwise. The text is pushed before DisplayTime turns true, so a subscriber reacting
    /// to true reads the fresh text; when hidden, the old text stays in place.
    /// </summary>
    public void UpdateTime(MessageItemViewModel[] lastBunchOfItems, DateTime firstUpdateDateTime,
        MessageViewModel.DirectionValue direction)
    {
        if (direction == MessageViewModel.DirectionValue.RecentOnTop) {
            if (new IsBottommostMessageOfAuthor(this, lastBunchOfItems).Value) {
                FormattedMessageTime.OnNext(
                    new TimeDifferenceAsString(Data.CreatedOn!.Value, firstUpdateDateTime).String
                );
                DisplayTime.OnNext(true);
            } else {
                DisplayTime.OnNext(false);
            }
        } else {
            if (new IsTopmostMessageOfAuthor(this, lastBunchOfItems).Value) {
                FormattedMessageTime.OnNext(
                    new TimeDifferenceAsString(Data.CreatedOn!.Value, firstUpdateDateTime).String
                );
                DisplayTime.OnNext(true);
            } else {
                DisplayTime.OnNext(false);
            }
        }
    }
}
