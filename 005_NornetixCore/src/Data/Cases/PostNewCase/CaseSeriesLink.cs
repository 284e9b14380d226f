namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// The case series a case is linked to.
/// </summary>
public record CaseSeriesLink
{
	public CaseSeriesLink()
	{
	}

	public CaseSeriesLink(CaseSeries caseSeries)
	{
		Id = caseSeries.Id;
		Title = caseSeries.Title;
	}

	public int Id { get; set; }
	public string Title { get; set; }
}
