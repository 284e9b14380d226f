using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts.Common;

namespace Nornetix.Core.Presentation.Comments;

/// <summary>
/// One displayed chat entry, made of text and its attachment lists.
/// </summary>
public class MessageItem
{
    /// <summary>
    /// Author of the Text or <see cref="Attachments"/> section
    /// </summary>
    public UserBrief? Author { get; init; }

    /// <summary>
    /// Date of the Text or <see cref="Attachments"/> section
    /// </summary>
    public DateTime? Date { get; init; }

    /// <summary>
    /// Text of the message which is always displayed
    /// Can be null if only attachments are displayed
    /// </summary>
    public string? Text { get; init; }

    /// <summary>
    /// Any of these lists may be null when that kind of content is absent.
    /// </summary>
    public List<CommentAttachment>? Attachments { get; init; }

    public List<VideoBrief>? Videos { get; init; }

    public List<ArticleListItem>? Articles { get; init; }

    public List<SocialMediaLink>? SocialMediaLinks { get; init; }

    /// <summary>
    /// This is the only member not marked nullable.
    /// </summary>
    public CommentActions Actions { get; init; }
}
