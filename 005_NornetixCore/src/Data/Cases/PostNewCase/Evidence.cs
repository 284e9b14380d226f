namespace Nornetix.Core.Data.Cases.PostNewCase;

/// <summary>
/// A PubMed article cited for or against an option.
/// </summary>
public record Evidence
{
	public bool IsAgainst { get; set; }
	public int FootpintId { get; set; }
	public int Pmid { get; set; }
	public EFootprintEvidenceSummary Summary { get; set; }
}
