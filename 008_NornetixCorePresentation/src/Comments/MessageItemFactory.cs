/*
 * Builds comment message items for a chat view, either from a server comment contract or from
 * plain author text. Every item shares one CommentActions instance built from the navigation and
 * documents services. Polls are the only attachments turned into separate objects, through the
 * poll factory, and their subscriptions go into the disposable the caller passes in.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using System.Reactive.Disposables;
using Nornetix.Core.Data;

namespace Nornetix.Core.Presentation.Comments;

public class MessageItemFactory(INavigationService navigation, IRemoteDocuments documents, IApiService api, ITenantProvider tenant, IMainThread mainThread, ICommentsPollFactory commentsPollFactory)
  : IMessageItemFactory
{
  private readonly ICommentsPollFactory commentsPollFactory = commentsPollFactory;
  private readonly CommentActions actions = new(navigation, documents);

  /// <summary>
  /// Attachments, videos and evidences are set both on their own properties and inside
  /// AllAttachments, while cases and polls appear only in AllAttachments.
  /// </summary>
  public CommentMessageItemViewModel CreateFrom(CommentContract data, CompositeDisposable subscription) => new()
  {
    Author = data.Author,
    Date = data.Date,
    Text = data.Text,
    Attachments = data.CommentAttachments,
    Videos = data.CommentVideos,
    Articles = data.CommentEvidences,
    SocialMediaLinks = data.SocialMediaLinks,
    Actions = actions,
    AllAttachments = new AttachmentsSet
    {
      CommentAttachments = data.CommentAttachments,
      CommentVideos = data.CommentVideos,
      CommentEvidences = data.CommentEvidences,
      CommentCases = data.CommentCases,
      CommentPolls = commentsPollFactory.Create(data.Id, data.CommentPolls, subscription)
    },
    Info = data.Info
  };

  /// <summary>
  /// Builds an item from author and text alone: no date, empty attachments and a fresh info object.
  /// </summary>
  public CommentMessageItemViewModel CreateFromText(UserBrief author, string text)
    => new CommentMessageItemViewModel()
    {
      Author = author,
      Text = text,
      Actions = actions,
      AllAttachments = new AttachmentsSet(),
      Info = new UserCommentInfo()
    };
}
