/*
 * Maps a comment contract to the Comment model by copying every property across one to one,
 * including the attachment, video, evidence, link, case and poll collections; a null contract
 * gives null.
 */
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.DataContracts.Comments;

namespace Nornetix.Core.DataContracts.Converters;

public static class CommentsConverter
{
	public static Comment AsComment(this CommentContract contract)
	{
		return contract is null ? null : new Comment
		{
			Id = contract.Id,
			Type = contract.Type,
			Author = contract.Author,
			Date = contract.Date,
			Target = contract.Target,
			Public = contract.Public,
			Text = contract.Text,
			CommentAttachments =  contract.CommentAttachments,
			CommentVideos = contract.CommentVideos,
			CommentEvidences = contract.CommentEvidences,
			SocialMediaLinks = contract.SocialMediaLinks,
			CommentCases = contract.CommentCases,
			CommentPolls = contract.CommentPolls
		};

	}
}
