/*
 * An email address a new case has been shared with; it may be null.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase
{
	public record CaseEmailToHaveBeenSharedWith
	{
		public string? Email { get; set; }
	}
}
