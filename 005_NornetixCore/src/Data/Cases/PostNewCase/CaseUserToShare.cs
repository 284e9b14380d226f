/*
 * One user a new case is to be shared with, with an optional comment.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase
{
	public record CaseUserToShare
	{
		public int UserId { get; set; }

		public string? UserName { get; set; }

		public string? Comment { get; set; }
	}
}
