namespace Nornetix.Core.Data.Cases.PostNewCase
{
	/// <summary>
	/// Emails holds the addresses as one semicolon-separated string.
	/// </summary>
	public record CaseEmailsToShare
	{
		public string? Emails { get; set; }

		public string? Comment { get; set; }
	}
}
