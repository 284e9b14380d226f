/*
 * Names an optional group and an optional comment for sharing a new case.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase
{
	public record CaseGroupToShare
	{
		public string? GroupId { get; set; }

		public string? Comment { get; set; }
	}
}
