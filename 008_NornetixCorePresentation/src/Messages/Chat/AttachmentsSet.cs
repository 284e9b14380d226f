/*
 * A holder for a comment's attachments, grouped into five lists: files, videos, evidence articles,
 * polls and cases. IsEmpty is true only when none of the five lists holds an item, and a single
 * entry in any list makes it false.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class AttachmentsSet
{
    public List<CommentAttachment> CommentAttachments { get; set; }
    public List<VideoBrief> CommentVideos { get; set; }
    public List<ArticleListItem> CommentEvidences { get; set; }
    public List<PollDetailsViewModel> CommentPolls { get; set; }
    public List<CaseBrief> CommentCases { get; set; }
    public bool IsEmpty => CommentAttachments!.SelfOrEmpty().Any() == false
                           && CommentVideos!.SelfOrEmpty().Any() == false
                           && CommentEvidences!.SelfOrEmpty().Any() == false
                           && CommentPolls!.SelfOrEmpty().Any() == false
                           && CommentCases!.SelfOrEmpty().Any() == false;
}
