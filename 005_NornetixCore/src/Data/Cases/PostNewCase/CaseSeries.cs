namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// A case series found by a search.
/// </summary>
public record CaseSeries
{
	public static readonly CaseSeries Undefined = new();

	public int Id { get; set; }
	public string Title { get; set; }
}
